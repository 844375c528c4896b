//--*++**************************************************************************--
//  PlayListImporter.cs                                               ClassSource
//      PlayListファイルの読み込みを行うクラスをまとめて呼び出します
//
//--*--**************************************************************************--
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanveRex
{
    /// <summary> 
    /// PlayListファイルの読み込みを行います 
    /// 出力を用いる方は、ここのクラスを利用する 
    /// </summary> 
    public class PlayListImporter : IDisposable
    {
        #region フィールドなど
        /// <summary>
        /// Importer chosen by ReadPlayList for the current file; it supplies the all-entries list,
        /// count and playlist path. It is disposed when a new file is read, on an exception, and in
        /// Dispose.
        /// </summary>
        BasePlayListImporter pathList;
        /// <summary>
        /// Entries from the importer's AllFilePathList whose exist_Flg is set, kept in the
        /// importer's order; null until a Read succeeds.
        /// </summary>
        List<MusicFilePathInfo> existPathList;
        /// <summary>
        /// Entries whose exist_Flg is clear, filled in the same pass as existPathList; null until a
        /// Read succeeds.
        /// </summary>
        List<MusicFilePathInfo> notExistPathList;
        #endregion

        #region 公開 コンストラクタ/デストラクタ
        /// <summary>
        /// PlayListImporterクラスのインスタンスを初期化します
        /// </summary>
        public PlayListImporter()
        {
            //ファイルパスのリスト
            pathList = null;
            // All three fields start null, so every getter returns null or 0 before the first
            // successful ReadPlayList.
            existPathList = null;
            notExistPathList = null;
        }
        #endregion

        #region 公開メソッド
        /// <summary> 
        /// 再生リストファイルを読み込む処理を呼び出します。
        /// </summary> 
        /// <param name="filePath">PlayListのファイルパス</param> 
        /// <returns>再生リスト名 失敗時：null</returns>
        public string ReadPlayList(string filePath)
        {
            // Declared outside try so that finally can close it on every exit, including the
            // unsupported-extension return and exceptions.
            System.IO.StreamReader sr = null;
            try
            {
                if (filePath == null)
                {
                    return null;
                }

                string retFileName = null;
                string fileName = null;

                // Becomes the candidate playlist name passed to CheckFileName, e.g.
                // "C:\Lists\Rock.m3u" gives "Rock".
                fileName = System.IO.Path.GetFileNameWithoutExtension(filePath);

                // Results of an earlier read are dropped first, so a failure below never leaves
                // the previous file's lists visible.
                if (pathList != null)
                {
                    pathList.Dispose();
                    pathList = null;
                }

                if (existPathList != null)
                {
                    existPathList = null;
                }

                if (notExistPathList != null)
                {
                    notExistPathList = null;
                }

                // Opened only to peek at the first line for choosing the importer; an empty file
                // gives a null firstLine.
                sr = new System.IO.StreamReader(filePath);

                string firstLine = sr.ReadLine();


                //iTunesのライブラリファイルを渡された時のみ、iTunesXMLImporter()で読み込み
                if (System.IO.Path.GetExtension(filePath).ToLower() == ".xml")
                {
                    // The extension is lower-cased before comparing, so ".XML" and ".M3U" match
                    // too.
                    pathList = new iTunesXMLImporter();
                }
                else if (System.IO.Path.GetExtension(filePath).ToLower() == ".m3u")
                {
                    //winampで作成したm3uフォーマットなら#EXTM3Uから始まっている
                    //拡張子だけ同じでフォーマットが違う場合もあるので
                    if (firstLine != null)
                    {
                        // Index 0 means the header must open the line; a leading space or a header
                        // elsewhere selects the plain reader.
                        if (firstLine.IndexOf("#EXTM3U") == 0)
                        {
                            pathList = new Winampm3uImporter();
                        }
                        else
                        {
                            pathList = new m3uFileImporter();
                        }
                    }
                    else
                    {
                        // An empty .m3u file also goes to the plain reader.
                        pathList = new m3uFileImporter();
                    }
                }
                else
                {
                    // Any other extension shows the file-type error and returns null; finally
                    // closes sr.
                    BrameVo.BELVELIOMessageDialog.Error(BrameVo.DLG_LanveRex.ReturnMSG(BrameVo.MSG_LanveRex.FILETYPE_ERROR2));
                    return null;
                }

                if (sr != null)
                {
                    // Closed before Init and Read so the importer can open the same file itself;
                    // nulling it stops finally from closing it again.
                    sr.Close();
                    sr = null;
                }

                // Init must succeed before Read; on false the importer stays in pathList but no
                // lists are built.
                if (!pathList.Init())
                {
                    return null;
                }

                //ファイルの読み込み処理
                if (pathList.Read(filePath))
                {

                    //存在するファイルのパスと存在しないファイルのパスをそれぞれリストに格納する
                    existPathList = new List<MusicFilePathInfo>();
                    notExistPathList = new List<MusicFilePathInfo>();
                    // One pass in source order. Example: [A present, B missing, C present] gives
                    // existPathList [A, C] and notExistPathList [B], so GetExistFileName(1) names
                    // C, while the all-entries getters pass index 1 to the importer unchanged.
                    foreach (MusicFilePathInfo filePathInfo in pathList.AllFilePathList)
                    {
                        if (filePathInfo.exist_Flg)
                        {
                            existPathList.Add(filePathInfo);
                        }
                        else
                        {
                            notExistPathList.Add(filePathInfo);
                        }
                    }
                    // The name check runs only after the lists are built; if the rename dialog is
                    // cancelled, null is returned while the loaded data stays in place.
                    retFileName = CheckFileName(fileName);

                    return retFileName;
                }
                // Read returned false: the importer remains in pathList and both lists stay null.
                return null;
            }
            //--------- 例外処理 ---------
            catch (ArgumentException ex)
            {
                // ArgumentException, such as one from the Path or StreamReader calls for an
                // unusable path, is shown with the path-error message rather than its own text.
                BrameVo.ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));

                BrameVo.BELVELIOMessageDialog.Exception(BrameVo.DLG_LanveRex.ReturnMSG(BrameVo.MSG_LanveRex.PATH_ERROR));

                // Same reset as at the start, so no partial results stay reachable through the
                // getters.
                if (pathList != null)
                {
                    pathList.Dispose();
                    pathList = null;
                }
                if (existPathList != null)
                {
                    existPathList = null;
                }
                if (notExistPathList != null)
                {
                    notExistPathList = null;
                }

                return null;
            }
            catch (Exception ex)
            {
                BrameVo.ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));

                // Any other exception is shown with its own message.
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);

                if (pathList != null)
                {
                    pathList.Dispose();
                    pathList = null;
                }
                if (existPathList != null)
                {
                    existPathList = null;
                }
                if (notExistPathList != null)
                {
                    notExistPathList = null;
                }

                return null;
            }
            finally
            {
                // Runs only if the peek reader was not already closed and nulled above.
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        /// <summary> 
        /// Indexに対応するフルパスを取得します
        /// </summary>
        /// <param name="Index">インデックス</param>
        public string GetFilePath(int index)
        {
           // The index goes straight to the importer; null when no importer exists yet.
           return pathList?.GetFilePath(index);
        }

        /// <summary> 
        /// Indexに対応する存在するファイルのフルパスを取得します
        /// </summary>
        /// <param name="Index">インデックス</param>
        public string GetExistFilePath(int index)
        {
            // Negative or too-large indices and the unread state all give null instead of
            // throwing.
            if (existPathList != null && index >= 0 && index < existPathList.Count)
            {
                // Joins directory and name with the platform separator, e.g. "C:\Music" and
                // "a.mp3" give "C:\Music\a.mp3".
                return existPathList[index].dirPath + System.IO.Path.DirectorySeparatorChar + existPathList[index].fileName;
            }
            return null;
        }

        /// <summary> 
        /// Indexに対応する存在しないファイルのフルパスを取得します
        /// </summary>
        /// <param name="Index">インデックス</param>
        public string GetNotExistFilePath(int index)
        {
            // Same rules as GetExistFilePath, applied to the missing-file list.
            if (notExistPathList != null && index >= 0 && index < notExistPathList.Count)
            {
                return notExistPathList[index].dirPath + System.IO.Path.DirectorySeparatorChar + notExistPathList[index].fileName;
            }
            return null;
        }

        /// <summary> 
        /// Indexに対応するディレクトリパスを取得します
        /// </summary>
        /// <param name="Index">インデックス</param>
        public string GetDirectory(int index)
        {
            return pathList?.GetDirectoryPath(index);
        }

        /// <summary> 
        /// Indexに対応する存在するファイルのディレクトリパスを取得します
        /// </summary>
        /// <param name="Index">インデックス</param>
        public string GetExistDirectory(int index)
        {
            if (existPathList != null && index >= 0 && index < existPathList.Count)
            {
                return existPathList[index].dirPath;
            }
            return null;
        }

        /// <summary> 
        /// Indexに対応する存在しないファイルのディレクトリパスを取得します
        /// </summary>
        /// <param name="Index">インデックス</param>
        public string GetNotExistDirectory(int index)
        {
            if (notExistPathList != null && index >= 0 && index < notExistPathList.Count)
            {
                return notExistPathList[index].dirPath;
            }
            return null;
        }

        /// <summary> 
        /// Indexに対応するファイル名を取得します
        /// </summary>
        /// <param name="Index">インデックス</param>
        public string GetFileName(int index)
        {
            return pathList?.GetFileName(index);
        }

        /// <summary> 
        /// Indexに対応する存在するファイル名を取得します
        /// </summary>
        /// <param name="Index">インデックス</param>
        public string GetExistFileName(int index)
        {
            if (existPathList != null && index >= 0 && index < existPathList.Count)
            {
                return existPathList[index].fileName;
            }
            return null;
        }

        /// <summary> 
        /// Indexに対応する存在しないファイル名を取得します
        /// </summary>
        /// <param name="Index">インデックス</param>
        public string GetNotExistFileName(int index)
        {
            if (notExistPathList != null && index >= 0 && index < notExistPathList.Count)
            {
                return notExistPathList[index].fileName;
            }
            return null;
        }

        /// <summary>
        /// PlayListのパスを取得
        /// </summary>
        public string PlayListpath
        {
            get
            {
                return pathList?.PlayListPath;
            }
        }

        /// <summary>
        /// 読み込んだ曲の総曲数を取得
        /// </summary>
        public int AllFileCount
        {
            get
            {
                // The importer's own count, covering both present and missing entries; 0 when no
                // importer exists.
                return pathList != null ? pathList.AllFileCount : 0;
            }
        }

        /// <summary>
        /// 存在するファイルの曲数を取得
        /// </summary>
        public int ExistFileCount
        {
            get
            {
                return existPathList != null ? existPathList.Count : 0;
            }
        }

        /// <summary>
        /// 存在しないファイルの曲数を取得
        /// </summary>
        public int NotExistFileCount
        {
            get
            {
                return notExistPathList != null ? notExistPathList.Count : 0;
            }
        }
        /// <summary>
        /// 全ファイルのパスリストを取得
        /// </summary>
        public List<MusicFilePathInfo> AllFilePathList
        {
            get
            {
                return pathList?.AllFilePathList;
            }
        }

        /// <summary>
        /// 存在するパスのリストを取得
        /// </summary>
        public List<MusicFilePathInfo> ExistFilePathList
        {
            get
            {
                // Returns the field itself, so a caller's changes show up in ExistFileCount and
                // the GetExist getters.
                return existPathList;
            }
        }

        /// <summary>
        /// 存在しないパスのリストを取得
        /// </summary>
        public List<MusicFilePathInfo> NotExistFilePathList
        {
            get
            {
                return notExistPathList;
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// ファイル名をチェックする
        /// </summary>
        /// <returns></returns>
        private string CheckFileName(string fileName)
        {
            // Declared outside try so that finally disposes the dialog on every path.
            RenameDlg f = null;
            try
            {
                // Length is checked first; a 35-character name, for example, opens RenameDlg
                // filled with its first 30 characters.
                if (fileName.Length > 30)
                {
                    BrameVo.BELVELIOMessageDialog.Error(BrameVo.DLG_LanveRex.ReturnMSG(BrameVo.MSG_LanveRex.FILE_LENGTH_ERROR));
                    f = new RenameDlg(fileName);
                    // Only Cancel gives null; any other result returns the edited text.
                    if (f.ShowDialog() == DialogResult.Cancel)
                    {
                        return null;
                    }
                    return string.Copy(f.InputText);
                }
                else if (!BrameVo.CodeChecker.IsFileNameCodeOnly(fileName))
                {
                    // Reached for names of 30 characters or fewer that IsFileNameCodeOnly rejects,
                    // and handled like an over-long name.
                    BrameVo.BELVELIOMessageDialog.Error(BrameVo.DLG_LanveRex.ReturnMSG(BrameVo.MSG_LanveRex.FILE_NAME_ERROR));
                    f = new RenameDlg(fileName);
                    if (f.ShowDialog() == DialogResult.Cancel)
                    {
                        return null;
                    }
                    return string.Copy(f.InputText);
                }
                else
                {
                    // A name that passes both checks is returned without showing a dialog.
                    return fileName;
                }
            }
            catch (Exception ex)
            {
                BrameVo.ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));

                // Errors are only logged, and null is returned just as for a cancel.
                return null;
            }
            finally
            {
                if (f != null)
                {
                    f.Dispose();
                }
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// 使用中のすべてのリソースを解放します。
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only the importer is released; the split lists stay, so their getters still answer
            // after Dispose.
            if (disposing)
            {
                if (pathList != null)
                {
                    pathList.Dispose();
                    pathList = null;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}
