/*
 * Holds one audio file's tag values (title, artist, album, genre, year, BPM, duration) and loads
 * or saves them through an ID3Tag or a RiffTag, either on the calling thread or on a worker
 * thread. Load runs LoadState and then ReadParams. The drive letter passed in is later joined with
 * the stored short-form pathName and fileName to reach the file. LoadAsync and SaveAsync record
 * the drive letter and set their flags on the calling thread, then start a new thread that runs
 * Load or Save, stores the result and raises loaded or saved. Callers poll IsLoding or IsSaving
 * and then the matching result getter.
 */
namespace DDJContents
{
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using BrameVo;
using GarriZo;
using DDJString;
using JalreLor;
using System.Runtime.InteropServices;

/// <summary>
/// コンテンスファイルの実装
/// </summary>
public partial class Content: IDisposable
{
  #region Public Consntructor

  /// <summary>
  /// コンストラクタ
  /// </summary>
  /// <param name="fpath">ファイルパス</param>
  /// <param name="fname">ファイル名</param>
  public Content(string fpath, string fname)
  {
    // Clear sets fileName and pathName to empty strings, so the names must be assigned after it,
    // not before.
    Clear();
    pathName = fpath;
    fileName = fname;
  }

  #endregion

  /// <summary>
  /// ショートパス名の取得
  /// </summary>
  [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
  static extern uint GetShortPathName(string longPath, StringBuilder shortPath, int bufferLength);

  /// <summary>
  /// 情報のクリア
  /// </summary>
  public void Clear()
  {
    // Every ByteString field gets a fresh empty instance, so the tag getters hand out an empty
    // value rather than null after Clear. The RecYearN setter and SaveCsv treat -1 as no value,
    // and 0xffff is the master ID that ContentsManager.GetContentByMT_DB_ID refuses to search for.
    // riffTag is not reset here.
    id3Tag = null;
    masterID = 0xffff;
    fileFormatTblID = 0xffff;
    musicName = new ByteString();
    artist = new ByteString();
    album = new ByteString();
    recYear = new ByteString();
    comment = new ByteString();
    trackNo = new ByteString();
    musicGenre = new ByteString();
    bpm = -1;
    recYearN = -1;
    verInfo = 0x30303030;
    duration = 0;
    fileName = "";
    pathName = "";
    fileNameOrg = "";
    pathNameOrg = "";
    mediaType = MediaType.MT_FAIL;
    tagType = TagType.TT_NONE;

    // Clearing loaded and saved drops any handlers already attached, so handlers must be attached
    // again after a later call to Clear.
    loaded = null;
    saved = null;
    loading = false;
    saving = false;
    loadingDrvLetter = "";
    savingDrvLetter = "";
    loadingResult = false;
    savingResult = false;
    mhInfo = null;

    contentTypeErrorCode = ContentTypeErrorEnum.CTE_NONE;
    tfCharCode = TagFrameCharCode.TFCC_LATIN1;

    tagV1Support = true;

  }

  /// <summary>
  /// ファイル読み込み
  /// </summary>
  /// <param name="drvLetter">ドライブレター</param>
  /// <returns>成功すればtrue</returns>
  public bool Load(string drvLetter)
  {
    // loading is set here as well as in LoadAsync, and the finally below resets it on every exit
    // path, including an early false from LoadState.
    loading = true;
    try
    {
      // ファイルの状態取得
      if (!LoadState(drvLetter))
      {
        // When LoadState reports failure, ReadParams is skipped and Load returns false.
        return false;
      }

      // ファイルのタグ情報の取得
      ReadParams(drvLetter);

      return true;
    }
    catch (Exception ex)
    {
      // Any exception is passed to FormApp.ErrorExit. If that call returns, control leaves through
      // the finally and reaches the final return false.
      FormApp.ErrorExit(ex, "DDJContets.dll" + " [Content::Load]");
    }
    finally
    {
      loading = false;
    }

    return false;
  }

  /// <summary>
  /// ファイル読み込み(非同期）
  /// </summary>
  /// <param name="drvLetter">ドライブレター</param>
  public void LoadAsync(string drvLetter)
  {
    // loadingResult is reset before the thread starts, so a poll of IsLodingResult cannot show the
    // result of an earlier load.
    loadingResult = false;
    loadingDrvLetter = drvLetter;
    loading = true;
    // The thread is started with a null argument, so the loaded handler receives null as its
    // sender and runs on this worker thread, not on the caller's thread.
    Thread thread = new Thread(LoadAsyncDoWork);
    thread.Start(null);
  }

  /// <summary>
  /// 読込み中か？
  /// </summary>
  /// <returns>読込み中はtrue</returns>
  public bool IsLoding()
  {
    // On the asynchronous path, Load's finally clears this flag before LoadAsyncDoWork assigns
    // Load's return value to loadingResult.
    return loading;
  }

  /// <summary>
  /// 非同期読み込みOKか？
  /// </summary>
  /// <returns>成功すればtrue</returns>
  public bool IsLodingResult()
  {
    return loadingResult;
  }

  /// <summary>
  /// 書き込み処理(非同期）
  /// </summary>
  /// <param name="drvLetter">ドライブレター</param>
  public void SaveAsync(string drvLetter)
  {
    // Same order as LoadAsync: the result is cleared and the drive letter stored before the worker
    // thread can read them.
    savingResult = false;
    savingDrvLetter = drvLetter;
    saving = true;
    Thread thread = new Thread(SaveAsyncDoWork);
    thread.Start(null);
  }
  
  /// <summary>
  /// 書き込み中か？
  /// </summary>
  /// <returns>書き込み中はtrue</returns>
  public bool IsSaving()
  {
    return saving;
  }

  /// <summary>
  /// 非同期書き込みOKか？
  /// </summary>
  /// <returns>成功すればtrue</returns>
  public bool IsSavingResult()
  {
    return savingResult;
  }

  /// <summary>
  /// ショートパスの取得
  /// </summary>
  /// <param name="filePath"></param>
  /// <param name="shortPath"></param>
  /// <param name="shortName"></param>
  /// <returns>ルートパス</returns>
  public static string GetShortPath(string filePath, ref string shortPath, ref string shortName)
  {
    // errorCode records the last step reached so the catch can log it. For example, 105 means the
    // exception came from the GetShortPathName call on the file, and 108 or 109 from the directory
    // part.
    int errorCode = 100;
    try
    {
      // An empty path, a missing file or an early exception returns "" and leaves shortPath and
      // shortName as the caller passed them, because both are assigned only near the end.
      if (filePath == "")
      {
        return "";
      }

      errorCode = 101;
      if (!System.IO.File.Exists(filePath))
      {
        ApplicationLog.Trace.WriteLine("not exist path: " + filePath);
        return "";
      }

      errorCode = 102;

      // This root is the value ContentsManager later hands to Content.Load as the drive letter.
      string root = FileManager.GetDriveRoot(filePath);

      errorCode = 103;

      errorCode = 104;
      // GetShortPathName writes the short form of the full path into a 1024-character buffer, and
      // only the file-name part of that text is kept.
      StringBuilder sb = new StringBuilder(1024);
      errorCode = 105;

      Content.GetShortPathName(filePath, sb, sb.Capacity);

      errorCode = 106;
      shortName = System.IO.Path.GetFileName(sb.ToString());

      errorCode = 107;
      sb = new StringBuilder(1024);
      errorCode = 108;

      // The directory is shortened on its own and passed through
      // FileManager.GetDirectoryWithOutPathRoot, so root and shortPath come back separately and
      // callers join them again with Path.Combine.
      String dir = System.IO.Path.GetDirectoryName(filePath);

      errorCode = 109;

      Content.GetShortPathName(dir, sb, sb.Capacity);

      errorCode = 110;
      shortPath = FileManager.GetDirectoryWithOutPathRoot(sb.ToString());

      errorCode = 111;

      return root;
    }
    catch (Exception ex)
    {
      ApplicationLog.Trace.WriteLine("ExMsg: " + ex.Message);
      ApplicationLog.Trace.WriteLine("errorCode: " + errorCode);
      return "";

    }
    finally
    {
    }
  }

  /// <summary>
  /// ファイル名取得
  /// </summary>
  /// <param name="filePath"></param>
  private void SetFileNames(string filePath)
  {
    // Keeps both forms of the name: pathNameOrg and fileNameOrg take the path as given, while
    // pathName and fileName take the Win32 short form used by the drive-letter joins. An empty or
    // missing path returns without touching any field.
    if (filePath == "")
    {
      return;
    }
    if (!System.IO.File.Exists(filePath))
    {
      return;
    }

    this.pathNameOrg = FileManager.GetDirectoryWithOutPathRoot(System.IO.Path.GetDirectoryName(filePath));
    this.fileNameOrg = System.IO.Path.GetFileName(filePath);

    StringBuilder sb = new StringBuilder(1024);

    Content.GetShortPathName(filePath, sb, sb.Capacity);

    fileName = System.IO.Path.GetFileName(sb.ToString());
    sb = new StringBuilder(1024);
    Content.GetShortPathName(System.IO.Path.GetDirectoryName(filePath), sb, sb.Capacity);
    this.pathName = FileManager.GetDirectoryWithOutPathRoot(sb.ToString());
  }

  #region Property of Tag Status
  /// <summary>
  /// 曲名
  /// </summary>
  public ByteString MusicName
  {
    get { return musicName; }
    set { musicName = value; }
  }

  /// <summary>
  /// アーティスト
  /// </summary>
  public ByteString Artist
  {
    get { return artist; }
    set { artist = value; }
  }

  /// <summary>
  /// アルバム
  /// </summary>
  public ByteString Album
  {
    get { return album; }
    set { album = value; }
  }

  /// <summary>
  /// ジャンル
  /// </summary>
  public ByteString MusicGenre
  {
    get { return musicGenre; }
    set { musicGenre = value; }
  }

  /// <summary>
  /// 録音年
  /// </summary>
  public ByteString RecYear
  {
    get { return recYear; }
    set { recYear = value; }
  }

  /// <summary>
  /// 録音年(数値)
  /// </summary>
  public short RecYearN
  {
    get { return recYearN; }
    set
    {
      // Only -1 or a year from RY_MIN to RY_MAX inclusive (1901 to 2100) is stored, and anything
      // else becomes -1. For example, 1900 and 2101 both become -1, while 2100 is kept.
      if (value == -1)
      {
        recYearN = -1;
      }
      else if (value >= (int)RecYearEnum.RY_MIN && value <= (int)RecYearEnum.RY_MAX)
      {
        recYearN = value;
      }
      else
      {
        recYearN = -1;
      }
    }
  }

  /// <summary>
  /// コメント
  /// </summary>
  public ByteString Comment
  {
    get { return comment; }
  }

  /// <summary>
  /// トラック番号
  /// </summary>
  public ByteString TrackNo
  {
    get { return trackNo; }
  }

  /// <summary>
  /// BPM
  /// </summary>
  public int Bpm
  {
    // Stored unscaled: SaveCsv prints Bpm / 10, so a stored 1285 is written as 128.
    get { return bpm; }
    set { bpm = value; }
  }

  /// <summary>
  /// バージョン情報
  /// </summary>
  public UInt32 VerInfo
  {
    get { return verInfo; }
  }

  /// <summary>
  /// 演奏時間
  /// </summary>
  public UInt32 Duration
  {
    // SaveCsv divides this by 75 to get seconds, so 27000 is written as six minutes.
    get { return duration; }
    set { duration = value; }
  }

  /// <summary>
  /// コンテントのタイプエラー
  /// </summary>
  public ContentTypeErrorEnum ContentTypeErrorCode
  {
    get { return contentTypeErrorCode; }
  }

  /// <summary>
  /// 読み込むフレームデータのキャラクタコード
  /// </summary>
  public TagFrameCharCode TFCharCode
  {
    get { return tfCharCode; }
    set { tfCharCode = value; }
  }

  /// <summary>
  /// MHInfo
  /// </summary>
  public MusicHeaderInfo MHInfo
  {
    get { return mhInfo; }
  }

  /// <summary>
  /// v1.1をサポートするか
  /// </summary>
  public bool TagV1Support
  {
    get { return tagV1Support; }
    set { tagV1Support = value; }
  }


  #endregion

  /// <summary>
  /// Stringの取得
  /// </summary>
  /// <param name="tv"></param>
  /// <param name="value"></param>
  /// <returns></returns>
  public string GetString(TagValue tv, ByteString value)
  {
    // A null or empty value gives "". Otherwise the encoding starts as Encoding.Default and, for a
    // TT_ID3 content with a loaded tag, is replaced by the one ID3FrameItem.GetEncByCharCode gives
    // for the char code of tv's frame.
    if (value.IsNullOrEmpty())
    {
      return "";
    }

    System.Text.Encoding enc = System.Text.Encoding.Default;
    if (this.tagType == TagType.TT_ID3)
    {
      // IDv2ならエンコードタイプを取得する
      if (id3Tag != null)
      {
        enc = ID3FrameItem.GetEncByCharCode(id3Tag.GetCharCode(tv));
      }
    }

    value.Encoding = enc;

    return value.GetString();
  }

  /// <summary>
  /// Stringの取得
  /// </summary>
  /// <param name="value"></param>
  /// <returns></returns>
  public static string GetString(ByteString value)
  {
    // Unlike the overload above, this decodes with whatever Encoding the ByteString already holds.
    return value.IsNullOrEmpty() ? "" : value.GetString();
  }

  /// <summary>
  /// 改行対応Stringの取得
  /// </summary>
  /// <param name="value"></param>
  /// <returns></returns>
  public static string GetStringMultiLine(ByteString value)
  {
    // Splits the raw bytes at zero bytes, decodes each non-empty run with Encoding.Default and
    // joins the runs with no separator. Example: bytes {p, q, 0, r} give the run p q followed by
    // the run r, and the last byte is counted into its run even when it is not zero. str starts as
    // null, so an empty byte array returns null rather than "".
    if (value == null)
    {
      return "";
    }

    string str = null;
    int cnt = 0;
    int l = 0;
    byte[] bytes = value.GetByteString();

    int len = bytes.Length;
    for (int i = 0; i < len; i++)
    {
      if (bytes[i] == 0 || i == len - 1)
      {
        if (bytes[i] != 0)
        {
          cnt++;    // 終端がヌル文字でない最後のバイト
        }
        if (cnt > 0)
        {
          byte[] tmp = new byte[cnt];

          Array.Copy(bytes, l, tmp, 0, cnt);
          str += System.Text.Encoding.Default.GetString(tmp);

          // l moves past the run and its terminating zero; after a first run of 2 bytes, l = 2 + 0
          // + 1 = 3.
          l = cnt + l + 1;

          cnt = 0;
          continue;
        }
      }

      cnt++;
    }

    return str;
  }

  /// <summary>
  /// string -> bytestring
  /// </summary>
  /// <param name="value"></param>
  /// <returns></returns>
  public static ByteString GetBytes(string value)
  {
    ByteString bStr = new ByteString();

    bStr.SetString(value);

    return bStr;
  }

  /// <summary>
  /// ByteString->UInt16
  /// </summary>
  /// <param name="value"></param>
  /// <param name="defValue"></param>
  /// <returns></returns>
  public static UInt16 GetUInt16(ByteString value, UInt16 defValue)
  {
    // defValue comes back for a null or empty value and for any text UInt16.TryParse rejects, such
    // as "abc" or "70000" (above 65535). The reassignment is needed because TryParse sets ret to 0
    // on failure.
    UInt16 ret = defValue;

    if (value.IsNullOrEmpty() == false)
    {
      if (!UInt16.TryParse(value.GetString(), out ret))
      {
        ret = defValue;
      }
      return ret;
    }
    else
    {
      return ret;
    }
  }

  /// <summary>
  /// ByteString->double
  /// </summary>
  /// <param name="value"></param>
  /// <param name="defValue"></param>
  /// <returns></returns>
  public static double GetDouble(ByteString value, double defValue)
  {
    // Same pattern as GetUInt16. double.TryParse uses the current culture, so the decimal
    // separator follows the machine's settings.
    double ret = defValue;

    if (value.IsNullOrEmpty() == false)
    {
      if (!double.TryParse(value.GetString(), out ret))
      {
        ret = defValue;
      }
      return ret;
    }
    else
    {
      return ret;
    }
  }

  /// <summary>
  /// ID3ファイル読み込み
  /// </summary>
  /// <param name="br">Br</param>
  /// <returns></returns>
  bool LoadID3(System.IO.BinaryReader br)
  {
    // id3Tag is replaced before loading, so after a failed load it holds the new, unloaded
    // instance rather than any earlier tag.
    id3Tag = new ID3Tag();
    return id3Tag.Load(br);
  }

  /// <summary>
  /// ファイル読込み
  /// </summary>
  /// <param name="filePath"></param>
  /// <returns></returns>
  bool LoadID3(string filePath)
  {
    // A missing file returns false and leaves id3Tag unchanged.
    if (System.IO.File.Exists(filePath))
    {
      id3Tag = new ID3Tag();
      return id3Tag.Load(filePath);
    }
    else
    {
      return false;
    }
  }

  /// <summary>
  /// RIFF-ID3のファイル読込み
  /// </summary>
  /// <param name="br"></param>
  /// <returns></returns>
  bool LoadRIFF(System.IO.BinaryReader br)
  {
    // As with LoadID3, riffTag is replaced before loading, and the path overload leaves it
    // unchanged when the file does not exist.
    riffTag = new RiffTag();
    return riffTag.Load(br);
  }

  /// <summary>
  /// パスよりRIFF-ID3のファイル読込み
  /// </summary>
  /// <param name="filePath"></param>
  /// <returns></returns>
  bool LoadRIFF(string filePath)
  {
    if (System.IO.File.Exists(filePath))
    {
      riffTag = new RiffTag();
      return riffTag.Load(filePath);
    }
    else
    {
      return false;
    }
  }

  /// <summary>
  /// ID3　タグデータをメンバに格納する
  /// </summary>
  /// <param name="drvLetter">ドライブレター</param>
  void ReadParamsID3(string drvLetter)
  {
    // Fills the fields from id3Tag, with a major version of 1 passed to the getters as the v1
    // flag. BPM has no v1 fallback.
    if (id3Tag != null)
    {
      bool fromV1 = id3Tag.GetMajorVer() == 1;
      GetMusicName(fromV1);
      GetArtist(fromV1);
      GetAlbum(fromV1);
      GetMusicGenre(fromV1);
      GetRecYear(fromV1);
      GetBPM();
      if ((musicName.IsNullOrEmpty()) ||
           (artist.IsNullOrEmpty()) ||
           (album.IsNullOrEmpty()) ||
           (musicGenre.IsNullOrEmpty()) ||
           (recYear.IsNullOrEmpty() && recYearN == -1))
      {
        //v2のタグで、不足している場合はv1のタグから拝借する
        //v1を読み込んで、適当に値をセットする

        if (id3Tag.GetMajorVer() == 2 && tagV1Support == true)
        {
          // The fallback opens the file again at drvLetter, pathName and fileName as a separate v1
          // tag. It runs only for a v2 tag with tagV1Support on, and only when title, artist,
          // album or genre is empty or the year is missing in both forms.
          System.IO.FileInfo fInfo = new System.IO.FileInfo(
              System.IO.Path.Combine(
              drvLetter, System.IO.Path.Combine(pathName, fileName)));
          if (fInfo.Exists)
          {
            ID3Tag v1Tag = new ID3Tag();
            if (v1Tag.LoadV1(fInfo.FullName))
            {
              // Each missing value is copied from the v1 tag into id3Tag, and the matching getter
              // is run again with the v1 flag, so id3Tag itself now holds the borrowed value.
              if (musicName.IsNullOrEmpty() && v1Tag.GetData(TagValue.TAG_TITLE).IsNullOrEmpty() == false)
              {
                ByteString cpy = v1Tag.GetData(TagValue.TAG_TITLE);
                id3Tag.SetData(TagValue.TAG_TITLE, cpy);
                GetMusicName(true);
              }
              if (artist.IsNullOrEmpty() && v1Tag.GetData(TagValue.TAG_ARTIST).IsNullOrEmpty() == false)
              {
                ByteString cpy = v1Tag.GetData(TagValue.TAG_ARTIST);
                id3Tag.SetData(TagValue.TAG_ARTIST, cpy);
                GetArtist(true);
              }
              if (album.IsNullOrEmpty() && v1Tag.GetData(TagValue.TAG_ALBUM).IsNullOrEmpty() == false)
              {
                ByteString cpy = v1Tag.GetData(TagValue.TAG_ALBUM);
                id3Tag.SetData(TagValue.TAG_ALBUM, cpy);
                GetAlbum(true);
              }
              if (musicGenre.IsNullOrEmpty() && v1Tag.GetData(TagValue.TAG_GENRE).IsNullOrEmpty() == false)
              {
                // Genre is handled differently. The first byte of the v1 field indexes
                // GenreTable.names, is used only if it is at most GenreTable.Max, and is written
                // straight into musicGenre without touching id3Tag. For example, a byte of 17
                // gives GenreTable.names[17] when Max is 17 or more.
                UInt16 genre = v1Tag.GetData(TagValue.TAG_GENRE).GetByteString()[0];
                if (genre < GenreTable.Max + 1)
                {
                  ByteString cpy = v1Tag.GetData(TagValue.TAG_GENRE);
                  musicGenre.Encoding = cpy.Encoding;
                  musicGenre.SetString(GenreTable.names[genre]);
                }
              }
              // The year is borrowed only when both the text form and recYearN are unset.
              if (recYear.IsNullOrEmpty() && recYearN == -1 && v1Tag.GetData(TagValue.TAG_YEAR).IsNullOrEmpty() == false)
              {
                ByteString cpy = v1Tag.GetData(TagValue.TAG_YEAR);
                id3Tag.SetData(TagValue.TAG_YEAR, cpy);
                GetRecYear(true);
              }

            }
          }
        }
      }

    }
  }

  /// <summary>
  /// RIFF-ID3　タグデータをメンバに格納する
  /// </summary>
  void ReadParamsRIFF()
  {
    // riffTag must already be set by LoadRIFF. When the WAVE file held no ID3 chunk,
    // riffTag.id3Tag is null and every field keeps the value Clear gave it.
    bool fromV1;
    if (riffTag.id3Tag != null)
    {
      fromV1 = riffTag.id3Tag.GetMajorVer() == 1;
      GetMusicName(fromV1);
      GetArtist(fromV1);
      GetAlbum(fromV1);
      GetMusicGenre(fromV1);
      GetRecYear(fromV1);
      GetBPM();
    }
  }

  /// <summary>
  /// 読み込み処理
  /// </summary>
  /// <param name="obj">イベント送信元</param>
  private void LoadAsyncDoWork(object obj)
  {
    // Runs on the worker thread. loaded fires only after loadingResult is stored, with the null
    // thread argument as its sender.
    loadingResult = Load(loadingDrvLetter);
    if (loaded != null)
    {
      loaded(obj, new EventArgs());
    }
  }

  /// <summary>
  /// ID3Tagの作成または、既存データの上書きを行う
  /// </summary>
  void WriteParamsID3()
  {
    // A content with no tag gets a new one from CreateTag(2, 3, 0) and is marked TT_ID3, and a
    // major-version-1 tag is upgraded. The setters run only after any creation or upgrade.
    if (id3Tag == null)
    {
      id3Tag = new ID3Tag();

      id3Tag.CreateTag(2, 3, 0);
      tagType = TagType.TT_ID3;
    }

    if (id3Tag.GetMajorVer() == 1)
    {
      // IDv1.1をIDv2にアップグレードする
      UpgradeID3v1Tov2(3, 0);
    }

    SetMusicName();
    SetArtist();
    SetAlbum();
    SetMusicGenre();
    SetRecYear();
    SetBPM();
    SetVerInfo();
    SetDuration();
  }
  
  /// <summary>
  /// ID3Tagの作成または、既存データの上書きを行う
  /// </summary>
  void WriteParamsRIFF()
  {
    // Same sequence for the tag embedded in riffTag, which must not be null. A newly created
    // embedded tag marks the content TT_RIFF.
    if (riffTag.id3Tag == null)
    {
      riffTag.id3Tag = new ID3Tag();

      riffTag.id3Tag.CreateTag(2, 3, 0);
      tagType = TagType.TT_RIFF;
    }

    if (riffTag.id3Tag.GetMajorVer() == 1)
    {
      // IDv1.1をIDv2にアップグレードする
      UpgradeID3v1Tov2(3, 0);
    }

    SetMusicName();
    SetArtist();
    SetAlbum();
    SetMusicGenre();
    SetRecYear();
    SetBPM();
    SetVerInfo();
    SetDuration();
  }

  /// <summary>
  /// 書き込み処理
  /// </summary>
  /// <param name="obj">イベント送信元</param>
  private void SaveAsyncDoWork(object obj)
  {
    // Mirrors LoadAsyncDoWork: saved fires on the worker thread after savingResult is stored.
    savingResult = Save(savingDrvLetter);
    if (saved != null)
    {
      saved(obj, new EventArgs());
    }
  }

  private void GetTrackNo(bool loadFromV1)
  {
  }

  private void GetComment(bool loadFromV1)
  {
  }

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
    // Dispose(bool) releases nothing here, so this call only suppresses finalization.
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// fileName and pathName hold the short-form name and the directory as returned by
  /// GetDirectoryWithOutPathRoot. fileNameOrg and pathNameOrg hold the long forms taken from the
  /// path as given.
  /// </summary>
  public string fileName;
  public string pathName;
  public string fileNameOrg;
  public string pathNameOrg;
  public MediaType mediaType;
  public TagType tagType;
  /// <summary>
  /// Both handlers are invoked on the worker thread started by LoadAsync or SaveAsync.
  /// </summary>
  public System.EventHandler loaded;
  public System.EventHandler saved;
  /// <summary>
  /// Clear sets both IDs to 0xffff, a master ID that GetContentByMT_DB_ID never matches.
  /// </summary>
  public UInt16 masterID;
  public UInt16 fileFormatTblID;

  // タグ初期化で初期化する部品
  ByteString musicName;
  ByteString artist;
  ByteString album;
  ByteString recYear;
  /// <summary>
  /// -1 when no valid year is known; see the RecYearN setter.
  /// </summary>
  Int16 recYearN;
  ByteString comment;
  ByteString trackNo;
  ByteString musicGenre;
  Int32 bpm;
  UInt32 verInfo;
  UInt32 duration;

  /// <summary>
  /// id3Tag holds a standalone ID3 tag, while riffTag holds a WAVE file whose own id3Tag member
  /// carries the tag. GetString consults id3Tag only when tagType is TT_ID3.
  /// </summary>
  ID3Tag id3Tag;
  RiffTag riffTag;
  
  /// <summary>
  /// Set on the caller's thread in LoadAsync and SaveAsync and cleared on the worker thread;
  /// IsLoding and IsSaving only read them.
  /// </summary>
  bool loading;
  bool saving;
  string loadingDrvLetter;
  string savingDrvLetter;
  bool loadingResult;
  bool savingResult;
  ContentTypeErrorEnum contentTypeErrorCode;
  TagFrameCharCode tfCharCode;   // 旧バージョンとの互換性
  MusicHeaderInfo mhInfo;

  /// <summary>
  /// trueの場合、ID3v1を読み込む場合にID3v1タグファイルを読み込み
  /// </summary>
  bool tagV1Support;
}
}
