using System;

/// <summary>
/// 例外トレース（GarriZo・DDJContents 共通、グローバル名前空間）
/// </summary>
public static class ExceptionTrace
{
    /// <summary>
    /// 例外のトレース出力
    /// </summary>
    /// <param name="e">例外</param>
    /// <param name="msg">メッセージ</param>
    public static void WriteFileManagerError(Exception e, String msg)
    {
        // Written without a timestamp or level, with the message and the exception text on
        // separate lines, each indented two spaces. Nothing is written while tracing is off.
        BrameVo.ApplicationLog.Trace.WriteRawLine("  " + msg + "\n  " + e.Message);
    }

    /// <summary>
    /// アクセス拒否のトレース出力（メッセージに例外の内容を含む）
    /// </summary>
    /// <param name="e">例外</param>
    /// <param name="msg">メッセージ</param>
    public static void WriteAccessDenied(Exception e, String msg)
    {
        BrameVo.ApplicationLog.Trace.WriteRawLine(msg);
    }

    /// <summary>
    /// 例外のトレース出力
    /// </summary>
    /// <param name="e">例外</param>
    /// <param name="msg">メッセージ</param>
    public static void WriteID3TagError(Exception e, String msg)
    {
        // Same layout as WriteFileManagerError.
        BrameVo.ApplicationLog.Trace.WriteRawLine("  " + msg + "\n  " + e.Message);
    }
}
