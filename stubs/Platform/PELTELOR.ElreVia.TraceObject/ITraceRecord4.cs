// Stand-in for the host platform: the old trace object (before the trace packets of 3.5.2): a record whose plot settings are
// kept in a newer form and given in the old one.
using System.Collections;

namespace PELTELOR.ElreVia.TraceObject
{
    public interface ITraceRecord4 : ITraceRecord
    {
        Hashtable GetLegacyPlotLibConfig();
    }
}
