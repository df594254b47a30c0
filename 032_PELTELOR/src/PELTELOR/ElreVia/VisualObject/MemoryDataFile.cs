/*
 * Pairs a file name with an in-memory stream of its content, built either from a byte array or
 * from an existing stream.
 */
using System.Diagnostics;
using System.IO;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.VisualObject
{
    internal class MemoryDataFile
    {
        private Stream _stream;
        private string _stFileName = string.Empty;

        /// <summary>
        /// When data is null or empty no stream is created, so Stream returns null and callers must
        /// handle that case.
        /// </summary>
        public MemoryDataFile(string stFileName, byte[] data)
        {
            _stFileName = stFileName;

            if (data != null && data.Length != 0)
            {
                _stream = new ChunkedMemoryStream(data);
            }
        }

        public MemoryDataFile(string stFileName, Stream stream)
        {
            Debug.Assert(stFileName != null, "stFileName != null");
            Debug.Assert(stream != null, "stream != null");

            _stFileName = stFileName;
            // The given stream is kept as it is, not copied, so its position and lifetime are
            // shared with the caller.
            _stream = stream;
        }

        public string FileName
        {
            get { return _stFileName; }
        }

        public Stream Stream
        {
            get { return _stream; }
        }
    }
}
