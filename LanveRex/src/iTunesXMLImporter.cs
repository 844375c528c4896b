/*
 * Reads an iTunes library plist into the base class's path list. Read loads the XML and finds the
 * dict stored under Tracks. For each track it takes Location with GetDictValue and turns that file
 * URL into a local path with CreateFilePath, then records the directory, the name and whether the
 * file exists. Problems are logged and shown in a message dialog, and Read returns false.
 */
using System;
using System.Text;
using System.Xml;

namespace LanveRex
{
    /// <summary>
    /// iTunesのライブラリファイル(iTunes Music Library.xml)の読み込みを行います
    /// </summary>
    public class iTunesXMLImporter : BasePlayListImporter
    {
        #region プロテクテッド メソッド

        /// <summary> 
        /// plistのdict要素から、キーに対応する値の要素を取得します。 
        /// </summary> 
        /// <param name="dict">dict要素</param> 
        /// <param name="key">キー</param> 
        /// <returns>値の要素 見つからない時：null</returns>
        protected XmlElement GetDictValue(XmlElement dict, string key)
        {
            // A plist dict lists a key element followed by its value element, so the value is the
            // next element sibling after the matching key; only direct children are searched, and
            // the first match wins.
            XmlNode node = dict.FirstChild;
            while (node != null)
            {
                if (node is XmlElement && node.Name == "key" && node.InnerText == key)
                {
                    node = node.NextSibling;
                    // Skips whitespace, comments and other non-element nodes between the key and
                    // its value.
                    while (node != null && !(node is XmlElement))
                    {
                        node = node.NextSibling;
                    }
                    // Null when the key is the last child.
                    return node as XmlElement;
                }
                node = node.NextSibling;
            }
            return null;
        }

        /// <summary> 
        /// LocationのURL(file://localhost/...)からファイルパスを作成します。 
        /// </summary> 
        /// <param name="location">Location</param> 
        /// <returns>ファイルパス ファイルのURLでない時：null</returns>
        protected string CreateFilePath(string location)
        {
            // Only file URLs give a path; streams and other schemes return null, and the scheme
            // check ignores case.
            if (String.IsNullOrEmpty(location) || !location.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            string path = location.Substring("file://".Length);
            if (path.StartsWith("localhost/", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring("localhost".Length);
            }
            else if (path.IndexOf('/') != 0)
            {
                //ホスト名付きはネットワークパス
                path = "//" + path;
            }
            // Percent codes such as %20 are decoded only here, after the prefix checks.
            path = Uri.UnescapeDataString(path);

            //"/C:/..."のようにドライブ名が付いている時は先頭の"/"を除く
            if (path.Length > 2 && path[0] == '/' && path[2] == ':')
            {
                path = path.Substring(1);
            }
            // URL separators become the platform's separator, which is a backslash on Windows.
            return path.Replace('/', System.IO.Path.DirectorySeparatorChar);
        }
        #endregion

        #region 公開メソッド
        /// <summary> 
        /// iTunesのライブラリファイルを読み込みます。
        /// </summary> 
        /// <param name="filePath">ライブラリファイルのパス</param> 
        /// <returns>true：成功 false：失敗</returns>
        public override bool Read(string filePath)
        {
            try
            {
                // Without Init, filePathList is null; in that case, or with a null path, Read
                // returns false and shows nothing.
                if (filePathList != null && filePath != null)
                {
                    MusicFilePathInfo filePathInfo = null;
                    string musicFilePath = null;

                    // Set before loading, so it stays set even when loading then fails.
                    playListPath = filePath;

                    //DTDは取りに行かない
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // Ignore lets the plist DOCTYPE through, where the default Prohibit setting
                    // would throw an XmlException.
                    settings.DtdProcessing = DtdProcessing.Ignore;
                    settings.XmlResolver = null;

                    XmlDocument doc = new XmlDocument();
                    using (XmlReader reader = XmlReader.Create(filePath, settings))
                    {
                        doc.Load(reader);
                    }

                    //plist > dict > Tracks(dict) の形でなければiTunesのライブラリではない
                    XmlElement root = doc.DocumentElement;
                    // root["dict"] is the first child element named dict.
                    XmlElement rootDict = (root != null && root.Name == "plist") ? root["dict"] : null;
                    XmlElement tracks = (rootDict != null) ? GetDictValue(rootDict, "Tracks") : null;
                    if (tracks == null || tracks.Name != "dict")
                    {
                        BrameVo.BELVELIOMessageDialog.Error(BrameVo.DLG_LanveRex.ReturnMSG(BrameVo.MSG_LanveRex.FILETYPE_ERROR));
                        return false;
                    }

                    // Only the dict children are used; the key elements between them are skipped.
                    foreach (XmlNode track in tracks.ChildNodes)
                    {
                        if (!(track is XmlElement) || track.Name != "dict")
                        {
                            continue;
                        }

                        XmlElement location = GetDictValue((XmlElement)track, "Location");

                        //ファイルでない曲(ストリーム等)はスルー
                        musicFilePath = (location != null) ? CreateFilePath(location.InnerText) : null;
                        if (String.IsNullOrEmpty(musicFilePath))
                        {
                            continue;
                        }

                        //ファイルパスを保持
                        filePathInfo = new MusicFilePathInfo();
                        filePathInfo.dirPath = System.IO.Path.GetDirectoryName(musicFilePath);
                        filePathInfo.fileName = System.IO.Path.GetFileName(musicFilePath);
                        // Missing files are still added, with exist_Flg false.
                        filePathInfo.exist_Flg = System.IO.File.Exists(musicFilePath);
                        // Entries are appended to what the list already holds, so a second Read
                        // without Init adds to the first.
                        filePathList.Add(filePathInfo);
                    }
                    // True even when no track had a file location.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            //--------- 例外処理 ---------
            catch (XmlException ex)
            {
                // XmlException covers malformed XML.
                BrameVo.ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));

                BrameVo.BELVELIOMessageDialog.Exception(BrameVo.DLG_LanveRex.ReturnMSG(BrameVo.MSG_LanveRex.XMLFILE_ERROR));
                return false;
            }
            catch (System.IO.DirectoryNotFoundException ex)
            {
                // The directory-not-found and file-not-found cases arise when filePath is opened.
                BrameVo.ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));

                BrameVo.BELVELIOMessageDialog.Exception(BrameVo.DLG_LanveRex.ReturnMSG(BrameVo.MSG_LanveRex.DIR_NOTFOUND));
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
                // The catch-all comes last because C# requires the more specific catches first;
                // here the dialog shows the exception's own message.
                BrameVo.ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));

                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
                return false;
            }
        }
        #endregion
    }
}
