/*
 * Checks one Ethernet connector binding and returns the property error messages it finds. Verify
 * stores the messager, a new message list, the binding, its stub, the sibling connectors and the
 * validation options in instance fields. It then runs the individual checks in a fixed order, and
 * each check reports through AddMessage. A static table that maps device type to protocol name is
 * used both to find protocol child devices and to count them. The checks for children and for the
 * enabled state also run for disabled connectors; the mode, protocol, DHCP, address and
 * subnet-conflict checks run only when the connector is enabled.
 */
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Utilities;
using CodeBase.Enuns;
using CodeBase.Helper;
using CodeBase.Objects;
using CodeBus.Profinet;
using CodeObject;
using DeviceBinding;
using DeviceBinding.Verifiers;
using NetExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Components.Ethernet.Bindings.Verifiers
{
    /// <summary>
    /// Restricted to classes. The attribute also implements the verifier interface, so the same
    /// type both marks a class and performs the check.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class EthernetPropertiesVerifierAttribute : Attribute, IDevicePropertyVerifier
    {
        #region Protocols

        public const string EthercatProtocolName = "EtherCAT";
        public const string ProfinetProtocolName = "Profinet";
        public const string EthernetIpProtocolName = "Ethernet/IP";

        /// <summary>
        /// Read-only map from device type to protocol name. It is built with Dictionary.Add, so a
        /// type in EthernetIPHelper.DeviceTypes that equals one of the literal types would throw
        /// while the static fields initialize.
        /// </summary>
        public static readonly IDictionary<int, string> ProtocolsByType = CreateProtocolsByType();
        /// <summary>
        /// Static initializers run in text order, so this line must stay below ProtocolsByType;
        /// above it, the dictionary would still be null here.
        /// </summary>
        public static readonly IList<int> ProtocolTypes = new ReadOnlyCollection<int>(ProtocolsByType.Keys.ToList());

        private static IDictionary<int, string> CreateProtocolsByType()
        {
            var protocolsByType = new Dictionary<int, string>();

            // Every helper below funnels into this one Add call, so several types may share one
            // name but no type may appear twice.
            void AddProtocolByType(string protocolName, int type)
                => protocolsByType.Add(type, protocolName);

            void AddProtocolByTypeList(string protocolName, IList<int> types)
            {
                foreach (var type in types)
                    AddProtocolByType(protocolName, type);
            }

            // The params form lets a protocol list its types inline; it forwards the array as an
            // IList<int>.
            void AddProtocolByTypes(string protocolName, params int[] types)
                => AddProtocolByTypeList(protocolName, types);

            // Ethernet/IP takes its types from the helper's list, Profinet gets two literal types
            // and EtherCAT gets one.
            AddProtocolByType(EthercatProtocolName, 64);
            AddProtocolByTypeList(EthernetIpProtocolName, EthernetIPHelper.DeviceTypes);
            AddProtocolByTypes(ProfinetProtocolName, 43610, 80);

            return new ReadOnlyDictionary<int, string>(protocolsByType);
        }

        /// <summary>
        /// Returns the connector's flattened descendants whose device type is one of the keys in
        /// ProtocolTypes, in the order EthernetHelper yields them.
        /// </summary>
        public static List<IMetaObjectStub> GetProtocols(IMetaObjectStub ethConnectorStub)
        {
            bool IsProtocol(IMetaObjectStub stub) => Devicer.IsDevice(stub, ProtocolTypes);

            return EthernetHelper
                .GetEthernetFlattenChildren(ethConnectorStub)
                .Where(IsProtocol)
                .ToList();
        }

        public static IDictionary<string, int> CountProtocolsByName(IMetaObjectStub ethCconnectorStub)
        {
            // Every distinct protocol name starts at zero, so the result always has one key per
            // name, even when no device of that protocol exists. With the three names above, an
            // empty connector yields three keys, each with the value 0.
            var count = ProtocolsByType.Values.Distinct().ToDictionary(n => n, n => 0);

            foreach (var stub in GetProtocols(ethCconnectorStub))
            {
                // Profinet dual-port controllers are not counted, in the same way that
                // VerifyProtocols does not reject them.
                if (IsProfinetDualPortController(stub))
                    continue;

                var deviceType = Devicer.GetDeviceIdentification(stub).Type;
                // TryGetValue skips a device whose identified type has no entry instead of
                // throwing.
                if (ProtocolsByType.TryGetValue(deviceType, out var name))
                    count[name]++;
            }

            return count;
        }

        #endregion Protocols

        /// <summary>
        /// Refilled at the start of each Verify call and returned at its end; the private checks
        /// only append to it.
        /// </summary>
        private IList<IPropertyMessage> messages;
        private IDeviceMessager messager;

        private EthConnectorBinding ethConnectorBind;
        private IMetaObjectStub ethConnectorStub;
        private EthConnectors ethConnectors;

        /// <summary>
        /// Flags from EthernetValidationOptionsFactory that switch off or relax individual checks:
        /// DHCP support, must-be-enabled, same-subnet support and empty gateway.
        /// </summary>
        private EthernetValidationOptions options;

        public IEnumerable<IDeviceMessage> Verify(DeviceVerifierContext context)
        {
            var deviceAdapter = context.DeviceAdapter;
            var binding = context.GetDeviceBinding();

            messager = context.Messager;
            messages = new List<IPropertyMessage>();

            // The cast throws InvalidCastException if the context's binding is not an
            // EthConnectorBinding.
            ethConnectorBind = (EthConnectorBinding)binding;
            ethConnectorStub = binding.MetaObject.ToStub();
            var ethernetVerifierHelper = new EthernetVerifierHelper(deviceAdapter);
            var ethConnectorInfo = ethernetVerifierHelper.GetEthConnectorInfosCached(ethConnectorBind);
            ethConnectors = ethConnectorInfo.EthConnectors;

            // A disabled secondary connector returns the still-empty list, and none of the checks
            // run.
            if (EthConnectorHelper.IsSecondaryAndDisabled(ethConnectorBind, ethConnectors))
                return messages;

            var ethConnector = EthConnectorHelper.GetEthConnector(ethConnectorBind);
            var deviceObject = ethConnector.GetDeviceObject();
            options = EthernetValidationOptionsFactory.Create(deviceObject, ethConnector);

            // Runs before the enabled check and the early return, so a disabled connector that
            // still has child devices is reported.
            VerifyChildrenDevices();

            VerifyEnable();

            // A disabled connector stops here; its addresses and modes are not validated.
            if (!ethConnectorBind.IsEnabled)
                return messages;

            VerifyModeAndProtocols();

            var stub = deviceObject.ToStub();
            var isParentNX5000 = NextoModule.NX5000.IsDevice(stub);
            var redundancyInfo = RedundancyHelper.GetRedundancyInfoFrom(stub);

            // When the device does not support DHCP, the message uses the property's visible name
            // from the adapter rather than the code name.
            if (!options.HasFlag(EthernetValidationOptions.SupportDhcp) && ethConnectorBind.IsDhcp)
            {
                var dhcpFieldName = deviceAdapter.GetPropertyDescription(ethConnectorBind, nameof(EthConnectorBinding.IsDhcp)).VisibleName;
                var message = string.Format(CultureInfo.InvariantCulture, StringsLocal.EthernetHelper_UnsupportedDhcp_Message, dhcpFieldName, ethConnectorBind.Name);

                AddMessage(nameof(EthConnectorBinding.IsDhcp), message);
            }

            VerifyOtherModesInDhcp(ethConnectorBind);

            ValidateEthernetData(deviceAdapter, ethConnectorBind, redundancyInfo, isParentNX5000, out var isValidSubnet);

            // Runs last, after the single-connector address checks, and compares this connector
            // against its siblings.
            VerifyConflictsBetweenNets(ethConnectorBind, ethConnectorInfo);
            return messages;
        }

        private static bool IsProfinetDualPortController(IMetaObjectStub stub) => PNControllerDualPort.DeviceLook.IsDevice(stub);

        private void VerifyEnable()
        {
            // With AlwaysEnabled set, a disabled connector is reported on IsEnabled.
            var mustBeEnabled = options.HasFlag(EthernetValidationOptions.AlwaysEnabled);
            if (!ethConnectorBind.IsEnabled && mustBeEnabled)
            {
                var message = Format(StringsLocal.Ethernet_MustBeEnabled, ethConnectorBind.Name);
                AddMessage(nameof(ethConnectorBind.IsEnabled), message);
            }
        }

        private void VerifyChildrenDevices()
        {
            // In redundant or switch mode the next connector is the paired port. Child devices
            // attached to it are reported against whichever mode property is active.
            if (EthConnectorHelper.IsRedundantOrSwitchMode(ethConnectorBind))
            {
                if (!EthConnectorHelper.HasChildrenDevices(ethConnectors.GetNextEthConnectorBind(ethConnectorBind)))
                    return;

                var (propertyName, message) = GetModeMessage(ethConnectorBind,
                   StringsLocal.Ethernet_WithDevices_Redundant,
                   StringsLocal.Ethernet_WithDevices_Switch);

                AddMessage(propertyName, message);
            }
            else if (!ethConnectorBind.IsEnabled && EthConnectorHelper.HasChildrenDevices(ethConnectorBind))
            {
                AddMessage(nameof(ethConnectorBind.IsEnabled), StringsLocal.Ethernet_WithDevices_Disable);
            }
        }

        /// <summary>
        /// Gives the device name for an NX5000 parent and "NET" otherwise; this is the format
        /// argument of the missing-secondary message.
        /// </summary>
        private string GetGeneralName()
        {
            var ethConnector = EthConnectorHelper.GetEthConnector(ethConnectorBind);
            var deviceObject = ethConnector.GetDeviceObject();

            if (NextoModule.NX5000.IsDevice(deviceObject))
                return deviceObject.DeviceInfo.Name;

            return "NET";
        }

        /// <summary>
        /// The rule that no protocol is allowed applies only in redundant or switch mode. The
        /// dual-port controller check runs for every enabled connector.
        /// </summary>
        private void VerifyModeAndProtocols()
        {
            var protocols = GetProtocols(ethConnectorStub);

            if (EthConnectorHelper.IsRedundantOrSwitchMode(ethConnectorBind))
            {
                VerifyRedundantOrSwitch();
                VerifyProtocols(protocols);
            }

            VerifyProfinetDualPortController(protocols);
        }

        private void VerifyProfinetDualPortController(IList<IMetaObjectStub> protocols)
        {
            // Applies only to a connector that can switch but is not in switch mode; each
            // dual-port controller under it is then reported on IsSwitch.
            if (!ethConnectorBind.HasSwitch || ethConnectorBind.IsSwitch)
                return;

            var ethConnectorName = ethConnectorBind.Name;

            foreach (var protocolStub in protocols)
            {
                if (PNControllerDualPort.DeviceLook.IsDevice(protocolStub))
                {
                    var protocolName = protocolStub.Name;

                    AddMessage(
                        nameof(EthConnectorBinding.IsSwitch),
                        StringsLocal.ProjectConstraintsVerifier_ProfinetDualPortControllerRequireSwitchModeEnabled,
                        protocolName, ethConnectorName);
                }
            }
        }

        private void VerifyRedundantOrSwitch()
        {
            // A null next connector means the paired interface needed for redundant or switch mode
            // does not exist.
            if (ethConnectors.GetNextEthConnectorBind(ethConnectorBind) == null)
            {
                var generalName = GetGeneralName();
                var (propertyName, message) = GetModeMessage(ethConnectorBind,
                    StringsLocal.Ethernet_MissingSecondaryEthernetInterface_Redundant,
                    StringsLocal.Ethernet_MissingSecondaryEthernetInterface_Switch);

                AddMessage(propertyName, message, generalName);
            }
        }

        private void AddUnsupportedProtocolMessage(EthConnectorBinding ethConnectorBind, IMetaObjectStub protocolStub)
        {
            var ethConnectorName = ethConnectorBind.Name;
            var (propertyName, message) = GetModeMessage(ethConnectorBind,
                Resources.Strings.ProjectConstraintsVerifier_NotAllowedWithNICTeaming,
                Resources.Strings.ProjectConstraintsVerifier_NotAllowedWithSwitch);

            var protocolName = protocolStub.Name;
            AddMessage(propertyName, message, protocolName, ethConnectorName);
        }

        private static string Format(string format, params object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);

        /// <summary>
        /// IsRedundant is tested first, so a binding with both flags set gets the redundant text.
        /// When neither flag is set, both values are null, and AddMessage drops a message whose
        /// property name is null.
        /// </summary>
        private static (string propertyName, string message) GetModeMessage(EthConnectorBinding ethConnectorBind, string redundantMessage, string switchMessage)
        {
            if (ethConnectorBind.IsRedundant)
                return (nameof(ethConnectorBind.IsRedundant), redundantMessage);
            else if (ethConnectorBind.IsSwitch)
                return (nameof(ethConnectorBind.IsSwitch), switchMessage);

            return (default(string), default(string));
        }

        /// <summary>
        /// Every protocol under a redundant or switch connector is rejected except a dual-port
        /// controller, which is exempt.
        /// </summary>
        private void VerifyProtocols(IList<IMetaObjectStub> protocols)
        {
            foreach (var protocolStub in protocols)
            {
                if (IsProfinetDualPortController(protocolStub))
                    continue;

                AddUnsupportedProtocolMessage(ethConnectorBind, protocolStub);
            }
        }

        private void VerifyOtherModesInDhcp(EthConnectorBinding ethConnectorBind)
        {
            if (!ethConnectorBind.IsDhcp)
                return;

            var (propertyName, message) = GetModeMessage(ethConnectorBind,
                StringsLocal.Ethernet_DhcpDoesntSupportRedundant,
                StringsLocal.Ethernet_DhcpDoesntSupportSwitch);

            // Stops a DHCP connector that is in neither mode; AddMessage would also drop the null
            // property name.
            if (propertyName == null)
                return;

            AddMessage(propertyName, message);
        }

        /// <summary>
        /// Compares this connector only with editable connectors whose id is higher, so each
        /// clashing pair is reported once, on the lower id. For ids 1, 2 and 3, connector 1 checks
        /// 2 and 3, connector 2 checks 3, and connector 3 checks none.
        /// </summary>
        private void VerifyConflictsBetweenNets(EthConnectorBinding currentEthConnectorBind, EthConnectorInfo infos)
        {
            if (options.HasFlag(EthernetValidationOptions.SupportSameSubnet))
                return;

            if (!EthConnectorHelper.HasIpAddressEditable(currentEthConnectorBind))
                return;

            var ethConnectorBind = currentEthConnectorBind;
            int ethConnectorId = EthConnectorHelper.GetEthConnectorId(ethConnectorBind);

            (string name, IPAddress ipAddress, IPAddress subnetMask) GetValues(EthConnectorBinding ethConnectorBind)
            {
                // Uses the local parameter, not the field, so the same helper can read both this
                // connector and each candidate.
                var ethConnectorEditableName = ethConnectorBind.Name;
                var ethConnectorEditableIpAddress = NetworkHelper.GetIPAddress(ethConnectorBind.IpAddress);
                var ethConnectorEditableSubnetMask = NetworkHelper.GetIPAddress(ethConnectorBind.SubnetMask);
                return (ethConnectorEditableName, ethConnectorEditableIpAddress, ethConnectorEditableSubnetMask);
            }

            var (name, ipAddress, subnetMask) = GetValues(ethConnectorBind);

            var ethConnectors = infos.EthConnectors;
            var ethConnectorsEditable = GetEthConnectorsToVerifyConflictsBetweenNets(ethConnectors.Values);

            foreach (var ethConnectorEditable in ethConnectorsEditable)
            {
                var idEthConnectorEditable = ethConnectors.GetId(ethConnectorEditable);

                if (idEthConnectorEditable <= ethConnectorId)
                    continue;

                var (ethConnectorEditableName, ethConnectorEditableIpAddress, ethConnectorEditableSubnetMask) = GetValues(ethConnectorEditable);

                string message;
                // The helper decides whether the two networks overlap and builds the text; a
                // message is added only when it returns true.
                if (NetworkHelper.CheckFirstAndNextNetSameNetwork(
                        ipAddress, subnetMask, name,
                        ethConnectorEditableIpAddress, ethConnectorEditableSubnetMask, ethConnectorEditableName,
                        out message))
                    AddMessage(nameof(EthConnectorBinding.IpAddress), message);
            }
        }

        /// <summary>
        /// Yields only connectors with editable addresses. After yielding a redundant or switch
        /// connector, it advances one extra step to skip that connector's partner, because the pair
        /// shares one address setting. For the sequence A (switch), B, C it yields A and then C.
        /// </summary>
        private static IEnumerable<EthConnectorBinding> GetEthConnectorsToVerifyConflictsBetweenNets(IEnumerable<EthConnectorBinding> ethConnectorBinds)
        {
            using (var enumerator = ethConnectorBinds.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var ethConnectorBind = enumerator.Current;

                    if (!EthConnectorHelper.HasIpAddressEditable(ethConnectorBind))
                        continue;

                    yield return ethConnectorBind;

                    // The extra MoveNext runs when the caller asks for the next item. If it
                    // reaches the end, the while condition moves again and the loop ends.
                    if (EthConnectorHelper.IsRedundantOrSwitchMode(ethConnectorBind))
                        enumerator.MoveNext();
                }
            }
        }

        /// <summary>
        /// Builds an EthernetData from up to six address fields, lets EthernetHelper validate them
        /// against the redundancy info, then turns each field error into a message on the matching
        /// property.
        /// </summary>
        private void ValidateEthernetData(IDeviceAdapter deviceAdapter, EthConnectorBinding ethConnectorBind, RedundancyInfoEnum redundancyInfo, bool isParentNX5000, out bool isValidSubnet)
        {
            var ipMethod = ethConnectorBind.IpMethod;
            // The SupportEmptyGateway option is passed as the isRedundant_3Eth constructor
            // argument.
            var isRedundant_3Eth = options.HasFlag(EthernetValidationOptions.SupportEmptyGateway);

            var ethData = new EthernetData(ipMethod, isParentNX5000, isRedundant_3Eth);

            void AddField(EthernetFieldsEnum field)
            {
                var ethConnectorIpAddress = GetIpAddress(ethConnectorBind, field);
                // A field whose value is null is not added, so it is not validated.
                if (ethConnectorIpAddress == null)
                    return;

                var fieldName = GetFieldName(deviceAdapter, ethConnectorBind, field);
                ethData.AddField(field, fieldName, ethConnectorIpAddress);
            }

            AddField(EthernetFieldsEnum.SubnetMask);
            AddField(EthernetFieldsEnum.Gateway);
            AddField(EthernetFieldsEnum.IpAActive);
            AddField(EthernetFieldsEnum.IpANonActive);
            AddField(EthernetFieldsEnum.IpBActive);
            AddField(EthernetFieldsEnum.IpBNonActive);

            EthernetHelper.ValidateEthernetData(ethData, redundancyInfo);
            isValidSubnet = ethData.IsValidSubnet;

            // The query is deferred and first runs inside AddRange. It maps each error field back
            // to its binding property and builds the message through the ErrorMessage overload
            // with no format arguments.
            var invalidPropertyMessages = ethData.GetAllErrorMessages
                .Select(pair => new { field = pair.Key, errorMessage = pair.Value })
                .Select(a => new { a, propertyName = GetPropertyName(a.field) })
                .Select(a => new { a, message = CreateMessage(a.propertyName, a.a.errorMessage) })
                .Select(a => a.message);

            messages.AddRange(invalidPropertyMessages);
        }

        private static string GetFieldName(IDeviceAdapter deviceAdapter, EthConnectorBinding ethConnectorBind, EthernetFieldsEnum field)
        {
            var propertyName = GetPropertyName(field);
            return deviceAdapter.GetPropertyDescription(ethConnectorBind, propertyName).VisibleName;
        }

        /// <summary>
        /// Maps each of the six fields to a binding property name. Any other enum value throws, so
        /// GetIpAddress and GetFieldName fail for an unmapped field.
        /// </summary>
        private static string GetPropertyName(EthernetFieldsEnum field)
        {
            switch (field)
            {
                case EthernetFieldsEnum.IpAActive:
                    return nameof(EthConnectorBinding.IpAddress);
                case EthernetFieldsEnum.IpBActive:
                    return nameof(EthConnectorBinding.IpAddressActivePlcB);
                case EthernetFieldsEnum.IpANonActive:
                    return nameof(EthConnectorBinding.IpAddressNonActivePlcA);
                case EthernetFieldsEnum.IpBNonActive:
                    return nameof(EthConnectorBinding.IpAddressNonActivePlcB);
                case EthernetFieldsEnum.SubnetMask:
                    return nameof(EthConnectorBinding.SubnetMask);
                case EthernetFieldsEnum.Gateway:
                    return nameof(EthConnectorBinding.Gateway);
                default:
                    throw new InvalidOperationException();
            }
        }

        private static string GetIpAddress(EthConnectorBinding ethConnectorBind, EthernetFieldsEnum field)
        {
            var propertyName = GetPropertyName(field);
            return GetIpAddress(ethConnectorBind, propertyName);
        }

        /// <summary>
        /// Reverses the name mapping by switching on the same nameof constants, so renaming a
        /// property keeps both switches in step.
        /// </summary>
        private static string GetIpAddress(EthConnectorBinding ethConnectorBind, string propertyName)
        {
            switch (propertyName)
            {
                case nameof(EthConnectorBinding.IpAddress):
                    return ethConnectorBind.IpAddress;
                case nameof(EthConnectorBinding.IpAddressActivePlcB):
                    return ethConnectorBind.IpAddressActivePlcB;
                case nameof(EthConnectorBinding.IpAddressNonActivePlcA):
                    return ethConnectorBind.IpAddressNonActivePlcA;
                case nameof(EthConnectorBinding.IpAddressNonActivePlcB):
                    return ethConnectorBind.IpAddressNonActivePlcB;
                case nameof(EthConnectorBinding.SubnetMask):
                    return ethConnectorBind.SubnetMask;
                case nameof(EthConnectorBinding.Gateway):
                    return ethConnectorBind.Gateway;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// A null property name drops the message silently, and the mode-dependent checks rely on
        /// this. The same text is passed as both the full and the short message.
        /// </summary>
        private void AddMessage(string propertyName, string errorMessage, params object[] args)
        {
            if (propertyName == null)
                return;

            var message
                = CreateMessage(propertyName, errorMessage, errorMessage, args);

            messages.Add(message);
        }

        private IPropertyMessage CreateMessage(string propertyName, string fullBaseMessage, string shortBaseMessage, params object[] args)
        {
            return
                messager.CreateError(propertyName, fullBaseMessage, shortBaseMessage, args);
        }

        /// <summary>
        /// Unpacks an ErrorMessage into its separate full and short texts.
        /// </summary>
        private IPropertyMessage CreateMessage(string propertyName, ErrorMessage errorMessage, params object[] args) =>
            CreateMessage(propertyName, errorMessage.FullMessage, errorMessage.ShortMessage, args);
    }
}
