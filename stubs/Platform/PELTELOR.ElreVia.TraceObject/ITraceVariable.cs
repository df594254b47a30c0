// Stand-in for the host platform: the old trace object (before the trace packets of 3.5.2): a variable of a record.
namespace PELTELOR.ElreVia.TraceObject
{
    public interface ITraceVariable
    {
        string stVariableName { get; }
    }
}
