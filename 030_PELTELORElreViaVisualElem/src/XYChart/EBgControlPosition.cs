/*
 * Names the background editor controls addressed by model and view calls; None is zero.
 */
namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	public enum EBgControlPosition : byte
	{
		None,
		Update,
		Element,
		AutoUpdEnaVar,
		ImageID,
		CursorMainCol,
		CursorVariable,
		CursorSecondaryCol,
		ImageTrasparentCol,
		GridCol,
		ZeroCol,
		CursorMainLS,
		CursorSecondaryLS,
		GridLS,
		ZeroLS
	}
}
