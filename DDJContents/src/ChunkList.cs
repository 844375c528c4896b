namespace DDJContents
{
using System;
using System.Collections.Generic;

/// <summary>
/// ChunkListの実装
/// </summary>
public class ChunkList : System.Collections.Generic.List<ChunkItem>, System.IDisposable
{

  /// <summary>
  /// コンストラクタ
  /// </summary>
  public ChunkList()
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
    // Nothing is released here; the ChunkItems in the list are not disposed.
    Dispose(true);
    GC.SuppressFinalize(this);
  }

}

}
