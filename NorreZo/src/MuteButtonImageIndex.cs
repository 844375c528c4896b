/*
 * Gives the seven mute button image states fixed numbers, gray zero through muted-down six.
 */
namespace NorreZo
{
	internal enum MuteButtonImageIndex
	{
		MUTE_ON_DOWN = 6,
		MUTE_ON_OVER = 5,
		MUTE_ON_NORMAL = 4,
		DOWN = 3,
		OVER = 2,
		NORMAL = 1,
		GRAY = 0
	};
}
