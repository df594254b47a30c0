/*
 * Provides helpers for Ethernet/IP devices in the project's device tree: type checks by device
 * identification or by category arrays, a subobject count that expands interface devices, writing
 * a scanner's serial number derived from a MAC address, a verification that reports repeated
 * adapter IP addresses under an Ethernet connector, and copying a CPU Ethernet connector's network
 * settings into the Ethernet/IP devices below it. Objects are read through AP.Deps.ObjectMgr.
 * Every write opens a modifiable copy with GetObjectToModify and hands it back with SetObject.
 * Apart from its constants and the read-only DeviceTypes list, the class keeps no state, so its
 * methods can be called in any order.
 */
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.Extensions;
using CodeBase.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Globalization;
using System.Net;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.DiagramEditor.Verifications;
using CodeObject;

namespace Evsatro.Devices
{
    /// <summary>
    /// This class provides helper facilities for EthernetIP devices.
    /// </summary>
    public static class EthernetIPHelper
    {
        /// <summary>
        /// Constant of the Ethernet IP protocol's name
        /// </summary>
        public const string EnipProtocolName = "Ethernet/IP";

        /// <summary>
        /// Ethernet IP interface's device identification
        /// </summary>
        public const string InterfaceDeviceId = "160E E001";

        /// <summary>
        /// Ethernet IP scanner's device id
        /// </summary>
        public const string ScannerDeviceId = "0000 100B";

        /// <summary>
        /// Ethernet IP scanner's adapter device id
        /// </summary>
        public const string ScannerAdapterDeviceId = "0000 2F58";

        /// <summary>
        /// Ethernet IP scanner's adapter device id
        /// </summary>
        public const string ScannerAdapterGenericDeviceId = "0000 1001";

        /// <summary>
        /// local adapter's device id 
        /// </summary>
        public const string LocalAdapterDeviceId = "0000 1016";

        /// <summary>
        /// local adapter module's device id
        /// </summary>
        public const string LocalAdapterModuleDeviceId = "0000 1016";

        /// <summary>
        /// NextoEIPDevice connector's interface
        /// </summary>
        public const string NextoEIPDeviceConnInterface = "Nexto.EIP_DEVICE";

        /// <summary>
        /// EthernetIPScanner connector's interface
        /// </summary>
        public const string EthernetIPScannerConnInterface = "Common.EthernetIPScanner";

        /// <summary>
        /// NextoEIPAdapter connector's interface
        /// </summary>
        public const string NextoEIPAdapterConnInterface = "Nexto.EIP_ADAPTER";

        /// <summary>
        /// 120 type value for Local Adapters
        /// </summary>
        public const int LocalAdapterModuleType = 120;

        /// <summary>
        /// 120 type value for Local Adapters
        /// </summary>
        public const int LocalAdapterType =  (int)Evsatro.Devices.DeviceTypes.AdapterLocalRemote;

        /// <summary>
        /// 102 type value for Ethernet Module's
        /// </summary>
        public const int EthernetModuleModuleType = (int)Evsatro.Devices.DeviceTypes.EthernetScannerSubModule;

        /// <summary>
        /// 102 type value for Ethernet module
        /// </summary>
        public const int EthernetModuleType = (int)Evsatro.Devices.DeviceTypes.EthernetScannerSubModule;

        /// <summary>
        /// 100 type value for Ethernet Scanner
        /// </summary>
        public const int EthernetScannerModuleType = 100;

        /// <summary>
        /// 100 type value for Ethernet Scanner
        /// </summary>
        public const int EthernetScannerType = (int)Evsatro.Devices.DeviceTypes.Scanner;

        /// <summary>
        /// All Ethernet Device Types
        /// </summary>
        public static readonly IList<int> DeviceTypes = new ReadOnlyCollection<int>
            (new[] { (int)Evsatro.Devices.DeviceTypes.Interface, EthernetScannerType, (int)Evsatro.Devices.DeviceTypes.ScannerSubmodule, LocalAdapterType, EthernetModuleModuleType });

        /// <summary>
        /// Recalculate the number of subobjects of the ethernet interface devices, replacing each interface device by the number of its own subobjects.
        /// </summary>
        public static int UpdateEthernetInterfaceSubObjectsCount(int projectHandle, int subObjectsCount, Guid[] subObjectsGuids)
        {
            // Starts from the caller's count and adjusts it per interface child. For example, a
            // count of 5 with one interface child holding 3 subobjects gives 5 - 1 + 3 = 7.
            int updated = subObjectsCount;
            // A null or empty guid array returns the incoming count unchanged.
            if (subObjectsGuids != null && subObjectsGuids.Any())
            {
                foreach (Guid guid in subObjectsGuids)
                {
                    // Each guid is read from the given project handle, not from the primary
                    // project.
                    IMetaObject metaobj = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, guid);
                    // Guids that resolve to no object are skipped, so they still count in the
                    // incoming total.
                    if (metaobj != null)
                    {
                        // Only devices whose identification Id equals InterfaceDeviceId are
                        // replaced. Every other child keeps counting as one.
                        if (metaobj.Object is IDeviceObject deviceObject && deviceObject.DeviceIdentification.Id == InterfaceDeviceId)
                        {
                            // Removes the interface itself and adds its own direct subobjects.
                            // Deeper levels are not expanded.
                            updated--;
                            updated += deviceObject.MetaObject.SubObjectGuids.Length;
                        }
                    }
                }
            }
            // Nothing here clamps the result, so an interface with no subobjects lowers the count
            // by one.
            return updated;
        }

        /// <summary>
        /// Writes a serial number into each scanner-type connector that has host parameter 2005.
        /// The value comes from the hex digits after the first four characters of macAddress. A
        /// null scanner or one without a MetaObject does nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        public static void SetScannerSerialNumber(IDeviceObject idoEthIPScanner, string macAddress)
        {
            if (idoEthIPScanner != null && idoEthIPScanner.MetaObject != null)
            {
                IObjectManager projectMgr = AP.Deps.ObjectMgr;
                // The connector list is taken from the read copy. Its index i is used again on the
                // modifiable copy below.
                IConnector[] connectors = idoEthIPScanner.GetConnectors(EthernetScannerType).ToArray();
                for (int i = 0; i < connectors.Length; ++i)
                {
                    // Connectors without parameter 2005 are left alone, and no modifiable copy is
                    // opened for them.
                    if (connectors[i].HostParameterSet.GetParameter(2005L) != null)
                    {
                        // Each matching connector opens its own modifiable copy and hands it back
                        // before the next index is checked.
                        IMetaObject metaObj = projectMgr.GetObjectToModify(idoEthIPScanner.MetaObject);
                        // Relies on GetConnectors returning the same connectors in the same order
                        // on the modifiable copy, so index i finds the same connector.
                        IParameter serialParam = (metaObj.Object as IDeviceObject).GetConnectors(EthernetScannerType).ToArray()[i].HostParameterSet.GetParameter(2005L);
                        bool changed = false;

                        // For example, "0A1B2C3D4E5F" keeps "2C3D4E5F", which parses as hex
                        // 742215263. Characters that are not hex digits after the first four, such
                        // as separators, throw FormatException, and a macAddress shorter than four
                        // characters makes Substring throw.
                        long serialNum = long.Parse(macAddress.Substring(4).ToString(CultureInfo.InvariantCulture), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                        // Compares the decimal text with the stored value, so an equal value
                        // leaves changed false.
                        if (!serialNum.ToString(CultureInfo.InvariantCulture).Equals(serialParam.Value))
                        {
                            serialParam.Value = serialNum.ToString(CultureInfo.InvariantCulture);
                            changed = true;
                        }

                        // The modifiable copy is always handed back, and changed tells the object
                        // manager whether anything was altered.
                        projectMgr.SetObject(metaObj, changed, null);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the specified device is ethernet ip.
        /// </summary>
        public static bool IsEthernetIP(IDeviceObject device)
        {
            // A null device is passed on as a null identification. What that yields depends on the
            // identification overload below.
            return IsEthernetIP(device != null ? device.DeviceIdentification : null);
        }

        /// <summary>
        /// Determines whether the given MO is a EIP Device
        /// </summary>
        public static bool IsEthernetIP(IMetaObjectStub stub)
        {
            // Resolves the stub's device identification first and then applies the same type-list
            // test.
            return IsEthernetIP(CodeBase.DeviceHelper.GetDeviceIdentification(stub));
        }

        /// <summary>
        /// Determines whether this instance is ethernet ip device the specified deviceIdentification.
        /// </summary>
        public static bool IsEthernetIP(this IDeviceIdentification deviceIdentification)
        {
            // True when the identification's type is one of the types in the DeviceTypes list
            // declared above.
            return Devicer.IsDevice(deviceIdentification, DeviceTypes);
        }

        /// <summary>
        /// True only when the stub matches both deviceType and deviceId and its device object has
        /// an interface connector with the given module type and interface name. The second check
        /// runs only if the first passes.
        /// </summary>
        public static bool HasCustomConnector(IMetaObjectStub objectStub, int moduleType, string deviceId, int deviceType, string childConnectorInterface)
        {
            return Devicer.IsDevice(objectStub, deviceType, deviceId) && objectStub.To<IDeviceObject>().IsInterfaceConnector(moduleType, childConnectorInterface);
        }

        /// <summary>
        /// Checks if DeviceDescription has connector inside.
        /// </summary>
        public static bool HasConnectorInDevDesc(IDeviceDescription devDesc, int deviceType, string deviceId, string connectorInterface)
        {
            // Works on a device description rather than a project object. A null devDesc throws.
            return Devicer.IsDevice(devDesc.DeviceIdentification, deviceType, deviceId) &&
                   devDesc.Connectors.GetConnector(connectorInterface) != null;
        }

        /// <summary>
        /// Determines whether [is ethernet ip submodule] [the specified device].
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IDeviceObject type is correct here")]
        public static bool IsEthernetIPSubmodule(IDeviceObject device)
        {
            // A top-level object is never a submodule. Otherwise the device's own type decides.
            if (device.MetaObject.ParentObjectGuid.Equals(Guid.Empty))
            {
                // An object with an empty parent guid sits at the top of the tree and is never
                // treated as a submodule.
                return false;
            }
            else
            {
                // The parent must resolve to a device object, otherwise the result is false
                // whatever the device's own type.
                IDeviceObject parent = AP.Deps.ObjectMgr.GetObjectToRead(device.MetaObject.ProjectHandle, device.MetaObject.ParentObjectGuid).Object as IDeviceObject;
                // Only the scanner-submodule and adapter-submodule types count.
                return parent != null && (device.DeviceIdentification.Type == (int)Evsatro.Devices.DeviceTypes.ScannerSubmodule || device.DeviceIdentification.Type == (int)Evsatro.Devices.DeviceTypes.AdapterSubmmodule);
            }
        }

        /// <summary>
        /// Determines whether [is ethernet ip submodule] [the specified metaobject].
        /// </summary>
        public static bool IsEthernetIPSubmodule(IMetaObjectStub mos)
        {
            // Like the IDeviceObject overload, this checks the stub's own type. The parent guid
            // only rules out top-level objects.
            if (mos.ParentObjectGuid.Equals(Guid.Empty))
            {
                // Same top-level rule as the device-object overload.
                return false;
            }
            else
            {
                // Unlike the device-object overload, the parent is not loaded here. Only the
                // stub's own identification is tested.
                IDeviceIdentification deviceIdent = Devicer.GetDeviceIdentification(mos);
                return (Devicer.IsDevice(deviceIdent, (int)Evsatro.Devices.DeviceTypes.ScannerSubmodule) || Devicer.IsDevice(deviceIdent, (int)Evsatro.Devices.DeviceTypes.AdapterSubmmodule));
            }
        }

        /// <summary>
        /// Determines whether the specified ethernet IP type is an ethernet IP interface.
        /// </summary>
        public static bool IsEthernetIPInterface(int type)
        {
            // Compares a single type value, not a category array.
            return type == (int)Evsatro.Devices.DeviceTypes.Interface;
        }

        /// <summary>
        /// True when the categories contain the scanner, scanner-submodule, local/remote adapter or
        /// adapter-submodule type. The interface type is not included.
        /// </summary>
        public static bool IsEthernetIPCategory(int[] categories)
        {
            // Each helper scans the whole array with Array.IndexOf, so a null array throws.
            return IsEthernetIPScanner(categories) || IsEthernetIPScannerSubmodule(categories) || IsEthernetIPAdapter(categories) || IsEthernetIPAdapterSubmodule(categories);
        }

        /// <summary>
        /// Determines whether the specified categories have ethernet IP scanner.
        /// </summary>
        public static bool IsEthernetIPScanner(int[] categories)
        {
            // Array.IndexOf returns -1 when the value is absent, so any position counts as a
            // match.
            return (Array.IndexOf(categories, (int)Evsatro.Devices.DeviceTypes.Scanner) != -1);
        }

        /// <summary>
        /// Determines whether the specified categories have ethernet IP scanner submodule.
        /// </summary>
        public static bool IsEthernetIPScannerSubmodule(int[] categories)
        {
            return (Array.IndexOf(categories, (int)Evsatro.Devices.DeviceTypes.ScannerSubmodule) != -1);
        }

        /// <summary>
        /// Determines whether the specified categories have local ethernet IP adapter.
        /// </summary>
        public static bool IsEthernetIPAdapter(int[] categories)
        {
            // Tests for the AdapterLocalRemote type.
            return (Array.IndexOf(categories, (int)Evsatro.Devices.DeviceTypes.AdapterLocalRemote) != -1);
        }

        /// <summary>
        /// Determines whether the specified categories have local or remote ethernet IP adapter.
        /// </summary>
        public static bool IsEthernetIPAdapterLocalOrRemote(int[] categories)
        {
            // Matches either the AdapterLocalRemote type or the ScannerSubmodule type.
            return (IsEthernetIPAdapter(categories) || IsEthernetIPScannerSubmodule(categories));
        }

        /// <summary>
        /// Determines whether the specified categories have ethernet IP adapter submodule.
        /// </summary>
        public static bool IsEthernetIPAdapterSubmodule(int[] categories)
        {
            return (Array.IndexOf(categories, (int)Evsatro.Devices.DeviceTypes.AdapterSubmmodule) != -1);
        }

        /// <summary>
        /// Verifies if one converter ip is repeated in other converter
        /// switch off to on online in run time
        /// </summary>
        public static void VerifyIsValidIPAddressAdapter(IExplicitConnector ethCon, IVerifier verifier)
        {
            // Parameters are read from the connector's project handle, but the first level of
            // modules is read from the primary project handle.
            int projHandle = ethCon.MetaObject.ProjectHandle;
            // Holds every object guid and parsed IP address seen so far, in visiting order.
            List<KeyValuePair<Guid, IPAddress>> lstIPZone = new List<KeyValuePair<Guid, IPAddress>>();
            // Collects the object/IP pairs found to clash with an earlier entry. Each pair is
            // added at most once.
            List<KeyValuePair<Guid, IPAddress>> lstIpAdapterRepeated = new List<KeyValuePair<Guid, IPAddress>>();

            foreach (IAdapter adapter in ethCon.Adapters)
            {
                foreach (Guid module in adapter.Modules)
                {
                    // The loop descends four levels: the connector's modules, their connectors'
                    // modules, and the modules under those when they are Ethernet/IP devices. Only
                    // the deepest Ethernet/IP devices have their addresses checked.
                    foreach (IConnector connector in (((IDeviceObject)AP.Deps.ObjectMgr.GetObjectToRead(AP.Deps.Engine.Projects.PrimaryProject.Handle, module).Object)).Connectors)
                    {
                        foreach (IAdapter adapterInt in connector.Adapters)
                        {
                            foreach (Guid moduleInt in adapterInt.Modules)
                            {
                                // Empty module slots are skipped at this level only.
                                if (!moduleInt.Equals(Guid.Empty))
                                {
                                    IDeviceObject deviceInt = AP.Deps.ObjectMgr.GetObjectToRead(projHandle, moduleInt).Object as IDeviceObject;
                                    if (deviceInt != null && IsEthernetIP(deviceInt))
                                    {
                                        foreach (IConnector connectorInt in deviceInt.Connectors)
                                        {
                                            foreach (IAdapter adapterConverter in connectorInt.Adapters)
                                            {
                                                foreach (Guid moduleIntCoter in adapterConverter.Modules)
                                                {
                                                    IMetaObject convMetObject = AP.Deps.ObjectMgr.GetObjectToRead(projHandle,
                                                                                      moduleIntCoter);

                                                    IDeviceObject deviceConv = convMetObject.Object as IDeviceObject;
                                                    if (deviceConv != null && IsEthernetIP(deviceConv))
                                                    {
                                                        foreach (IConnector connectorConv in deviceConv.Connectors)
                                                        {
                                                            // Host parameter 256 on each connector of the
                                                            // converter device is the value that gets compared.
                                                            // Connectors without it are skipped.
                                                            IParameter paramConv = connectorConv.HostParameterSet.GetParameter(256L);

                                                            if (paramConv != null)
                                                            {
                                                                // Any failure while converting or parsing this
                                                                // value, including a null value, is swallowed, so
                                                                // that connector simply takes no part in the
                                                                // duplicate check.
                                                                try
                                                                {
                                                                    // Brackets are removed before the hex prefix is
                                                                    // looked for.
                                                                    string zone = paramConv.Value.Trim('[', ']');
                                                                    bool isCastToHexa = zone.StartsWith("16#", StringComparison.Ordinal);
                                                                    string castAdapter = string.Empty;
                                                                    if (isCastToHexa)
                                                                    {
                                                                        // All "16#" prefixes are removed at once, and the
                                                                        // parts are split on commas. For example,
                                                                        // "[16#C0,16#A8,16#00,16#01]" becomes "C0", "A8",
                                                                        // "00", "01", then "192.168.0.1.", then "[192, 168,
                                                                        // 0, 1]".
                                                                        zone = zone.Replace("16#", string.Empty);
                                                                        string[] arraycastAdapter = zone.Split(',');
                                                                        for (int i = 0; i < arraycastAdapter.Length; i++)
                                                                        {
                                                                            arraycastAdapter[i] = FromHexString(arraycastAdapter[i]);
                                                                            castAdapter = castAdapter + arraycastAdapter[i] + ".";
                                                                        }
                                                                        // Drops the trailing dot left by the loop before the
                                                                        // dots are turned into comma separators.
                                                                        castAdapter = castAdapter.Remove(castAdapter.Length - 1, 1);
                                                                        castAdapter = string.Format(CultureInfo.InvariantCulture, "[{0}]", castAdapter.Replace(".", ", "));
                                                                    }
                                                                    else
                                                                    {
                                                                        // Non-hex values are passed on untrimmed, brackets
                                                                        // included.
                                                                        castAdapter = paramConv.Value;
                                                                    }

                                                                    IPAddress ip = NetworkHelper.GetIPAddress(castAdapter);

                                                                    // Compares the new address with every earlier entry.
                                                                    // Entries with the same object guid are excluded, so
                                                                    // one device's several connectors don't clash with
                                                                    // each other.
                                                                    foreach (KeyValuePair<Guid, IPAddress> valuePair in lstIPZone)
                                                                    {
                                                                        Guid guidMO = valuePair.Key;
                                                                        IPAddress ipAnterior = valuePair.Value;
                                                                        if (!guidMO.Equals(convMetObject.ObjectGuid) && ipAnterior.Equals(ip))
                                                                        {
                                                                            // The new entry is added before the earlier one, so
                                                                            // a clash between an earlier A and a new B is stored
                                                                            // as B then A.
                                                                            if (!lstIpAdapterRepeated.Contains(new KeyValuePair<Guid, IPAddress>(convMetObject.ObjectGuid, ip)))
                                                                            {
                                                                                lstIpAdapterRepeated.Add(new KeyValuePair<Guid, IPAddress>(convMetObject.ObjectGuid, ip));
                                                                            }
                                                                            if (!lstIpAdapterRepeated.Contains(new KeyValuePair<Guid, IPAddress>(guidMO, ipAnterior)))
                                                                            {
                                                                                lstIpAdapterRepeated.Add(new KeyValuePair<Guid, IPAddress>(guidMO, ipAnterior));
                                                                            }
                                                                        }
                                                                    }
                                                                    // Added after the comparison, so an entry is never
                                                                    // compared with itself.
                                                                    lstIPZone.Add(new KeyValuePair<Guid, IPAddress>(convMetObject.ObjectGuid, ip));
                                                                }
                                                                catch (Exception)
                                                                { }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (lstIpAdapterRepeated.Count > 0)
            {
                // Only neighbouring entries in the repeated list are compared. Equal addresses
                // that are not next to each other produce no message.
                for (int i = 0; i + 1 < lstIpAdapterRepeated.Count; i++)
                {
                    if (lstIpAdapterRepeated[i].Value.Equals(lstIpAdapterRepeated[i + 1].Value))
                    {
                        IMetaObjectStub idevObjA = AP.Deps.ObjectMgr.GetMetaObjectStub(projHandle, lstIpAdapterRepeated[i].Key);
                        IMetaObjectStub idevObjB = AP.Deps.ObjectMgr.GetMetaObjectStub(projHandle, lstIpAdapterRepeated[i + 1].Key);
                        // For the stored order B, A, the message names B first and A second.
                        string message = string.Format(CultureInfo.InvariantCulture, CodeBase.Strings.EthernetHelper_SameIpAddress_FullMessage, idevObjA.Name, idevObjB.Name);
                        // The error is attached to the second object of the pair.
                        verifier.NotifyError(idevObjB.ObjectGuid, message);

                        // Stops once the pair just reported is the last one in the list.
                        if ((i + 2) == lstIpAdapterRepeated.Count)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the hexadecimal string to decimal.
        /// </summary>
        public static string FromHexString(string hex)
        {
            // Parses the text as hex and returns it in decimal, for example "C0" becomes "192".
            // Text that is not hex throws FormatException, which the caller above swallows.
            return Int32.Parse(hex, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Update all EtherNetIP devices to IP on a network according to it's Gateway.
        /// </summary>
        /// <param name="project">The project.</param>
        public static void GetInformationsOfNetworkToEthernetIP(_3S.ElreVia.Core.IProject project)
        {
            // Connector id used to find the Ethernet/IP device's own IP, mask, gateway and
            // host-name parameters.
            const int EthernetIPConnectorId = 43511;

            // Percorre todos os conectores do CPU
            foreach (IExplicitConnector ethernetConnector in EthernetHelper.EthernetConnectors(CoDeSysDeviceHelper.GetCpuDevice(project.Handle)))
            {
                // Percorre todos os adapters
                foreach (IAdapter adapter in ethernetConnector.Adapters)
                {
                    // Every module of every adapter on each CPU Ethernet connector is visited, but
                    // the modules are read from the primary project handle.
                    foreach (Guid module in adapter.Modules)
                    {
                        // pega todas as informações do EthernetIP
                        var device = (IDeviceObject)AP.Deps.ObjectMgr.GetObjectToRead(AP.Deps.Engine.Projects.PrimaryProject.Handle, module).Object;

                        // Skips devices that are not Ethernet/IP or have no MetaObject, and
                        // devices already open for modification elsewhere, so their open edits are
                        // not overwritten.
                        if (!IsEthernetIP(device) || device is null || device.MetaObject is null || AP.Deps.ObjectMgr.IsObjectToModify(device.MetaObject) || device is null)
                        {
                            continue;
                        }

                        // Device-side values: IP, mask and gateway at indexes 0 to 2, and the host
                        // name at index 12, all on the connector with the id above.
                        var ipDevice = ParameterHelper.GetParameter(0, device, EthernetIPConnectorId);
                        var ipMask = ParameterHelper.GetParameter(1, device, EthernetIPConnectorId);
                        var ipGateway = ParameterHelper.GetParameter(2, device, EthernetIPConnectorId);
                        var ethernetIPNetmask = ParameterHelper.GetParameter(12, device, EthernetIPConnectorId);

                        // Project-side values are read from the CPU Ethernet connector. The device
                        // is brought into line with these, not the other way round.
                        var ipProject = ParameterHelper.GetConnectorParameter(1, ethernetConnector);          // GeneralIPAddress
                        var mask = ParameterHelper.GetConnectorParameter(2, ethernetConnector);               // GeneralIPSubnetMask
                        var gateway = ParameterHelper.GetConnectorParameter(3, ethernetConnector);            // GeneralGatewayIdIPGateway
                        var projNetmask = ParameterHelper.GetConnectorParameter(18, ethernetConnector);       // GeneralHostName

                        // A value is written only when both sides exist and differ. A missing
                        // parameter on either side leaves that setting untouched.
                        if (ipDevice != null && ipProject != null && ipDevice.Value != ipProject.Value)
                        {
                            // Each differing setting opens and hands back its own modifiable copy,
                            // so up to four saves can happen for one device.
                            var metaObject = AP.Deps.ObjectMgr.GetObjectToModify(device.MetaObject);
                            var deviceModify = metaObject.Object as IDeviceObject;
                            // The parameter is looked up again on the modifiable copy, because
                            // changes to the read copy are not saved.
                            var obParam = ParameterHelper.GetParameter(0, deviceModify, EthernetIPConnectorId);

                            obParam.Value = ipProject.Value;
                            AP.Deps.ObjectMgr.SetObject(metaObject, true);
                        }

                        // Same copy rule as above, applied to the subnet mask.
                        if (ipMask != null && mask != null && ipMask.Value != mask.Value)
                        {
                            var metaObject = AP.Deps.ObjectMgr.GetObjectToModify(device.MetaObject);
                            var deviceModify = metaObject.Object as IDeviceObject;
                            var obParam = ParameterHelper.GetParameter(1, deviceModify, EthernetIPConnectorId);

                            obParam.Value = mask.Value;
                            AP.Deps.ObjectMgr.SetObject(metaObject, true);
                        }

                        // Same copy rule as above, applied to the gateway.
                        if (ipGateway != null && gateway != null && ipGateway.Value != gateway.Value)
                        {
                            var metaObject = AP.Deps.ObjectMgr.GetObjectToModify(device.MetaObject);
                            var deviceModify = metaObject.Object as IDeviceObject;
                            var obParam = ParameterHelper.GetParameter(2, deviceModify, EthernetIPConnectorId);

                            obParam.Value = gateway.Value;
                            AP.Deps.ObjectMgr.SetObject(metaObject, true);
                        }

                        if (ethernetIPNetmask != null && projNetmask != null)
                        {
                            // Single quotes are removed and the name is wrapped in double quotes.
                            // For example, 'PLC1' becomes "PLC1", and that quoted form is what
                            // gets compared and stored.
                            var ethernetHostName = "\"" + projNetmask.Value.Replace("'", string.Empty) + "\"";

                            // The comparison uses the quoted form, so a device value already
                            // stored with double quotes counts as equal.
                            if (ethernetIPNetmask.Value != ethernetHostName)
                            {
                                var metaObject = AP.Deps.ObjectMgr.GetObjectToModify(device.MetaObject);
                                var deviceModify = metaObject.Object as IDeviceObject;
                                // Index 12 is the same device parameter that was read into
                                // ethernetIPNetmask above.
                                var obParam = ParameterHelper.GetParameter(12, deviceModify, EthernetIPConnectorId);

                                obParam.Value = ethernetHostName.ToString();
                                // The true flag tells the object manager the object has changed.
                                AP.Deps.ObjectMgr.SetObject(metaObject, true);
                            }
                        }
                    }
                }
            }
        }
    }
}
