// Stand-in for the host platform: an old trace object of one record, as the object manager holds it; the record
// holds its variables, buffer size and plot settings as they were set.
using System.Collections;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.TraceObject
{
    public class TraceObject : ITraceObject6
    {
        public TraceObject(TraceRecord record)
        {
            Record = record;
        }

        public IMetaObject MetaObject { get; set; }

        public ITraceRecord Record { get; }

        public ITraceRecordList RecordList => new RecordListOfOne(Record);

        private sealed class RecordListOfOne : ITraceRecordList
        {
            private readonly ITraceRecord _record;

            internal RecordListOfOne(ITraceRecord record)
            {
                _record = record;
            }

            public int Count => 1;

            public ITraceRecord this[int iIndex] => iIndex == 0 ? _record : throw new System.ArgumentOutOfRangeException(nameof(iIndex));
        }
    }

    public class TraceRecord : ITraceRecord
    {
        public string stRecordName { get; set; }

        public uint uiBufferEntries { get; set; }

        public IList<ITraceVariable> VariableList { get; } = new List<ITraceVariable>();

        public Hashtable htPlotLib { get; } = new Hashtable();
    }

    public class TraceVariable : ITraceVariable2
    {
        public string stVariableName { get; set; }

        public bool bVisible { get; set; }

        public bool bActivateMaxWarning { get; set; }

        public bool bActivateMinWarning { get; set; }
    }
}
