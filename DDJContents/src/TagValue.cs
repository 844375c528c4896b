/*
 * Defines the tag kinds as an enum numbered consecutively from zero in declaration order.
 */
using System.Windows.Forms;
using BrameVo;
using JalreLor;
using GarriZo;
using DDJString;

namespace DDJContents
{
	/// <summary>
	/// Contents に保持するタグ情報
	/// </summary>
	public enum TagValue {
		/// <summary>
		/// An unset TagValue defaults to zero, meaning no tag. TAG_TITLE is 1 and TAG_PICTURE is
		/// 22, so inserting a member shifts every later value.
		/// </summary>
		TAG_NONE = 0,
		TAG_TITLE,
		TAG_ARTIST,
		TAG_ALBUM,
		TAG_GENRE,
		TAG_YEAR,
		TAG_RECYEAR,
		TAG_BPM,
		TAG_TRACK,
		TAG_COMMENT,
		TAG_AENC,
		TAG_EXTEND,
		TAG_VERINFO,
		TAG_DURATION,
		TAG_A1TIME,
		TAG_A2TIME,
		TAG_B1TIME,
		TAG_B2TIME,
		TAG_CUETIME,
		TAG_PBPMA1,
		TAG_PBPMA2,
		TAG_SETUPINFO,
		TAG_PICTURE
	}
}
