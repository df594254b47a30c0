// Stand-in for the host platform: the host's growable in-memory stream (kept in chunks there, in
// one buffer here).
using System.IO;

namespace PELTELOR.ElreVia.Utilities
{
    public class ChunkedMemoryStream : MemoryStream
    {
        public ChunkedMemoryStream()
        {
        }

        public ChunkedMemoryStream(int capacity)
            : base(capacity)
        {
        }

        /// <summary>A stream holding a copy of the data, positioned at its start; it can grow.</summary>
        public ChunkedMemoryStream(byte[] data)
        {
            Write(data, 0, data.Length);
            Position = 0;
        }
    }
}
