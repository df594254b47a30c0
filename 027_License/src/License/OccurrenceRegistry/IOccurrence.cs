using System;

namespace License.OccurrenceRegistry
{
    /// <summary>
    /// One entry of a project's history: when, what, with which profile, on which target, by
    /// which software version.
    /// </summary>
    public interface IOccurrence
    {
        DateTime DateTime { get; }

        OccurrenceActionEnum Action { get; }

        string? ProfileName { get; }

        string TargetId { get; }

        string? TargetVersion { get; }

        Guid TargetGuid { get; }

        string? SoftwareVersion { get; }
    }
}
