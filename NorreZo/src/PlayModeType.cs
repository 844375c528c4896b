/*
 * Two play modes: single is zero, continuous is one.
 */
namespace NorreZo
{
	public enum PlayModeType
	{
		PLAY_MODE_CONTINUOUS = 1,
		PLAY_MODE_SINGLE = 0
	};
}
