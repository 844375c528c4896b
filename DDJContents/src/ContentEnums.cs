/*
 * Value ranges and codes shared by Content and ContentsManager: RecYearEnum bounds the RecYearN
 * setter, ContentTypeErrorEnum starts at CTE_NONE in both classes, and TagFrameCharCode names how
 * frame text is decoded.
 */
namespace DDJContents
{
#region エラー

public enum RecYearEnum
  : int
{
  RY_LEN = 4,
  /// <summary>
  /// RY_MIN and RY_MAX are both inclusive in the RecYearN setter.
  /// </summary>
  RY_MAX = 2100,
  RY_MIN = 1901,
  RY_INVALID = -1,
}

public enum BPMEnum
  : int
{
  BPM_MAX = 59999,
  BPM_MIN = 6000,
  BPM_INVALID = -1,
}

public enum ContentTypeErrorEnum
: int
{
  CTE_EXCEPTION = 99,
  CTE_BLANK_TAG = 12,
  CTE_AENCORD = 11,
  CTE_INVALID_BITDEPTH = 10,
  CTE_INVALID_CHANEL = 9,
  CTE_INVALID_BITRATE = 8,
  CTE_INVALID_FREQUENCY = 7,
  CTE_NOSUPORTED_MEDIA = 6,
  CTE_INVALID_EXTENTION = 5,
  CTE_INVALID_BUFFER = 4,
  CTE_NULL_DATA = 3,
  CTE_FILE_OPEN = 2,
  CTE_FILE_EXISTS = 1,
  CTE_SUCCESS = 0,
  CTE_NONE = -1,
}

#endregion

/// <summary>
/// 読み込むフレームデータのキャラクタコードを指定する
/// </summary>
public enum TagFrameCharCode
  : int
{
  /// <summary>
  /// ユーザー指定
  /// </summary>
  TFCC_USER = 0xFF,

  /// <summary>
  /// UTF-8
  /// </summary>
  TFCC_UTF8 = 3,

  /// <summary>
  /// UTF-16BE
  /// </summary>
  TFCC_UFT16BE = 2,

  /// <summary>
  /// UTF-16 BOM付
  /// </summary>
  TFCC_UTF16 = 1,

  /// <summary>
  /// ISO-8859-1
  /// </summary>
  TFCC_LATIN1 = 0,
}

}
