/*
 * Maps the ID3v1 genre numbers 0..125 to names, using the array index as the number. It also turns
 * "(n)" references found in genre text into names.
 */
namespace DDJContents
{
using System;

/// <summary>
/// ID3v1 のジャンル表（番号 0～125）
/// </summary>
public class GenreTable
{
  /// <summary>
  /// ジャンル番号の最大値
  /// </summary>
  public const int Max = 125;

  /// <summary>
  /// ジャンル名（添字がジャンル番号）
  /// </summary>
  public static readonly string[] names = new string[]
  {
    "Blues", "Classic Rock", "Country", "Dance", "Disco", "Funk", "Grunge", "Hip-Hop",
    "Jazz", "Metal", "New Age", "Oldies", "Other", "Pop", "R&B", "Rap",
    "Reggae", "Rock", "Techno", "Industrial", "Alternative", "Ska", "Death Metal", "Pranks",
    "Soundtrack", "Euro-Techno", "Ambient", "Trip-Hop", "Vocal", "Jazz+Funk", "Fusion", "Trance",
    "Classical", "Instrumental", "Acid", "House", "Game", "Sound Clip", "Gospel", "Noise",
    "AlternRock", "Bass", "Soul", "Punk", "Space", "Meditative", "Instrumental Pop", "Instrumental Rock",
    "Ethnic", "Gothic", "Darkwave", "Techno-Industrial", "Electronic", "Pop-Folk", "Eurodance", "Dream",
    "Southern Rock", "Comedy", "Cult", "Gangsta", "Top 40", "Christian Rap", "Pop/Funk", "Jungle",
    "Native American", "Cabaret", "New Wave", "Psychadelic", "Rave", "Showtunes", "Trailer", "Lo-Fi",
    "Tribal", "Acid Punk", "Acid Jazz", "Polka", "Retro", "Musical", "Rock & Roll", "Hard Rock",
    "Folk", "Folk-Rock", "National Folk", "Swing", "Fast Fusion", "Bebob", "Latin", "Revival",
    "Celtic", "Bluegrass", "Avantgarde", "Gothic Rock", "Progressive Rock", "Psychedelic Rock", "Symphonic Rock", "Slow Rock",
    "Big Band", "Chorus", "Easy Listening", "Acoustic", "Humour", "Speech", "Chanson", "Opera",
    "Chamber Music", "Sonata", "Symphony", "Booty Bass", "Primus", "Porn Groove", "Satire", "Slow Jam",
    "Club", "Tango", "Samba", "Folklore", "Ballad", "Power Ballad", "Rhythmic Soul", "Freestyle",
    "Duet", "Punk Rock", "Drum Solo", "A capella", "Euro-House", "Dance Hall"
  };

  /// <summary>
  /// iTunes などが書くジャンル番号の参照 "(n)" / "(n)名前" をジャンル名にする
  /// </summary>
  /// <param name="genre">ジャンル</param>
  /// <returns>ジャンル名（参照でなければそのまま）</returns>
  public static string CheckiTunesGenre2(string genre)
  {
    // Trailing NULs are trimmed only for parsing; text that is not a reference is returned
    // untrimmed.
    string str = genre.TrimEnd('\0');
    int close = str.IndexOf(')');
    int no;
    // Requires "(" first, at least one character before ")", and a number from 0 to Max. So
    // "(200)" or "()" come back unchanged.
    if (str.StartsWith("(") && close > 1 && int.TryParse(str.Substring(1, close - 1), out no) && no >= 0 && no <= Max)
    {
      string rest = str.Substring(close + 1);
      // Text after the parenthesis wins over the table: "(17)" gives Rock, but "(17)Hard" gives
      // Hard.
      return (rest.Length > 0) ? rest : names[no];
    }
    return genre;
  }
}

}
