/*
 * Selects which axis is meant: time axis, common Y axis or additional Y axis.
 */
namespace PELTELOR.ElreVia.VisualElem.Trace.Objects
{
	internal enum EAxis : byte
	{
		TimeAxis,
		YCommon,
		AdditionalYAxis
	}
}
