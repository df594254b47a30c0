/*
 * How a graph joins samples: straight line, steps, or not at all.
 */
namespace PELTELOR.ElreVia.VisualElem.Trace.Variable
{
	public enum ELineType : byte
	{
		Line,
		Step,
		None
	}
}
