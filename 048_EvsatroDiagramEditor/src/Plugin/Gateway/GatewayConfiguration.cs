using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using CodeBase.Extensions;
using Evsatro.Devices;
using Evsatro.Devices.CoDeSysIntegration;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace Evsatro.DiagramEditor.Plugin.Gateway
{
    [TypeGuid("{a8a3a086-4364-465e-a1b1-275a9d3cb753}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads.GatewayConfiguration")]
    public class GatewayConfiguration
    {
        static readonly TimeSpan Timeout = new TimeSpan(0, 0, 15);

        static readonly Guid TcpDriverGuid = new Guid("{1A8061B1-CBEF-4374-910E-34758A8B914C}");

        const ushort Port = 0x2DDC;

        const byte ResolveBlkDrvAddressForPlc = 0x0;

        const string GatewayBaseName = "Gateway";

        public class GatewayConfigurationException : Exception
        {
            public GatewayConfigurationException(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// Configures the validity communication settings.
        /// </summary>
        /// <param name="plcDevice">The PLC device.</param>
        /// <param name="gatewayGuid">The gateway unique identifier.</param>
        /// <param name="address">The address.</param>
        static void ConfigureCommunicationSettings(IDeviceObject plcDevice, Guid gatewayGuid, IDeviceAddress address)
        {
            // Writes only when the gateway or address differs, avoiding a needless save of the
            // device object.
            if (plcDevice.CommunicationSettings.Gateway != gatewayGuid || !Equals(plcDevice.CommunicationSettings.Address, address))
            {
                // The device is fetched again with the second argument true before modifying and
                // saving; the passed-in instance is used only for the comparison.
                plcDevice = CoDeSysDeviceHelper.GetNextoPlcDevice(plcDevice.MetaObject.ProjectHandle, true);
                plcDevice.CommunicationSettings.Gateway = gatewayGuid;
                plcDevice.CommunicationSettings.Address = address;
                plcDevice.MetaObject.Save(true, null);
            }
        }

        /// <summary>
        /// Resets the communications settings.
        /// </summary>
        /// <param name="plcDevice">The PLC device.</param>
        static void ResetCommunicationSettings(IDeviceObject plcDevice) =>
            ConfigureCommunicationSettings(plcDevice, Guid.Empty, null);

        /// <summary>
        /// Retrieves the actual target description.
        /// </summary>
        /// <param name="gateway">The gateway.</param>
        /// <param name="ipAddress">The ip address.</param>
        /// <returns>The target description; null if the operation failed.</returns>
        static ITargetDescription GetTargetDescription(IGateway2 gateway, IPAddress ipAddress)
        {
            ITargetDescription targetDesc = null;

            try
            {
                if (!gateway.IsConnected)
                {
                    gateway.Connect();
                }

                var operationComplete = false;

                var addresspPortBytes = GetIpAddressAndPortBytes(ipAddress, Port);
                // The begin call is only handed the delegates; the resolved description arrives
                // through the first callback and completion through the second, which also ends
                // the async operation.
                var asyncRes = gateway.BeginResolveBlockDriverAddress(
                             GwClient.BlockDriverType.BLOCKDRIVER_TCP,
                             ResolveBlkDrvAddressForPlc,
                             (byte)(addresspPortBytes.Length * 8),
                             addresspPortBytes,
                             (description, unused) => targetDesc = description,
                             unused => { operationComplete = true; gateway.EndResolveBlockDriverAddress(unused); }, null);

                // Waits at most Timeout (15 s) for the completion callback, pumping Windows Forms
                // messages so the UI stays responsive; if the timeout elapses, targetDesc may
                // still be null and the caller treats that as a failed lookup.
                var startTime = DateTime.Now;

                // When the operation completed synchronously the callbacks have already run, so no
                // waiting is needed.
                if (!asyncRes.CompletedSynchronously)
                {
                    while (!operationComplete && DateTime.Now - startTime < Timeout)
                    {
                        Application.DoEvents();
                    }
                }
            }
            finally
            {
                // Disconnects whether or not the lookup succeeded, so the gateway is never left
                // connected after this method.
                if (gateway.IsConnected)
                {
                    gateway.Disconnect();
                }
            }

            return targetDesc;
        }

        /// <summary>
        /// Retrieves the gateways starting with specified base name.
        /// </summary>
        /// <param name="baseName">Base name.</param>
        /// <returns>Found gateways.</returns>
        static IEnumerable<IGateway2> GetGatewaysByBaseName(string baseName)
        {
            foreach (var gateway in SystemInstances.OnlineMgr.GetGateways().Cast<IGateway2>())
            {
                if (gateway.Name.StartsWith(baseName, StringComparison.OrdinalIgnoreCase))
                {
                    yield return gateway;
                }
            }
        }

        /// <summary>
        /// Creates gateway.
        /// </summary>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="baseName">Base name.</param>
        static IGateway2 CreateGateway(string ipAddress, string baseName)
        {
            // Throws InvalidOperationException from First when no driver with TcpDriverGuid is
            // registered.
            return SystemInstances.OnlineMgr.GetGatewayDrivers().Where(driver => driver.DriverGuid == TcpDriverGuid)
                    .Select(driver => SystemInstances.OnlineMgr.AddGateway(GetNextGatewayName(baseName), driver.DriverGuid, CreateParams(driver, ipAddress)))
                    .Cast<IGateway2>()
                    .First();
        }

        /// <summary>
        /// Creates gateway parameters.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <param name="ipAddress">The ip address.</param>
        /// <returns>Gateway parameters.</returns>
        static IGatewayParams CreateParams(IGatewayDriver driver, string ipAddress)
        {
            var parameters = driver.CreateParams();
            // Parameter 0 holds the IP address; GetGateways matches gateways on this same
            // parameter.
            parameters[0L] = ipAddress;
            return parameters;
        }

        /// <summary>
        /// Retrieves the next gateway name.
        /// </summary>
        /// <param name="baseName">the base name.</param>
        /// <returns>The next gateway name.</returns>
        static string GetNextGatewayName(string baseName)
        {
            var names = SystemInstances.OnlineMgr.GetGateways().Select(gtw => gtw.Name).ToArray();

            var name = string.Empty;
            var index = 0;

            // Tries "baseName-0", "baseName-1", and so on, returning the first name not already
            // used by any gateway.
            do
            {
                name = string.Format(CultureInfo.InvariantCulture, "{0}-{1}", baseName, index++);
            }
            while (names.Contains(name));

            return name;
        }

        /// <summary>
        /// Retrieves the encoded ip address and port.
        /// </summary>
        /// <param name="ipaddress">The ip address.</param>
        /// <param name="port">The port.</param>
        /// <returns>Encoded ip address and port.</returns>
        static byte[] GetIpAddressAndPortBytes(IPAddress ipaddress, ushort port)
        {
            var addressBytes = ipaddress.GetAddressBytes();

            //CODESYS requires the port in inverted order
            var portBytes = BitConverter.GetBytes(port)
                                        .Reverse()
                                        .ToArray();

            var result = new byte[addressBytes.Length + portBytes.Length];

            // Layout is port first (bytes 0-1, most significant byte first on a little-endian
            // host), then the address from offset 2; for an IPv4 address and Port 0x2DDC this
            // gives 6 bytes: 2D DC a b c d, and the bit length passed is 48.
            Array.Copy(portBytes, 0, result, 0, portBytes.Length);
            Array.Copy(addressBytes, 0, result, 2, addressBytes.Length);

            return result;
        }

        /// <summary>
        /// Retrieves the IP of the NET1.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <returns>The IP address of the NET1; null if the operation failed.</returns>
        static IPAddress GetIpAddressFromNet1(int projectHandle)
        {
            var cpuDevice = projectHandle.GetCpuDevice();

            var connector = cpuDevice.GetEthernetConnector(EthernetChannelId.Net1);

            if (connector != null)
            {
                var parameter = ParameterHelper.GetConnectorParameter(1L, connector);

                if (parameter != null)
                {
                    var value = parameter.Value.ToIPAddress();

                    if (IPAddress.TryParse(value, out IPAddress address))
                    {
                        return address;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves all gateways with the specified ip address.
        /// </summary>
        /// <param name="ipAddress">The ip address.</param>
        /// <returns>All gateways using the specified ip address.</returns>
        public static IEnumerable<IGateway2> GetGateways(string ipAddress)
        {
            // Keeps only TCP-driver gateways whose parameter 0 equals the given address string;
            // the comparison is ordinal on the text, so differently formatted but equal addresses
            // do not match.
            var gtws = SystemInstances.OnlineMgr.GetGateways().Cast<IGateway2>().Select(gtw => new { gtw, driverParameters = gtw.DriverParameters })
                                       .Where(a => a.gtw.DriverGuid == TcpDriverGuid && a.driverParameters.Ids.Length > 1 && Equals(a.driverParameters[0L], ipAddress))
                                       .Select(a => a.gtw);

            // The query is lazy, so exceptions raised while it is enumerated are not caught here;
            // GetGateway's own try block covers its use.
            try
            {
                return gtws;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Retrieves the gateway with the specified ip address.
        /// </summary>
        /// <param name="ipAddress">The ip address.</param>
        /// <returns>The gateway using the specified ip address.</returns>
        public static IGateway2 GetGateway(string ipAddress)
        {
            try {
                return GetGateways(ipAddress).FirstOrDefault();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Removes all gateways starting with specified base name.
        /// </summary>
        /// <param name="baseName">Base name.</param>
        public static void RemoveAllGatewayWithBaseName(string baseName = null)
        {
            // Matching is case-insensitive on the name prefix, so "Gateway" also selects
            // "gateway-3".
            foreach (var gtw in GetGatewaysByBaseName(baseName ?? GatewayBaseName))
            {
                SystemInstances.OnlineMgr.RemoveGateway(gtw.GatewayGuid);
            }
        }

        /// <summary>
        /// Removes all gateways using the specified ip address.
        /// </summary>
        /// <param name="ip">Ip address.</param>
        public static void RemoveAllGatewayWithIp(string ip = null)
        {
            if (ip == null)
            {
                // Removes nothing when NET1 has no valid IP address, since
                // GetIpAddressFromNet1 then returns null.
                ip = GetIpAddressFromNet1(SystemInstances.Engine.Projects.PrimaryProject.Handle)?.ToString();
                if (ip == null)
                {
                    return;
                }
            }

            foreach (var gtw in GetGateways(ip))
            {
                SystemInstances.OnlineMgr.RemoveGateway(gtw.GatewayGuid);
            }
        }

        /// <summary>
        /// Configures the gateway syste with PLC.
        /// </summary>
        /// <param name="plcDeviceGuid">The PLC device unique identifier.</param>
        /// <param name="gatewayBaseName">Name of the gateway base.</param>
        /// <exception cref="GatewayConfigurationException">Occurs when the gateway configuration failed for some reason.</exception>
        public static void ConfigureGateway(Guid plcDeviceGuid, string gatewayBaseName = null, string ip = null)
        {
            var project = SystemInstances.Engine.Projects.PrimaryProject;

            if (project != null)
            {
                // Editors are saved first so the device objects read below reflect pending edits.
                SystemInstances.Engine.EditorManager.SaveAllEditors(true);

                var plcDevice = CoDeSysDeviceHelper.GetNextoPlcDevice(project.Handle, false);



                IPAddress address = null;

                // A null or unparsable ip falls back to the NET1 address from the project.
                if (!(IPAddress.TryParse(ip, out IPAddress ipAddressOut)))
                {
                    address = GetIpAddressFromNet1(project.Handle);
                }
                else
                {
                    address = ipAddressOut;
                }

                // Nothing is done unless an address was found and the current PLC device is the
                // one identified by plcDeviceGuid.
                if (address != null && plcDevice != null && plcDevice.MetaObject.ObjectGuid == plcDeviceGuid)
                {
                    var gatewayAddress = address.ToString();

                    var baseName = gatewayBaseName ?? GatewayBaseName;
                    // An existing gateway for the address is reused; a new one is created only
                    // when none matches.
                    var gtw = GetGateway(gatewayAddress) ?? CreateGateway(gatewayAddress, baseName);

                    var targetDesc = GetTargetDescription(gtw, address);
                    if (targetDesc != null)
                    {
                        // The target ident is formatted as eight uppercase hex digits and compared
                        // against the device id with spaces removed and uppercased, so "0000 10AB"
                        // matches an ident of 0x10AB.
                        if (targetDesc.Ident.Id.ToString("X08", CultureInfo.InvariantCulture) == plcDevice.DeviceIdentification.Id.Replace(" ", string.Empty).ToUpperInvariant())
                        {
                            ConfigureCommunicationSettings(plcDevice, gtw.GatewayGuid, targetDesc.Address);
                        }
                        else
                        {
                            // Settings are cleared before throwing, so a mismatched target never
                            // leaves the device pointing at this gateway.
                            ResetCommunicationSettings(plcDevice);
                            throw new GatewayConfigurationException(Strings.GatewayConfiguration_WrongTarget);
                        }
                    }
                    else
                    {
                        // An unresolved target, including a timeout, also clears the settings but
                        // raises no exception.
                        ResetCommunicationSettings(plcDevice);
                    }
                }
            }
        }
    }
}
