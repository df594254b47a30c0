using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.EtherNetIP
{
    /// <summary>
    /// Notification class for EtherNet/IP scanners: the host creates it with the other system
    /// instances; it keeps the buffer of the project's scanners.
    /// </summary>
    [TypeGuid("{5D0C2E7B-8F4A-4C19-B6E3-2A9D71F04C58}")]
    [SystemInterface("_3S.ElreVia.DeviceEditorCIP.EtherNetIP.ENIPScannerNotification")]
    public class ENIPScannerNotification : ISystemInstanceRequiresInitialization
    {
        /// <summary>Buffer for ENIP scanners; null until OnAllSystemInstancesAvailable has run.</summary>
        private static IDeviceManagerBuffer enipScannerBuffer;

        public void OnAllSystemInstancesAvailable()
        {
            enipScannerBuffer = APEnvironment.DeviceMgr.CreateDeviceBuffer(delegate(IDeviceManagerInfo deviceInfo)
            {
                return deviceInfo.IsDevice && ((IDeviceObject)deviceInfo.Object).DeviceIdentification.Type == CIPConstants.ETHERNETIPSCANNER_TYPE;
            });
        }

        internal static IDeviceManagerBuffer ScannerBuffer
        {
            get { return enipScannerBuffer; }
        }
    }
}
