/*
 * Handles a fatal error by logging the message and stack trace, showing a modal error box, and
 * then asking the application to exit. Application.Exit returns, so the caller's code after it
 * still runs.
 */
using System;
using System.Windows.Forms;

namespace BrameVo
{
    /// <summary>
    /// アプリケーション共通の処理
    /// </summary>
    public class FormApp
    {
        /// <summary>
        /// 致命的なエラー：ログに残して表示し、アプリケーションを終了する
        /// </summary>
        /// <param name="e">例外</param>
        /// <param name="msg">発生場所</param>
        public static void ErrorExit(Exception e, String msg)
        {
            ApplicationLog.Trace.WriteLineError(msg + " : " + e.Message + "\r\n" + e.StackTrace);
            MessageBox.Show("A fatal error occurred.\n" + e.Message, msg, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Application.Exit();
        }
    }
}
