// Stand-in for the host platform: the old trace object (before the trace packets of 3.5.2) of one record.
namespace PELTELOR.ElreVia.TraceObject
{
    public interface ITraceObject6 : ITraceObject5
    {
        ITraceRecord Record { get; }
    }
}
