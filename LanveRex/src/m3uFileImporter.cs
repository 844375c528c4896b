/*
 * Reads a plain M3U playlist, treating each line as a music file path. CreateFullPath turns a line
 * into a full path based on where the playlist lives. Read stores each resulting path in
 * filePathList with its directory, file name and whether the file exists. The Winamp reader
 * derives from this class and reuses CreateFullPath, so both readers must set playListPath before
 * calling it.
 */
using System;
using System.Text;

namespace LanveRex
{
    public class m3uFileImporter : BasePlayListImporter
    {
        #region プロテクテッド メソッド

        /// <summary> 
        /// ファイルパスからフルパスを作成します。 
        /// </summary> 
        /// <param name="musicFilePath">ファイル名</param> 
        protected string CreateFullPath(string musicFilePath)
        {
            // Returns null when no playlist path is known or the line is empty, and Read skips
            // such lines.
            if (!String.IsNullOrEmpty(playListPath) && !String.IsNullOrEmpty(musicFilePath))
            {
                // A colon anywhere, as in "D:\Music\a.mp3", marks the line as already absolute.
                if (musicFilePath.IndexOf(":") != -1)
                {
                    return string.Copy(musicFilePath);
                }

                // A leading double backslash (a network path) or a forward slash is also kept
                // unchanged.
                if (musicFilePath.IndexOf("\\\\") == 0 || musicFilePath.IndexOf("/") == 0)
                {
                    return string.Copy(musicFilePath);
                }

                // A single leading backslash means relative to the drive root: the playlist's
                // first two characters supply the drive, so "C:\Lists\p.m3u" and "\Music\a.mp3"
                // give "C:\Music\a.mp3".
                if (musicFilePath.IndexOf("\\") == 0)
                {
                    return string.Copy(playListPath.Substring(0, 2) + musicFilePath);
                }

                //再生リストのフォルダ(ルートから)で始まるパスはルートからのパス
                string playListDir = System.IO.Path.GetDirectoryName(playListPath).Substring(System.IO.Path.GetPathRoot(playListPath).Length);
                // playListDir is the playlist folder without its root; for "C:\Lists\p.m3u" it is
                // "Lists". A line starting "Lists\" is taken from the root, so "Lists\a.mp3" gives
                // "C:\Lists\a.mp3". A playlist in the root gives an empty playListDir, and every
                // line is then joined to the root.
                if (playListDir.Length == 0 || musicFilePath.IndexOf(playListDir + System.IO.Path.DirectorySeparatorChar) == 0)
                {
                    return string.Copy(System.IO.Path.GetPathRoot(playListPath) + musicFilePath);
                }

                // Otherwise the line is relative to the playlist folder: "Music\a.mp3" gives
                // "C:\Lists\Music\a.mp3".
                return string.Copy(System.IO.Path.GetDirectoryName(playListPath) +
                                System.IO.Path.DirectorySeparatorChar +
                                musicFilePath);
            }
            return null;
        }
        #endregion

        #region 公開メソッド
        /// <summary> 
        /// 再生リストファイルを読み込みます。
        /// </summary> 
        /// <param name="filePath">PlayListのファイルパス</param> 
        /// <returns>true：成功 false：失敗</returns>
        public override bool Read(string filePath)
        {
            System.IO.StreamReader sReader = null;
            try
            {
                // Returns false without reading when filePathList is null or no path is given.
                if (filePathList != null && filePath != null)
                {
                    MusicFilePathInfo filePathInfo = null;
                    string readLine = null;
                    string fileNameStr = null;

                    //ファイルパスに存在する無効な文字過程を取得
                    char[] invalidPathChars = System.IO.Path.GetInvalidPathChars();

                    // Must be set before the loop because CreateFullPath depends on it.
                    playListPath = filePath;
                    sReader = new System.IO.StreamReader(filePath, System.Text.Encoding.Default);

                    while ((readLine = sReader.ReadLine()) != null)
                    {
                        //フルパスにして取得
                        readLine = CreateFullPath(readLine);

                        //フルパス取得できなかった時はスルー
                        if (String.IsNullOrEmpty(readLine))
                        {
                            // Lines CreateFullPath cannot resolve, such as empty ones, come back
                            // null and are skipped.
                            continue;
                        }

                        //無効な文字列を含んでいるパスの時は、無視して次の行へ
                        if (readLine.IndexOfAny(invalidPathChars) != -1)
                        {
                            continue;
                        }

                        // GetFileName is guarded line by line, so one rejected path is logged and
                        // skipped rather than ending the whole read.
                        try
                        {
                            fileNameStr = System.IO.Path.GetFileName(readLine);
                        }
                        catch (ArgumentException ex)
                        {
                            BrameVo.ApplicationLog.Trace.WriteRawLine(
                                    string.Format("{0} >> {1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                            continue;
                        }

                        //ファイルパスを保持
                        filePathInfo = new MusicFilePathInfo();
                        filePathInfo.dirPath = System.IO.Path.GetDirectoryName(readLine);
                        filePathInfo.fileName = String.Copy(fileNameStr);
                        // File.Exists returns false rather than throwing for missing or
                        // inaccessible files, so those entries are flagged as not existing.
                        filePathInfo.exist_Flg = System.IO.File.Exists(readLine);
                        filePathList.Add(filePathInfo);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            //--------- 例外処理 ---------
            catch (ArgumentException ex)
            {
                // ArgumentException, for example from StreamReader for an unusable path, shows the
                // path-error message; because it is caught first, it never reaches the general
                // handler.
                BrameVo.ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));

                BrameVo.BELVELIOMessageDialog.Exception(BrameVo.DLG_LanveRex.ReturnMSG(BrameVo.MSG_LanveRex.PATH_ERROR));
                return false;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                BrameVo.ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));

                BrameVo.BELVELIOMessageDialog.Exception(BrameVo.DLG_LanveRex.ReturnMSG(BrameVo.MSG_LanveRex.FILE_NOTFOUND));
                return false;
            }
            catch (Exception ex)
            {
                BrameVo.ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));

                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
                return false;
            }
            finally
            {
                if (sReader != null)
                {
                    sReader.Close();
                }
            }
        }
        #endregion
    }
}
