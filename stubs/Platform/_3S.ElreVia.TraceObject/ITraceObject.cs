// Stand-in for the host platform: a trace object as the platform's first namespace names it (one host under two
// namespaces: the second namespace's trace object is this one); a plug-in recognises it by type, no member is called.
namespace _3S.ElreVia.TraceObject
{
    public interface ITraceObject
    {
    }
}
