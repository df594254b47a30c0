/*
 * Checks the settings of one Ethernet connector in the device tree and returns a list of property
 * messages for the editor to show. Verify is the entry point: it fills the per-call fields
 * (message list, binding, stub, connector set, options), then runs checks for child devices, the
 * enabled flag, redundant or switch mode, protocol children, DHCP, the address fields and subnet
 * overlaps with other connectors. Each check appends to the shared message list through
 * AddMessage, which drops messages with no property name. The static members map device type
 * numbers to protocol names and count protocol devices under a connector, so code outside a Verify
 * call can use them.
 */
using CodeBus.Profinet;
using CodeBase;
using CodeBase.DeviceBinding;
using CodeBase.DeviceBinding.Verifiers;
using CodeBase.Enuns;
using CodeBase.Helper;
using CodeObject;
using NetExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;
using static Evsatro.Devices.EthernetIPHelper;

namespace Evsatro.DiagramEditor.Components.Ethernet.Bindings.Verifiers
{
    public class EthernetPropertiesVerifier : IDevicePropertiesVerifier
    {
        public const string EthercatProtocolName = "EtherCAT";
        public const string ProfinetProtocolName = "Profinet";
        public const string EthernetIpProtocolName = "Ethernet/IP";

        /// <summary>
        /// Built once when the type is first used; read-only afterwards, keyed by device type with
        /// the protocol name as the value.
        /// </summary>
        public static readonly IDictionary<int, string> ProtocolsByType = CreateProtocolsByType();
        /// <summary>
        /// Declared after ProtocolsByType so static initialization runs in text order and the
        /// dictionary already exists when its keys are copied here.
        /// </summary>
        public static readonly IList<int> ProtocolTypes = new ReadOnlyCollection<int>(ProtocolsByType.Keys.ToList());

        /// <summary>
        /// Per-call state: Verify replaces each of these fields at the start of every call, and the
        /// private checks read them rather than taking parameters.
        /// </summary>
        private IList<IDevicePropertyMessage> messages;
        private EthConnectorBinding ethConnectorBind;
        private IMetaObjectStub ethConnectorStub;
        private EthConnectors ethConnectors;
        /// <summary>
        /// Flags chosen for the connector's parent device; they decide which checks apply (DHCP
        /// editing, must-be-enabled, empty IP editing, skipping net conflicts).
        /// </summary>
        private EthernetValidationOptions options;

        /// <summary>
        /// Takes the flattened child list of the connector from EthernetHelper and keeps only
        /// devices whose type is a key of ProtocolsByType.
        /// </summary>
        public static List<IMetaObjectStub> GetProtocols(IMetaObjectStub ethConnectorStub)
        {
            bool IsProtocol(IMetaObjectStub stub) => Devicer.IsDevice(stub, ProtocolTypes);

            List<IMetaObjectStub> children = EthernetHelper.GetEthernetFlattenChildren(ethConnectorStub);
            return children.Where(IsProtocol).ToList();
        }

        /// <summary>
        /// Every distinct protocol name starts at zero, so names with no device still appear; for
        /// example two EtherCAT devices and one Profinet device give EtherCAT 2, Ethernet/IP 0,
        /// Profinet 1.
        /// </summary>
        public static IDictionary<string, int> CountProtocolsByName(IMetaObjectStub ethCconnectorStub)
        {
            Dictionary<string, int> countByProtocolName = ProtocolsByType.Values.Distinct().ToDictionary(n => n, n => 0);
            foreach (IMetaObjectStub protocol in GetProtocols(ethCconnectorStub))
            {
                // Dual-port Profinet controllers are left out of the count, the same exemption
                // VerifyProtocols gives them.
                if (IsProfinetDualPortController(protocol))
                {
                    continue;
                }

                int type = Devicer.GetDeviceIdentification(protocol).Type;
                // TryGetValue guards against a type that is not in the map, although GetProtocols
                // has already filtered by ProtocolTypes.
                if (ProtocolsByType.TryGetValue(type, out string protocolName))
                {
                    countByProtocolName[protocolName]++;
                }
            }

            return countByProtocolName;
        }

        private static bool IsProfinetDualPortController(IMetaObjectStub stub)
        {
            return PNControllerDualPort.DeviceLook.IsDevice(stub);
        }

        public IEnumerable<IDevicePropertyMessage> Verify(DeviceAdapter deviceAdapter, IDeviceBinding deviceBinding)
        {
            // A fresh list per call, so messages from an earlier Verify call never leak into this
            // result.
            messages = new List<IDevicePropertyMessage>();

            ethConnectorBind = (EthConnectorBinding)deviceBinding;
            ethConnectorStub = deviceBinding.MetaObject.ToStub();
            var helper = new EthernetVerifierHelper(deviceAdapter);
            EthConnectorInfo infos = helper.GetEthConnectorInfosCached(ethConnectorBind);
            ethConnectors = infos.EthConnectors;

            // A secondary connector that is disabled gets no checks at all and yields an empty
            // list.
            if (EthConnectorHelper.IsSecondaryAndDisabled(ethConnectorBind, ethConnectors))
            {
                return messages;
            }

            IExplicitConnector ethernetConnector = EthConnectorHelper.GetEthConnector(ethConnectorBind);
            IDeviceObject parent = ethernetConnector.GetDeviceObject();
            options = EthernetValidationOptionsFactory.Create(parent, ethernetConnector);

            // Runs before the enabled check so that a disabled connector that still has child
            // devices is reported.
            VerifyChildrenDevices();

            // Also runs before the early return, so a connector that must be enabled but is not
            // still gets its message; every later check applies only to enabled connectors.
            VerifyEnable();
            if (!ethConnectorBind.IsEnabled)
            {
                return messages;
            }

            VerifyModeAndProtocols();

            IMetaObjectStub parentStub = Stubber.ToStub(parent);
            bool isParentNX5000 = NextoModule.NX5000.IsDevice(parentStub);
            RedundancyInfoEnum redundancyInfo = RedundancyHelper.GetRedundancyInfoFrom(parentStub);
            // When the options lack CanEditDhcp the DHCP setting is read-only, so an enabled DHCP
            // flag is reported using the property's visible name and the connector name.
            bool isCommomEthernetNeededConfigPropertiesReadOnly = !options.HasFlag(EthernetValidationOptions.CanEditDhcp);
            if (isCommomEthernetNeededConfigPropertiesReadOnly && ethConnectorBind.IsDhcp)
            {
                string propertyDisplayName = deviceAdapter.GetPropertyDescription(ethConnectorBind, "IsDhcp").VisibleName;
                string errorMessage = string.Format(CultureInfo.InvariantCulture, StringsLocal.EthernetHelper_UnsupportedDhcp_Message, propertyDisplayName, ethConnectorBind.Name);
                AddMessage("IsDhcp", errorMessage);
            }

            VerifyOtherModesInDhcp(ethConnectorBind);

            // isValidSubnet is written by ValidateEthernetData; the address field errors
            // themselves go straight into the messages list.
            ValidateEthernetData(deviceAdapter, ethConnectorBind, redundancyInfo, isParentNX5000, out bool isValidSubnet);

            VerifyConflictsBetweenNets(ethConnectorBind, infos);

            return messages;
        }

        private void VerifyEnable()
        {
            bool mustBeEnabled = options.HasFlag(EthernetValidationOptions.MustBeEnabled);
            if (!ethConnectorBind.IsEnabled && mustBeEnabled)
            {
                string errorMessage = Format(StringsLocal.Ethernet_MustBeEnabled, ethConnectorBind.Name);
                AddMessage("IsEnabled", errorMessage);
            }
        }

        private void VerifyChildrenDevices()
        {
            // In redundant or switch mode the next connector acts as the secondary, and devices
            // attached to it are reported on this connector's IsRedundant or IsSwitch property.
            if (EthConnectorHelper.IsRedundantOrSwitchMode(ethConnectorBind))
            {
                EthConnectorBinding secondEthernet = ethConnectors.GetNextEthConnectorBind(ethConnectorBind);
                if (!EthConnectorHelper.HasChildrenDevices(secondEthernet))
                {
                    return;
                }

                var(propertyName, errorMessage)=GetModeMessage(ethConnectorBind, StringsLocal.Ethernet_WithDevices_Redundant, StringsLocal.Ethernet_WithDevices_Switch);
                AddMessage(propertyName, errorMessage);
            }
            else if (!ethConnectorBind.IsEnabled && EthConnectorHelper.HasChildrenDevices(ethConnectorBind))
            {
                AddMessage("IsEnabled", StringsLocal.Ethernet_WithDevices_Disable);
            }
        }

        /// <summary>
        /// Used as a format argument in the missing-secondary message: the parent's device name
        /// when it matches NextoModule.NX5000, otherwise the literal "NET".
        /// </summary>
        private string GetGeneralName()
        {
            IDeviceObject parent = EthConnectorHelper.GetEthConnector(ethConnectorBind).GetDeviceObject();
            bool isNX5000 = NextoModule.NX5000.IsDevice(parent);
            return isNX5000 ? parent.DeviceInfo.Name : "NET";
        }

        /// <summary>
        /// The secondary-connector and per-protocol checks run only in redundant or switch mode;
        /// the dual-port controller check runs in every mode and decides for itself whether it
        /// applies.
        /// </summary>
        private void VerifyModeAndProtocols()
        {
            IList<IMetaObjectStub> protocols = GetProtocols(ethConnectorStub);
            if (EthConnectorHelper.IsRedundantOrSwitchMode(ethConnectorBind))
            {
                VerifyRedundantOrSwitch();
                VerifyProtocols(protocols);
            }

            VerifyProfinetDualPortController(protocols);
        }

        private void VerifyProfinetDualPortController(IList<IMetaObjectStub> protocols)
        {
            // Applies only when the connector has a switch but switch mode is off; each dual-port
            // Profinet controller child then adds one message on IsSwitch.
            if (!ethConnectorBind.HasSwitch || ethConnectorBind.IsSwitch)
            {
                return;
            }

            string ethernetName = ethConnectorBind.Name;
            foreach (IMetaObjectStub protocol in protocols)
            {
                if (PNControllerDualPort.DeviceLook.IsDevice(protocol))
                {
                    string protocolName = protocol.Name;
                    AddMessage("IsSwitch",
                        StringsLocal.ProjectConstraintsVerifier_ProfinetDualPortControllerRequireSwitchModeEnabled, protocolName, ethernetName);
                }
            }
        }

        private void VerifyRedundantOrSwitch()
        {
            // GetNextEthConnectorBind returning null means no secondary connector follows, which
            // redundant and switch modes need.
            EthConnectorBinding secondaryEthConnectorBind = ethConnectors.GetNextEthConnectorBind(ethConnectorBind);
            if (secondaryEthConnectorBind == null)
            {
                string generalName = GetGeneralName();
                var(propertyName, errorMessage)=GetModeMessage(ethConnectorBind, StringsLocal.Ethernet_MissingSecondaryEthernetInterface_Redundant, StringsLocal.Ethernet_MissingSecondaryEthernetInterface_Switch);
                AddMessage(propertyName, errorMessage, generalName);
            }
        }

        /// <summary>
        /// Passes the protocol name and then the connector name as format arguments to the
        /// mode-specific text.
        /// </summary>
        private void AddUnsupportedProtocolMessage(EthConnectorBinding ethConnectorBind, IMetaObjectStub protocolStub)
        {
            string ethernetName = ethConnectorBind.Name;
            var(propertyName, errorMessage)=GetModeMessage(ethConnectorBind, Strings.ProjectConstraintsVerifier_NotAllowedWithNICTeaming, Strings.ProjectConstraintsVerifier_NotAllowedWithSwitch);
            string protocolName = protocolStub.Name;
            AddMessage(propertyName, errorMessage, protocolName, ethernetName);
        }

        private static string Format(string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>
        /// IsRedundant is tested first, so when both flags are set the redundant text and property
        /// win. Returns (null, null) when neither is set, and AddMessage then discards the message.
        /// </summary>
        private static (string propertyName, string errorMessage) GetModeMessage(EthConnectorBinding ethConnectorBind,
            string redundantMessage, string switchMessage)
        {
            if (ethConnectorBind.IsRedundant)
            {
                return ("IsRedundant", redundantMessage);
            }

            if (ethConnectorBind.IsSwitch)
            {
                return ("IsSwitch", switchMessage);
            }

            return (null, null);
        }

        /// <summary>
        /// In redundant or switch mode every protocol child except a dual-port Profinet controller
        /// gets its own not-allowed message.
        /// </summary>
        private void VerifyProtocols(IList<IMetaObjectStub> protocols)
        {
            foreach (IMetaObjectStub protocol in protocols)
            {
                if (IsProfinetDualPortController(protocol))
                {
                    continue;
                }

                AddUnsupportedProtocolMessage(ethConnectorBind, protocol);
            }
        }

        private void VerifyOtherModesInDhcp(EthConnectorBinding ethConnectorBind)
        {
            // DHCP combined with redundant or switch mode is reported on the mode property; DHCP
            // alone produces nothing here.
            if (!ethConnectorBind.IsDhcp)
            {
                return;
            }

            var(propertyName, errorMessage)=GetModeMessage(ethConnectorBind, StringsLocal.Ethernet_DhcpDoesntSupportRedundant, StringsLocal.Ethernet_DhcpDoesntSupportSwitch);
            if (propertyName == null)
            {
                return;
            }

            AddMessage(propertyName, errorMessage);
        }

        /// <summary>
        /// Returns the connector name with its IP address and subnet mask parsed by NetworkHelper.
        /// </summary>
        private void VerifyConflictsBetweenNets(EthConnectorBinding currentEthConnectorBind, EthConnectorInfo infos)
        {
            (string name, IPAddress ipAddress, IPAddress subnetMask) GetValues(EthConnectorBinding ethConnectorBind)
            {
                string ethernetName = ethConnectorBind.Name;
                IPAddress ipAddress = NetworkHelper.GetIPAddress(ethConnectorBind.IpAddress);
                IPAddress subnetMask = NetworkHelper.GetIPAddress(ethConnectorBind.SubnetMask);
                return (ethernetName, ipAddress, subnetMask);
            }

            if (options.HasFlag(EthernetValidationOptions.ConflictsBetweenPriorEthernetNets))
            {
                return;
            }

            // Connectors whose IP address is not editable are not compared at all.
            if (!EthConnectorHelper.HasIpAddressEditable(currentEthConnectorBind))
            {
                return;
            }

            EthConnectorBinding ethConnectorBindToCompare = currentEthConnectorBind;
            int ethConnectorId = EthConnectorHelper.GetEthConnectorId(ethConnectorBindToCompare);

            var(currentName, currentIpAddress, currentSubnetMask)=GetValues(ethConnectorBindToCompare);
            EthConnectors ethConnectors = infos.EthConnectors;
            // Only connectors with a greater id are compared, so each pair is checked once from
            // the lower-id side: with ids 0, 1 and 2, verifying 1 compares only against 2, and the
            // 0–1 pair is reported while verifying 0.
            foreach (EthConnectorBinding ethConnectorBind in GetEthConnectorsToVerifyConflictsBetweenNets(ethConnectors.Values))
            {
                if (ethConnectors.GetId(ethConnectorBind) <= ethConnectorId)
                {
                    continue;
                }

                var(otherName, otherIpAddress, otherSubnetMask)=GetValues(ethConnectorBind);
                // The helper returns true and builds the message text when the two address and
                // mask pairs fall on the same network; the message is attached to IpAddress.
                if (NetworkHelper.CheckFirstAndNextNetSameNetwork(currentIpAddress, currentSubnetMask, currentName, otherIpAddress, otherSubnetMask, otherName, out string errorMessage))
                {
                    AddMessage("IpAddress", errorMessage);
                }
            }
        }

        /// <summary>
        /// Yields connectors with an editable IP address. After yielding one in redundant or switch
        /// mode it advances the enumerator an extra step, so the connector right after it (its
        /// secondary) is never compared as a separate net.
        /// </summary>
        private static IEnumerable<EthConnectorBinding> GetEthConnectorsToVerifyConflictsBetweenNets(IEnumerable<EthConnectorBinding> ethConnectorBinds)
        {
            IEnumerator<EthConnectorBinding> enumerator = ethConnectorBinds.GetEnumerator();
            while (enumerator.MoveNext())
            {
                EthConnectorBinding ethConnectorBind = enumerator.Current;
                if (!EthConnectorHelper.HasIpAddressEditable(ethConnectorBind))
                {
                    continue;
                }

                yield return ethConnectorBind;

                if (EthConnectorHelper.IsRedundantOrSwitchMode(ethConnectorBind))
                {
                    enumerator.MoveNext();
                }
            }
        }

        private void ValidateEthernetData(DeviceAdapter deviceAdapter, EthConnectorBinding ethConnectorBind,
            RedundancyInfoEnum redundancyInfo, bool isParentNX5000,
            out bool isValidSubnet)
        {
            // Local helper that captures ethData; it is declared above ethData but only called
            // after ethData is assigned. A field whose value is null is not added to ethData at
            // all.
            void AddField(EthernetFieldsEnum field)
            {
                string ipAddress = GetIpAddress(ethConnectorBind, field);
                if (ipAddress == null)
                {
                    return;
                }

                string name = GetFieldName(deviceAdapter, ethConnectorBind, field);
                ethData.AddField(field, name, ipAddress);
            }

            IpMethodEnum method = ethConnectorBind.IpMethod;
            bool isEmptyIpPropertiesEditable = options.HasFlag(EthernetValidationOptions.IsEmptyIpPropertiesEditable);
            // Collects the six address fields with their visible names so EthernetHelper can
            // validate them together for the IP method and redundancy info.
            var ethData = new EthernetData(method, isParentNX5000, isEmptyIpPropertiesEditable);
            AddField(EthernetFieldsEnum.SubnetMask);
            AddField(EthernetFieldsEnum.Gateway);
            AddField(EthernetFieldsEnum.IpAddress);
            AddField(EthernetFieldsEnum.IpAddressNonActivePlcA);
            AddField(EthernetFieldsEnum.IpAddressActivePlcB);
            AddField(EthernetFieldsEnum.IpAddressNonActivePlcB);

            EthernetHelper.ValidateEthernetData(ethData, redundancyInfo);
            isValidSubnet = ethData.IsValidSubnet;

            // Each error comes back keyed by field and is mapped to the binding property name, so
            // the message attaches to the matching property in the editor.
            IEnumerable<DevicePropertyMessage> propertyMessages =
                from pair in ethData.GetAllErrorMessages
                let field = pair.Key
                let errorMessage = pair.Value
                let propertyName = GetPropertyName(field)
                let message = CreateMessage(propertyName, errorMessage)
                select message;
            messages.AddRange(propertyMessages);
        }

        private static string GetFieldName(DeviceAdapter deviceAdapter, EthConnectorBinding ethConnectorBind, EthernetFieldsEnum field)
        {
            string propertyName = GetPropertyName(field);
            return deviceAdapter.GetPropertyDescription(ethConnectorBind, propertyName).VisibleName;
        }

        /// <summary>
        /// Maps a field to its EthConnectorBinding property name and throws
        /// InvalidOperationException for any other value, so a new EthernetFieldsEnum member needs
        /// a case here and in the string switch of GetIpAddress.
        /// </summary>
        private static string GetPropertyName(EthernetFieldsEnum field)
        {
            switch(field)
            {
                case EthernetFieldsEnum.IpAddress: return nameof(EthConnectorBinding.IpAddress);
                case EthernetFieldsEnum.IpAddressActivePlcB: return nameof(EthConnectorBinding.IpAddressActivePlcB);
                case EthernetFieldsEnum.IpAddressNonActivePlcA: return nameof(EthConnectorBinding.IpAddressNonActivePlcA);
                case EthernetFieldsEnum.IpAddressNonActivePlcB: return nameof(EthConnectorBinding.IpAddressNonActivePlcB);
                case EthernetFieldsEnum.SubnetMask: return nameof(EthConnectorBinding.SubnetMask);
                case EthernetFieldsEnum.Gateway: return nameof(EthConnectorBinding.Gateway);
                default: throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Goes from field to property name and then to the property's current value, so both
        /// switches must list the same six properties.
        /// </summary>
        private static string GetIpAddress(EthConnectorBinding ethConnectorBind, EthernetFieldsEnum field)
        {
            string propertyName = GetPropertyName(field);
            return GetIpAddress(ethConnectorBind, propertyName);
        }

        private static string GetIpAddress(EthConnectorBinding ethConnectorBind, string propertyName)
        {
            switch(propertyName)
            {
                case nameof(EthConnectorBinding.IpAddress): return ethConnectorBind.IpAddress;
                case nameof(EthConnectorBinding.IpAddressActivePlcB): return ethConnectorBind.IpAddressActivePlcB;
                case nameof(EthConnectorBinding.IpAddressNonActivePlcA): return ethConnectorBind.IpAddressNonActivePlcA;
                case nameof(EthConnectorBinding.IpAddressNonActivePlcB): return ethConnectorBind.IpAddressNonActivePlcB;
                case nameof(EthConnectorBinding.SubnetMask): return ethConnectorBind.SubnetMask;
                case nameof(EthConnectorBinding.Gateway): return ethConnectorBind.Gateway;
                default: throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// The same text serves as both the full and the short message. A null property name, which
        /// GetModeMessage returns when no mode is active, drops the message.
        /// </summary>
        private void AddMessage(string propertyName, string errorMessage, params object[] args)
        {
            if (propertyName == null)
            {
                return;
            }

            var message = CreateMessage(propertyName, errorMessage, errorMessage, args);
            messages.Add(message);
        }

        /// <summary>
        /// Both texts are formatted with the invariant culture and the same arguments.
        /// </summary>
        private static DevicePropertyMessage CreateMessage(string propertyName, string fullBaseMessage, string shortBaseMessage, params object[] args)
        {
            string fullMessage = Format(fullBaseMessage, args);
            string shortMessage = Format(shortBaseMessage, args);
            return new DevicePropertyMessage(propertyName, fullMessage, shortMessage);
        }

        /// <summary>
        /// Overload for ErrorMessage values from EthernetData, which carry separate full and short
        /// texts.
        /// </summary>
        private static DevicePropertyMessage CreateMessage(string propertyName, ErrorMessage errorMessage, params object[] args)
        {
            return CreateMessage(propertyName, errorMessage.FullMessage, errorMessage.ShortMessage, args);
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so a type number that appears under two
        /// protocols would make type initialization fail.
        /// </summary>
        private static IDictionary<int, string> CreateProtocolsByType()
        {
            var protocolsByType = new Dictionary<int, string>();

            void AddProtocolByType(string protocolName, int type)
            {
                protocolsByType.Add(type, protocolName);
            }

            void AddProtocolByTypeList(string protocolName, IList<int> types)
            {
                foreach (int type in types)
                {
                    AddProtocolByType(protocolName, type);
                }
            }

            void AddProtocolByTypes(string protocolName, params int[] types)
            {
                AddProtocolByTypeList(protocolName, types);
            }

            AddProtocolByType(EthercatProtocolName, 64);
            // The Ethernet/IP types come from DeviceTypes, imported statically from
            // EthernetIPHelper.
            AddProtocolByTypeList(EthernetIpProtocolName, DeviceTypes);
            AddProtocolByTypes(ProfinetProtocolName,
                43610, 80
            );

            // Wrapped read-only so the public static map cannot be changed by callers.
            return new ReadOnlyDictionary<int, string>(protocolsByType);
        }
    }
}
