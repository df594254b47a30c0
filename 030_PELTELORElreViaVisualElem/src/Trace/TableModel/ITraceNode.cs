/*
 * Tree-table node in the trace configuration that reports whether it is a record.
 */
using PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.VisualElem.Trace.TableModel
{
	public interface ITraceNode : ITreeTableNode
	{
		bool IsRecord();
	}
}
