/*
 * Packs bytes or 16-bit halves into 32-bit words, high part first, and adds those words into a
 * uint checksum. The byte-array overload feeds each four-byte group through the four-byte
 * overload.
 */
namespace BrameVo
{
    /// <summary>
    /// チェックサムを算出する（Byte入力をShortもしくはIntにする）
    /// </summary>
    public class CheckSum
    {
        public static uint CreateCheckSum(byte _val1, byte _val2, byte _val3, byte _val4)
        {
            return (((((((uint)_val1) << 8) + ((uint)_val2)) << 8) + ((uint)_val3)) << 8) + ((uint)_val4);
        }

        public static uint CreateCheckSum(ushort _val1, ushort _val2)
        {
            return (((uint)_val1) << 16) + ((uint)_val2);
        }

        /// <summary>
        /// バイト列の先頭 _length バイトを 4 バイトずつ（上位バイトから）まとめて累算する（足りない分は 0）
        /// </summary>
        public static uint CreateCheckSum(byte[] _val, int _length)
        {
            uint sum = 0;
            byte[] work = new byte[4];
            for (int i = 0; i < _length; i += 4)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Bytes past _length or past the array end count as zero, so {1,2,3,4,5} with
                    // length 5 sums 0x01020304 and 0x05000000 to 0x06020304.
                    work[j] = (i + j < _length && i + j < _val.Length) ? _val[i + j] : (byte)0;
                }
                sum += CreateCheckSum(work[0], work[1], work[2], work[3]);
            }
            return sum;
        }
    }
}
