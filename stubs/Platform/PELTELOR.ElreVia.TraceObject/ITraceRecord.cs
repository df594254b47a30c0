// Stand-in for the host platform: the old trace object (before the trace packets of 3.5.2): one record, its variables, buffer
// and the plot library's settings by property name.
using System.Collections;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.TraceObject
{
    public interface ITraceRecord
    {
        string stRecordName { get; }

        uint uiBufferEntries { get; }

        IList<ITraceVariable> VariableList { get; }

        Hashtable htPlotLib { get; }
    }
}
