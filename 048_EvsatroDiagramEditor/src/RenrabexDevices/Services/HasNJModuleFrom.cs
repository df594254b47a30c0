/*
 * Reports whether the configuration referenced by the stub has, on any rack of the Nexto family, a
 * module whose definition is in category 41000 and belongs to the Jet family.
 */
namespace Evsatro.DiagramEditor.RenrabexDevices.Services
{
    using System.Collections.Generic;
    using System.Linq;

    using _3S.ElreVia.Core.Objects;

    using Evsatro.Devices;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.ShapeControllers.DevicesBase;

    using RenrabexDeviceConfiguration = Evsatro.Devices.DeviceData.Configuration;

    internal class HasNJModuleFrom : IHasNJModuleFrom
    {
        public bool Execute(IMetaObjectStub referenceStub)
        {
            // Each rack's data is paired with its device definition from DeviceBuilder. The family
            // filter can then use the definition while the rack data is kept for reading its
            // modules.
            IEnumerable<RackDataBase> racks = RenrabexDeviceConfiguration.GetDevicesDataFrom<RackDataBase>(referenceStub)
                                                                    .Select(rackData => new { rackData, rackBase = DeviceBuilder.Find<RackBase>(rackData) })
                                                                    .Where(a => a.rackBase.Family == DeviceCategories.NextoFamilyId)
                                                                    .Select(a => a.rackData);

            // Any stops at the first matching module, so later racks are not read once a match is
            // found.
            return racks.SelectMany(rackData => rackData.GetModules(), (rackData, moduleData) => new { rackData, moduleData })
                        .Select(a => new { a, moduleBase = DeviceBuilder.Find<ModuleBase>(a.moduleData) })
                        .Where(a => a.moduleBase.GetIsCategory(41000))
                        .Where(a => a.moduleBase.Family == DeviceCategories.JetFamilyId)
                        .Select(a => a.moduleBase)
                        .Any();
        }
    }
}
