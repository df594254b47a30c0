// Stand-in for the host platform: an old trace object's record as it was set: its name, variables, buffer size and
// plot settings.
using System.Collections;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.TraceObject
{
    public class TraceRecord : ITraceRecord
    {
        public string stRecordName { get; set; }

        public uint uiBufferEntries { get; set; }

        public IList<ITraceVariable> VariableList { get; } = new List<ITraceVariable>();

        public Hashtable htPlotLib { get; } = new Hashtable();
    }
}
