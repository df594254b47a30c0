using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

namespace ProjectUpdate
{
    /// <summary>
    /// The controllers the update dialog accepts: a redundant project keeps its device id, a Nexto
    /// project takes what an update validator allows, another project only non-Nexto controllers.
    /// </summary>
    [TypeGuid("{6C1F8A3E-4B27-4D95-8E0A-B2D7F5C93E14}")]
    internal class TargetUpdateFilter : ITargetUpdateFilter
    {
        public IEnumerable<IDeviceIdentification> FilterTargets(IDeviceIdentification currentPlc, bool isRedundant)
        {
            var isNexto = AP.NextoSystem.Looks.Target.IsDevice(currentPlc);
            var plcFilter = AP.Deps.DeviceFilterFactory.Create(0x1000, 0x1006);
            return AP.Deps.DeviceRepository.GetAllDevices().Cast<IDeviceDescription>()
                .Where(description => plcFilter.Match(description))
                .Select(description => description.DeviceIdentification)
                .Where(target => isRedundant
                    ? currentPlc.Id.Equals(target.Id, StringComparison.InvariantCulture)
                    : isNexto
                        ? AP.Deps.UpdateValidators.Any(c => c.IsAcceptedDevice(currentPlc, target))
                        : !AP.NextoSystem.Looks.Target.IsDevice(target));
        }
    }
}
