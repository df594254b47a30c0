/*
 * Loads and saves an occurrence registry as auxiliary file entries of a project, addressed by
 * project handle through the object manager in License.AP.Deps. Loading builds one new registry
 * and reads into it the legacy entry first and then the current entry, skipping each one that does
 * not exist. Saving writes only the current entry. All data passes through in-memory streams.
 */
using System.IO;
using _3S.ElreVia.Core.Components;
using License.OccurrenceRegistry;

#pragma warning disable CA1001 // Objekte, die eindeutigen Besitz haben, müssen den IDisposable-Typ implementieren.

namespace License.OccurrenceRegistry
{
    [TypeGuid("{abf99b55-ae92-4a80-8e0c-9391ac129031}")]
    public class OccurrenceRegistryService : IOccurrenceRegistryService
    {
        public IOccurrenceRegistry LoadOrCreate(int projectHandle)
        {
            var result = new OccurrenceRegistry();

            // The order is fixed: legacy data goes into the registry before the current entry's
            // data is read into the same object.
            var legacyHashRegistriesExists = License.AP.Deps.ObjectMgr.ExistsAuxiliaryFileEntry(projectHandle, LegacyFileRegistriesName);
            LoadRegistryData(legacyHashRegistriesExists, LegacyFileRegistriesName, result.LoadLegacyRegistries);

            var hashRegistriesExists = License.AP.Deps.ObjectMgr.ExistsAuxiliaryFileEntry(projectHandle, FileRegistriesName);
            LoadRegistryData(hashRegistriesExists, FileRegistriesName, result.LoadRegistries);

            return result;
            // Copies the named entry into a fresh memory stream and passes it to the load action.
            // A missing entry is skipped, so a project with neither entry gets a new registry with
            // nothing loaded.
            void LoadRegistryData(bool condition, string fileName, System.Action<MemoryStream> loadAction)
            {
                if (!condition)
                {
                    return;
                }

                using var fileStream = new MemoryStream();
                License.AP.Deps.ObjectMgr.GetAuxiliaryFileEntry(projectHandle, fileName, fileStream);
                loadAction.Invoke(fileStream);
            }
        }

        public void Save(int projectHandle, IOccurrenceRegistry registry)
        {
            // The cast only succeeds for an OccurrenceRegistry instance; any other
            // IOccurrenceRegistry implementation throws InvalidCastException here.
            var result = (OccurrenceRegistry)registry;
            using var fileStream = new MemoryStream();
            result.Save(fileStream);
            License.AP.Deps.ObjectMgr.PutAuxiliaryFileEntry(projectHandle, FileRegistriesName, fileStream);
        }

        /// <summary>
        /// The name of the auxiliary file containing the timestamp and hash for optimize project licensing - still loaded and updated for backwards compatibility.
        /// </summary>
        private const string LegacyFileRegistriesName = "ProjectTimestampHash_6b2d8ac0";

        /// <summary>
        /// The name of the auxiliary file containing the timestamp and hash for optimize project licensing.
        /// </summary>
        private const string FileRegistriesName = "ProjectHistoryAuxiliaryFileEntry";
    }
}
