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
    }
}
