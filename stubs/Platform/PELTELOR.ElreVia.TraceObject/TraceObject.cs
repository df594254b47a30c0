// Stand-in for the host platform: an old trace object of one record, as the object manager holds it.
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
}
