// Stand-in for the host platform: the old trace object (before the trace packets of 3.5.2): its records.
namespace PELTELOR.ElreVia.TraceObject
{
    public interface ITraceRecordList
    {
        int Count { get; }

        ITraceRecord this[int iIndex] { get; }
    }
}
