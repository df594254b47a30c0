/*
 * Declares the occurrence history of a project: the sequence read so far and a way to add an
 * occurrence with its action and target.
 */
using System;
using System.Collections.Generic;

namespace License.OccurrenceRegistry
{
    /// <summary>
    /// The history of one project.
    /// </summary>
    public interface IOccurrenceRegistry
    {
        IEnumerable<IOccurrence> Occurrences { get; }

        /// <summary>
        /// Profile name and target version may be null; target id and GUID are always given.
        /// </summary>
        void AddOccurrence(OccurrenceActionEnum action, string? profileName, string targetId, string? targetVersion, Guid targetGuid);
    }
}
