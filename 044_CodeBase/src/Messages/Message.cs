using System;
using _3S.ElreVia.Core.Messages;

namespace CodeBase.Messages
{
    /// <summary>A compile message on an object of a project, with its severity and text.</summary>
    public class Message : IMessage
    {
        public Message(int projectHandle, Guid objectGuid, string text, Severity severity, bool isPrecompile)
        {
            ProjectHandle = projectHandle;
            ObjectGuid = objectGuid;
            Text = text;
            Severity = severity;
            IsPrecompile = isPrecompile;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }

        public string Text { get; }

        public Severity Severity { get; }

        /// <summary>Whether the message comes before the compile proper.</summary>
        public bool IsPrecompile { get; }

        /// <summary>A message of the checks before the compile proper.</summary>
        public Message(int projectHandle, Guid objectGuid, string text, Severity severity)
            : this(projectHandle, objectGuid, text, severity, false)
        {
        }

        /// <summary>A message at a position of the object (its position id, offset and length).</summary>
        public Message(int projectHandle, Guid objectGuid, string text, Severity severity, bool isPrecompile, long positionId, short positionOffset = 0, short length = 0)
            : this(projectHandle, objectGuid, text, severity, isPrecompile)
        {
            PositionId = positionId;
            PositionOffset = positionOffset;
            Length = length;
        }

        /// <summary>The position in the object the message points at; -1 for none.</summary>
        public long PositionId { get; }

        public short PositionOffset { get; }

        public short Length { get; }
    }
}
