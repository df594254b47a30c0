/*
 * Adds an UpdateDevice occurrence to the project's occurrence registry, with the active profile
 * name, the PLC's id and version and the PLC stub's Guid. Its Guid is in neither fixed set, so
 * ActionQueueManager places it in the main group.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using CdsObjectsHelper.Objects;
using License.OccurrenceRegistry;

namespace ProjectUpdate
{
    [TypeGuid("{1D0ABC26-8E59-44E6-A7EE-FF8E7D1146FE}")]
    internal class RegisterUpdateOcurrence : IUpdateProjectAction
    {
        public bool Match(IDeviceIdentification targetIdentification)
        {
            return true;
        }

        public UpdateControl Execute(IUpdateContext updateContext)
        {
            IFinder finder = updateContext.Finder;   
            // The registry is loaded, or created, for the finder's project handle and changed in
            // memory. The Save call below writes it back, so the occurrence is only kept when that
            // call completes.
            IOccurrenceRegistry occurrenceRegistry = AP.Deps.OccurrenceRegistryService.LoadOrCreate(finder.ProjectHandle);
            occurrenceRegistry.AddOccurrence(OccurrenceActionEnum.UpdateDevice, AP.Deps.ProfileName, finder.PlcDeviceIdentification.Id, finder.PlcDeviceIdentification.Version, finder.PlcDeviceStub.ObjectGuid);
            AP.Deps.OccurrenceRegistryService.Save(finder.ProjectHandle, occurrenceRegistry);
            return UpdateControl.Continue;
        }
    }
}
