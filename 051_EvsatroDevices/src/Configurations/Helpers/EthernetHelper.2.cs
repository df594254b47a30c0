/*
 * Reads, writes and validates the Ethernet connectors of a device, found by the connector module
 * type. The writers take a modifiable copy of the device, change one host parameter by its numeric
 * id and commit the copy back. Validation starts in ValidateEthernetConnectors. It loads each
 * shown, enabled, non-redundant connector's mask, gateway and up to four addresses into an
 * EthernetData, checks them through ValidateEthernetData, ValidateAdressField and
 * CheckIpConflictsInsideNet, and then compares connectors with valid subnets in
 * CheckForConflictingNets. Problems are not thrown but reported to the IVerifier against the
 * connector's object guid, so one pass can list every error.
 */
namespace Evsatro.Devices.Configurations.Helpers {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Net;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CodeBase;
    using CodeBase.Customization;
    using CodeBase.Enuns;
    using CodeBase.Helper;
    using Evsatro.Utilities.Verification;

    /// <summary>
    /// The Ethernet helper class.
    /// </summary>
    public class EthernetHelper : NetworkHelper {
        /// <summary>
        /// The Ethernet connector module type.
        /// </summary>
        public const int ConnectorModuleType = 60000;

        /// <summary>
        /// Holds the first name of each redundancy pair. GetSecondConnector maps these same three
        /// names, by position, to their partners, and IsRedundancyConnector tests membership here,
        /// so the three places line up.
        /// </summary>
        private static string[] _ethernetRedundacyConnectors = { ModbusHelper.NameNet1, ModbusHelper.NameNet3, ModbusHelper.NameNet5 };

        /// <summary>
        /// Connector object names that ValidateEthernetConnectors skips, both when counting nets
        /// and when validating. The match is exact and compares against MetaObject.Name, not the
        /// visible interface name.
        /// </summary>
        private static string[] _hiddenNets = { "NET A", "NET B" };

        private static bool _isLoaded;

        public static bool IsLoaded {
            get { return _isLoaded; }
            set { _isLoaded = value; }
        }

        public static bool CheckForIpAutomatic { get; set; }

        /// <summary>
        /// Parameter id 1 is the value ValidateEthernetConnectors later reads back as the active A
        /// address.
        /// </summary>
        public static void SetIpAddress(IMetaObject device, int conIndex, string value) {
            SetParameter(device, conIndex, 1L, value);
        }

        public static void SetSubnetMask(IMetaObject device, int conIndex, string value) {
            SetParameter(device, conIndex, 2L, value);
        }

        public static void SetGateway(IMetaObject device, int conIndex, string value) {
            SetParameter(device, conIndex, 3L, value);
        }

        /// <summary>
        /// ValidateEthernetConnectors reads ids 4 and 5 back as the non-active A and B addresses.
        /// </summary>
        public static void SetIpAddressPlcA(IMetaObject device, int conIndex, string value) {
            SetParameter(device, conIndex, 4L, value);
        }

        public static void SetIpAddressPlcB(IMetaObject device, int conIndex, string value) {
            SetParameter(device, conIndex, 5L, value);
        }

        /// <summary>
        /// conIndex is a position among the device's Ethernet connectors, in the order
        /// ParameterHelper.GetExplicitConnectors yields them, not a channel id. It must be below
        /// that count, or the list indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public static void SetParameter(IMetaObject device, int conIndex, long paramId, string value) {
            // The edit goes to the object manager's modifiable copy and reaches the project only
            // when SetObject below commits it, so the fetch and the commit belong together.
            var deviceObj = SystemInstances.ObjectMgr.GetObjectToModify(device).Object as IDeviceObject;
            List<IExplicitConnector> list = new List<IExplicitConnector>(ParameterHelper.GetExplicitConnectors(deviceObj, EthernetHelper.ConnectorModuleType));
            ((IParameter8)list[conIndex].HostParameterSet.GetParameter(paramId)).Value = value;

            SystemInstances.ObjectMgr.SetObject(deviceObj.MetaObject, true, null);
        }

        /// <summary>
        /// Looks up objects in the primary project by the partner name from GetFirstConnector. The
        /// answer comes from the first readable connector whose device has category 43000, and the
        /// method returns on that first match, so later matches never count. Redundancy is on if
        /// parameter 6 is true, or else if parameter 15 is. With no primary project or no such
        /// connector the result is false.
        /// </summary>
        public static bool IsRedundancyEnabled(string connectorName) {
            var project = SystemInstances.Engine.Projects.PrimaryProject;
            if (project != null) {
                var projHandle = project.Handle;

                foreach (var guid in SystemInstances.ObjectMgr.GetAllObjects(projHandle,
                    GetFirstConnector(connectorName))) {
                    if (guid == Guid.Empty) {
                        continue;
                    }

                    var connector = SystemInstances.ObjectMgr.GetObjectToRead(projHandle, guid).Object as IConnector;
                    if (connector == null
                        || !DeviceCategories.HasCategory(connector.GetDeviceObject().DeviceInfo.Categories, 43000)) {
                        continue;
                    }

                    var redPrimEnabled = ParameterHelper.GetConnectorParameter(6L, connector);
                    var redBackupEnabled = ParameterHelper.GetConnectorParameter(15L, connector);

                    var enabled = false;
                    if (redPrimEnabled != null) {
                        // bool.Parse accepts only true or false, ignoring case and surrounding
                        // whitespace, and throws FormatException on any other text.
                        enabled = bool.Parse(redPrimEnabled.Value);
                    }
                    if (!enabled && redBackupEnabled != null) {
                        enabled = bool.Parse(redBackupEnabled.Value);
                    }

                    return enabled;
                }
            }

            return false;
        }

        public static bool IsRedundancyConnector(string connectorName) {
            return _ethernetRedundacyConnectors.Contains(connectorName);
        }

        /// <summary>
        /// The channel comes from connector parameter 0, shifted by 3 on an NX5000 device. For
        /// example, a value of 1 gives channel 4 on an NX5000 and channel 1 elsewhere. A missing
        /// parameter or another module type gives InvalidChannel. GetDeviceObject is called before
        /// that test, so the connector needs a device object in every case.
        /// </summary>
        public static EthernetChannelId GetEthernetChannelId(IConnector connector) {
            var parameter = ParameterHelper.GetConnectorParameter(0L, connector);
            var extra = connector.GetDeviceObject().DeviceIdentification.Id == Evsatro.Devices.ShapeControllers.Modules.NX5000.DeviceIdentificationId ? 3 : 0;
            if (parameter == null || connector.ModuleType != ConnectorModuleType) {
                return EthernetChannelId.InvalidChannel;
            }

            // The value is parsed with the invariant culture, so a non-numeric value throws
            // FormatException rather than giving InvalidChannel.
            return (EthernetChannelId)(int.Parse(parameter.Value, global::System.Globalization.CultureInfo.InvariantCulture) + extra);
        }

        /// <summary>
        /// Returns the first connector, in enumeration order, whose computed channel equals
        /// channelId, or null when none does.
        /// </summary>
        public static IExplicitConnector GetEthernetConnector(IDeviceObject device, EthernetChannelId channelId) {
            foreach (var connector in EthernetConnectors(device)) {
                if (GetEthernetChannelId(connector) == channelId) {
                    return connector;
                }
            }

            return null;
        }

        /// <summary>
        /// As an iterator, this fetches the connector list lazily and anew on each enumeration.
        /// ValidateEthernetConnectors enumerates it twice.
        /// </summary>
        public static IEnumerable<IExplicitConnector> EthernetConnectors(IDeviceObject device) {
            foreach (var connector in ParameterHelper.GetExplicitConnectors(device, EthernetHelper.ConnectorModuleType)) {
                yield return connector;
            }
        }

        /// <summary>
        /// Maps the first name of each pair (NameNet1, NameNet3, NameNet5) to its partner. Any
        /// other name, the partner names included, gives string.Empty.
        /// </summary>
        public static string GetSecondConnector(string connectorName) {
            if (connectorName == ModbusHelper.NameNet1) {
                return ModbusHelper.NameNet2;
            } else if (connectorName == ModbusHelper.NameNet3) {
                return ModbusHelper.NameNet4;
            } else if (connectorName == ModbusHelper.NameNet5) {
                return ModbusHelper.NameNet6;
            }

            return string.Empty;
        }

        /// <summary>
        /// Inverse of GetSecondConnector: partner names map back to the first name of their pair,
        /// and every other name gives string.Empty.
        /// </summary>
        public static string GetFirstConnector(string connectorName) {
            if (connectorName == ModbusHelper.NameNet2) {
                return ModbusHelper.NameNet1;
            }

            if (connectorName == ModbusHelper.NameNet4) {
                return ModbusHelper.NameNet3;
            }

            if (connectorName == ModbusHelper.NameNet6) {
                return ModbusHelper.NameNet5;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the address produced by NetworkHelper even when the check fails. Callers learn
        /// of a rejected value through the verifier error, not through a null result.
        /// </summary>
        public static IPAddress CheckValidIPAddress(string ipAddressValue, string ipFieldName, IVerifier verifier, Guid objectId) {
            ErrorMessage errorMessage;
            IPAddress address = null;
            if (!NetworkHelper.CheckValidIPAddress(ipAddressValue, ipFieldName, out address, out errorMessage)) {
                verifier.NotifyError(objectId, errorMessage.FullMessage);
            }

            return address;
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public static bool CheckValidGatewayAddress(string gatewayAdressValue, out IPAddress gatewayAdress, out ErrorMessage errorMessage) {
            return NetworkHelper.CheckValidGateway(gatewayAdressValue, out gatewayAdress, out errorMessage);
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public static bool CheckIpConflictsInsideNet(EthernetData ethData, Dictionary<EthernetFieldsEnum, IPAddress> ipAdressesToCheckConflict) {
            ErrorMessage fieldErrorMessage = null;
            var repeatedAddress = false;
            var duplIpAdressesGrps = ipAdressesToCheckConflict.GroupBy(x => x.Value.ToString()).Where(x => x.Count() > 1);

            foreach (var duplIp in duplIpAdressesGrps) {
                var duplIps = duplIp.OrderBy(x => x.Key).ToArray();
                // Three equal fields give two messages, on the second and third field, each naming
                // the field just before it.
                for (var i = 1; i < duplIps.Count(); i++) {
                    NetworkHelper.CheckSameIP(duplIps[i - 1].Value, duplIps[i].Value, ethData.GetFieldName(duplIps[i - 1].Key), ethData.GetFieldName(duplIps[i].Key), out fieldErrorMessage);
                    ethData.AddFieldErrorMessages(duplIps[i].Key, fieldErrorMessage);
                    repeatedAddress = true;
                }
            }

            return repeatedAddress;
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public static void CheckForConflictingNets(Dictionary<Guid, string> netNamesByGuidDict, Dictionary<Guid, Dictionary<EthernetFieldsEnum, string>> checkConflictingNetsDict, IVerifier verifier, bool isObtainIpAutomatic) {
            var errorMessage = string.Empty;
            Dictionary<Guid, string> hasConflicts = new Dictionary<Guid, string>();
            var netNamesByGuidList = netNamesByGuidDict.OrderBy(x => x.Value).ToList();
            var netNamesByGuidListCount = netNamesByGuidList.Count();

            for (var i = 0; i < netNamesByGuidListCount - 1; i++) {
                var firstNetGuid = netNamesByGuidList[i].Key;
                var firstNetName = netNamesByGuidList[i].Value;

                // With automatic IP, the net named exactly NET 1 is never the first of a pair. It
                // can still be the second net if another name sorts before it.
                if (isObtainIpAutomatic && firstNetName.Equals("NET 1")) {
                    continue;
                }

                for (var j = netNamesByGuidListCount - 1; j > i; j--) {
                    var secondNetGuid = netNamesByGuidList[j].Key;
                    var sencondNetName = netNamesByGuidList[j].Value;
                    // Gateway and mask are stored as strings and converted back here.
                    // checkConflictingNetsDict must hold both entries for every guid in
                    // netNamesByGuidDict, or the indexer throws KeyNotFoundException.
                    if (NetworkHelper.CheckFirstAndNextNetSameNetwork(
                        NetworkHelper.GetIPAddress(checkConflictingNetsDict[firstNetGuid][EthernetFieldsEnum.Gateway]),
                        NetworkHelper.GetIPAddress(checkConflictingNetsDict[firstNetGuid][EthernetFieldsEnum.SubnetMask]),
                        firstNetName,
                        NetworkHelper.GetIPAddress(checkConflictingNetsDict[secondNetGuid][EthernetFieldsEnum.Gateway]),
                        NetworkHelper.GetIPAddress(checkConflictingNetsDict[secondNetGuid][EthernetFieldsEnum.SubnetMask]),
                        sencondNetName,
                        out errorMessage)) {
                        hasConflicts[secondNetGuid] = errorMessage;
                    }
                }
            }

            if (hasConflicts != null) {
                // Walks the sorted list rather than hasConflicts, so errors come out in net-name
                // order.
                for (var k = 0; k < netNamesByGuidListCount; k++) {
                    if (hasConflicts.ContainsKey(netNamesByGuidList[k].Key)) {
                        verifier.NotifyError(netNamesByGuidList[k].Key, hasConflicts[netNamesByGuidList[k].Key]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the field was never added, and otherwise returns the parsed address
        /// even if later checks fail. The subnet checks run only when mask and gateway already
        /// passed (IsValidSubnet), so ValidateEthernetData's mask and gateway step must come first.
        /// The address joins the conflict dictionary only if it lies in the gateway's subnet and
        /// neither the broadcast nor the subnet-identifier check returns true. Dictionary.Add
        /// throws on a repeated key, so each field can be validated only once per dictionary.
        /// </summary>
        public static IPAddress ValidateAdressField(EthernetData ethData, EthernetFieldsEnum field, IPAddress subnetMask, IPAddress gateway, Dictionary<EthernetFieldsEnum, IPAddress> ipAdressesToCheckConflict) {
            ErrorMessage fieldErrorMessage = null;
            IPAddress adress = null;
            if (!ethData.HasField(field)) {
                return null;
            }

            var adressValue = ethData.GetFieldValue(field);
            var ipFieldName = ethData.GetFieldName(field);

            bool validIpAdress = NetworkHelper.CheckValidIPAddress(adressValue, ipFieldName, out adress, out fieldErrorMessage);
            ethData.AddFieldErrorMessages(field, fieldErrorMessage);
            if (validIpAdress && ethData.IsValidSubnet) {
                bool check1 = NetworkHelper.CheckIPAdressInGatewaySubnet(adress, ipFieldName, subnetMask, gateway, out fieldErrorMessage);
                ethData.AddFieldErrorMessages(field, fieldErrorMessage);
                if (check1) {
                    // Both checks always run, so both messages are recorded even when the first
                    // one already fails.
                    var check2 = NetworkHelper.CheckLocalBroadcast(adress, ipFieldName, subnetMask, out fieldErrorMessage);
                    ethData.AddFieldErrorMessages(field, fieldErrorMessage);
                    var check3 = NetworkHelper.CheckSubnetIdentifier(adress, ipFieldName, subnetMask, out fieldErrorMessage);
                    ethData.AddFieldErrorMessages(field, fieldErrorMessage);

                    if (!check2 && !check3) {
                        ipAdressesToCheckConflict.Add(field, adress);
                    }
                }
            }

            return adress;
        }

        /// <summary>
        /// Mask and gateway are checked first because they set IsValidSubnet, which the address
        /// checks read. Without redundancy, only IpAActive is checked. With redundancy on an
        /// NX5000, IpANonActive is checked unless the method is SimultaneousIp, IpBActive for
        /// SimultaneousIp or MultipleIp, and IpBNonActive for ActiveIP or MultipleIp. On other
        /// devices, IpANonActive and IpBNonActive are checked only for SimultaneousIp. For example,
        /// an NX5000 with MultipleIp checks all four addresses. Duplicate detection runs last, over
        /// every address collected.
        /// </summary>
        public static void ValidateEthernetData(EthernetData ethData, RedundancyInfoEnum redundancyInfo, bool isNx5000Data) {
            ErrorMessage fieldErrorMessage = null;
            IPAddress gatewayAdress = null;
            IPAddress subnetMask = null;
            IPAddress checkGateway = null;

            var ipAdressesToCheckConflict = new Dictionary<EthernetFieldsEnum, IPAddress>();

            var validIpAdress = NetworkHelper.CheckValidSubnetMask(ethData.GetFieldValue(EthernetFieldsEnum.SubnetMask), out subnetMask, out fieldErrorMessage);
            ethData.AddFieldErrorMessages(EthernetFieldsEnum.SubnetMask, fieldErrorMessage);

            var validGateway = NetworkHelper.CheckValidGateway(ethData.GetFieldValue(EthernetFieldsEnum.Gateway), out gatewayAdress, out fieldErrorMessage);
            checkGateway = gatewayAdress;
            ethData.AddFieldErrorMessages(EthernetFieldsEnum.Gateway, fieldErrorMessage);

            if (validGateway && validIpAdress) {
                var gatewayFieldName = ethData.GetFieldName(EthernetFieldsEnum.Gateway);
                // The gateway joins the conflict set before its own broadcast and
                // subnet-identifier checks, so it is compared with the addresses even when those
                // checks flag it.
                ipAdressesToCheckConflict.Add(EthernetFieldsEnum.Gateway, checkGateway);
                var check1 = NetworkHelper.CheckLocalBroadcast(checkGateway, gatewayFieldName, subnetMask, out fieldErrorMessage);
                ethData.AddFieldErrorMessages(EthernetFieldsEnum.Gateway, fieldErrorMessage);
                var check2 = NetworkHelper.CheckSubnetIdentifier(checkGateway, gatewayFieldName, subnetMask, out fieldErrorMessage);
                ethData.AddFieldErrorMessages(EthernetFieldsEnum.Gateway, fieldErrorMessage);
                // IsValidSubnet is set only when both mask and gateway parse. Otherwise it keeps
                // the value EthernetData already had.
                ethData.IsValidSubnet = validIpAdress && !check1 && !check2;
            }

            ValidateAdressField(ethData, EthernetFieldsEnum.IpAActive, subnetMask, checkGateway, ipAdressesToCheckConflict);

            if (redundancyInfo == RedundancyInfoEnum.IndirectIP || redundancyInfo == RedundancyInfoEnum.DirectIP) {
                if ((isNx5000Data && ethData.IpMethod != IpMethodEnum.SimultaneousIp) || (!isNx5000Data && ethData.IpMethod == IpMethodEnum.SimultaneousIp)) {
                    ValidateAdressField(ethData, EthernetFieldsEnum.IpANonActive, subnetMask, checkGateway, ipAdressesToCheckConflict);
                }

                if (isNx5000Data) {
                    if (ethData.IpMethod == IpMethodEnum.SimultaneousIp || ethData.IpMethod == IpMethodEnum.MultipleIp) {
                        ValidateAdressField(ethData, EthernetFieldsEnum.IpBActive, subnetMask, checkGateway, ipAdressesToCheckConflict);
                    }
                }

                if ((isNx5000Data && (ethData.IpMethod == IpMethodEnum.ActiveIP || ethData.IpMethod == IpMethodEnum.MultipleIp))
                    || (!isNx5000Data && ethData.IpMethod == IpMethodEnum.SimultaneousIp)) {
                    ValidateAdressField(ethData, EthernetFieldsEnum.IpBNonActive, subnetMask, checkGateway, ipAdressesToCheckConflict);
                }
            }

            CheckIpConflictsInsideNet(ethData, ipAdressesToCheckConflict);
        }

        /// <summary>
        /// Reads parameter 19 with the invariant culture and treats a missing parameter as no
        /// EtherCAT support. When support is absent but EtherCAT exists under the connector, one
        /// error is raised: the NX5000 wording when isNx5000Net is set, the controller wording
        /// otherwise.
        /// </summary>
        public static void VerifySupportsEthecat(
            bool isNx5000Net,
            IExplicitConnector ethCon,
            IVerifier verifier) {
            var supportsEthercatParam = ethCon.HostParameterSet.GetParameter(19L);
            var supportsEthercat = supportsEthercatParam != null ? Convert.ToBoolean(supportsEthercatParam.Value, global::System.Globalization.CultureInfo.InvariantCulture) : false;

            if (!supportsEthercat && isNx5000Net && EthercatHelper.VerifyEthercatExistsInConnector(ethCon.MetaObject)) {
                verifier.NotifyError(ethCon.MetaObject.ObjectGuid, string.Format(global::System.Globalization.CultureInfo.InvariantCulture, Evsatro.Resources.Strings.EthernetHelperVerifySupportsEthecat, ethCon.MetaObject.Name));
            } else if (!supportsEthercat && EthercatHelper.VerifyEthercatExistsInConnector(ethCon.MetaObject)) {
                verifier.NotifyError(ethCon.MetaObject.ObjectGuid, string.Format(global::System.Globalization.CultureInfo.InvariantCulture, Evsatro.Resources.Strings.ProjectConstrainstsVerifier_CPNotSupportsEthecat, ethCon.MetaObject.Name));
            }
        }

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        public static void ValidateEthernetConnectors(IDeviceObject device, IVerifier verifier) {
            Dictionary<Guid, Dictionary<EthernetFieldsEnum, string>> checkConflictingNetsDict = new Dictionary<Guid, Dictionary<EthernetFieldsEnum, string>>();
            Dictionary<Guid, string> netNamesByGuidDict = new Dictionary<Guid, string>();

            var isObtainIpAutomatic = false;
            var numberOfNets = 0;
            foreach (var ethernetCon in EthernetConnectors(device)) {
                // Substring(0, 4) needs every non-hidden interface name to have at least four
                // characters; a shorter name throws ArgumentOutOfRangeException.
                if (!_hiddenNets.Contains(ethernetCon.MetaObject.Name) && ethernetCon.VisibleInterfaceName.ToString().ToUpper().Substring(0, 4).Equals("NET ")) {
                    numberOfNets++;
                }
            }

            foreach (var ethernetCon in EthernetConnectors(device)) {
                if (!_hiddenNets.Contains(ethernetCon.MetaObject.Name)) {
                    bool isNx5000Net = false;
                    var deviceObject = ethernetCon.GetDeviceObject();
                    if (deviceObject != null && CoDeSysDeviceHelper.HasNX5000(deviceObject)) {
                        isNx5000Net = true;
                    }

                    var proj = ethernetCon.MetaObject.ProjectHandle;
                    var redundancyInfo = RedundancyHelper.GetRedundancyInfo(proj);
                    // Connectors in a pair with redundancy on are skipped entirely, including the
                    // EtherCAT and adapter checks below.
                    if (!EthernetHelper.IsRedundancyEnabled(ethernetCon.VisibleInterfaceName)) {
                        var enabledParam = ParameterHelper.GetConnectorParameter(16L, ethernetCon);
                        // A connector without parameter 16 counts as enabled.
                        if (enabledParam == null || bool.Parse(enabledParam.Value)) {
                            var paramMethod = ParameterHelper.GetConnectorParameter(14L, ethernetCon);
                            var paramIpAAdress = ParameterHelper.GetConnectorParameter(1L, ethernetCon);
                            var paramSubnetMask = ParameterHelper.GetConnectorParameter(2L, ethernetCon);
                            var paramGateway = ParameterHelper.GetConnectorParameter(3L, ethernetCon);
                            var paramIpBAdress = ParameterHelper.GetConnectorParameter(13L, ethernetCon);
                            var paramIpAAdress1 = ParameterHelper.GetConnectorParameter(4L, ethernetCon);
                            var paramIpBAdress1 = ParameterHelper.GetConnectorParameter(5L, ethernetCon);

                            // isObtainIpAutomatic is shared across the loop, so the last connector
                            // that has parameter 20 decides the flag passed to
                            // CheckForConflictingNets.
                            var hasObtainIpAutomatically = ParameterHelper.GetConnectorParameter(20L, ethernetCon);
                            if (hasObtainIpAutomatically != null) {
                                isObtainIpAutomatic = bool.Parse(hasObtainIpAutomatically.Value);
                            }

                            int intValue;
                            // SimultaneousIp is used when parameter 14 is missing or not an
                            // integer. An integer outside the enum is cast as it is.
                            IpMethodEnum ipMethod = IpMethodEnum.SimultaneousIp;
                            if (paramMethod != null && int.TryParse(paramMethod.Value, global::System.Globalization.NumberStyles.Integer, global::System.Globalization.CultureInfo.InvariantCulture, out intValue)) {
                                ipMethod = (IpMethodEnum)intValue;
                            }

                            // Parameters 1, 2 and 3 are used without a null check, so each
                            // validated connector must have them. The B and non-active addresses
                            // may be absent and then stay null.
                            var ipAAdress = ParameterHelper.ToIPAddress(paramIpAAdress.Value);
                            var subnetMask = ParameterHelper.ToIPAddress(paramSubnetMask.Value);
                            var gateway = ParameterHelper.ToIPAddress(paramGateway.Value);
                            var ipBAdress = paramIpBAdress != null ? ParameterHelper.ToIPAddress(paramIpBAdress.Value) : null;
                            var ipAAdress1 = paramIpAAdress1 != null ? ParameterHelper.ToIPAddress(paramIpAAdress1.Value) : null;
                            var ipBAdress1 = paramIpBAdress1 != null ? ParameterHelper.ToIPAddress(paramIpBAdress1.Value) : null;

                            // The display names depend on method, redundancy and device, and are
                            // null for fields the current mode does not label. Such fields are
                            // still added under that null name.
                            var subnetMaskFieldName = GetEth0FieldName(EthernetFieldsEnum.SubnetMask, ipMethod, redundancyInfo, isNx5000Net);
                            var gatewayFieldName = GetEth0FieldName(EthernetFieldsEnum.Gateway, ipMethod, redundancyInfo, isNx5000Net);
                            var ipAActiveFieldName = GetEth0FieldName(EthernetFieldsEnum.IpAActive, ipMethod, redundancyInfo, isNx5000Net);
                            var ipANonActiveFieldName = GetEth0FieldName(EthernetFieldsEnum.IpANonActive, ipMethod, redundancyInfo, isNx5000Net);
                            var ipBActiveFieldName = GetEth0FieldName(EthernetFieldsEnum.IpBActive, ipMethod, redundancyInfo, isNx5000Net);
                            var ipBNonActiveFieldName = GetEth0FieldName(EthernetFieldsEnum.IpBNonActive, ipMethod, redundancyInfo, isNx5000Net);

                            EthernetData ethData = new EthernetData(ipMethod, proj, isNx5000Net);
                            ethData.AddField(EthernetFieldsEnum.SubnetMask, subnetMaskFieldName, subnetMask);
                            ethData.AddField(EthernetFieldsEnum.Gateway, gatewayFieldName, gateway);
                            ethData.AddField(EthernetFieldsEnum.IpAActive, ipAActiveFieldName, ipAAdress);
                            ethData.AddField(EthernetFieldsEnum.IpANonActive, ipANonActiveFieldName, ipAAdress1);
                            ethData.AddField(EthernetFieldsEnum.IpBActive, ipBActiveFieldName, ipBAdress);
                            ethData.AddField(EthernetFieldsEnum.IpBNonActive, ipBNonActiveFieldName, ipBAdress1);

                            ValidateEthernetData(ethData, redundancyInfo, isNx5000Net);
                            var ethConGuid = ethernetCon.MetaObject.ObjectGuid;
                            // Every field message is reported against the connector's guid, not
                            // against a single field.
                            foreach (var errorMessage in ethData.GetAllErrorMessages) {
                                verifier.NotifyError(ethConGuid, errorMessage.Value.FullMessage);
                            }

                            // Only connectors whose mask and gateway passed take part in the
                            // cross-net comparison. The stored values are the field strings, which
                            // are parsed again there.
                            if (ethData.IsValidSubnet) {
                                netNamesByGuidDict.Add(ethConGuid, ethernetCon.VisibleInterfaceName);
                                Dictionary<EthernetFieldsEnum, string> checkNetDict = new Dictionary<EthernetFieldsEnum, string>();
                                checkNetDict.Add(EthernetFieldsEnum.SubnetMask, ethData.GetFieldValue(EthernetFieldsEnum.SubnetMask));
                                checkNetDict.Add(EthernetFieldsEnum.Gateway, ethData.GetFieldValue(EthernetFieldsEnum.Gateway));
                                checkConflictingNetsDict.Add(ethConGuid, checkNetDict);
                            }

                            VerifySupportsEthecat(isNx5000Net, ethernetCon, verifier);

                            var subnetMaskVal = CodeBase.Helper.ParameterHelper.ToIPAddress(paramSubnetMask.Value);
                            var gatewayVal = CodeBase.Helper.ParameterHelper.ToIPAddress(paramGateway.Value);
                            // Mask and gateway are parsed again from the raw parameters and passed
                            // on together with the net count from the first pass.
                            EthernetIPHelper.VerifyIsValidIPAddressAdapter(ethernetCon, proj, subnetMaskVal, gatewayVal, verifier, numberOfNets);
                        }
                    }
                }
            }

            // Runs after the loop, once every net is collected, so all pairs can be compared.
            CheckForConflictingNets(netNamesByGuidDict, checkConflictingNetsDict, verifier, isObtainIpAutomatic);
        }

        /// <summary>
        /// The get ethernet field name for controller 0.
        /// </summary>
        /// <param name="field">The field to get the name</param>
        /// <returns>The field name</returns>
        private static string GetEth0FieldName(EthernetFieldsEnum field, IpMethodEnum ipMethod, RedundancyInfoEnum redundancyInfo, bool isNx5000Net) {
            // Mask and gateway have the same label in every mode.
            if (field == EthernetFieldsEnum.SubnetMask) {
                return Evsatro.Resources.Strings.Eth0PageControl_SubnetMask;
            }

            if (field == EthernetFieldsEnum.Gateway) {
                return Evsatro.Resources.Strings.Eth0PageControl_Gateway;
            }

            // Without redundancy, only the active A address has a label; every other address field
            // gets null.
            if (redundancyInfo == RedundancyInfoEnum.None) {
                if (field == EthernetFieldsEnum.IpAActive) {
                    return Evsatro.Resources.Strings.Eth0PageControl_IP;
                }

                return null;
            }

            // On an NX5000 the labels follow the IP method. A field the method does not use, or a
            // method not listed here, gives null.
            if (isNx5000Net) {
                if (ipMethod == IpMethodEnum.ActiveIP) {
                    switch (field) {
                    case EthernetFieldsEnum.IpAActive:
                        return Oem.GetString("Ethernet_IPActive");
                    case EthernetFieldsEnum.IpANonActive:
                        return Oem.GetString("Ethernet_IPANonActive");
                    case EthernetFieldsEnum.IpBNonActive:
                        return Oem.GetString("Ethernet_IPBNonActive");
                    }
                } else if (ipMethod == IpMethodEnum.SimultaneousIp) {
                    switch (field) {
                    case EthernetFieldsEnum.IpAActive:
                        return Oem.GetString("Ethernet_IPA");
                    case EthernetFieldsEnum.IpBActive:
                        return Oem.GetString("Ethernet_IPB");
                    }
                } else if (ipMethod == IpMethodEnum.MultipleIp) {
                    switch (field) {
                    case EthernetFieldsEnum.IpAActive:
                        return Oem.GetString("Ethernet_IPAActive");
                    case EthernetFieldsEnum.IpANonActive:
                        return Oem.GetString("Ethernet_IPANonActive");
                    case EthernetFieldsEnum.IpBActive:
                        return Oem.GetString("Ethernet_IPBActive");
                    case EthernetFieldsEnum.IpBNonActive:
                        return Oem.GetString("Ethernet_IPBNonActive");
                    }
                } else if (ipMethod == IpMethodEnum.ExchangeIp) {
                    switch (field) {
                    case EthernetFieldsEnum.IpAActive:
                        return Oem.GetString("Ethernet_IPActive");
                    case EthernetFieldsEnum.IpANonActive:
                        return Oem.GetString("Ethernet_IPNonActive");
                    }
                }

                return null;
            }

            // Other redundant devices label IpAActive, IpANonActive and IpBNonActive, the three
            // fields ValidateEthernetData can check on them. IpBActive gets null.
            if (redundancyInfo == RedundancyInfoEnum.IndirectIP || redundancyInfo == RedundancyInfoEnum.DirectIP) {
                switch (field) {
                case EthernetFieldsEnum.IpAActive:
                    return Oem.GetString("Ethernet_IPActive");
                case EthernetFieldsEnum.IpANonActive:
                    return Oem.GetString("Ethernet_IPA");
                case EthernetFieldsEnum.IpBNonActive:
                    return Oem.GetString("Ethernet_IPB");
                }
            }

            return null;
        }
    }
}
