using System;

namespace Protocols.Verifiers
{
    /// <summary>
    /// A variable that a device writes or reads, with the object and position it comes from.
    /// </summary>
    public class OriginVariable
    {
        public int ProjectHandle { get; set; }

        public Guid ObjectGuid { get; set; }

        public string VariableName { get; set; }

        public long PositionId { get; set; }

        public int PositionOffset { get; set; }

        public bool IsOutput { get; set; }
    }
}
