/*
 * Keeps loaded Content objects in list order and builds them from file paths. AddList splits a
 * path into its drive root, short directory and short file name, loads a Content from them, and
 * appends it only when the load succeeds, recording the content's error code either way. Lookups
 * by master ID or by short path and name go through List.Find with predicates that read static
 * fields. SaveCsv writes one quoted row per content.
 */
namespace DDJContents
{
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

/// <summary>
/// ContentsListの実装
/// </summary>
public class ContentsManager : System.Collections.Generic.List<Content>, System.IDisposable
{
  /// <summary>
  /// コンストラクタ
  /// </summary>
  public ContentsManager()
  {
    contentTypeErrorCode = ContentTypeErrorEnum.CTE_NONE;
  }

  /// <summary>
  /// ファイル追加
  /// </summary>
  /// <param name="filePath"></param>
  /// <param name="tfCharCode"></param>
  public bool AddList(string filePath, TagFrameCharCode tfCharCode)
  {
    // The code is reset first, so a missing file reports CTE_NONE rather than the previous call's
    // error.
    contentTypeErrorCode = ContentTypeErrorEnum.CTE_NONE;

    if (System.IO.File.Exists(filePath) == false)
    {
      return false;
    }

    string shortPath = "";
    string shortName = "";

    // After an early failure GetShortPath returns "" and leaves both names empty, and the Content
    // is still built and loaded with those empty values.
    string rootPath = Content.GetShortPath(filePath, ref shortPath, ref shortName);

    Content c = new Content(shortPath, shortName);
    c.TFCharCode = tfCharCode;
    // Load receives the drive root as its drive letter and joins it with the short directory and
    // name. The long-form names are filled only after a successful load.
    if (c.Load(rootPath))
    {
      c.pathNameOrg = GarriZo.FileManager.GetDirectoryWithOutPathRoot(System.IO.Path.GetDirectoryName(filePath));
      c.fileNameOrg = System.IO.Path.GetFileName(filePath);
      this.Add(c);

      contentTypeErrorCode = c.ContentTypeErrorCode;

      return true;
    }

    contentTypeErrorCode = c.ContentTypeErrorCode;

    return false;
  }

  /// <summary>
  /// ファイル追加
  /// </summary>
  /// <param name="filePath"></param>
  public bool AddList(string filePath)
  {
    // Same as the overload above, except that the content keeps the TFCharCode set by Clear,
    // TFCC_LATIN1.
    contentTypeErrorCode = ContentTypeErrorEnum.CTE_NONE;

    if (System.IO.File.Exists(filePath) == false)
    {
      return false;
    }

    string shortPath = "";
    string shortName = "";

    string rootPath = Content.GetShortPath(filePath, ref shortPath, ref shortName);

    Content c = new Content(shortPath, shortName);
    if (c.Load(rootPath))
    {
      c.pathNameOrg = GarriZo.FileManager.GetDirectoryWithOutPathRoot(System.IO.Path.GetDirectoryName(filePath));
      c.fileNameOrg = System.IO.Path.GetFileName(filePath);
      this.Add(c);

      contentTypeErrorCode = c.ContentTypeErrorCode;

      return true;
    }

    contentTypeErrorCode = c.ContentTypeErrorCode;

    return false;
  }

  /// <summary>
  /// 末尾の値を返します
  /// </summary>
  /// <returns></returns>
  public Content GetLast()
  {
    // Returns null for an empty list instead of throwing.
    return (Count == 0)? null : this[this.Count - 1];
  }

  /// <summary>
  /// マスターIDでコンテンツを検索します
  /// </summary>
  /// <returns></returns>
  public Content GetContentByMT_DB_ID(UInt16 mID)
  {
    // 0xFFFF is the value Clear gives masterID, so it is refused rather than matching every
    // content that has no ID yet.
    if (this.Count > 0 && mID != 0xFFFF)
    {
      // CompMasterID reads findMasterID from a static field shared by all instances and threads,
      // so the field is set just before Find. Find returns the first match in list order, or null.
      findMasterID = mID;
      return this.Find(CompMasterID);
    }
    return null;
  }

  /// <summary>
  /// パスとファイル名でコンテンツを検索します
  /// </summary>
  /// <param name="filePath"></param>
  /// <param name="fileName"></param>
  /// <returns></returns>
  public Content GetContentByPath(string filePath, string fileName)
  {
    if (this.Count > 0 && fileName != null && fileName.Length > 0)
    {
      // Matching is ordinal and ignores case on pathName and fileName, which hold the short forms,
      // so callers must pass short names. A null filePath never matches.
      findPath = filePath;
      findFileName = fileName;
      return this.Find(CompPath);
    }
    return null;
  }

  static UInt16 findMasterID = 0;
  static bool CompMasterID(Content c)
  {
    return c.masterID == findMasterID;
  }
  /// <summary>
  /// ファイルリスト取得
  /// </summary>
  /// <param name="drvLetter">ドライブレター</param>
  /// <returns>ファイルリスト</returns>
  public string[] GetFilePathList(string drvLetter)
  {
    // The array grows by one per content, so its order and length match the list. Each entry is
    // drvLetter joined with the content's pathName and fileName.
    string[] list = new string[0];

    for (int i = 0; i < this.Count; i++)
    {
      int index = list.Length;
      System.Array.Resize(ref list, index + 1);
      list[index] = System.IO.Path.Combine(drvLetter, System.IO.Path.Combine(this[i].pathName, this[i].fileName));
    }

    return list;
  }

  public bool SaveCsv(string path)
  {
    string fileStr;
    string par;
    int totalSeconds;

    // Encoding.UTF8 makes the writer emit a byte order mark, and false for append overwrites an
    // existing file.
    StreamWriter outStreamWriter = new System.IO.StreamWriter(path, false, System.Text.Encoding.UTF8);

    try
    {
      int no = 0;
      outStreamWriter.WriteLine( "\"No.\",\"Title\",\"Artist\",\"Album\",\"Genre\",\"Time\",\"Year\",\"BPM\",\"FileName\"" );
      foreach (Content item in this)
      {
        no++;
        fileStr = "\"" + no.ToString() + "\"";

        fileStr += ",";
        // Text cells are wrapped in double quotes, and any embedded quote is doubled, so a"b
        // becomes "a""b".
        fileStr += "\"" + item.MusicName.GetString().Replace("\"", "\"\"") + "\"";

        fileStr += ",";
        fileStr += "\"" + item.Artist.GetString().Replace("\"", "\"\"") + "\"";

        fileStr += ",";
        fileStr += "\"" + item.Album.GetString().Replace("\"", "\"\"") + "\"";

        fileStr += ",";
        fileStr += "\"" + item.MusicGenre.GetString().Replace("\"", "\"\"") + "\"";

        fileStr += ",";
        // Duration is divided by 75 to get whole seconds and then formatted through TimeSpan.Parse
        // as hours:minutes:seconds. Example: 27000 gives 360 s, then minutes 6 and seconds 0, then
        // "0:6:00", which is written as 00:06:00.
        totalSeconds = (int)(item.Duration / 75);

        int minutes, seconds;
        minutes = totalSeconds / 60;
        seconds = totalSeconds - minutes * 60;
        par = ":";
        TimeSpan ts = TimeSpan.Parse(((minutes / 60).ToString() + par + (minutes % 60).ToString() + par + seconds.ToString("#00")));
        par = "\"";
        fileStr += par + ts + par;

        fileStr += ",";
        // The year and BPM cells stay empty, without quotes, when the value is negative, as for
        // the unset -1. BPM is printed with integer division by 10, so 1285 becomes 128.
        if (item.RecYearN >= 0)
        {
          par = "\"";
          fileStr += par + item.RecYearN + par;
        }

        fileStr += ",";
        if (item.Bpm >= 0)
        {
          par = "\"";
          fileStr += par + (item.Bpm / 10) + par;
        }

        fileStr += ",";
        par = "\"";
        fileStr += par + item.fileNameOrg + par;

        outStreamWriter.WriteLine(fileStr);
      }
    }
    catch (System.Exception ex)
    {
      // Any exception while writing returns false. The partly written file stays on disk and is
      // closed by the finally.
      System.Diagnostics.Debug.WriteLine("SaveCsv : " + ex.Message);
      return false;
    }
    finally
    {
      outStreamWriter.Close();
    }
    return true;
  }
    
  static string findPath = null;
  static string findFileName = null;
  static bool CompPath(Content c)
  {
    return (c.pathName.Equals(findPath, StringComparison.OrdinalIgnoreCase) && c.fileName.Equals(findFileName, StringComparison.OrdinalIgnoreCase)) ? true : false;
  }

  /// <summary>
  /// エラーコード
  /// </summary>
  public ContentTypeErrorEnum ContentTypeErrorCode
  {
    get { return contentTypeErrorCode; }
  }

  /// <summary>
  /// エラーコード
  /// </summary>
  ContentTypeErrorEnum contentTypeErrorCode;

  /// <summary>
  /// リソースの開放を行います。
  /// </summary>
  /// <param name="disposing">Disposeからの呼び出しならtrue</param>
  protected virtual void Dispose(bool disposing)
  {
  }

  /// <summary>
  /// リソースの開放を行います。
  /// </summary>
  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

}

}
