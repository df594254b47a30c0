/*
 * At startup, refreshes the built-in device list with data from the installed device descriptions.
 * Once all system instances are available, each DeviceBuilder entry is looked up by its device id,
 * compared case-insensitively. The newest matching description supplies the type, categories and
 * version, and entries without a match keep their existing information.
 */
using System;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.DiagramEditor {
    [TypeGuid("{a3c53f8e-8669-4f0b-aab8-28f3ad7c1ec6}")]
    [SystemInterface("Evsatro.DiagramEditor.DevicesLoader")]
    public partial class DevicesLoader : ISystemInstanceRequiresInitialization {
        private void LoadDevices() {
            var strcmp = StringComparer.OrdinalIgnoreCase;
            foreach (DeviceBase device in DeviceBuilder.DeviceList) {
                var deviceDescription = CoDeSysDeviceHelper.GetNewestDeviceDescription(ident => strcmp.Equals(ident.Id, device.DeviceId));
                if (deviceDescription != null) {
                    int[] categories = deviceDescription.DeviceInfo.Categories;
                    IDeviceIdentification identification = deviceDescription.DeviceIdentification;
                    DeviceBuilder.UpdatesRepositoryDeviceInformation(device, identification.Type, categories, identification.Version);
                }
            }
        }

        public void OnAllSystemInstancesAvailable() {
            LoadDevices();
        }
    }
}
