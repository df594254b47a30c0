using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase.Customization.Serializable;

namespace CodeBase.Customization.Helpers
{
    /// <summary>
    /// The runtime systems (RTS) of the OEM customization file's controllers.
    /// </summary>
    public static class WizardRtsHelper
    {
        /// <summary>
        /// Gets the RTS entries carried by a device id and version.
        /// </summary>
        public static IEnumerable<OemRts> GetRtsDefinedById(string id, string version)
        {
            return Oem.AllowedPlcs.SelectMany(plc => plc.Rts ?? new OemRts[0])
                .Where(rts => string.Equals(rts.Id, id, StringComparison.OrdinalIgnoreCase) && rts.Version == version);
        }

        /// <summary>
        /// Gets the RTS entries a controller may run.
        /// </summary>
        public static IEnumerable<OemRts> GetRtsAllowed(string plcId)
        {
            return Oem.AllowedPlcs.Where(plc => string.Equals(plc.Id, plcId, StringComparison.OrdinalIgnoreCase))
                .SelectMany(plc => plc.Rts ?? new OemRts[0]);
        }

        /// <summary>
        /// Gets the names of the RTS entries a controller may run.
        /// </summary>
        public static IEnumerable<string> GetRtsValues(string plcId)
        {
            return GetRtsAllowed(plcId).Select(rts => rts.Value);
        }

        /// <summary>
        /// Gets the RTS entries of a controller with the given name.
        /// </summary>
        public static IEnumerable<OemRts> GetRtsByValue(string plcId, string value)
        {
            return GetRtsAllowed(plcId).Where(rts => rts.Value == value);
        }
    }
}
