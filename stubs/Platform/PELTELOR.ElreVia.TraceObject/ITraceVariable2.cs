// Stand-in for the host platform: the old trace object (before the trace packets of 3.5.2): a variable shown as a graph or
// not, with its warnings.
namespace PELTELOR.ElreVia.TraceObject
{
    public interface ITraceVariable2 : ITraceVariable
    {
        bool bVisible { get; }

        bool bActivateMaxWarning { get; }

        bool bActivateMinWarning { get; }
    }
}
