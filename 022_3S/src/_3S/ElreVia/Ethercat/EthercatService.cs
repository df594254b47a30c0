using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditorEthercat;
using _3S.ElreVia.DeviceObject;
using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// The EtherCAT online services of a slave that the online page runs: setting its state, and
    /// the file (FoE) and EEPROM transfers. Each goes through the master of the slave as an
    /// <see cref="ETCServices"/> request. A transfer waits for the reply: tag 4 holds the FoE
    /// error code (ushort, 0 when it worked) followed by the data read.
    /// </summary>
    public class EthercatService
    {
        /// <summary>A transfer that got no reply for this long since its last (re)send fails.</summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        public void SetOpMode(object owner, IDeviceObject device, EtcOpModes opMode)
        {
            ETCServices services = CreateServices(device);
            if (services != null)
                services.SendOpModeService(new ETCopModeCommand { opMode = opMode });
        }

        public bool FoEDownload(object owner, IDeviceObject device, uint password, string fileName, byte[] data, out string message, EtherCATProgressCallback progress)
        {
            byte[] reply;
            return Transfer(device, ETCOnlineServiceType.OnlServFoEDownload, w => { w.Write(password); WriteName(w, fileName); w.Write((uint)data.Length); w.Write(data); }, progress, out reply, out message);
        }

        public bool FoEUpload(object owner, IDeviceObject device, uint password, string fileName, out byte[] data, out string message, EtherCATProgressCallback progress)
        {
            return Transfer(device, ETCOnlineServiceType.OnlServFoEUpload, w => { w.Write(password); WriteName(w, fileName); }, progress, out data, out message);
        }

        public bool EEpromDownload(object owner, IDeviceObject device, byte[] data, out string message, EtherCATProgressCallback progress)
        {
            byte[] reply;
            return Transfer(device, ETCOnlineServiceType.OnlServEEpromWrite, w => { w.Write((uint)data.Length); w.Write(data); }, progress, out reply, out message);
        }

        public bool EEpromUpload(object owner, IDeviceObject device, uint size, out byte[] data, out string message, EtherCATProgressCallback progress)
        {
            return Transfer(device, ETCOnlineServiceType.OnlServEEpromRead, w => w.Write(size), progress, out data, out message);
        }

        private static void WriteName(Core.Online.IDataNodeWriter writer, string fileName)
        {
            byte[] name = Encoding.ASCII.GetBytes(fileName ?? string.Empty);
            writer.Write((ushort)name.Length);
            writer.Write(name);
        }

        private static bool Transfer(IDeviceObject device, ETCOnlineServiceType type, Action<Core.Online.IDataNodeWriter> write, EtherCATProgressCallback progress, out byte[] data, out string message)
        {
            data = null;
            message = Strings.ErrorECATFoE_GeneralError;
            ETCServices services = CreateServices(device);
            if (services == null)
                return false;
            services.ProgressCallback = progress;

            ushort usError = 0;
            byte[] received = null;
            bool bEnded = false;
            bool bSent = services.SendETCService(type, null, (w, s) => write(w), (r, s) =>
            {
                usError = r.ReadUShort();
                received = r.ReadBytes();
                return true;
            }, result => bEnded = true);

            // The reply may come on the UI thread (resends run on a forms timer), so the wait
            // keeps the message loop going.
            while (bSent && !bEnded && DateTime.Now - services.StartTime < Timeout)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            services.CloseService();
            if (!bEnded)
                return false;

            if (usError != 0)
            {
                message = Strings.ResourceManager.GetString("ErrorECATFoE_" + usError) ?? Strings.ErrorECATFoE_GeneralError;
                return false;
            }
            message = null;
            data = received;
            return true;
        }

        /// <summary>
        /// The request data of a slave: its master, and its bus address (the position on the bus
        /// plus the auto-increment base when the master configures automatically, else its
        /// physical address parameter).
        /// </summary>
        private static ETCServices CreateServices(IDeviceObject device)
        {
            IMetaObject meta = device == null ? null : device.MetaObject;
            if (meta == null)
                return null;
            IConnector master = ETCHelper.GetConnectorMaster(meta.ObjectGuid, meta.ProjectHandle);
            if (master == null)
                return null;

            ETCServices services = new ETCServices();
            services.MasterGuid = master.GetDeviceObject().MetaObject.ObjectGuid;
            services.SlaveGuid = meta.ObjectGuid;

            int nAutoConfig = 0;
            if (master.HostParameterSet.Contains(ETCConstants.ETC_AUTOCONFIG))
                int.TryParse(master.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG).Value, out nAutoConfig);
            if ((nAutoConfig & 0x01) != 0)
            {
                services.SlaveAddress = (ushort)(ETCHelper.CalculateAutoAddress(meta.ObjectGuid, meta.ProjectHandle) + 0x03E9);
            }
            else
            {
                foreach (IConnector connector in device.Connectors)
                {
                    if (connector.HostParameterSet.Contains(ETCConstants.ETC_PHYSADRPARAADR))
                    {
                        ushort addr;
                        ushort.TryParse(connector.HostParameterSet.GetParameter(ETCConstants.ETC_PHYSADRPARAADR).Value, out addr);
                        services.SlaveAddress = addr;
                        break;
                    }
                }
            }
            return services;
        }
    }
}
