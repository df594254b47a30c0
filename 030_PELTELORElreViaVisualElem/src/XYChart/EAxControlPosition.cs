/*
 * Names the axis editor controls that model and view calls address; EAxLabelRotation lists label
 * rotations of 0, 90 and 270.
 */
namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	public enum EAxControlPosition : byte
	{
		None,
		Position,
		Min,
		Max,
		AxisVariable,
		AxisCol,
		OptDispNum,
		OptDispMin,
		OptDispMax,
		OptDispMid,
		OptOverW,
		OptDispRuler,
		OptNoExtraSpace,
		OptNoAxesOverlapOnOrigin,
		ImageID,
		ImageTrasparentCol,
		LabelID,
		LabelCol,
		LabelRotation,
		LabelFont,
		LvLLineStyle,
		LvLLineValue,
		LvLLineColor,
		LvLLabelID,
		LvLLabelCol,
		LvLLabelRotation,
		LvLLabelFont
	}

	public enum EAxLabelRotation
	{
		Rot_0,
		Rot_90,
		Rot_270
	}
}
