namespace DDJContents
{
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

using BrameVo;

/// <summary>
/// RIFF Chunkを格納するデータクラスの実装
/// </summary>
public class ChunkItem : System.IDisposable
{
  /// <summary>
  /// コンストラクタ
  /// </summary>
  public ChunkItem()
  {
    chunkID = new byte[4];
    size = 0;
    data = null;
    type = null;
  }

  /// <summary>
  /// 1Chunk読み込み
  /// </summary>
  /// <param name="br">入力バイナリリーダー</param>
  public void ReadChunk(System.IO.BinaryReader br)
  {
    // With fewer than 8 bytes left, nothing is read: the fields keep their previous values and the
    // stream does not move.
    if (br == null || br.BaseStream.Length - br.BaseStream.Position < 8)     // 8=Chunk識別子(4Byte)+データサイズ(4Byte)
    {
      return;
    }

    chunkID = br.ReadBytes(4);

    // 現状Little Endianしか対応していないので
    // Big Endianの際にはビットの並びを反転する
    byte[] tmpSize = br.ReadBytes(4);
    // The four size bytes are combined with the first byte highest and then passed through
    // Endian.Convert.
    size =
      (((uint)tmpSize[0] << 8 | tmpSize[1]) << 8 | tmpSize[2]) << 8 | tmpSize[3];
    size = Endian.Convert(size);
    // Peeks the 4-byte type ID and rewinds, so data read afterwards still starts at the type ID.
    // Any chunk of size 4 or more gets a type, not only LIST.
    if (size >= 4) // TYPE-IDを加える　LIST-Typeブロックだったら
    {
      type = br.ReadBytes(4);
      br.BaseStream.Position -= type.Length;
    }
  }

  /// <summary>
  /// 1Chunk読み込み＋Data取得
  /// </summary>
  /// <param name="br">入力バイナリリーダー</param>
  public void ReadChunkData(System.IO.BinaryReader br)
  {
    if (br == null)
    {
      return;
    }
    if (br.BaseStream.Length - br.BaseStream.Position < 8)     // 8=Chunk識別子(4Byte)+データサイズ(4Byte)
    {
      return;
    }

    ReadChunk(br);
    // A zero-size chunk leaves data null.
    if (size == 0)
    {
      return;
    }
    // When the declared size runs past the end, data stays null and the stream stays right after
    // the header.
    if (br.BaseStream.Length - br.BaseStream.Position < size)
    {
      return;
    }

    data = br.ReadBytes((int)size);

  }
  /// <summary>
  /// Chunk書き込み
  /// </summary>
  /// <param name="bw">出力バイナリライター</param>
  public void WriteChunk(System.IO.BinaryWriter bw)
  {
    if (chunkID == null)
    {
      return;
    }
    bw.Write(chunkID);

    // A chunk without data is written with size 0, so header and body agree. Odd-size padding is
    // written by the caller.
    uint ssize = data != null ? size : 0;
    bw.Write(ssize);
    if (size == 0 || data == null)
    {
      return;
    }
    bw.Write(data);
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

  /// <summary>
  /// chunkID
  /// </summary>
  public byte[] chunkID;

  /// <summary>
  /// data size in chunk
  /// </summary>
  public uint size;

  /// <summary>
  /// chunk data
  /// </summary>
  public byte[] data;

  /// <summary>
  /// chunk type
  /// </summary>
  public byte[] type;

}


}
