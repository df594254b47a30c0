// Stand-in for the host platform's zip library: writes a zip archive to a stream, entry after entry; what is
// written goes into the entry put last (over System.IO.Compression).
using System;
using System.IO;
using System.IO.Compression;

namespace PELTELOR.ElreVia.Compression.Zip
{
    public class ZipOutputStream : Stream
    {
        private readonly ZipArchive _archive;
        private CompressionLevel _level = CompressionLevel.Optimal;
        private Stream _entryStream;

        public ZipOutputStream(Stream baseStream)
        {
            _archive = new ZipArchive(baseStream, ZipArchiveMode.Create, true);
        }

        /// <summary>0 stores the entries uncompressed.</summary>
        public void SetLevel(int level)
        {
            _level = level == 0 ? CompressionLevel.NoCompression : CompressionLevel.Optimal;
        }

        public void PutNextEntry(ZipEntry entry)
        {
            _entryStream?.Dispose();
            _entryStream = _archive.CreateEntry(entry.Name, _level).Open();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (_entryStream == null)
                throw new InvalidOperationException("No entry was put.");
            _entryStream.Write(buffer, offset, count);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _entryStream?.Dispose();
                _entryStream = null;
                _archive.Dispose();
            }
            base.Dispose(disposing);
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override void Flush() => _entryStream?.Flush();
        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
