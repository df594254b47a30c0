/*
 * Decides whether a catalogue device description is listed, going by category, hidden flag and
 * vendor. Match rejects in this order: any excluded category, a hidden device, a missing target
 * category; then, for a vendor found in DeviceHelper.Vendors while the target category is 4096, a
 * failed license compatibility check. Every other device passes.
 */
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin
{
    public class VeltebexDeviceFilter : IDeviceCatalogueFilter
    {
        #region Atributes

        private int _deviceCategory;
        private int[] _excludeCategories;

        #endregion Atributes

        #region IDeviceCatalogueFilter Members

        public VeltebexDeviceFilter(int deviceCategory)
        {
            _deviceCategory = deviceCategory;
        }

        public VeltebexDeviceFilter(int deviceCategory, int[] excludeCategories)
        {
            _deviceCategory = deviceCategory;
            _excludeCategories = excludeCategories;
        }


        public bool Match(IDeviceDescription device)
        {
            // Null when built with the one-argument constructor, so exclusions are skipped; an
            // empty array skips them as well.
            if (_excludeCategories != null)
            {
                foreach (var iterator in _excludeCategories)
                {
                    if (Devices.DeviceCategories.HasCategory(device.DeviceInfo.Categories, iterator))
                    {
                        return false;
                    }
                }
            }

            var match = Devices.DeviceCategories.HasCategory(device.DeviceInfo.Categories, _deviceCategory);

            if (device.HideInCatalogue || !match)
            {
                return false;
            }

            if (Array.IndexOf(Devices.Configurations.Helpers.DeviceHelper.Vendors, device.DeviceInfo.Vendor) >= 0)
            {
                var isLmDevice = _deviceCategory == 4096;
                var ec = Devices.CoDeSysDeviceHelper.IsDeviceCompatibleToLicense(device);

                // Example: target 4096 with an incompatible device gives false; any other target
                // gives true whatever the license result.
                return !isLmDevice || ec;
            }

            return true;
        }

        #endregion IDeviceCatalogueFilter Members
    }
}
