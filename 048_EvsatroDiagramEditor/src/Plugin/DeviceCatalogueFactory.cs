/*
 * Filters the device catalogue for two specific device ids: a module of either id whose module id
 * differs from the listed default 0 is hidden. Match returns true with bDoNotShowDevice set only
 * in that case; every other description returns false with the flag cleared.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Plugin {
    [TypeGuid("{6b9b59ac-d6ed-4e09-ab6d-856586588b06}")]
    public class DeviceCatalogueFactory : IDeviceCatalogueFactory {

        public bool Match(IMetaObjectStub mos, IDeviceDescription devdesc, IRepositorySource source, out bool bDoNotShowDevice) {
            bDoNotShowDevice = false;
            if (new Dictionary<string, string> { ["1026 F012"] = "0", ["1026 F014"] = "0" }.TryGetValue(devdesc.DeviceIdentification.Id, out string defaultModuleId)) {
                if (devdesc.DeviceIdentification is IModuleIdentification mi && mi.ModuleId != defaultModuleId) {
                    bDoNotShowDevice = true;
                    return true;
                }
            }


            return false;
        }
    }
}
