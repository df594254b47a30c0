/*
 * Catalogue filter that decides which device descriptions are offered, using the category ids
 * given to the constructor. Match first rejects hidden devices and devices outside those
 * categories. It then accepts any device whose vendor is not in DeviceHelper.Vendors, and applies
 * per-device, license and target checks only to the remaining devices.
 */
using System;
using _3S.ElreVia.DeviceObject;
using CodeObject;
using static Evsatro.Devices.AP;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor
{
    public class VeltebexDeviceFilter : IDeviceCatalogueFilter
    {
        public VeltebexDeviceFilter(params int[] deviceCategory)
        {
            _deviceCategory = deviceCategory;
        }

        public bool Match(IDeviceDescription device)
        {
            var deviceCategoryMatch = Devices.DeviceCategories.HasCategory(device.DeviceInfo.Categories, _deviceCategory);
            if (device.HideInCatalogue || !deviceCategoryMatch)
            {
                return false;
            }

            if (Array.IndexOf(DeviceHelper.Vendors, device.DeviceInfo.Vendor) < 0)
            {
                return true;
            }

            var isXp351Project = device.DeviceIdentification.Id == "160E A351";
            // The device with id 160E A351 is offered only when the development stage is not above
            // Beta or when its configuration option is on; 160E A110 depends on its option alone.
            var allowCreateXp351Project = Key.SoftwareInformation.CurrentVersion.Stage <= Key.DevelopmentStage.Beta
                                          || ConfigurationOptions.AllowCreateXP351Project.Value;

            if (isXp351Project && !allowCreateXp351Project)
            {
                return false;
            }

            var isNX5110project = device.DeviceIdentification.Id == "160E A110";
            var allowCreateX5110Project = ConfigurationOptions.AllowCreateNX5110Project.Value;

            if (isNX5110project && !allowCreateX5110Project)
            {
                return false;
            }

            // A device is rejected here only when all requested categories are PLC types, the
            // license rejects its id, and the target reports it as a device; if any one of these
            // is false, the device passes. With no categories, TrueForAll on the empty array is
            // true.
            var isPlc = Array.TrueForAll(_deviceCategory, Devicer.IsPlcType);
            var isLicenseAllowed = LicensePermissions.IsDeviceCompatibleToLicense(device.DeviceIdentification.Id);
            var isDevice = Devices.AP.NextoSystem.Looks.Target.IsDevice(device.DeviceIdentification);

            return !isPlc || isLicenseAllowed || !isDevice;
        }

        private readonly int[] _deviceCategory;
    }
}
