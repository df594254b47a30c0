/*
 * Binds a project's PLC device to an online gateway that reaches it over TCP/IP. ConfigureGateway
 * finds the target address from an explicit IP or the CPU's first Ethernet connector, then reuses
 * or creates a gateway for that IP. It asks the gateway to resolve the target and compares the
 * reported identity with the device's. On a match it writes the gateway and address into the
 * device's communication settings and saves; otherwise it clears them. The other public members
 * look up or remove registered gateways.
 */
namespace Evsatro.DiagramEditor.Gateway;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Online.GwClient;
using _3S.ElreVia.DeviceObject;
using CodeBase.Extensions;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;
using System.Net;
using AP = Evsatro.DiagramEditor.AP;

public static class GatewayConfiguration
{
    #region Fields

    /// <summary>
    /// Upper bound on how long GetTargetDescription waits for the resolve callback before returning
    /// whatever it has, possibly null.
    /// </summary>
    private static readonly TimeSpan Timeout = new(0, 0, 15);
    private static readonly Guid TcpDriverGuid = new("{1a8061b1-cbef-4374-910e-34758a8b914c}");
    private const ushort Port = 11740;
    private const byte ResolveBlkDrvAddressForPlc = 0;
    private const string GatewayBaseName = "Gateway";

    #endregion

    #region Exceptions

    public class GatewayConfigurationException(string message) : Exception(message) { }

    #endregion

    #region Methods

    /// <summary>
    /// Writes and saves only when the gateway or address differs, so an unchanged device is not
    /// saved again; the device is fetched again with the true flag before the values are assigned.
    /// </summary>
    private static void ConfigureCommunicationSettings(IDeviceObject plcDevice, Guid gatewayGuid, IDeviceAddress address)
    {
        if (plcDevice.CommunicationSettings.Gateway != gatewayGuid
            || !Equals(plcDevice.CommunicationSettings.Address, address))
        {
            plcDevice = CoDeSysDeviceHelper.GetNextoPlcDevice(plcDevice.MetaObject.ProjectHandle, true);

            plcDevice.CommunicationSettings.Gateway = gatewayGuid;
            plcDevice.CommunicationSettings.Address = address;
            plcDevice.MetaObject.Save(true);
        }
    }

    /// <summary>
    /// Guid.Empty and a null address clear the link; this writes nothing if the settings already
    /// hold those values.
    /// </summary>
    private static void ResetCommunicationSettings(IDeviceObject plcDevice)
    {
        ConfigureCommunicationSettings(plcDevice, Guid.Empty, null);
    }

    /// <summary>
    /// Returns null when no device answers within Timeout. The gateway is disconnected afterwards
    /// even if it was already connected on entry.
    /// </summary>
    private static ITargetDescription GetTargetDescription(IGateway2 gateway, System.Net.IPAddress ipAddress)
    {
        ITargetDescription targetDesc = null;
        try
        {
            if (!gateway.IsConnected)
            {
                gateway.Connect();
            }
            
            // Set from the completion callback; the wait loop below polls it.
            bool isComplete = false;

            byte[] remoteAddressBytes = GetIpAddressAndPortBytes(ipAddress, Port);

            // The length argument is in bits: an IPv4 address plus port gives 6 bytes, so 48.
            IAsyncResult result = gateway.BeginResolveBlockDriverAddress(BlockDriverType.TCP_IP, ResolveBlkDrvAddressForPlc, (byte)(remoteAddressBytes.Length * 8), remoteAddressBytes,
                new EnumDevicesCallback((description, asyncRes) => targetDesc = description), asyncRes =>
                {
                    isComplete = true;
                    gateway.EndResolveBlockDriverAddress(asyncRes);
                }, null);

            DateTime beginTime = DateTime.Now;

            if (!result.CompletedSynchronously)
            {
                // Application.DoEvents keeps the UI message loop running while waiting, which can
                // let callbacks posted to the UI thread run.
                while (!isComplete && DateTime.Now - beginTime < Timeout)
                {
                    Application.DoEvents();
                }
            }
        }
        finally
        {
            if (gateway.IsConnected)
            {
                gateway.Disconnect();
            }
        }

        return targetDesc;
    }

    /// <summary>
    /// Lazy, so the gateway list is read only when enumerated. The prefix match ignores case.
    /// </summary>
    private static IEnumerable<IGateway2> GetGatewaysByBaseName(string baseName)
    {
        foreach (IGateway2 item in AP.Deps.OnlineMgr.GetGateways().Cast<IGateway2>())
        {
            if (item.Name.StartsWith(baseName, StringComparison.OrdinalIgnoreCase))
            {
                yield return item;
            }
        }
    }

    /// <summary>
    /// First throws if no driver with TcpDriverGuid is registered.
    /// </summary>
    private static IGateway2 CreateGateway(string ipAddress, string baseName)
    {
        return AP.Deps.OnlineMgr.GetGatewayDrivers().Where(driver => driver.DriverGuid == TcpDriverGuid)
            .Select(driver => AP.Deps.OnlineMgr.AddGateway(GetNextGatewayName(baseName), driver.DriverGuid,
                CreateParams(driver, ipAddress))).Cast<IGateway2>().First();
    }

    private static IGatewayParams CreateParams(IGatewayDriver driver, string ipAddress)
    {
        IGatewayParams parms = driver.CreateParams();
        // The TCP driver's first parameter holds the IP address; GetGateways matches on the same
        // slot.
        parms[0] = ipAddress;
        return parms;
    }

    /// <summary>
    /// Tries baseName-0, baseName-1 and so on until a name is unused, e.g. with "Gateway-0" and
    /// "Gateway-1" taken it returns "Gateway-2". The check is an exact, case-sensitive match.
    /// </summary>
    private static string GetNextGatewayName(string baseName)
    {
        string[] existingGatewayNames = AP.Deps.OnlineMgr.GetGateways().Select(gtw => gtw.Name).ToArray();

        string result = string.Empty;

        int counter = 0;

        do
        {
            result = string.Format(CultureInfo.InvariantCulture, "{0}-{1}", baseName, counter++);
        }
        while (existingGatewayNames.Contains(result));

        return result;
    }

    private static byte[] GetIpAddressAndPortBytes(System.Net.IPAddress ipaddress, ushort port)
    {
        byte[] remoteIpAddressPortBytes = ipaddress.GetAddressBytes();
        byte[] remotePortNumBytes = BitConverter.GetBytes(port).AsEnumerable().Reverse().ToArray();
        byte[] remoteAddressBytes = new byte[remoteIpAddressPortBytes.Length + remotePortNumBytes.Length];

        Array.Copy(remotePortNumBytes, 0, remoteAddressBytes, 0, remotePortNumBytes.Length);
        Array.Copy(remoteIpAddressPortBytes, 0, remoteAddressBytes, 2, remoteIpAddressPortBytes.Length);

        return remoteAddressBytes;
    }

    [Obsolete("MULTI-TARGET.")]
    private static System.Net.IPAddress GetIpAddressFromNet1(int projectHandle)
    {
        // Reads connector parameter 1 of Ethernet channel 1 on the CPU device; null when the
        // connector, parameter or parsed address is missing.
        IExplicitConnector ethCon = EthernetHelper.GetEthernetConnector(CoDeSysDeviceHelper.GetCpuDevice(projectHandle), EthernetChannelId.Channel1);

        if (ethCon != null)
        {
            IParameter8 param = ParameterHelper.GetConnectorParameter(1, ethCon);

            if (param != null)
            {
                string stringIp = ParameterHelper.ToIPAddress(param.Value);

                if (IPAddress.TryParse(stringIp, out IPAddress ipAddress))
                {
                    return ipAddress;
                }

                return null;
            }
        }

        return null;
    }

    public static IEnumerable<IGateway2> GetGateways(string ipAddress)
    {
        // Keeps only TCP-driver gateways with more than one parameter whose first parameter equals
        // the given IP string exactly. Evaluation is deferred until the caller enumerates.
        IEnumerable<IGateway2> gateways =
            AP.Deps.OnlineMgr.GetGateways().Cast<IGateway2>()
                .Select(gtw => new
                    { gtw, driverParameters = gtw.DriverParameters })
                .Where(a => a.gtw.DriverGuid == TcpDriverGuid && a.driverParameters.Ids.Length > 1 &&
                            Equals(a.driverParameters[0], ipAddress))
                .Select(a => a.gtw);
        try
        {
            return gateways;
        }
        catch
        {
            return null;
        }
    }

    public static IGateway2 GetGateway(string ipAddress)
    {
        try
        {
            return GetGateways(ipAddress).FirstOrDefault();
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Without a base name, removes every gateway whose name starts with "Gateway" in any case.
    /// </summary>
    public static void RemoveAllGatewayWithBaseName(string baseName = null)
    {
        foreach (IGateway2 item in GetGatewaysByBaseName(baseName ?? GatewayBaseName))
        {
            AP.Deps.OnlineMgr.RemoveGateway(item.GatewayGuid);
        }
    }

    /// <summary>
    /// Does nothing when there is no primary project, no usable IP, no PLC device, or the PLC
    /// device's guid differs from plcDeviceGuid.
    /// </summary>
    public static void ConfigureGateway(Guid plcDeviceGuid, string gatewayBaseName = null, string ip = null)
    {
        IProject proj = AP.Deps.Engine.Projects.PrimaryProject;

        if (proj is not null)
        {
            // Saves open editors before device settings are read and changed.
            AP.Deps.Engine.EditorManager.SaveAllEditors(true);

            IDeviceObject plcDevice = CoDeSysDeviceHelper.GetNextoPlcDevice(proj.Handle, false);

            // An unparsable or null ip falls back to the address configured on the CPU's first
            // Ethernet channel.
            IPAddress ipAddress = IPAddress.TryParse(ip, out IPAddress result) ? result : GetIpAddressFromNet1(proj.Handle);
            
            if (ipAddress is not null && plcDevice is not null && plcDevice.MetaObject.ObjectGuid == plcDeviceGuid)
            {
                string ipAddressString = ipAddress.ToString();
                string nextoBaseName = gatewayBaseName ?? GatewayBaseName;

                // Reuses the first gateway already pointing at this IP, so repeated calls do not
                // add duplicates.
                IGateway2 gateway = GetGateway(ipAddressString) ?? CreateGateway(ipAddressString, nextoBaseName);

                ITargetDescription targetDesc = GetTargetDescription(gateway, ipAddress);
                if (targetDesc is not null)
                {
                    // Compares the identity as eight uppercase hex digits against the device id
                    // with spaces removed. For example, Id 0x00A1B2C3 gives "00A1B2C3", which
                    // matches "00a1 b2c3".
                    if (targetDesc.Ident.Id.ToString("X08", CultureInfo.InvariantCulture) ==
                        plcDevice.DeviceIdentification.Id.Replace(" ", string.Empty).ToUpperInvariant())
                    {
                        ConfigureCommunicationSettings(plcDevice, gateway.GatewayGuid, targetDesc.Address);
                    }
                    else
                    {
                        // Clears the link before throwing so the device does not keep a gateway
                        // that reaches another target.
                        ResetCommunicationSettings(plcDevice);
                        throw new GatewayConfigurationException(Strings.GatewayConfiguration_WrongTarget);
                    }
                }
                else
                {
                    // No answer clears the link without raising an error.
                    ResetCommunicationSettings(plcDevice);
                }
            }
        }
    }

    #endregion
}
