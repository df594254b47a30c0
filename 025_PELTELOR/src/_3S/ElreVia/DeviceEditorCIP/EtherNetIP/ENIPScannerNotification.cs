using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.EtherNetIP
{
    /// <summary>
    /// Notification class for EtherNet/IP scanners: the host creates it with the other system
    /// instances. Before an application compiles, the settings of its scanners' remote devices
    /// are checked and the errors shown in the ENIP message category.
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
                IDeviceObject device = deviceInfo.Object as IDeviceObject;
                return device != null && device.DeviceIdentification != null && device.DeviceIdentification.Type == CIPConstants.ETHERNETIPSCANNER_TYPE;
            });
            APEnvironment.LanguageModelMgr.BeforeCompile += new CompileEventHandler(OnBeforeCompile);
        }

        internal static IDeviceManagerBuffer ScannerBuffer
        {
            get { return enipScannerBuffer; }
        }

        /// <summary>Only the scanners that belong to the compiled application are checked.</summary>
        private void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            List<Guid> scanners = CIPHelper.GetDevicesByApplication(enipScannerBuffer, e.ApplicationGuid);
            if (scanners.Count > 0 && APEnvironment.Engine.Projects.PrimaryProject != null)
            {
                CheckENIPSettings check = new CheckENIPSettings();
                check.CheckAndShowErrors(scanners);
                check.Dispose();
            }
        }
    }
}
