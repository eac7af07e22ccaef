/*
 * Declares six strip layout options, the last one named MST_DISABLE.
 */
namespace UIConstants
{
	public enum eMainStripTypes
	{
		MST_MID_BOTTOM,
		MST_MID_CENTERBOTTOM,
		MST_BIG_CENTER,
		MST_LARGE_CENTER,
		MST_SML_BOTTOM,
		MST_DISABLE
	}
}
