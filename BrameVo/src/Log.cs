/*
 * A trace helper writes timestamped lines to a log file through the process-wide
 * System.Diagnostics.Trace listeners, but only when a key file sits beside the executing assembly.
 * Initialize sets traceFlag. If the flag is on, it creates the log folder and a new file named
 * from the start time, hooks a listener to that file and writes a start line. The write and
 * elapsed-time methods check traceFlag and do nothing, or return an empty string, when it is off.
 * ApplicationLog holds one static instance that the rest of the program reaches through its Trace
 * property.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace BrameVo
{
    /// <summary>
    /// システム共通トレースクラス
    /// </summary>
    public partial class UserTrace : IDisposable
    {
        /// <summary>グローバルなトレース名称</summary>
        public string globalName;
        /// <summary>トレースのON/OFF</summary>
        private bool traceFlag;

        /// <summary>ファイル名</summary>
        private string logFileName;
        /// <summary>トレースの開始時刻</summary>
        private DateTime startDateTime;

        /// <summary>トレースの初期化</summary>
        /// <param name="name">名称</param>
        /// <param name="keyFileName">キーファイル名</param>
        /// <param name="logDirName">ログファイル格納フォルダ名</param>
        public UserTrace(string name, string logDirName, string keyFileName)
        {
            this.globalName = name;
            // Initialize takes the key file first and the folder second, the reverse of this
            // constructor's parameter order.
            Initialize(keyFileName, logDirName);
        }

        /// <summary>
        /// 後処理
        /// </summary>
        private void Finalize()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="keyFileName">キーファイル名</param>
        /// <param name="logDirName">ログファイル格納フォルダ名</param>
        /// <returns></returns>
        public bool Initialize(string keyFileName, string logDirName)
        {
            // Starts off, so a missing key file or a caught failure leaves every write method
            // silent.
            traceFlag = false;

            try
            {
                // キーに該当するファイルがある場合のみ初期化する
                if (File.Exists(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), keyFileName)))
                {
                    traceFlag = true;

                    // The log folder is also resolved against the assembly folder, not the current
                    // directory.
                    String myDir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), logDirName);
                    // ディレクトリチェック
                    if (!Directory.Exists(myDir))
                    {
                        Directory.CreateDirectory(myDir);
                    }

                    DateTime now = DateTime.Now;
                    startDateTime = now;

                    // ファイル名を作る（YYYY_MM_DD_HH_MM_SS.log）
                    String str = now.Year.ToString() + "_";
                    // Each part below 10 gets a leading zero, so month 3 becomes "03" and every
                    // name has the same width and sorts by time.
                    if (now.Month < 10) str += "0";
                    str += now.Month.ToString() + "_";
                    if (now.Day < 10) str += "0";
                    str += now.Day.ToString() + "_";
                    if (now.Hour < 10) str += "0";
                    str += now.Hour.ToString() + "_";
                    if (now.Minute < 10) str += "0";
                    str = str + now.Minute.ToString() + "_";
                    if (now.Second < 10) str += "0";
                    str = str + now.Second.ToString() + ".log";
                    logFileName = str;

                    String pathFL = Path.Combine(myDir, str);
                    logFileName = pathFL;

                    // FileMode.Create makes an empty file, truncating any existing file of that
                    // name, such as one from a start in the same second.
                    FileStream fs = new FileStream(pathFL, FileMode.Create);
                    fs.Close();

                    StreamWriter sw = new StreamWriter(logFileName);

                    TextWriter txtWriter = null;
                    TextWriterTraceListener listener = null;

                    // AutoFlush pushes each write to disk at once, and the synchronized wrapper
                    // serializes writes from several threads.
                    sw.AutoFlush = true;


                    txtWriter = TextWriter.Synchronized(sw);

                    listener = new TextWriterTraceListener(txtWriter, "LogFile");
                    // Trace.Listeners is shared by the whole process, so any Trace output,
                    // including output from other code, also reaches this file.
                    Trace.Listeners.Add(listener);

                    Assembly assembly = Assembly.GetExecutingAssembly();

                    String version = "ver." + assembly.GetName().Version.Major.ToString() + "." +
                            assembly.GetName().Version.Minor.ToString()+"."+assembly.GetName().Version.Build.ToString();

                    // ログに最初の行を書く
                    Trace.Write("[START] : " + startDateTime.ToString() + " : ----- " + globalName + " " + version + " -----\r\n");
                }
            }
            catch (System.Exception ex) when (ex is System.UnauthorizedAccessException || ex is System.IO.IOException)   // IOException: the file held by another start
            {
                String name = "BrameVo.dll";
                String output_str = name + " [UserTrace::Initialize]";

                // Trace.WriteLine goes to whatever listeners are registered, which by default
                // includes debugger output.
                System.Diagnostics.Trace.WriteLine(String.Format("{0} >> {1}", output_str, ex.ToString()));

                traceFlag = false;
            }

            return traceFlag;
        }


        /// <summary>
        /// INFORMATION MESSAGE出力
        /// </summary>
        /// <param name="msg">メッセージ</param>
        public void WriteLine(String msg)
        {
            // The line is built before the flag check but written only when tracing is on, and the
            // time uses the current culture's format.
            DateTime now = DateTime.Now;
            string buff = "[info] : " + now.ToString() + " : " + msg; 

            if (traceFlag)
            {
                Trace.Write(buff + "\r\n");
            }
        }
        public void WriteRawLine(String msg)
        {
            if (traceFlag)
            {
                // Writes the message with no prefix or timestamp.
                Trace.Write(msg + "\r\n");
            }
        }

        /// <summary>
        /// ERROR MESSAGE出力
        /// </summary>
        /// <param name="msg">メッセージ</param>
        public void WriteLineError(String msg)
        {
            DateTime now = DateTime.Now;
            String buff = "[error] : " + now.ToString() + " : " + msg;

            if (traceFlag)
            {
                Trace.Write(buff + "\r\n");
            }
        }

        /// <summary>
        /// 開始時刻指定（現在時刻で指定）
        /// </summary>
        /// <returns>開始時刻</returns>
        public DateTime SetStartTime()
        {
            DateTime now = DateTime.Now;

            startDateTime = now;

            return startDateTime;
        }

        /// <summary>
        /// 経過時間
        /// </summary>
        /// <returns>Time Delay</returns>
        public String GetElapsedTime()
        {
            return GetElapsedTime(startDateTime);
        }
        /// <summary>
        /// 経過時間
        /// </summary>
        /// <returns>Time Delay</returns>
        public String GetElapsedTime(DateTime dateTime)
        {
            if (traceFlag)
            {
                // Returns the TimeSpan text, such as hh:mm:ss.fffffff, or an empty string when
                // tracing is off.
                return (DateTime.Now - dateTime).ToString();
            }
            return "";
        }
        /// <summary>
        /// TICK時間
        /// </summary>
        /// <returns>Time Tick</returns>
        public String GetElapsedTicks()
        {
            if (traceFlag)
            {
                // Ticks are 100-nanosecond units, so 1.5 seconds after SetStartTime or Initialize
                // gives "15000000".
                return ((DateTime.Now.Ticks - startDateTime.Ticks)).ToString();
            }
            return "";
        }
        /// <summary>
        /// 経過時間
        /// </summary>
        /// <returns>Time Delay</returns>
        public String GetElapsedTicks(DateTime dateTime)
        {
            if (traceFlag)
            {
                return ((DateTime.Now.Ticks - dateTime.Ticks)).ToString();
            }
            return "";
        }

        protected virtual void Dispose(bool disposing)
        {
            // Dispose passes true, so this returns at once; Finalize runs only for false, and the
            // writer and listener are left registered either way.
            if (disposing)
            {
                return;
            }
            this.Finalize();
        }
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            return;
        }
    }

    /// <summary>
    /// アプリケーションログ出力クラス
    /// </summary>
    public class ApplicationLog
    {
        /// <summary>アプリケーションログ</summary>
        private static UserTrace trace = new UserTrace("DDJLog MMAN.h", "Log", "DDJLog");
        /// <summary>トレース情報取得（getのみ）</summary>
        public static UserTrace Trace{ get { return BrameVo.ApplicationLog.trace; } }
    }
}
