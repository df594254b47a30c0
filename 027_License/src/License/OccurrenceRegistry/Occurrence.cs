using System;

namespace License.OccurrenceRegistry
{
    /// <inheritdoc />
    public class Occurrence : IOccurrence
    {
        /// <inheritdoc />
        public DateTime DateTime { get; set; }

        /// <inheritdoc />
        public OccurrenceActionEnum Action { get; set; }

        /// <inheritdoc />
        public string? ProfileName { get; set; } = null!;

        /// <inheritdoc />
        public string TargetId { get; set; } = null!;

        /// <inheritdoc />
        public string? TargetVersion { get; set; }

        /// <inheritdoc />
        public Guid TargetGuid { get; set; }

        /// <inheritdoc />
        public string? SoftwareVersion { get; set; }
    }
}
