using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.Customization.Helpers
{
    /// <summary>
    /// Reads the OEM customization file's controller list for the wizards and dialogs.
    /// </summary>
    public static class OemWizardHelper
    {
        /// <summary>
        /// Keeps the device descriptions whose id the OEM customization file lists as an allowed controller.
        /// </summary>
        public static IEnumerable<IDeviceDescription> GetAllowedPlcs(IEnumerable<IDeviceDescription> devices)
        {
            return devices.Where(device => Oem.AllowedPlcs.Any(plc => string.Equals(plc.Id, device.DeviceIdentification.Id, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Gets the ids of the controllers the wizard lists: those of its PLC categories and the
        /// allowed controllers.
        /// </summary>
        public static IEnumerable<string> GetWizardPlcIds()
        {
            var categoryPlcs = (Oem.Wizard.PLCCategories ?? new Serializable.OemWizardPLCCategory[0])
                .SelectMany(category => category.PLCSubCategories ?? new Serializable.OemWizardPLCSubCategory[0])
                .SelectMany(subCategory => subCategory.PLCs ?? new Serializable.OemWizardPlc[0])
                .Select(plc => plc.Id);
            return categoryPlcs.Concat(Oem.AllowedPlcs.Select(plc => plc.Id)).Distinct(StringComparer.OrdinalIgnoreCase);
        }
    }
}
