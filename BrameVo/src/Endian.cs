/*
 * Reverses the byte order of 16- and 32-bit values, so Convert(0x11223344u) gives 0x44332211u.
 */
using System;

namespace BrameVo
{
    public class Endian
    {
        public static short Convert(short _val)
        {
            // Masking with 0x00FF keeps only the old high byte and drops sign extension, so
            // negative input also swaps.
            return (short)(((short)((_val) << 8) ^ ((_val) >> 8)) & 0x00FF ^ ((short)((_val) << 8)));
        }

        public static ushort Convert(ushort _val)
        {
            return (ushort)(((ushort)(_val << 8) & 0xFF00) | (((uint)_val >> 8)));
        }

        public static int Convert(int _val)
        {
            return (((_val & 0x00FF00) | (_val << 16)) << 8) | ((_val >> 8) & 0x00FF00) | ((_val >> 24) & 0x0000FF);
        }

        public static uint Convert(uint _val)
        {
            return (((_val & 0x00FF00u) | (_val << 16)) << 8) | (((_val & 0xFF0000u) | (_val >> 16)) >> 8);
        }

    }
}
