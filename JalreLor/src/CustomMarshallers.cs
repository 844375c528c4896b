using System.Runtime.InteropServices;

internal static class MpegAudio
{
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __check_mpegaudio_header(uint _head)
    {
        if ((_head & 393216u) <= 262144u)
        {
            uint num = (_head >> 12) & 15u;
            if (num >= 1u && num <= 14u && (_head & 3072u) <= 2048u)
            {
                uint num2 = _head & 3u;
                if (num2 != 2)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
