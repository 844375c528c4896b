internal static class MpegAudio
{
    /// <summary>
    /// Rejects Layer I, free and bad bit rate indexes, the reserved sampling rate and emphasis.
    /// </summary>
    internal static bool __check_mpegaudio_header(uint _head)
    {
        if ((_head & 393216u) <= 262144u)
        {
            uint bitrateIndex = (_head >> 12) & 15u;
            if (bitrateIndex >= 1u && bitrateIndex <= 14u && (_head & 3072u) <= 2048u)
            {
                uint emphasis = _head & 3u;
                if (emphasis != 2)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
