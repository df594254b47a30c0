using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace License.OccurrenceRegistry
{
    /// <summary>
    /// A project's history, kept in the project as an XML list of occurrences.
    /// </summary>
    public class OccurrenceRegistry : IOccurrenceRegistry
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<Occurrence>));

        private readonly List<Occurrence> occurrences = new List<Occurrence>();

        public IEnumerable<IOccurrence> Occurrences => occurrences;

        /// <summary>
        /// Stamps the occurrence with the time and the running software version.
        /// </summary>
        public void AddOccurrence(OccurrenceActionEnum action, string? profileName, string targetId, string? targetVersion, Guid targetGuid)
        {
            occurrences.Add(new Occurrence
            {
                DateTime = DateTime.Now,
                Action = action,
                ProfileName = profileName,
                TargetId = targetId,
                TargetVersion = targetVersion,
                TargetGuid = targetGuid,
                SoftwareVersion = Versions.Current,
            });
        }

        /// <summary>
        /// The entry under its older name holds the same list.
        /// </summary>
        public void LoadLegacyRegistries(MemoryStream stream) => LoadRegistries(stream);

        /// <summary>
        /// Takes the occurrences the stream holds, read from its start, in place of those loaded
        /// before: a saved list already holds what was loaded when it was saved.
        /// </summary>
        public void LoadRegistries(MemoryStream stream)
        {
            stream.Position = 0;
            var loaded = (List<Occurrence>)Serializer.Deserialize(stream);
            occurrences.Clear();
            occurrences.AddRange(loaded);
        }

        /// <summary>
        /// Writes the list and leaves the stream at its start, ready to be stored.
        /// </summary>
        public void Save(Stream stream)
        {
            Serializer.Serialize(stream, occurrences);
            stream.Position = 0;
        }
    }
}
