// Stand-in for the host platform: a trace object of the project, whose configuration a trace element can copy; no
// member of it is called yet.
namespace PELTELOR.ElreVia.TraceObject
{
    public interface ITraceObject : _3S.ElreVia.TraceObject.ITraceObject
    {
    }
}
