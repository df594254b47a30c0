/*
 * Tells which variable field a selection is for: trigger or record condition.
 */
namespace PELTELOR.ElreVia.VisualElem.Trace.Record
{
	public enum EKindOfVariable : byte
	{
		Undefined,
		TriggerVariable,
		RecordCondition
	}
}
