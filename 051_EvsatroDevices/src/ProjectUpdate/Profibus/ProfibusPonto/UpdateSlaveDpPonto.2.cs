/*
 * Decides whether an old PO5065 or PO5064 Profibus slave needs rebuilding and, if so, hands it to
 * NetworkFactory. A device qualifies only when its identification matches one of those two devices
 * and its Profibus revision is below the fixed version from ProfibusHelper.
 */
using System;

using CodeObject;

using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices.ProjectUpdate.Profibus.ProfibusPonto
{
    public static class UpdateSlaveDpPonto
    {
        #region Methods

        /// <summary>
        /// Returns true once the rebuild has been started, even when the vendor lookup finds
        /// nothing and UpdateOldProfibusPonto returns without making changes.
        /// </summary>
        public static bool TryUpdateOldProfibusPonto(IDeviceObject currentDevObj, IDeviceIdentification newestDevIdent)
        {
            if (!ProfibusHelper.IsPO5065OrPO5064(currentDevObj.DeviceIdentification))
            {
                return false;
            }

            Version profibusRevision = ProfibusHelper.GetProfibusRevision(currentDevObj.DeviceIdentification);
            Version fixVersion = ProfibusHelper.GetProfibusPontoDpVersionFixed();
            if (profibusRevision >= fixVersion)
            {
                return false;
            }

            UpdateOldProfibusPonto(currentDevObj, newestDevIdent);
            return true;
        }

        private static void UpdateOldProfibusPonto(IDeviceObject oldDeviceObject, IDeviceIdentification newDeviceIdent)
        {
            string pontoVendorId = GetPo5064OrPo5064VendorId(oldDeviceObject.DeviceIdentification);
            if (string.IsNullOrEmpty(pontoVendorId))
            {
                return;
            }

            NetworkFactory networkFactory = new NetworkFactory(oldDeviceObject, pontoVendorId);
            networkFactory.RecreateProfibusNetwork(newDeviceIdent);
        }

        /// <summary>
        /// Maps the device id to the vendor id used as the prefix of module ids: "0BB0 5065" gives
        /// "0BB0", "0BAF 5064" gives "0BAF", and anything else gives null.
        /// </summary>
        private static string GetPo5064OrPo5064VendorId(IDeviceIdentification deviceIdentification)
        {
            if (deviceIdentification.IsDevice(33, "0BB0 5065"))
            {
                return "0BB0";
            }
            else if (deviceIdentification.IsDevice(33, "0BAF 5064"))
            {
                return "0BAF";
            }

            return null;
        }
        #endregion Methods
    }
}
