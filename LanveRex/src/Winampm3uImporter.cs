/*
 * Reads an extended M3U playlist line by line with the system default encoding. Lines starting
 * with '#' and empty lines are skipped. Each other line is resolved by the inherited
 * CreateFullPath, dropped if it holds invalid path characters, and otherwise added to filePathList
 * with its directory, file name and existence flag. Returns false when filePathList or filePath is
 * null, or after an exception, which is logged and shown in a dialog.
 */
using System;
using System.Text;

namespace LanveRex
{
    /// <summary>
    /// winampで作成したm3uフォーマットファイルの読み込みを行います
    /// </summary>
    public class Winampm3uImporter : m3uFileImporter
    {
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
                if (filePathList != null && filePath != null)
                {
                    MusicFilePathInfo filePathInfo = null;
                    string readLine = null;

                    // Set before the loop because CreateFullPath resolves relative lines against
                    // it.
                    playListPath = filePath;
                    sReader = new System.IO.StreamReader(filePath, System.Text.Encoding.Default);
                    while ((readLine = sReader.ReadLine()) != null)
                    {
                        //winampフォーマットでは"#"となっている行はスルー
                        if (readLine.IndexOf('#') == 0 || String.IsNullOrEmpty(readLine))
                        {
                            continue;
                        }

                        //フルパスにして取得
                        readLine = CreateFullPath(readLine);

                        //無効な文字列を含んでいるパスの時は、無視して次の行へ
                        if (readLine.IndexOfAny(System.IO.Path.GetInvalidPathChars()) != -1)
                        {
                            continue;
                        }

                        //ファイルパスを保持
                        filePathInfo = new MusicFilePathInfo();
                        filePathInfo.dirPath = System.IO.Path.GetDirectoryName(readLine);
                        filePathInfo.fileName = System.IO.Path.GetFileName(readLine);
                        // File.Exists returns false rather than throwing for missing or
                        // inaccessible paths, so such entries end up in the not-exist list.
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
            catch (System.IO.FileNotFoundException ex)
            {
                BrameVo.ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));

                // A missing playlist file gets its own message; every other error shows its raw
                // text.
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
