/*
 * Tests the occurrence registry service, which keeps a project's history in an auxiliary file
 * entry. Save writes the registry under ProjectHistoryAuxiliaryFileEntry and LoadOrCreate reads it
 * back. LoadOrCreate also reads occurrences from the entry ProjectTimestampHash_6b2d8ac0 when it
 * is present, and returns an empty registry when there is no history.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using License.OccurrenceRegistry;
using Xunit;

namespace Tests.Parts
{
    public class LicenseTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void TheHistoryIsSavedIntoTheProjectAndLoadedBack()
        {
            var project = CorePlatform.CreateProject();
            var service = CorePlatform.Get<IOccurrenceRegistryService>();
            var registry = service.LoadOrCreate(project.Handle);
            var target = Guid.NewGuid();

            registry.AddOccurrence(OccurrenceActionEnum.UpdateDevice, "Profile", "1000 0001", "1.0.0.0", target);
            service.Save(project.Handle, registry);

            var occurrence = service.LoadOrCreate(project.Handle).Occurrences.Single();
            // The loaded occurrence keeps every argument given to AddOccurrence plus the software
            // version. Comparing tuples lets one assertion cover all six fields.
            Assert.Equal((OccurrenceActionEnum.UpdateDevice, "Profile", "1000 0001", "1.0.0.0", target, "3.77.300.00"),
                (occurrence.Action, occurrence.ProfileName, occurrence.TargetId, occurrence.TargetVersion, occurrence.TargetGuid, occurrence.SoftwareVersion));
            Assert.True(CorePlatform.ObjectMgr.ExistsAuxiliaryFileEntry(project.Handle, "ProjectHistoryAuxiliaryFileEntry"));
            // A project that never had the legacy entry does not get one from saving.
            Assert.False(CorePlatform.ObjectMgr.ExistsAuxiliaryFileEntry(project.Handle, "ProjectTimestampHash_6b2d8ac0"));
        }

        [Fact]
        public void TheLegacyEntryIsReadAndTheCurrentOneTakesItsPlace()
        {
            var project = CorePlatform.CreateProject();
            var legacy = new OccurrenceRegistry();
            legacy.AddOccurrence(OccurrenceActionEnum.Created, null, "1000 0001", null, Guid.Empty);
            var stream = new MemoryStream();
            legacy.Save(stream);
            // The legacy entry is put into the project as the stream OccurrenceRegistry.Save
            // produces, before the service first loads the history.
            CorePlatform.ObjectMgr.PutAuxiliaryFileEntry(project.Handle, "ProjectTimestampHash_6b2d8ac0", stream);
            var service = CorePlatform.Get<IOccurrenceRegistryService>();
            var registry = service.LoadOrCreate(project.Handle);
            registry.AddOccurrence(OccurrenceActionEnum.Saved, "Profile", "1000 0001", null, Guid.Empty);
            service.Save(project.Handle, registry);

            var actions = service.LoadOrCreate(project.Handle).Occurrences.Select(o => o.Action).ToList();

            // Created comes from the legacy entry and Saved from the new registry, in that order.
            // Loading after the save therefore keeps the old history ahead of the new one.
            Assert.Equal(new List<OccurrenceActionEnum> { OccurrenceActionEnum.Created, OccurrenceActionEnum.Saved }, actions);
        }

        [Fact]
        public void AProjectWithoutHistoryGivesAnEmptyOne()
        {
            Assert.Empty(CorePlatform.Get<IOccurrenceRegistryService>().LoadOrCreate(CorePlatform.CreateProject().Handle).Occurrences);
        }
    }
}
