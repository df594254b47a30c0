// Stand-in for the host platform: the old trace object (before the trace packets of 3.5.2): its records, each with its
// variables, buffer and plot settings.
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.TraceObject
{
    public interface ITraceObject5 : ITraceObject, IObject
    {
        ITraceRecordList RecordList { get; }
    }
}
