/*
 * Packs named byte buffers into one binary block: a 16-bit entry count, then for each entry in
 * insertion order a 16-bit UTF-8 name length, the name bytes, a 32-bit content length and the
 * content. The byte order of every length field is fixed at construction by picking one of two
 * IEndian implementations. Nothing is cached: ByteCount and ToString both rebuild the whole block
 * from the entries on each call.
 */
using Evsatro.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Evsatro.DiagramEditor
{
    public class BinaryFileList : IDisposable
    {
        readonly IEndian _endian;
        private List<BinaryFileEntry> _files = new List<BinaryFileEntry>();

        public BinaryFileList(bool isBigEndian)
        {
            if (isBigEndian)
            {
                _endian = new BigEndian();
            }
            else
            {
                _endian = new LittleEndian();
            }
        }

        public int ByteCount => GetBinaryData().Length;

        public override string ToString()
        {
            string[] array = Array.ConvertAll(GetBinaryData(), b => b.ToString(CultureInfo.InvariantCulture));
            // On a little-endian host, one entry named "ab" with content {1, 2, 3} gives [1, 0, 2,
            // 0, 97, 98, 3, 0, 0, 0, 1, 2, 3], which is the count, name length, name, content
            // length and content.
            return $"[{string.Join(", ", array)}]";
        }

        public void AppendFile(string name, byte[] content)
        {
            var entry = new BinaryFileEntry(name, content);
            _files.Add(entry);
        }

        public void Dispose()
        {
            _files.Clear();
            _files = null;
            GC.SuppressFinalize(this);
        }

        private byte[] GetBinaryData()
        {
            var data = new List<byte>();
            data.AddRange(_endian.GetBytes((ushort)_files.Count));

            foreach (var file in _files)
            {
                data.AddRange(file.GetBinaryData(_endian));
            }

            return data.ToArray();
        }

        private interface IEndian
        {
            byte[] GetBytes(ushort value);
            byte[] GetBytes(uint value);
        }

        private class BigEndian : IEndian
        {
            /// <summary>
            /// Fully qualified because this nested class hides the Utilities type of the same name.
            /// </summary>
            public byte[] GetBytes(ushort value) => Evsatro.Utilities.BigEndian.GetBytes(value);
            public byte[] GetBytes(uint value) => Evsatro.Utilities.BigEndian.GetBytes(value);
        }

        private class LittleEndian : IEndian
        {
            /// <summary>
            /// BitConverter emits bytes in the running machine's byte order.
            /// </summary>
            public byte[] GetBytes(ushort value) => BitConverter.GetBytes(value);
            public byte[] GetBytes(uint value) => BitConverter.GetBytes(value);
        }

        private class BinaryFileEntry
        {
            private string _fileName;
            private byte[] _fileContent;

            public BinaryFileEntry(string name, byte[] content)
            {
                _fileName = name;
                _fileContent = content;
            }

            public byte[] GetBinaryData(IEndian endian)
            {
                var data = new List<byte>();

                var fileName = System.Text.Encoding.UTF8.GetBytes(_fileName);

                // The name length is the UTF-8 byte count, not the character count, so a non-ASCII
                // character takes more than one byte.
                data.AddRange(endian.GetBytes((ushort)fileName.Length));
                data.AddRange(fileName);
                data.AddRange(endian.GetBytes((uint)_fileContent.Length));
                data.AddRange(_fileContent);

                return data.ToArray();
            }
        }
    }
}
