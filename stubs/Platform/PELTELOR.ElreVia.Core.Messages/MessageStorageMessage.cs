// Stand-in for the host platform: the base of a message that the message storage keeps, with its place in a
// project object (position and length) and its severity as a number.
using System;

namespace PELTELOR.ElreVia.Core.Messages
{
    public class MessageStorageMessage
    {
        public MessageStorageMessage(int nProjectHandle, Guid objectGuid, string stText, int nSeverity, short sLength, long lPosition)
            : this(nProjectHandle, objectGuid, stText, nSeverity)
        {
            Length = sLength;
            Position = lPosition;
        }

        public MessageStorageMessage(int nProjectHandle, Guid objectGuid, string stText, int nSeverity)
        {
            ProjectHandle = nProjectHandle;
            ObjectGuid = objectGuid;
            Text = stText;
            SeverityInt = nSeverity;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }

        public string Text { get; }

        public int SeverityInt { get; }

        public long Position { get; }

        public short PositionOffset { get; }

        public short Length { get; }
    }
}
