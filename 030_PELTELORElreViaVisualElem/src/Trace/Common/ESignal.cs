/*
 * Tells whether a trace signal is a variable or a parameter.
 */
namespace PELTELOR.ElreVia.VisualElem.Trace.Common
{
	public enum ESignal : byte
	{
		Variable,
		Parameter
	}
}
