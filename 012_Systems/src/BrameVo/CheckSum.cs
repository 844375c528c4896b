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
            return (uint)((((uint)_val1) << 16) + ((uint)_val2));
        }
    }
}
