// Stand-in for the host platform: the tag trees of service requests and replies that the in-process device exchanges.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace _3S.ElreVia.Core.Online
{
    public class ServiceTag : IComplexNodeWriter, IDataNodeWriter, IServiceTagReader
    {
        private readonly MemoryStream _data = new MemoryStream();
        private int _readPosition;

        public ServiceTag(uint nTagId, bool bIsDataTag)
        {
            TagId = nTagId;
            IsDataTag = bIsDataTag;
        }

        public uint TagId { get; }

        public bool IsDataTag { get; }

        public IList<ServiceTag> Children { get; } = new List<ServiceTag>();

        /// <summary>All the data written into the tag.</summary>
        public byte[] Data => _data.ToArray();

        public IComplexNodeWriter AddComplexTag(uint nTagId)
        {
            var tag = new ServiceTag(nTagId, false);
            Children.Add(tag);
            return tag;
        }

        public IDataNodeWriter AddDataTag(uint nTagId, ContentAlignment alignment)
        {
            var tag = new ServiceTag(nTagId, true);
            Children.Add(tag);
            return tag;
        }

        public void Write(byte value) => _data.WriteByte(value);

        public void Write(ushort value) => Write(BitConverter.GetBytes(value));

        public void Write(uint value) => Write(BitConverter.GetBytes(value));

        public void Write(byte[] value) => _data.Write(value, 0, value.Length);

        public void AlignWithFillByte(byte fill)
        {
            while (_data.Length % 4 != 0)
            {
                _data.WriteByte(fill);
            }
        }

        public byte[] ReadBytes()
        {
            return ReadBytes((int)_data.Length - _readPosition);
        }

        public byte[] ReadBytes(int nCount)
        {
            byte[] all = _data.ToArray();
            if (_readPosition + nCount > all.Length)
            {
                throw new EndOfBufferException();
            }
            var bytes = new byte[nCount];
            Array.Copy(all, _readPosition, bytes, 0, nCount);
            _readPosition += nCount;
            return bytes;
        }

        public ushort ReadUShort() => BitConverter.ToUInt16(ReadBytes(2), 0);

        public string ReadString(Encoding encoding) => encoding.GetString(ReadBytes()).TrimEnd('\0');

        public IEnumerator GetEnumerator() => Children.GetEnumerator();
    }

    /// <summary>A request: the service group and id, and the tags written into it.</summary>
    public class ServiceRequest : ServiceTag, ITaggedServiceWriter
    {
        public ServiceRequest(ushort nServiceGroup, ushort nServiceId)
            : base(0, false)
        {
            ServiceGroup = nServiceGroup;
            ServiceId = nServiceId;
        }

        public ushort ServiceGroup { get; }

        public ushort ServiceId { get; }
    }

    /// <summary>A reply: its top-level tags.</summary>
    public class ServiceReply : IServiceReader
    {
        public IList<ServiceTag> Tags { get; } = new List<ServiceTag>();

        /// <summary>The data of the reply's data tags, one after the other.</summary>
        public byte[] GetContent()
        {
            var content = new List<byte>();
            foreach (ServiceTag tag in Tags)
            {
                if (tag.IsDataTag)
                {
                    content.AddRange(tag.Data);
                }
            }
            return content.ToArray();
        }

        public IEnumerator GetEnumerator() => Tags.GetEnumerator();
    }

    /// <summary>Thrown when a reply tag holds fewer bytes than are read.</summary>
    public class EndOfBufferException : Exception
    {
        public EndOfBufferException()
            : base("The tag holds no more data.")
        {
        }
    }
}
