/*
 * Decides which device descriptions appear in a device catalogue. Match first rejects any device
 * that carries an excluded category. It then rejects devices flagged hidden or lacking a requested
 * category. Devices from the listed vendors also pass through license checks and two
 * identifier-based gates; devices from other vendors pass once the category checks succeed.
 */
using _3S.ElreVia.DeviceObject;
using Key;
using CodeObject;
using System.Linq;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using System;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor
{
    public class VeltebexDeviceFilter : IDeviceCatalogueFilter
    {
        private readonly int[] _deviceCategory;
        private readonly int[] _excludeCategories;

        /// <summary>
        /// With this constructor no exclusions are set, so the exclusion loop in Match is skipped.
        /// </summary>
        public VeltebexDeviceFilter(params int[] deviceCategory)
        {
            _deviceCategory = deviceCategory;
        }

        public VeltebexDeviceFilter(int deviceCategory, int[] excludeCategories)
        {
            _deviceCategory = new[] { deviceCategory };
            _excludeCategories = excludeCategories;
        }

        public bool Match(IDeviceDescription device)
        {
            bool IsXP351() => device.DeviceIdentification.Id == "160E A351";

            bool AllowXP351() => SoftwareInformation.CurrentVersion.Stage <= ProductStage.Trial ||
                ConfigurationOptions.AllowCreateXP351Project.Value;

            bool IsNX5110() => device?.DeviceIdentification?.Id == "160E A110";

            bool AllowNX5110() => ConfigurationOptions.AllowCreateNX5110Project.Value;

            if (_excludeCategories != null)
            {
                foreach (var cat in _excludeCategories)
                {
                    if (DeviceCategories.HasCategory(device.DeviceInfo.Categories, cat))
                    {
                        return false;
                    }
                }
            }

            bool isAllowedType = DeviceCategories.HasCategory(device.DeviceInfo.Categories, _deviceCategory);

            if (device.HideInCatalogue || !isAllowedType)
            {
                return false;
            }

            if (Array.IndexOf(DeviceHelper.Vendors, device.DeviceInfo.Vendor) >= 0)
            {
                // True only when every requested category is a PLC type; All returns true for an
                // empty array.
                var containsCat = _deviceCategory.All(Devicer.IsPlcType);
                bool isAvailable = CoDeSysDeviceHelper.IsDeviceCompatibleToLicense(device);
                // The device passes if the request is not PLC-only, the license allows it, or it
                // is not a Nexto PLC. So an unlicensed Nexto PLC is rejected only in a PLC-only
                // catalogue.
                bool shouldExcludeNextoPl = !containsCat || isAvailable
                                            || !NextoDeviceHelper.IsNextoPlcDevice(device);
                if (IsXP351() && !AllowXP351())
                {
                    return false;
                }
                if (IsNX5110() && !AllowNX5110())
                {
                    return false;
                }

                return shouldExcludeNextoPl;
            }

            return true;
        }
    }
}
