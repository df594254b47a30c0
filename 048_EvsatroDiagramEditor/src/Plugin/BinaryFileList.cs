using System.Collections.Generic;
using System.Globalization;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Helper for binary file list.
    /// </summary>
    public class BinaryFileList : System.IDisposable
    {
        private readonly IEndian _endian;
        private List<BinaryFileEntry> _files = new List<BinaryFileEntry>();

        /// <summary> Initializes a new instance of the <see cref="BinaryFileList"/> class. </summary>
        /// <param name="isBigEndian">
        /// If true then the sizes and the count of files are written big endian,
        /// otherwise, they are written little endian.
        /// </param>
        public BinaryFileList(bool isBigEndian)
        {
            // The byte order applies only to the count and the size fields; names and contents are
            // written as they are.
            if (isBigEndian)
            {
                _endian = new BigEndian();
            }
            else
            {
                _endian = new LittleEndian();
            }
        }

        /// <summary> Gets the byte count. </summary>
        /// <value> Number of bytes. </value>
        public int ByteCount
        {
            get
            {
                // The whole stream is rebuilt on every access, so reading this costs as much as
                // serializing all the files.
                return GetBinaryData().Length;
            }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            var listOfBytes =
                    System.Array.ConvertAll(GetBinaryData(), (b) => b.ToString(CultureInfo.InvariantCulture));
            return string.Format(CultureInfo.InvariantCulture, "[{0}]", string.Join(", ", listOfBytes));
        }

        /// <summary> Appends a file to the list of files </summary>
        /// <param name="name"> File name. </param>
        /// <param name="content"> File content. </param>
        public void AppendFile(string name, byte[] content)
        {
            var file = new BinaryFileEntry(name, content);
            _files.Add(file);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // After disposal the list is null, so any further call throws a
            // NullReferenceException.
            _files.Clear();
            _files = null;
        }

        private byte[] GetBinaryData()
        {
            var data = new List<byte>();

            // Data[0:2] NrFiles
            data.AddRange(_endian.GetBytes((ushort)_files.Count));

            foreach (var file in _files)
            {
                data.AddRange(file.GetBinaryData(_endian));
            }

            return data.ToArray();
        }

        /// <summary>
        /// Entry layout: 2-byte name length, UTF-8 name bytes, 4-byte content length, content.
        /// Example: name "ab" with 3 content bytes gives 2+2+4+3 = 11 bytes.
        /// </summary>
        private class BinaryFileEntry
        {
            private string _fileName;
            private byte[] _fileContent;

            /// <inheritdoc />
            public BinaryFileEntry(string name, byte[] content)
            {
                _fileName = name;
                _fileContent = content;
            }

            /// <summary>
            /// The name length is the UTF-8 byte count, not the character count; it is cast to
            /// ushort, so names over 65535 bytes would wrap.
            /// </summary>
            public byte[] GetBinaryData(IEndian endian)
            {
                var data = new List<byte>();

                // Data[0:1] nameSize
                var _fileNameBytes = System.Text.Encoding.UTF8.GetBytes(_fileName);
                data.AddRange(endian.GetBytes((ushort)_fileNameBytes.Length));

                // Data[2:] fileName
                data.AddRange(_fileNameBytes);

                // contentSize (4 bytes)
                data.AddRange(endian.GetBytes((uint)_fileContent.Length));

                // contentData
                data.AddRange(_fileContent);
                return data.ToArray();
            }
        }

        private class BigEndian : IEndian
        {
            /// <inheritdoc />
            public byte[] GetBytes(ushort value)
            {
                return Evsatro.Utilities.BigEndian.GetBytes(value);
            }

            /// <inheritdoc />
            public byte[] GetBytes(uint value)
            {
                return Evsatro.Utilities.BigEndian.GetBytes(value);
            }
        }

        private class LittleEndian : IEndian
        {
            /// <inheritdoc />
            public byte[] GetBytes(ushort value)
            {
                // BitConverter follows the machine byte order; that matches little endian only on
                // little-endian hosts, such as the usual Windows platforms.
                return System.BitConverter.GetBytes(value);
            }

            /// <inheritdoc />
            public byte[] GetBytes(uint value)
            {
                return System.BitConverter.GetBytes(value);
            }
        }

        private interface IEndian
        {
            /// <summary> Gets the bytes. </summary>
            /// <param name="value"> The value. </param>
            /// <returns> An array of byte. </returns>
            byte[] GetBytes(ushort value);

            /// <summary> Gets the bytes. </summary>
            /// <param name="value"> The value. </param>
            /// <returns> An array of byte. </returns>
            byte[] GetBytes(uint value);
        }
    }
}
