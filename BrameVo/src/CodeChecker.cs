/*
 * Three static checks walk a string character by character and return false at the first character
 * outside an allowed set; a null string gives false and an empty string gives true.
 */
namespace BrameVo
{
    /// <summary>
    /// 記号・数字のチェック
    /// </summary>
    public class CodeChecker
    {
        /// <summary>
        /// 記号・数値だけ
        /// </summary>
        private CodeChecker() { }

        /// <summary>
        /// ファイル名記号チェック
        /// </summary>
        /// <param name="fileName">チェックするファイル名を含んだパス情報</param>
        /// <returns>制御文字含まなかったらtrue</returns>
        public static bool IsFileNameCodeOnly(string fileName)
        {
            // Null is rejected before the loop, and the do-while runs only for a nonempty string.
            if (fileName == null) { return false; }

            int max = fileName.Length;
            int count = 0;
            char ch;

            if (0 < max)
            {
                do
                {
                    ch = fileName[count];

                    // Allowed are space, '!', '#' through ')', '+' through '.', digits, ';', '=',
                    // '}', '~', and '@' through '{' except '\'. So '"', '*', '/', ':', '<', '>',
                    // '?', '\', '|', control characters and non-ASCII characters fail, and
                    // "a/b.mp3" returns false at '/'.
                    if ((ch < 0x5d || ch > 0x7b) && (ch < 0x40 || ch > 0x5b) && (ch < 0x30 || ch > 0x39)
                        && (ch < 0x23 || ch > 0x29) && (ch < 0x2b || ch > 0x2e) && (ch < 0x20 || ch > 0x21)
                        && (ch < 0x7D || ch > 0x7e) && ch != 0x3B && ch != 0x3D)
                    {
                        return false;
                    }
                    count++;
                } while (count < max);
            }
            return true;
        }

        /// <summary>
        /// META文字チェック
        /// </summary>
        /// <param name="metaData">タイトルもしくはアーティスト</param>
        /// <returns>制御文字含まないときtrue</returns>
        public static bool IsMetaCodeOnly(string metaData)
        {
            if (metaData == null) { return false; }

            int max = metaData.Length;
            int count = 0;
            char ch;
            
            if (0 < max)
            {
                do
                {
                    ch = metaData[count];
                    // Only printable ASCII, space (0x20) through '~' (0x7E), passes; tab, newline
                    // and any non-ASCII letter fail.
                    if (ch < 0x20 || ch > 0x7e)
                    {
                        return false;
                    }
                    count++;
                } while (count < max);
            }
            return true;
        }

        /// <summary>
        /// ジャンルチェック
        /// </summary>
        /// <param name="metaGenre">ジャンル</param>
        /// <returns>ジャンル以外含まないときtrue</returns>
        public static bool IsGenreCodeOnly(string metaGenre)
        {
            if (metaGenre == null) { return false; }

            int max = metaGenre.Length;
            int count = 0;
            char ch;

            if (0 < max)
            {
                do
                {
                    ch = metaGenre[count];
                    // Passes ASCII letters, digits, space and + & ( ) _, so "Rock & Roll" is true
                    // and "Hip-Hop" is false at '-'.
                    if ((ch < 65 || ch > 90) && (ch < 97 || ch > 122) && (ch < 48 || ch > 57) &&
                        (ch != ' ') && (ch != '+') && (ch != '&') &&
                        (ch != '(') && (ch != ')') && (ch != '_'))
                    {
                        return false;
                    }
                    count++;
                } while (count < max);
            }
            return true;
        }
    }
}
