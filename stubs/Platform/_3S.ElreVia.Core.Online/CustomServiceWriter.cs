// Stand-in for the host platform: a custom service request; it collects the bytes written to it.
using System;
using System.Collections.Generic;
using System.Text;

namespace _3S.ElreVia.Core.Online
{
    public class CustomServiceWriter : ICustomServiceWriter
    {
        private readonly List<byte> _payload = new List<byte>();

        public CustomServiceWriter(long serviceGroup, int command)
        {
            ServiceGroup = serviceGroup;
            Command = command;
        }

        public long ServiceGroup { get; }

        public int Command { get; }

        public byte[] Payload => _payload.ToArray();

        public void Write(long value) => _payload.AddRange(BitConverter.GetBytes(value));

        public void Write(string value, Encoding encoding) => _payload.AddRange(encoding.GetBytes(value));

        public void Write(byte[] value) => _payload.AddRange(value);
    }
}
