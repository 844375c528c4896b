/*
 * Recognizes a RIFF/WAVE file and finds the ID3 chunk inside it. Load(BinaryReader) checks the
 * 12-byte header, then steps through chunks by their 8-byte headers, skipping each body plus its
 * pad byte, until it meets the ID3 chunk. The reader then sits at that chunk's body, and an ID3Tag
 * loads from there. The file-path overload runs the same walk over a FileStream and closes it
 * afterwards.
 */
namespace DDJContents
{
using System;
using System.Text;
using System.IO;
using BrameVo;

/// <summary>
/// RIFF(WAVE)タグの実装
/// </summary>
public class RiffTag : IDisposable
{
  // メンバ
  ChunkList chunkList;
  /// <summary>
  /// Set only when the ID3 chunk is found; otherwise it stays null.
  /// </summary>
  public ID3Tag id3Tag;
  /// <summary>
  /// Holds the ID3Tag load result, separate from Load's own return value, which is true as soon as
  /// the chunk is found.
  /// </summary>
  public bool tag;

  /// <summary>
  /// コンストラクタ
  /// </summary>
  public RiffTag()
  {
    chunkList = null;
    id3Tag = null;
    tag = false;
  }

  /// <summary>
  /// ファイルからロード
  /// </summary>
  /// <param name="filePath"></param>
  /// <returns></returns>
  public bool Load(string filePath)
  {
    // インスタンスの作成はBinaryRader時に行う

    FileStream fStream = System.IO.File.OpenRead(filePath);

    // Only fStream is closed in the finally. An exception goes to FormApp.ErrorExit and, if that
    // returns, Load returns false.
    System.IO.BinaryReader br = new System.IO.BinaryReader(fStream);
    try
    {
      return Load(br);
    }
    catch (Exception e)
    {
      FormApp.ErrorExit(e, "DDJContets.dll" + " [RiffTag::Load]");
    }
    finally
    {
      fStream.Close();
    }
    return false;
  }

  /// <summary>
  /// バイナリリーダーからロード
  /// </summary>
  /// <param name="br"></param>
  /// <returns></returns>
  public bool Load(System.IO.BinaryReader br)
  {
    // ヘッダフレームの読込み
    // チャンクは順不同で存在の可能性があるので
    // ID3があるかどうかの探索は自分でする

    if (br == null)
    {
      return false;
    }

    // The header is read from the current position, so the reader must start at the first byte of
    // the file. Streams shorter than 12 bytes are rejected.
    if (br.BaseStream.Length < (12))      // 12=RiffChunkヘッダー
    {
      return false;
    }

    // Bytes 0–3 and 8–11 are compared with fixed values; bytes 4–7, the RIFF size field, are not
    // checked.
    byte[] tmpData = br.ReadBytes(12);

    // RIFFチェックWAVEチェック
    if(( tmpData[0] != 0x52)
      ||(tmpData[1] != 0x49)
      ||(tmpData[2] != 0x46)
      ||(tmpData[3] != 0x46)
      ||( tmpData[8] != 0x57)
      ||(tmpData[9] != 0x41)
      ||(tmpData[10] != 0x56)
      ||(tmpData[11] != 0x45))
    {
      return false;
    }

    // ID3v2が付いていた場合
    if (br.BaseStream.Position < br.BaseStream.Length)
    {
      byte[] chunkID;
      byte[] sizeBytes;
      while (true)
      {
        // Fewer than 8 remaining bytes cannot hold a chunk header, so the search ends with false.
        if (br.BaseStream.Length - br.BaseStream.Position < 8) // 8=Chunk識別子(4Byte)+データサイズ(4Byte)
        {
          return false;
        }

        chunkID = br.ReadBytes(4);
        sizeBytes = br.ReadBytes(4);
        // 現状Little Endianしか対応していないので
        // Big Endianの際にはビットの並びを反転する
        uint size = (((uint)sizeBytes[0] << 8 | sizeBytes[1]) << 8 | sizeBytes[2]) << 8 | sizeBytes[3];
        // The four size bytes are packed with the first as most significant and then passed to
        // Endian.Convert. For example, bytes 10 00 00 00 pack to 0x10000000 before conversion.
        size = Endian.Convert(size);

        // Chunk IDがID32(チャンク識別子)を探す
        if (chunkID[0] == 0x49 && chunkID[1] == 0x44 && chunkID[2] == 0x33 && chunkID[3] == 0x32)
        {
          // The reader now sits at the chunk body, and Load returns true whatever ID3Tag.Load
          // reports.
          ReadID3Tag(br);
          return true;
        }
        else
        {
          // 次へ送る
          br.BaseStream.Position += size + (size & 1);   // 奇数サイズはパディング1バイト
        }

        // An odd-sized body is skipped together with one pad byte, so size 7 advances 8 bytes.
        // Reaching or passing the end without finding an ID3 chunk returns false.
        if (br.BaseStream.Position >= br.BaseStream.Length)		// ここは終端についた場合は抜ける
        {
          return false;
        }
      } // while
    }

    return false;
  }

  private void ReadID3Tag(BinaryReader binaryReader)
  {
    ID3Tag id3 = new ID3Tag();

    // id3Tag is assigned before loading, so it is set even when the load fails.
    this.id3Tag = id3;
    this.tag = id3.Load(binaryReader);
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
    Dispose(true);
    GC.SuppressFinalize(this);
  }
}

}
