/*
 * Turns integers into little-endian byte arrays. The signed overloads reuse the unsigned ones by a
 * bit-for-bit cast, so short -2 becomes 0xFFFE and then the bytes FE FF.
 */
namespace BrameVo
{
    /// <summary>
    /// 整数をファイルへ書き込むバイト列（unsigned char 配列）にする
    /// （Endian.Convert でバイトを入れ替えた値を渡す。BinaryReader と同じ下位バイトから並べる）
    /// </summary>
    public class Convert
    {
        public static byte[] ToUCA(short _val)
        {
            return ToUCA((ushort)_val);
        }

        public static byte[] ToUCA(ushort _val)
        {
            return new byte[] { (byte)_val, (byte)(_val >> 8) };
        }

        public static byte[] ToUCA(int _val)
        {
            return ToUCA((uint)_val);
        }

        public static byte[] ToUCA(uint _val)
        {
            return new byte[] { (byte)_val, (byte)(_val >> 8), (byte)(_val >> 16), (byte)(_val >> 24) };
        }
    }
}
