/*
 * Answers questions about a device's Ethernet connectors and validates their IP settings.
 * Connectors count as Ethernet by their module type, and their host parameters decide whether each
 * one is enabled, uses DHCP, or is in redundancy or switch mode. Primary and secondary connectors
 * are paired by adjacent channel ids. The setters take a modifiable copy of the device, change one
 * string parameter on an indexed Ethernet connector and store the object again. Validation runs
 * from ValidateEthernetConnectors into ValidateEthernetConnectorsV0, which builds an EthernetData
 * per enabled connector, runs ValidateEthernetData on it, reports errors through the IVerifier,
 * and then compares gateway and subnet across the device's nets in CheckForConflictingNets.
 */
using CodeBase.Customization;
using CodeBase.Enuns;
using CodeBase.Extensions;
using CodeBase.Helper;
using CodeObject;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Resources;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using IP = System.Net.IPAddress;

#nullable enable

namespace Evsatro.Devices.Configurations.Helpers
{
    public static class EthernetHelper // static, so its connector checks can be called as extensions (EthernetSelector, EthercatHelper); NetworkHelper's checks are called by name
    {
        /// <summary>
        /// Device identification types whose children GetEthernetFlattenChildren lifts up one
        /// level. The ReadOnlyCollection wrapper keeps callers from changing this shared static
        /// list.
        /// </summary>
        public static readonly IList<int> EthernetChildrenTypesToFlat = new ReadOnlyCollection<int>(new[] {
            110,
            43510,
            43610
        });

        /// <summary>
        /// Module type that marks an explicit connector as Ethernet. IsEthernetConnector,
        /// EthernetConnectors, GetEthernetChannelId and SetParameter all filter on it.
        /// </summary>
        public const Int32 ConnectorModuleType = 60000;

        /// <summary>
        /// Backing field for IsLoaded. Being static, it holds one value for the whole process, and
        /// no method in this class reads it.
        /// </summary>
        private static bool _isLoaded;

        /// <summary>
        /// Easy way to be used as a single point of control if the net control has been set as loaded
        /// </summary>
        public static bool IsLoaded
        {
            get { return _isLoaded; }
            set { _isLoaded = value; }
        }

        /// <summary>
        /// Process-wide flag that this class only stores. ValidateEthernetConnectorsV0 does not
        /// read it and takes its automatic-IP flag from the connector parameter instead.
        /// </summary>
        public static bool CheckForIpAutomatic { get; set; }     //ATR_MPF_FIX_1548_SOLUCAO2_OBTEMIPAUT

        /// <summary>
        /// Connector names that ValidateEthernetConnectorsV0 skips. Enumerable.Contains uses
        /// default string equality, so the match is exact and case-sensitive.
        /// </summary>
        private static string[] _hiddenNets = {"NET A", "NET B"};

        /// <summary>
        /// The first connector of the pair the connector is the second of ("NET 2" gives "NET 1");
        /// any other name gives an empty string.
        /// </summary>
        public static string GetFirstConnector(string connectorName) {
            // Only the three even-numbered names map to a first connector. "NET 1" and "NET 3"
            // themselves return an empty string, and a null name also falls to default.
            switch (connectorName) {
                case "NET 2": return "NET 1";
                case "NET 4": return "NET 3";
                case "NET 6": return "NET 5";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Stub-level test, delegated to Devicer with ConnectorModuleType. The three
        /// IsEthernetConnector overloads use different criteria, so they are not interchangeable.
        /// </summary>
        public static bool IsEthernetConnector(IMetaObjectStub connectorStub) =>
            Devicer.IsExplicitConnector(connectorStub, ConnectorModuleType);

        /// <summary>
        /// Works on a description connector and needs both the explicit flag and the Ethernet
        /// module type.
        /// </summary>
        public static bool IsEthernetConnector(this IConnector connector) => 
            connector.IsExplicit && connector.ModuleType == ConnectorModuleType;

        /// <summary>
        /// Tests the meta object's name against ExplicitConnectorHelper.EthernetConnectorNames
        /// rather than the module type, and a null connector gives false.
        /// </summary>
        public static bool IsEthernetConnector(IExplicitConnector? connector) =>
            connector != null && ExplicitConnectorHelper.EthernetConnectorNames.Contains(connector.MetaObject.Name);

        /// <summary>
        /// Only connectors whose interface equals this exact string count as visible. A null
        /// connector yields null, which is not equal to the string, so the result is false.
        /// </summary>
        public static bool IsVisibleEthernetConnector(IExplicitConnector? connector) =>
            connector?.Interface == "Nexto.ETH";

        /// <summary>
        /// Decides whether the connector may hold child objects. Each step can only refuse: the
        /// connector is not visible, EtherCAT already sits under it, an NX5000 device is in the
        /// operation mode read below, or on other devices the network is disabled. In redundancy or
        /// switch mode only the primary of the pair accepts children, so for a pair on channels 1
        /// and 2 only channel 1 returns true.
        /// </summary>
        public static bool IsNetAcceptingChildrenObject(IExplicitConnector netConnector)
        {
            if(IsVisibleEthernetConnector(netConnector))
            {
                if(EthercatHelper.VerifyEthercatExistsInConnector(netConnector))
                    return false;

                var gatewayAll = netConnector.GetDeviceObject();
                if(CoDeSysDeviceHelper.IsNX5000(gatewayAll))
                {
                    // The operation mode comes from the device's first connector, not from
                    // netConnector, so it applies to every net on the device. A missing parameter
                    // leaves isOperationMode0_Extended false.
                    var operationModeParam = ParameterHelper.GetConnectorParameter(ParameterID.OperationMode, gatewayAll.Connectors![0]);
                    var isOperationMode0_Extended = operationModeParam != null && operationModeParam.Value == "1";//INDICA MODO EXTENDED =SE FOR IGNORADO NET ENTRA EM MODO NO REDE

                    if(isOperationMode0_Extended) //Extended
                        return false;
                }
                else  //NX3030
                {
                    if(!IsEnabled(netConnector))
                        return false;

                    if(IsRedundancyOrSwitchModeEnabled(netConnector))
                        return IsPrimaryConnector(netConnector);
                }

                return true;
            }
            return false;
        }

        #region Set methods

        /// <summary>
        /// Every setter goes through SetParameter. conIndex is a position among the device's
        /// Ethernet explicit connectors, not a channel id.
        /// </summary>
        public static void SetIpAddress(IMetaObject device, int conIndex, string value)
        {
            SetParameter(device, conIndex, ParameterID.IP, value);
        }

        public static void SetSubnetMask(IMetaObject device, int conIndex, string value)
        {
            SetParameter(device, conIndex, ParameterID.SubnetMask, value);
        }

        public static void SetGateway(IMetaObject device, int conIndex, string value)
        {
            SetParameter(device, conIndex, ParameterID.Gateway, value);
        }

        public static void SetIpAddressPlcA(IMetaObject device, int conIndex, String value)
        {
            SetParameter(device, conIndex, ParameterID.IpA, value);
        }

        public static void SetIpAddressPlcB(IMetaObject device, int conIndex, String value)
        {
            SetParameter(device, conIndex, ParameterID.IpB, value);
        }

        /// <summary>
        /// Takes the object for modification, finds the Ethernet connectors on that copy, edits the
        /// string parameter and writes the copy back with SetObject. An out-of-range conIndex
        /// throws from the List indexer. A parameter that is not an IParameter&lt;string&gt; throws
        /// InvalidCastException before anything is written.
        /// </summary>
        public static void SetParameter(IMetaObject device, int conIndex, long paramId, string value)
        {
            var modifyDevice = AP.Deps.ObjectMgr.GetObjectToModify(device).Object as IDeviceObject;
            // Copied into a List so the connector can be picked by index.
            var conList = new List<IExplicitConnector>(ParameterHelper.GetExplicitConnectors(modifyDevice!, ConnectorModuleType));

            var editConnector = conList[conIndex];
            var editParm = (IParameter<string>)(editConnector!).HostParameterSet!.GetParameter(paramId)!;

            editParm.Value = value;
            AP.Deps.ObjectMgr.SetObject(modifyDevice!.MetaObject, true, null);
        }

        #endregion

        /// <summary>
        /// Reads the switch flag from the primary connector of the pair, so asking through the
        /// secondary gives the same answer. With no pair, GetPrimaryConnector returns null,
        /// IsEnabled(null) is false, and so is the result. A primary that uses DHCP also reports
        /// false.
        /// </summary>
        public static bool IsSwitchModeEnabled(this IExplicitConnector connector)
        {
            var primCon = GetPrimaryConnector(connector);
            if(!HasEditableIpAddress(primCon))
                return false;

            var operationModeParam = ParameterHelper.GetConnectorParameter(ParameterID.OperationModeNX3030, primCon);
            // A missing OperationModeNX3030 parameter counts as false.
            var switchModeIsEnabled = ParameterHelper.GetBooleanValue(operationModeParam, false);

            return switchModeIsEnabled;
        }

        /// <summary>
        /// Same primary-connector and editable-IP gate as IsSwitchModeEnabled, applied to the
        /// Redundancy parameter.
        /// </summary>
        public static bool IsRedundancyEnabled(this IExplicitConnector connector)
        {
            var primCon = GetPrimaryConnector(connector);
            if(!HasEditableIpAddress(primCon))
                return false;

            return ParameterHelper.GetBooleanValue(ParameterHelper.GetConnectorParameter(ParameterID.Redundancy, primCon), false);
        }

        /// <summary>
        /// Same gate as the two methods above. The non-short-circuit | evaluates both reads and
        /// returns true if either flag is set, with a missing parameter counting as false.
        /// </summary>
        public static bool IsRedundancyOrSwitchModeEnabled(IExplicitConnector connector)      //T-3845
        {
            var primCon = GetPrimaryConnector(connector);
            if(!HasEditableIpAddress(primCon))
                return false;

            return
                ParameterHelper.GetBoolValue(primCon, ParameterID.Redundancy, false) |
                ParameterHelper.GetBoolValue(primCon, ParameterID.OperationModeNX3030, false);
        }

        /// <summary>
        /// A visible connector without an EthEnableNetwork parameter counts as enabled because the
        /// default is true.
        /// </summary>
        public static bool IsEnabled(IExplicitConnector? connector)
        {
            if(connector is null || !IsVisibleEthernetConnector(connector))
                return false;

            return ParameterHelper.GetBoolValue(connector, ParameterID.EthEnableNetwork, true);
        }

        /// <summary>
        /// The address is editable only when the connector is enabled and DHCP client is off. A
        /// missing DhcpClient parameter defaults to false, so the address counts as editable.
        /// </summary>
        public static bool HasEditableIpAddress(IExplicitConnector connector)
        {
            if(!IsEnabled(connector))               // Not enabled, no
                return false;

            return !ParameterHelper.GetBoolValue(connector, ParameterID.DhcpClient, false);
        }

        /// <summary>
        /// Primary means the connector carries a Redundancy or OperationModeNX3030 parameter at
        /// all; their values are not read. A primary whose redundancy and switch mode are both off
        /// still counts as primary.
        /// </summary>
        public static bool IsPrimaryConnector(IExplicitConnector connector) =>
            IsVisibleEthernetConnector(connector) && (IsRedundancyConnector(connector) || IsSwitchModeConnector(connector));

        /// <summary>
        /// A connector is secondary when the connector one channel below it on the same device is
        /// primary and it carries neither pairing parameter itself. If no connector has the lower
        /// channel id, GetEthernetConnector returns null and IsPrimaryConnector(null) fails the
        /// visibility test, so the result is false.
        /// </summary>
        public static bool IsSecondaryConnector(IExplicitConnector connector)
        {
            if(!IsVisibleEthernetConnector(connector))
                return false;

            var channelId = (EthernetChannelId)((int)GetEthernetChannelId(connector) - 1);

            return IsPrimaryConnector(GetEthernetConnector(connector?.GetDeviceObject()!, channelId))
                && !IsRedundancyConnector(connector) && !IsSwitchModeConnector(connector);
        }

        /// <summary>
        /// Only checks that the parameter exists.
        /// </summary>
        public static bool IsRedundancyConnector(IExplicitConnector connector) =>
            ParameterHelper.GetConnectorParameter(ParameterID.Redundancy, connector) != null;

        /// <summary>
        /// Only checks that the parameter exists.
        /// </summary>
        public static bool IsSwitchModeConnector(IExplicitConnector connector) =>
            ParameterHelper.GetConnectorParameter(ParameterID.OperationModeNX3030, connector) != null;

        /// <summary>
        /// The channel comes from the value of parameter id 0. NX5000 devices add 3, so a value of
        /// "1" there gives channel 4, and other devices give 1. The offset is computed before the
        /// null checks and dereferences the device, so the device must resolve. A non-integer value
        /// makes Int32.Parse throw FormatException.
        /// </summary>
        public static EthernetChannelId GetEthernetChannelId(IConnector? connector)
        {
            var conChannelIdParam = ParameterHelper.GetConnectorParameter(0, connector);
            var conIDOffset = (connector?.GetDeviceObject()!.DeviceIdentification!.Id == NX5000.DeviceIdentificationId) ? 3 : 0;   //Ajuste no Offset. Para NX5000 o primeiro Eth é o Lan3

            // InvalidChannel is returned when the id parameter is missing or the connector is not
            // of the Ethernet module type.
            return conChannelIdParam == null || connector!.ModuleType != ConnectorModuleType
                ? EthernetChannelId.InvalidChannel
                : ((EthernetChannelId)(Int32.Parse(conChannelIdParam.Value, CultureInfo.InvariantCulture) + conIDOffset));
        }

        /// <summary>
        /// Linear scan that returns the first connector with the requested channel id, or null if
        /// none matches.
        /// </summary>
        public static IExplicitConnector? GetEthernetConnector(this IDeviceObject device, EthernetChannelId channelId)
        {
            foreach(var con in EthernetConnectors(device))
            {
                if(GetEthernetChannelId(con) == channelId)
                    return con;
            }

            return null;
        }

        /// <summary>
        /// Lazy: Connectors is read when enumeration starts and must not be null then.
        /// </summary>
        public static IEnumerable<IConnector> EthernetConnectors(IDeviceDescription deviceDescription)
        {
            foreach(IConnector con in deviceDescription.Connectors!)
            {
                if(IsEthernetConnector(con))
                    yield return con;
            }
        }

        /// <summary>
        /// Each enumeration calls ParameterHelper.GetExplicitConnectors again, so the connectors
        /// are read fresh every time.
        /// </summary>
        public static IEnumerable<IExplicitConnector> EthernetConnectors(IDeviceObject device)
        {
            foreach(var con in ParameterHelper.GetExplicitConnectors(device, ConnectorModuleType))
                yield return con;
        }

        public static IEnumerable<IMetaObjectStub> GetEthernetConnectors(this IMetaObjectStub stub) =>
            Devicer.GetExplicitConnectors(stub, ConnectorModuleType);

        /// <summary>
        /// The offset is added in channel-id numbering: +1 gives the next channel and -1 the
        /// previous one. The result is null when no Ethernet connector on the device has that id.
        /// </summary>
        public static IExplicitConnector? GetNeighborConnector(IExplicitConnector connector, int offset)
        {
            var neighborChannelId = (EthernetChannelId)((int)GetEthernetChannelId(connector) + offset);

            return GetEthernetConnector(connector.GetDeviceObject()!, neighborChannelId);
        }

        /// <summary>
        /// A primary pairs with the next channel, whose role is not checked, so primary channel 2
        /// gives (2, 3). A visible non-primary looks one channel down and pairs only if that
        /// connector is primary, so channel 3 with primary 2 gives (2, 3). Anything else returns
        /// (null, null).
        /// </summary>
        public static (IExplicitConnector? primaryConnector, IExplicitConnector? secondaryConnector) GetConnectorPair(this IExplicitConnector connector)
        {
            if(IsPrimaryConnector(connector))
            {
                var neighborCon = GetNeighborConnector(connector, 1);
                return (connector, neighborCon);
            }

            // Check if connector is secondary, in which case, fetch (varify) its primary sibling
            if(IsVisibleEthernetConnector(connector))
            {
                var neighborCon = GetNeighborConnector(connector, -1);

                // neighborCon can be null here. IsPrimaryConnector then fails at the visibility
                // test, and the method returns (null, null).
                if(IsPrimaryConnector(neighborCon!))
                    return (neighborCon, connector);
            }

            return (null, null);
        }

        /// <summary>
        /// The pair is recomputed on every call, and the result is null when the connector is in no
        /// pair.
        /// </summary>
        public static IExplicitConnector? GetPrimaryConnector(IExplicitConnector connector) =>
            GetConnectorPair(connector).primaryConnector;

        /// <summary>
        /// The result is null for an unpaired connector, or when a primary has no connector on the
        /// next channel.
        /// </summary>
        public static IExplicitConnector? GetSecondaryConnector(IExplicitConnector connector) =>
            GetConnectorPair(connector).secondaryConnector;

        /// <summary>
        /// Yields each direct child and then, if its identification is in
        /// EthernetChildrenTypesToFlat, that child's own children right after it. Flattening goes
        /// only one level deep, and a parent always comes before its lifted children.
        /// </summary>
        public static IEnumerable<IMetaObjectStub> GetEthernetFlattenChildren(this IMetaObjectStub connectorStub)
        {
            foreach(var child in connectorStub.GetChildren())
            {
                yield return child;

                var childId = Devicer.GetDeviceIdentification(child);

                if(Devicer.IsDevice(childId, EthernetChildrenTypesToFlat))
                {
                    foreach(var flatGrandChild in child.GetChildren())
                        yield return flatGrandChild;
                }
            }
        }

        /// <summary>
        /// Reports a failed check to the verifier under objectId. It returns whatever address
        /// NetworkHelper left in ip, which stays null if the helper never assigned it.
        /// </summary>
        public static IP? CheckValidIPAddress(String ipAddressValue, String ipFieldName, IVerifier verifier, Guid objectId)
        {
            ErrorMessage errorMessage = default!;
            IP? ip = null;
            if(!NetworkHelper.CheckValidIPAddress(ipAddressValue, ipFieldName, ref ip, ref errorMessage))
            {
                verifier.NotifyError(objectId, errorMessage.FullMessage);
            }
            return ip;
        }

        /// <summary>
        /// Passes straight through to NetworkHelper.CheckValidGateway.
        /// </summary>
        public static bool CheckValidGatewayAddress(String gatewayAdressValue, out IP gatewayAdress, out ErrorMessage errorMessage)
        {
            return NetworkHelper.CheckValidGateway(gatewayAdressValue, out gatewayAdress, out errorMessage);
        }

        /// <summary>
        /// Groups addresses by their string form and keeps only groups that share one address. Each
        /// group is sorted by field key and every adjacent pair is reported on the later field. For
        /// three fields F1 &lt; F2 &lt; F3 with the same IP, F2 and F3 get errors and F1 gets none.
        /// Returns true if any duplicate was found.
        /// </summary>
        public static bool CheckIpConflictsInsideNet(EthernetData ethData, Dictionary<EthernetFieldsEnum, IP> ipAdressesToCheckConflict)
        {
            ErrorMessage errorMessage = null!;
            var conflict = false;
            var checkDupIpDict = from x in ipAdressesToCheckConflict
                                 group x by x.Value.ToString() into y
                                 where y.Count() > 1
                                 select y;
            foreach(var dup in checkDupIpDict)
            {
                var fieldsWithDupIp = dup.OrderBy(x => x.Key).ToArray();
                for(var j = 1; j < fieldsWithDupIp.Length; j++)
                {
                    NetworkHelper.CheckSameIP(fieldsWithDupIp[j - 1].Value,
                                              fieldsWithDupIp[j].Value,
                                              ethData.GetFieldName(fieldsWithDupIp[j - 1].Key),
                                              ethData.GetFieldName(fieldsWithDupIp[j].Key),
                                              ref errorMessage);
                    ethData.AddFieldErrorMessages(fieldsWithDupIp[j].Key, errorMessage);
                    conflict = true;
                }
            }
            return conflict;
        }

        /// <summary>
        /// Sorts nets by name and compares every pair (i, j) with i &lt; j by gateway and subnet
        /// mask. A conflict is stored under the later-named net, and when one net conflicts with
        /// several earlier ones the last message wins. When isObtainIpAutomatic is set, "NET 1" is
        /// skipped only as the first member of a pair and is still compared when it sits later in
        /// the list.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        public static void CheckForConflictingNets(Dictionary<Guid, String> netNamesByGuidDict,
                                                   Dictionary<Guid, Dictionary<EthernetFieldsEnum, String>> checkConflictingNetsDict,
                                                   IVerifier verifier, Boolean isObtainIpAutomatic)
        {
            var message = string.Empty;
            var conflictDict = new Dictionary<Guid, String>();
            // Default string ordering puts "NET 10" before "NET 2", which decides which net of a
            // conflicting pair receives the error.
            var netList = netNamesByGuidDict.OrderBy(x => x.Value).ToList();

            var netCount = netList.Count;
            for(var i = 0; i < netCount - 1; ++i)
            {
                var firstNetGuid = netList[i].Key;
                var firstNetName = netList[i].Value;

                if (firstNetName.Equals("NET 1") && isObtainIpAutomatic)
                    continue;

                for(var j = netCount - 1; j > i; --j)
                {
                    var otherNetGuid = netList[j].Key;
                    var otherNetName = netList[j].Value;

                    // Indexing throws KeyNotFoundException unless every guid in netNamesByGuidDict
                    // also has Gateway and SubnetMask entries in checkConflictingNetsDict.
                    // ValidateEthernetConnectorsV0 fills both together.
                    if(NetworkHelper.CheckFirstAndNextNetSameNetwork(NetworkHelper.GetIPAddress(checkConflictingNetsDict[firstNetGuid][EthernetFieldsEnum.Gateway]),
                                                                                     NetworkHelper.GetIPAddress(checkConflictingNetsDict[firstNetGuid][EthernetFieldsEnum.SubnetMask]),
                                                                                     firstNetName,
                                                                                     NetworkHelper.GetIPAddress(checkConflictingNetsDict[otherNetGuid][EthernetFieldsEnum.Gateway]),
                                                                                     NetworkHelper.GetIPAddress(checkConflictingNetsDict[otherNetGuid][EthernetFieldsEnum.SubnetMask]),
                                                                                     otherNetName,
                                                                                     out message))
                    {
                        conflictDict[otherNetGuid] = message;
                    }
                }
            }
            if(conflictDict != null)
            {
                // Errors are emitted in sorted-name order, one per conflicting net.
                for(var i = 0; i < netCount; ++i)
                {
                    if(conflictDict.ContainsKey(netList[i].Key))
                    {
                        verifier.NotifyError(netList[i].Key, conflictDict[netList[i].Key]);
                    }
                }
            }
        }

        /// <summary>
        /// Skips absent fields and returns null for them. It then checks the address format, and
        /// only when ethData.IsValidSubnet is already true does it check gateway subnet, local
        /// broadcast and subnet identifier, so ValidateEthernetData must set that flag first. After
        /// each check, whatever errorMessage the check left is added to the field. Only an address
        /// that passes every check goes into the conflict dictionary. Dictionary.Add throws if the
        /// same field is validated twice into one dictionary.
        /// </summary>
        public static IP? ValidateAdressField(EthernetData ethData, EthernetFieldsEnum field, IP subnetMask, IP gateway, Dictionary<EthernetFieldsEnum, IP> ipAdressesToCheckConflict)
        {
            ErrorMessage errorMessage = null!;
            IP ipAddress = null!;
            if(!ethData.HasField(field))
                return null;

            var ipAdress = ethData.GetFieldValue(field);
            var adressName = ethData.GetFieldName(field);

            bool ipAdressIsValid = NetworkHelper.CheckValidIPAddress(ipAdress, adressName, ref ipAddress, ref errorMessage);
            ethData.AddFieldErrorMessages(field, errorMessage);
            if(ipAdressIsValid && ethData.IsValidSubnet)
            {
                var adressWithinGatewaySubnet = NetworkHelper.CheckIPAdressInGatewaySubnet(ipAddress, adressName, subnetMask, gateway, ref errorMessage);
                ethData.AddFieldErrorMessages(field, errorMessage);
                if(adressWithinGatewaySubnet)
                {
                    var isLocalBroadcast = NetworkHelper.CheckLocalBroadcast(ipAddress, adressName, subnetMask, ref errorMessage);
                    ethData.AddFieldErrorMessages(field, errorMessage);
                    var isSubnetID = NetworkHelper.CheckSubnetIdentifier(ipAddress, adressName, subnetMask, ref errorMessage);
                    ethData.AddFieldErrorMessages(field, errorMessage);
                    if(!isLocalBroadcast && !isSubnetID)
                    {
                        // No conflicts yet so we can add the adress, otherwise will give false error messages
                        ipAdressesToCheckConflict.Add(field, ipAddress);
                    }
                }
            }
            return ipAddress;
        }

        /// <summary>
        /// Takes the NX5000 flag from the data itself.
        /// </summary>
        public static void ValidateEthernetData(EthernetData ethData, RedundancyInfoEnum redundancyInfo)
        {
            var isNx5000Data = ethData.IsNx5000Data;

            ValidateEthernetData(ethData, redundancyInfo, isNx5000Data);
        }

        /// <summary>
        /// Validates the subnet mask, then the gateway, then the address fields, then duplicates.
        /// An NX5000 with MultipleIp and RedundancyBoth checks all four IP fields, while an NX3030
        /// with FixedIP checks only IpAActive. Because &amp;&amp; binds tighter than ||, each
        /// condition below splits into an NX5000 part and a non-NX5000 part.
        /// </summary>
        public static void ValidateEthernetData(EthernetData ethData, RedundancyInfoEnum redundancyInfo, Boolean isNx5000Data)
        {
            ErrorMessage errorMessage = null!;
            IP subnetMask = null!;
            IP gatewayIPAddress = null!;
            IP gateway = null!;
            var ipAdressesToCheckConflict = new Dictionary<EthernetFieldsEnum, IP>();

            // Subnet mask
            var subnetValueIsValid = NetworkHelper.CheckValidSubnetMask(ethData.GetFieldValue(EthernetFieldsEnum.SubnetMask), ref subnetMask, ref errorMessage);
            ethData.AddFieldErrorMessages(EthernetFieldsEnum.SubnetMask, errorMessage);

            var ignoreGatewayIfEmpty = ethData.IgnoreGatewayIfEmpty;

            // Gateway
            var gatewayWasEmpty = false;
            var gatewayIsValid = NetworkHelper.CheckValidGateway(ethData.GetFieldValue(EthernetFieldsEnum.Gateway), ignoreGatewayIfEmpty, ref gatewayWasEmpty, ref gatewayIPAddress, ref errorMessage);
            gateway = gatewayIPAddress;
            ethData.AddFieldErrorMessages(EthernetFieldsEnum.Gateway, errorMessage);

            // IsValidSubnet is assigned only here, so when the gateway is empty or either value is
            // invalid the flag keeps whatever EthernetData already held.
            if(gatewayIsValid && subnetValueIsValid && !gatewayWasEmpty)
            {
                // Add the gateway as port ip in the same subnet check
                var gatewayAdressName = ethData.GetFieldName(EthernetFieldsEnum.Gateway);
                // Added before the broadcast and subnet-identifier checks, unlike address fields.
                // An interface IP equal to the gateway is then reported as a duplicate by
                // CheckIpConflictsInsideNet.
                ipAdressesToCheckConflict.Add(EthernetFieldsEnum.Gateway, gateway);

                var isLocalBroadcast = NetworkHelper.CheckLocalBroadcast(gateway, gatewayAdressName, subnetMask, ref errorMessage);
                ethData.AddFieldErrorMessages(EthernetFieldsEnum.Gateway, errorMessage);

                var isSubnetID = NetworkHelper.CheckSubnetIdentifier(gateway, gatewayAdressName, subnetMask, ref errorMessage);
                ethData.AddFieldErrorMessages(EthernetFieldsEnum.Gateway, errorMessage);
                
                // This flag gates the subnet checks in ValidateAdressField and, in
                // ValidateEthernetConnectorsV0, whether the net joins the cross-net conflict
                // check.
                ethData.IsValidSubnet = subnetValueIsValid && !isLocalBroadcast && !isSubnetID;
            }

            // IpAActive is validated on every path, whatever the redundancy or IP method.
            ValidateAdressField(ethData, EthernetFieldsEnum.IpAActive, subnetMask, gateway, ipAdressesToCheckConflict);

            if(redundancyInfo == RedundancyInfoEnum.RedundancyBackup || redundancyInfo == RedundancyInfoEnum.RedundancyBoth)
            {
                // IF: NX5000 in any IpMethod but Manual, NX3030 in IpMethod.Simultaneous
                if(isNx5000Data && ethData.IpMethod != IpMethodEnum.FixedIP || !isNx5000Data && ethData.IpMethod == IpMethodEnum.SimultaneousIp)
                    ValidateAdressField(ethData, EthernetFieldsEnum.IpANonActive, subnetMask, gateway, ipAdressesToCheckConflict);

                if(isNx5000Data)
                {
                    // IF: NX5000 in IpMethod.Manual, NX5000 in IpMethod.MultipleIp
                    if(ethData.IpMethod == IpMethodEnum.FixedIP || ethData.IpMethod == IpMethodEnum.MultipleIp)
                    {
                        ValidateAdressField(ethData, EthernetFieldsEnum.IpBActive, subnetMask, gateway, ipAdressesToCheckConflict);
                    }
                }

                // IF: NX5000 in IpMethod.ActiveIP, NX5000 in IpMethod.MultipleIp, NX3030 in IpMethod.Simultaneous
                if(isNx5000Data && (ethData.IpMethod == IpMethodEnum.ActiveIP || ethData.IpMethod == IpMethodEnum.MultipleIp) || !isNx5000Data && ethData.IpMethod == IpMethodEnum.SimultaneousIp)
                    ValidateAdressField(ethData, EthernetFieldsEnum.IpBNonActive, subnetMask, gateway, ipAdressesToCheckConflict);
            }

            // Sets the errors of conflicts and nets that have IPs with the same address
            CheckIpConflictsInsideNet(ethData, ipAdressesToCheckConflict);
        }

        /// <summary>
        /// A missing SupportsIpEth parameter means not supported, and a value that is not a boolean
        /// makes Convert.ToBoolean throw FormatException. Each branch applies only when EtherCAT
        /// sits under an unsupported connector. NX5000 nets get the first message and other devices
        /// the second, and the EtherCAT lookup runs again only when the first condition fails.
        /// </summary>
        public static void VerifySupportsEthecat(bool isNx5000Net, IExplicitConnector ethCon, IVerifier verifier)
		{
			var supportIpEthParm = ethCon.HostParameterSet!.GetParameter(ParameterID.SupportsIpEth);
			var supportIpEth = supportIpEthParm == null ? false : Convert.ToBoolean(supportIpEthParm.Value, CultureInfo.InvariantCulture);

			if(!supportIpEth && isNx5000Net && EthercatHelper.VerifyEthercatExistsInConnector(ethCon.MetaObject))
			{
				verifier.NotifyError(ethCon.MetaObject.ObjectGuid,String.Format(CultureInfo.InvariantCulture, Strings.EthernetHelperVerifySupportsEthecat, ethCon.MetaObject.Name));
			}
            else
            if(!supportIpEth && EthercatHelper.VerifyEthercatExistsInConnector(ethCon.MetaObject))
			{
				verifier.NotifyError(ethCon.MetaObject.ObjectGuid,String.Format(CultureInfo.InvariantCulture, Strings.ProjectConstrainstsVerifier_CPNotSupportsEthecat, ethCon.MetaObject.Name));
			}
		}

		/// <summary>
		/// Collects the CPU and its modules from the reference stub and removes duplicates with
		/// StubEqualityComparer. Each stub must convert to IDeviceObject. Version-0 devices get the
		/// full field and net validation, and every device's Ethernet connectors get the IP adapter
		/// check whatever their version.
		/// </summary>
		public static void ValidateEthernetConnectors(IMetaObjectStub referenceStub, IVerifier verifier)
		{
            var devicesEth = new[] { AP.NextoSystem.GetCpuDeviceFrom(referenceStub) }
                .Concat(AP.NextoSystem.GetModulesFrom(referenceStub))
                .Distinct(new StubEqualityComparer())
                .Select(stub => stub.To<IDeviceObject>()!);

			foreach(var device in devicesEth)
			{
				if(EthernetSelector.IsVersion0(device))
				{
					ValidateEthernetConnectorsV0(device, verifier);
				}

				foreach(var ip in EthernetConnectors(device))
				{
					EthernetIPHelper.VerifyIsValidIPAddressAdapter(ip, verifier);
				}
			}
		}

        /// <summary>
        /// Performs validation checks on Ethernet connectors for devices using the version 0
        /// of the Ethernet configuration, including IP conflicts checks between components
        /// and netss, if any
        /// </summary>
        /// <param name="device">Device that contains the connecors</param>
        /// <param name="verifier">Messagens</param>
        private static void ValidateEthernetConnectorsV0(IDeviceObject device, IVerifier verifier)
        {
            // Connector guid mapped to its mask and gateway strings, passed to
            // CheckForConflictingNets as the field dictionary.
            var netInfo = new Dictionary<Guid, Dictionary<EthernetFieldsEnum, String>>();
            // Connector guid mapped to its visible interface name, passed as the net-name
            // dictionary.
            var checkConflictingNetsDict = new Dictionary<Guid, String>();    // Guid of network and its name
            // One flag for the whole device. The last enabled connector that has an
            // ObterIPAutomatic parameter sets it, and it controls the "NET 1" skip for all of the
            // device's nets.
            var isObtainIpAutomatic = false;    //ATR_MPF_FIX_1548_SOLUCAO2_OBTEMIPAUT

        	foreach(var con in EthernetConnectors(device))
            {
                // Checked per connector, so connectors not on version 0 are skipped even on a
                // version-0 device.
                if(!EthernetSelector.IsVersion0(device, con))
                    continue;

                if(_hiddenNets.Contains(con.MetaObject.Name))
                    continue;   // Don't validate hidden nets

                var isNX5000 = false;
                var gateAll = con.GetDeviceObject();     //Para Gateways nx5000 a verificação fica dependendo do modulo de CPU que foi plugado. Cada módulo determina uma propriedade vinda do device
                if(gateAll != null && CoDeSysDeviceHelper.IsNX5000(gateAll))
                {
                    isNX5000 = true;
                }

                IParameter6? param;

                // Read from the project handle, so every connector in the same project gets the
                // same value.
                var redundancyInfo = RedundancyHelper.GetRedundancyInfo(con.MetaObject.ProjectHandle);
                
                // The net part has no relation to redundancy or switch mode
                if(!IsRedundancyEnabled(con) && !IsSwitchModeEnabled(con))
                {
                    param = ParameterHelper.GetConnectorParameter(ParameterID.EthEnableNetwork, con);
                    // A missing EthEnableNetwork parameter counts as enabled, as in IsEnabled.
                    // bool.Parse throws if the value is not a boolean string.
                    if(param == null || bool.Parse(param.Value))
                    {
                        // Connector is enabled for communication

                        var ethIpField = ParameterHelper.GetConnectorParameter(ParameterID.IP, con);
                        var ethMaskField = ParameterHelper.GetConnectorParameter(ParameterID.SubnetMask, con);
                        var ethGatewayField = ParameterHelper.GetConnectorParameter(ParameterID.Gateway, con);
                        var ethIpMethodField = ParameterHelper.GetConnectorParameter(ParameterID.IpMethod, con);
                        var ethIpAField = ParameterHelper.GetConnectorParameter(ParameterID.IpA, con);
                        var enable2Order = ParameterHelper.GetConnectorParameter(ParameterID.ObterIPAutomatic, con);        //ATR_MPF_FIX_1548_SOLUCAO2_OBTEMIPAUT
                        var ethIpBNonActiveField = ParameterHelper.GetConnectorParameter(ParameterID.IpB, con);
                        var ethIpBActiceField = ParameterHelper.GetConnectorParameter(ParameterID.IpBActive, con);
                        

                        if(enable2Order != null)   //ATR_MPF_FIX_1548_SOLUCAO2_OBTEMIPAUT
                        {                                //ATR_MPF_FIX_1548_SOLUCAO2_OBTEMIPAUT
                            isObtainIpAutomatic = Boolean.Parse(enable2Order.Value);        //ATR_MPF_FIX_1548_SOLUCAO2_OBTEMIPAUT
                        }                                //ATR_MPF_FIX_1548_SOLUCAO2_OBTEMIPAUT

                        // SimultaneousIp is used when the IpMethod parameter is missing or not an
                        // integer.
                        IpMethodEnum ipMethod = IpMethodEnum.SimultaneousIp;
                        if(ethIpMethodField != null && Int32.TryParse(ethIpMethodField.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value))
                        {
                            ipMethod = (IpMethodEnum)value;
                        }

                        // The IP, mask and gateway parameters must exist because of the
                        // null-forgiving access. The optional IpA, IpB and IpBActive values become
                        // null when their parameters are absent.
                        var ipAddress = ParameterHelper.ToIPAddress(ethIpField!.Value);
                        var subnetMask = ParameterHelper.ToIPAddress(ethMaskField!.Value);
                        var gateway = ParameterHelper.ToIPAddress(ethGatewayField!.Value);
                        var dynamicIpInfo = ethIpAField != null ? ParameterHelper.ToIPAddress(ethIpAField.Value) : null;
                        var ipAActive = ethIpBNonActiveField != null ? ParameterHelper.ToIPAddress(ethIpBNonActiveField.Value) : null;
                        var ipBActive = ethIpBActiceField != null ? ParameterHelper.ToIPAddress(ethIpBActiceField.Value) : null;

                        // Define names for the fields
                        var subnetMaskFieldName = GetEth0FieldName(EthernetFieldsEnum.SubnetMask, ipMethod, redundancyInfo, isNX5000);
                        var gatewayFieldName = GetEth0FieldName(EthernetFieldsEnum.Gateway, ipMethod, redundancyInfo, isNX5000);
                        var ipAFieldName = GetEth0FieldName(EthernetFieldsEnum.IpAActive, ipMethod, redundancyInfo, isNX5000);
                        var ipANonActiveFieldName = GetEth0FieldName(EthernetFieldsEnum.IpANonActive, ipMethod, redundancyInfo, isNX5000);
                        var ipBFieldName = GetEth0FieldName(EthernetFieldsEnum.IpBActive, ipMethod, redundancyInfo, isNX5000);
                        var ipBNonActiveFieldName = GetEth0FieldName(EthernetFieldsEnum.IpBNonActive, ipMethod, redundancyInfo, isNX5000);

                        // Fills the fields as follows: the IP parameter goes to IpAActive, IpA to
                        // IpANonActive, IpBActive to IpBActive, and the IpB parameter (held in
                        // ipAActive) to IpBNonActive. Names can be null when GetEth0FieldName has
                        // no label for the combination.
                        var ethData = new EthernetData(ipMethod, isNX5000);
                        ethData.AddField(EthernetFieldsEnum.SubnetMask, subnetMaskFieldName, subnetMask);
                        ethData.AddField(EthernetFieldsEnum.Gateway, gatewayFieldName, gateway);
                        ethData.AddField(EthernetFieldsEnum.IpAActive, ipAFieldName, ipAddress);
                        ethData.AddField(EthernetFieldsEnum.IpANonActive, ipANonActiveFieldName, dynamicIpInfo);
                        ethData.AddField(EthernetFieldsEnum.IpBActive, ipBFieldName, ipBActive);
                        ethData.AddField(EthernetFieldsEnum.IpBNonActive, ipBNonActiveFieldName, ipAActive);

                        // The NX5000 flag passed here is the same one the EthernetData was built
                        // with.
                        ValidateEthernetData(ethData, redundancyInfo, isNX5000);

                        var objectId = con.MetaObject.ObjectGuid;
                        // Validates Ip field values and the configurations
                        foreach(var data in ethData.GetAllErrorMessages)
                        {
                            verifier.NotifyError(objectId, data.Value.FullMessage);
                        }

                        // Check for conflict between nets
                        if(ethData.IsValidSubnet)
                        {
                            checkConflictingNetsDict.Add(objectId, con.VisibleInterfaceName); //Guid of network and its name
                            var netInfoFields = new Dictionary<EthernetFieldsEnum, String>();
                            netInfoFields.Add(EthernetFieldsEnum.SubnetMask, ethData.GetFieldValue(EthernetFieldsEnum.SubnetMask));
                            netInfoFields.Add(EthernetFieldsEnum.Gateway, ethData.GetFieldValue(EthernetFieldsEnum.Gateway));
                            netInfo.Add(objectId, netInfoFields);
                        }

                        VerifySupportsEthecat(isNX5000, con, verifier);
                    }
                }
            }
            // Runs once per device after the loop and compares all of the device's nets that
            // passed validation.
            CheckForConflictingNets(checkConflictingNetsDict, netInfo, verifier, isObtainIpAutomatic); //Guid of network and its name
        }

        /// <summary>
        /// Gets the name for the fields based on parameters, if it's LWE(ethernet version 0) or not
        /// and labels based on the plc type and if it has redundancy
        /// </summary>
        /// <param name="field">Field to get the name</param>
        /// <param name="ipMethod">Selected ipMethod on the gui</param>
        /// <param name="redundancyInfo">If selected page has redundancy info</param>
        /// <param name="isNx5000Net">If the page is an Nx5000</param>
        /// <returns>Built name</returns>
        private static string? GetEth0FieldName(EthernetFieldsEnum field, IpMethodEnum ipMethod, RedundancyInfoEnum redundancyInfo, bool isNx5000Net)
        {
            if(field == EthernetFieldsEnum.SubnetMask)
                return Strings.Eth0PageControl_SubnetMask;

            if(field == EthernetFieldsEnum.Gateway)
                return Strings.Eth0PageControl_Gateway;

            // Without redundancy
            if (redundancyInfo == RedundancyInfoEnum.None)
            {
                if(field == EthernetFieldsEnum.IpAActive)
                    return Strings.Eth0PageControl_IP;
            }
            else if(isNx5000Net)
            {
                if(ipMethod == IpMethodEnum.ActiveIP)
                {
                    switch(field)
                    {
                        case EthernetFieldsEnum.IpAActive:
                            return Oem.GetString("Ethernet_IPActive");

                        case EthernetFieldsEnum.IpANonActive:
                            return Oem.GetString("Ethernet_IPANonActive");

                        case EthernetFieldsEnum.IpBNonActive:
                            return Oem.GetString("Ethernet_IPBNonActive");
                    }
                }
                else if(ipMethod == IpMethodEnum.FixedIP)
                {
                    switch(field)
                    {
                        case EthernetFieldsEnum.IpAActive:
                            return Oem.GetString("Ethernet_IPA");

                        case EthernetFieldsEnum.IpBActive:
                            return Oem.GetString("Ethernet_IPB");
                    }
                }
                else if(ipMethod == IpMethodEnum.MultipleIp)
                {
                    switch(field)
                    {
                        case EthernetFieldsEnum.IpAActive:
                            return Oem.GetString("Ethernet_IPAActive");

                        case EthernetFieldsEnum.IpANonActive:
                            return Oem.GetString("Ethernet_IPANonActive");

                        case EthernetFieldsEnum.IpBActive:
                            return Oem.GetString("Ethernet_IPBActive");

                        case EthernetFieldsEnum.IpBNonActive:
                            return Oem.GetString("Ethernet_IPBNonActive");
                    }
                }
                else if(ipMethod == IpMethodEnum.ExchangeIp)
                {
                    switch(field)
                    {
                        case EthernetFieldsEnum.IpAActive:
                            return Oem.GetString("Ethernet_IPActive");

                        case EthernetFieldsEnum.IpANonActive:
                            return Oem.GetString("Ethernet_IPNonActive");
                    }
                }
            }
            else if(redundancyInfo == RedundancyInfoEnum.RedundancyBackup || redundancyInfo == RedundancyInfoEnum.RedundancyBoth)
            {
                switch(field)
                {
                    case EthernetFieldsEnum.IpAActive:
                        return Oem.GetString("Ethernet_IPActive");

                    case EthernetFieldsEnum.IpANonActive:
                        return Oem.GetString("Ethernet_IPA");

                    case EthernetFieldsEnum.IpBNonActive:
                        return Oem.GetString("Ethernet_IPB");
                }
            }

            // Return null in case we could not discover the PLC variant for some reason
            return null;
        }
    
    }
}
