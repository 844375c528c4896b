/*
 * Declares tag kinds, media kinds and BPM bounds as plain enums; a zero-initialised TagType or
 * MediaType reads as TT_NONE or MT_FAIL.
 */
namespace BrameVo
{
	public enum TagType {
    
		TT_NONE = 0,
		TT_ID3,
		TT_RIFF,
		
	};

	public enum MediaType {
    
		MT_FAIL = 0,
		MT_MP3,
		MT_WAVE,
		MT_AAC,
		MT_WMA,
		MT_OGG,
		
	};

	/// <summary>
	/// BPM_MIN is 100 times BPM_INT_MIN, and 59999/100 in integer math is 599, so 6000 to 59999 is
	/// the 60 to 599 range scaled by 100; BPM_INVALID, -1, lies outside both.
	/// </summary>
	public enum BPMEnum {
    
		BPM_INVALID	= -1,
		BPM_MIN		= 6000,
		BPM_MAX		= 59999,
		
		BPM_INT_MIN	= 60,
		BPM_INT_MAX	= 599,
		
	}

}
