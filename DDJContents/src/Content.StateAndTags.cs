/*
 * Checks a content file on a drive and moves its tag between the file and the Content fields.
 * LoadState validates the file, sets mediaType and duration, and loads either a plain ID3 tag for
 * MP3 or the ID3 tag inside a RIFF chunk for WAVE. GetTag hides that difference from the Get… and
 * Set… helpers, which convert between tag frames and fields. Save rebuilds the whole file in
 * memory with the current tag and writes it back. The helpers rely on the mediaType and tag that
 * LoadState sets.
 */
namespace DDJContents
{
using System;
using System.Text;
using System.IO;
using System.Globalization;
using BrameVo;
using DDJString;
using JalreLor;

/// <summary>
/// コンテンツファイルの状態・タグの読み書き
/// </summary>
public partial class Content
{
  /// <summary>
  /// ファイルの状態取得（存在、形式、ヘッダ情報、タグ）
  /// </summary>
  /// <param name="drvLetter">ドライブレター</param>
  /// <returns>扱えるファイルならtrue</returns>
  bool LoadState(string drvLetter)
  {
    string filePath = System.IO.Path.Combine(drvLetter, System.IO.Path.Combine(pathName, fileName));
    if (!System.IO.File.Exists(filePath))
    {
      contentTypeErrorCode = ContentTypeErrorEnum.CTE_FILE_EXISTS;
      return false;
    }

    // Opening is checked separately from existence, so a locked or unreadable file yields
    // CTE_FILE_OPEN rather than an exception.
    FileStream fStream;
    try
    {
      fStream = System.IO.File.OpenRead(filePath);
    }
    catch (Exception)
    {
      contentTypeErrorCode = ContentTypeErrorEnum.CTE_FILE_OPEN;
      return false;
    }

    // Disposing the reader also closes fStream on each early return below.
    using (BinaryReader br = new BinaryReader(fStream))
    {
      if (fStream.Length == 0)
      {
        contentTypeErrorCode = ContentTypeErrorEnum.CTE_NULL_DATA;
        return false;
      }

      // ヘッダ情報
      mhInfo = new MusicHeaderInfo();
      if (!mhInfo.BuildHeader(br, false))
      {
        contentTypeErrorCode = ContentTypeErrorEnum.CTE_NOSUPORTED_MEDIA;
        return false;
      }

      // The extension must match the detected type, compared case-insensitively: an MP3 stream
      // named .wav fails with CTE_INVALID_EXTENTION.
      string ext = System.IO.Path.GetExtension(filePath).ToLowerInvariant();
      // MP3 must be 44100 Hz with a bitrate from 32 to 320 inclusive. Any other detected type is
      // treated as WAVE and must be stereo 16-bit.
      if (mhInfo.filetype == (int)FileType.FILETYPE_MP3)
      {
        if (ext != ".mp3")
        {
          contentTypeErrorCode = ContentTypeErrorEnum.CTE_INVALID_EXTENTION;
          return false;
        }
        if (mhInfo.frequency != 44100)
        {
          contentTypeErrorCode = ContentTypeErrorEnum.CTE_INVALID_FREQUENCY;
          return false;
        }
        if (mhInfo.bitrate < 32 || mhInfo.bitrate > 320)
        {
          contentTypeErrorCode = ContentTypeErrorEnum.CTE_INVALID_BITRATE;
          return false;
        }
        mediaType = MediaType.MT_MP3;
      }
      else
      {
        if (ext != ".wav")
        {
          contentTypeErrorCode = ContentTypeErrorEnum.CTE_INVALID_EXTENTION;
          return false;
        }
        if (!mhInfo.isStereo)
        {
          contentTypeErrorCode = ContentTypeErrorEnum.CTE_INVALID_CHANEL;
          return false;
        }
        if (mhInfo.bitdepth != 16)
        {
          contentTypeErrorCode = ContentTypeErrorEnum.CTE_INVALID_BITDEPTH;
          return false;
        }
        mediaType = MediaType.MT_WAVE;
      }

      // 演奏時間は 1/75 秒単位
      duration = (UInt32)((long)mhInfo.length * 75 / 1000);

      // タグ
      br.BaseStream.Position = 0;
      // The stream was rewound just before this, because BuildHeader consumed bytes and the tag
      // readers start at the file head.
      try
      {
        if (mediaType == MediaType.MT_MP3)
        {
          if (LoadID3(br))
          {
            tagType = TagType.TT_ID3;
          }
          else
          {
            // A failed ID3 read discards any partial tag, and tagType is not set.
            id3Tag = null;
          }
        }
        else if (LoadRIFF(br) && riffTag.id3Tag != null)
        {
          // A WAVE file counts as tagged only if its RIFF data holds an ID3 tag.
          tagType = TagType.TT_RIFF;
        }
      }
      catch (Exception)
      {
        // サイズ0のフレームなど、タグが壊れている
        contentTypeErrorCode = ContentTypeErrorEnum.CTE_BLANK_TAG;
        return false;
      }

      ID3Tag tag = GetTag();
      // A tag marked AEncord rejects the file even though it parsed.
      if (tag != null && tag.AEncord)
      {
        contentTypeErrorCode = ContentTypeErrorEnum.CTE_AENCORD;
        return false;
      }
    }

    contentTypeErrorCode = ContentTypeErrorEnum.CTE_SUCCESS;
    return true;
  }

  /// <summary>
  /// タグ情報をメンバに格納する
  /// </summary>
  /// <param name="drvLetter">ドライブレター</param>
  void ReadParams(string drvLetter)
  {
    // A file with neither tag type leaves the fields untouched.
    if (tagType == TagType.TT_ID3)
    {
      ReadParamsID3(drvLetter);
    }
    else if (tagType == TagType.TT_RIFF)
    {
      ReadParamsRIFF();
    }
  }

  /// <summary>
  /// ファイル書き込み（タグを更新してファイルに保存）
  /// </summary>
  /// <param name="drvLetter">ドライブレター</param>
  /// <returns>成功すればtrue</returns>
  public bool Save(string drvLetter)
  {
    // saving stays true for the whole write and is reset in finally, even if reading, building or
    // writing throws.
    saving = true;
    try
    {
      string filePath = System.IO.Path.Combine(drvLetter, System.IO.Path.Combine(pathName, fileName));
      if (!System.IO.File.Exists(filePath))
      {
        return false;
      }

      // The file is read and rewritten whole, so memory use is about twice the file size.
      byte[] fileData = System.IO.File.ReadAllBytes(filePath);
      byte[] newData;
      if (mediaType == MediaType.MT_WAVE)
      {
        // A WAVE without a RIFF tag gets one here, so the parameters have a place to be written.
        if (riffTag == null)
        {
          riffTag = new RiffTag();
        }
        WriteParamsRIFF();
        newData = BuildRIFF(fileData, riffTag.id3Tag.GetBuffer());
      }
      else
      {
        WriteParamsID3();
        // 既存の ID3v2 タグの後ろ（音声データ）に新しいタグを付ける
        long start = 0;
        using (BinaryReader br = new BinaryReader(new MemoryStream(fileData)))
        {
          // start is moved to where the audio begins, so the old tag bytes are left out; with no
          // tag it stays 0.
          ID3Tag.AnalysisID3Tag(br, ref start);
        }
        byte[] tagData = id3Tag.GetBuffer();
        // A 1000-byte new tag, a 5000000-byte file and start 2048 give 1000 + 5000000 - 2048 =
        // 4998952 bytes.
        newData = new byte[tagData.Length + fileData.Length - start];
        Array.Copy(tagData, 0, newData, 0, tagData.Length);
        Array.Copy(fileData, start, newData, tagData.Length, fileData.Length - start);
      }
      System.IO.File.WriteAllBytes(filePath, newData);
      return true;
    }
    finally
    {
      saving = false;
    }
  }

  /// <summary>
  /// RIFF(WAVE) の ID32 チャンクを新しいタグに置き換えたファイルデータを作る
  /// </summary>
  static byte[] BuildRIFF(byte[] fileData, byte[] tagData)
  {
    ChunkList chunkList = new ChunkList();
    using (BinaryReader br = new BinaryReader(new MemoryStream(fileData)))
    {
      br.BaseStream.Position = 12;  // 12=RiffChunkヘッダー
      // Chunks are read while a full 8-byte header remains; a shorter trailing fragment is
      // dropped.
      while (br.BaseStream.Length - br.BaseStream.Position >= 8)
      {
        ChunkItem item = new ChunkItem();
        item.ReadChunkData(br);
        // An odd-sized chunk carries a pad byte, which is skipped unless the file ends right
        // there.
        if (item.size % 2 == 1 && br.BaseStream.Position < br.BaseStream.Length)
        {
          br.ReadByte();            // パディング
        }
        // Every existing ID32 chunk is dropped, so repeated saves still leave exactly one.
        if (Encoding.ASCII.GetString(item.chunkID) != "ID32")
        {
          chunkList.Add(item);
        }
      }
    }

    ChunkItem id3Chunk = new ChunkItem();
    id3Chunk.chunkID = Encoding.ASCII.GetBytes("ID32");
    id3Chunk.data = tagData;
    id3Chunk.size = (uint)tagData.Length;
    chunkList.Add(id3Chunk);

    MemoryStream ms = new MemoryStream();
    using (BinaryWriter bw = new BinaryWriter(ms))
    {
      // Copies the 12-byte RIFF header; its size field is patched below.
      bw.Write(fileData, 0, 12);
      foreach (ChunkItem item in chunkList)
      {
        item.WriteChunk(bw);
        if (item.size % 2 == 1)
        {
          bw.Write((byte)0);        // パディング
        }
      }
      // The RIFF size counts everything after the first 8 bytes, so a 1000-byte result stores 992.
      bw.Seek(4, SeekOrigin.Begin);
      bw.Write((uint)(ms.Length - 8));
      bw.Flush();
      return ms.ToArray();
    }
  }

  /// <summary>
  /// 読み書きするタグ（WAVEはRIFF内のID3）
  /// </summary>
  ID3Tag GetTag()
  {
    if (mediaType == MediaType.MT_WAVE)
    {
      // A WAVE without a RIFF tag yields null. MP3 yields id3Tag, which may itself be null.
      return (riffTag != null) ? riffTag.id3Tag : null;
    }
    return id3Tag;
  }

  /// <summary>
  /// タグの文字列を取得（v1 はシステムの文字コード、v2 はフレームの文字コード）
  /// </summary>
  string GetTagString(TagValue tv, bool loadFromV1)
  {
    ID3Tag tag = GetTag();
    Encoding enc = loadFromV1 ? Encoding.Default : ID3FrameItem.GetEncByCharCode(tag.GetCharCode(tv));
    // GetTag must return a tag here, since it is used directly. A leading byte-order mark is
    // stripped, and v1 fields also lose trailing spaces because they are fixed-width padded.
    string str = tag.GetData(tv, enc).GetString().TrimStart('\uFEFF');
    return loadFromV1 ? str.TrimEnd('\0', ' ') : str.TrimEnd('\0');
  }

  void GetMusicName(bool loadFromV1)
  {
    musicName.SetString(GetTagString(TagValue.TAG_TITLE, loadFromV1));
  }

  void GetArtist(bool loadFromV1)
  {
    artist.SetString(GetTagString(TagValue.TAG_ARTIST, loadFromV1));
  }

  void GetAlbum(bool loadFromV1)
  {
    album.SetString(GetTagString(TagValue.TAG_ALBUM, loadFromV1));
  }

  void GetMusicGenre(bool loadFromV1)
  {
    if (loadFromV1)
    {
      // v1 はジャンル番号
      byte[] genre = GetTag().GetData(TagValue.TAG_GENRE).GetByteString();
      // The v1 genre is one byte that indexes GenreTable: 17 gives Rock. A missing byte or a value
      // above 125, such as 255, gives an empty genre.
      musicGenre.SetString((genre.Length > 0 && genre[0] <= GenreTable.Max) ? GenreTable.names[genre[0]] : "");
    }
    else
    {
      musicGenre.SetString(GetTagString(TagValue.TAG_GENRE, false));
    }
  }

  void GetRecYear(bool loadFromV1)
  {
    string year = GetTagString(TagValue.TAG_YEAR, loadFromV1);
    if (year == "" && !loadFromV1)
    {
      year = GetTagString(TagValue.TAG_RECYEAR, false);  // v2.4 は TDRC
    }
    recYear.SetString(year);

    short n;
    // Only the first RY_LEN characters are parsed; a shorter or non-numeric year stores -1.
    if (year.Length >= (int)RecYearEnum.RY_LEN && short.TryParse(year.Substring(0, (int)RecYearEnum.RY_LEN), out n))
    {
      RecYearN = n;
    }
    else
    {
      RecYearN = -1;
    }
  }

  void GetBPM()
  {
    double value;
    // Invariant culture makes "128.5" parse the same on any locale, and it becomes 1285. Zero,
    // negative or unparsable text stores -1.
    if (double.TryParse(GetTagString(TagValue.TAG_BPM, false), NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value > 0)
    {
      bpm = (int)Math.Round(value * 10.0);   // 10倍の整数値
    }
    else
    {
      bpm = -1;
    }
  }

  void SetMusicName()
  {
    GetTag().SetData(TagValue.TAG_TITLE, musicName.GetString());
  }

  void SetArtist()
  {
    GetTag().SetData(TagValue.TAG_ARTIST, artist.GetString());
  }

  void SetAlbum()
  {
    GetTag().SetData(TagValue.TAG_ALBUM, album.GetString());
  }

  void SetMusicGenre()
  {
    GetTag().SetData(TagValue.TAG_GENRE, musicGenre.GetString());
  }

  void SetRecYear()
  {
    // The recYear text is refreshed from recYearN so the two agree; -1 writes an empty year.
    string year = (recYearN == -1) ? "" : recYearN.ToString();
    recYear.SetString(year);
    ID3Tag tag = GetTag();
    tag.SetData((tag.GetMinorVer() == 4) ? TagValue.TAG_RECYEAR : TagValue.TAG_YEAR, year);
  }

  void SetBPM()
  {
    string str = "";
    if (bpm > 0)
    {
      // 1280 writes "128" and 1285 writes "128.5"; zero or negative writes an empty string.
      str = (bpm % 10 == 0) ? (bpm / 10).ToString() : (bpm / 10.0).ToString("0.0", CultureInfo.InvariantCulture);
    }
    GetTag().SetData(TagValue.TAG_BPM, str);
  }

  void SetVerInfo()
  {
    // 4文字（例 "0000"）を上位バイトから
    byte[] ver = new byte[] { (byte)(verInfo >> 24), (byte)(verInfo >> 16), (byte)(verInfo >> 8), (byte)verInfo };
    // Highest byte first: 0x01020304 is written as 01 02 03 04.
    GetTag().SetData(TagValue.TAG_VERINFO, new ByteString(ver));
  }

  void SetDuration()
  {
    // Written as decimal text in 1/75-second units.
    GetTag().SetData(TagValue.TAG_DURATION, duration.ToString());
  }

  /// <summary>
  /// ID3v1 タグを ID3v2 タグに置き換える（タイトル等は続く Set… で書く）
  /// </summary>
  /// <param name="minVer">v2 のマイナーバージョン</param>
  /// <param name="rev">リビジョン</param>
  void UpgradeID3v1Tov2(int minVer, int rev)
  {
    ID3Tag v1 = GetTag();
    ID3Tag v2 = new ID3Tag();
    v2.CreateTag(2, minVer, rev);

    byte[] track = v1.GetData(TagValue.TAG_TRACK).GetByteString();
    // Only ID3v1.1 has a track byte; a nonzero value such as 7 is carried over as the text "7".
    if (v1.GetMinorVer() == 1 && track.Length > 0 && track[0] != 0)
    {
      v2.SetData(TagValue.TAG_TRACK, track[0].ToString());
    }

    // The new tag goes into the slot GetTag reads, so a WAVE file needs riffTag to exist.
    if (mediaType == MediaType.MT_WAVE)
    {
      riffTag.id3Tag = v2;
    }
    else
    {
      id3Tag = v2;
    }
  }
}

}
