/*
 * Decides whether a Profibus slave needs its network rebuilt and, if so, hands it to
 * NetworkFactory. Only the two device types ProfibusHelper recognizes qualify, and only below the
 * fixed revision.
 */
namespace Evsatro.Devices.ProjectUpdate.Profibus.ProfibusPonto
{
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.DeviceObject;
    using CodeObject;

    public static class UpdateSlaveDpPonto
    {
        public static bool TryUpdateOldProfibusPonto(IDeviceObject currentDevObj, IDeviceIdentification newestDevIdent)
        {
            if (!ProfibusHelper.IsPO5065OrPO5064(currentDevObj.DeviceIdentification))
            {
                return false;
            }

            var rev = ProfibusHelper.GetProfibusRevision(currentDevObj.DeviceIdentification);
            var revFix = ProfibusHelper.GetProfibusPontoDpVersionFixed();

            // A revision equal to or above the fixed one needs no update.
            if (rev >= revFix)
            {
                return false;
            }

            // Returns true once the update is attempted, even when no vendor ID is found and
            // nothing is rebuilt.
            UpdateOldProfibusPonto(currentDevObj, newestDevIdent);
            return true;
        }

        private static void UpdateOldProfibusPonto(IDeviceObject oldDeviceObject, IDeviceIdentification newDeviceIdent)
        {
            string vendorId = GetPo5064OrPo5064VendorId(oldDeviceObject.DeviceIdentification);
            if (string.IsNullOrEmpty(vendorId))
            {
                return;
            }

            var networkFactory = new NetworkFactory(oldDeviceObject, vendorId);
            networkFactory.RecreateProfibusNetwork(newDeviceIdent);
        }

        /// <summary>
        /// Each of the two slave identifications maps to its own prefix; any other device gives
        /// null.
        /// </summary>
        private static string GetPo5064OrPo5064VendorId(IDeviceIdentification deviceIdentification)
        {
            if (deviceIdentification.IsDevice(NetworkFactory.SlaveConnectorModuleType, "0BB0 5065"))
            {
                return "0BB0";
            }

            if (deviceIdentification.IsDevice(NetworkFactory.SlaveConnectorModuleType, "0BAF 5064"))
            {
                return "0BAF";
            }

            return null;
        }
    }
}
