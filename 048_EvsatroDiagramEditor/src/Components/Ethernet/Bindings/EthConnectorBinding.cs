/*
 * Maps an Ethernet connector's device parameters onto typed properties: each ParameterBind
 * attribute links a property to a parameter id, for example IsEnabled to parameter 16 and
 * IpAddress to parameter 1. Optional parameters carry IgnoreWhenNonExistent, and several of them
 * name a Has flag through ExistPropertyName. SetDeviceBinding stores the meta object the binding
 * was loaded for, which EthConnectorHelper later uses to reach the connector, its device and its
 * children.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using AccessProviders = CodeBase.DeviceBinding.DefaultAccessProviders;

namespace Evsatro.DiagramEditor.Components.Ethernet.Bindings
{
    [TypeGuid("{6C4AD34F-16FE-4C89-9BB8-F2FE6B8BC18A}")]
    [DeviceMatch(typeof(EthConnectorMatch))]
    [Evsatro.DiagramEditor.Components.Ethernet.Bindings.Verifiers.EthernetPropertiesVerifier]
    public class EthConnectorBinding : IDeviceBinding
    {
        public IMetaObject MetaObject { get; private set; }
        
        [InterfaceNameBind]
        public string Name { get; private set; }
        
        [ParameterBind(0)]
        public int InterfaceIndex { get; private set; }
        
        /// <summary>
        /// Named as the ExistPropertyName of the IsEnabled binding; its private setter leaves it
        /// read-only to callers outside the class.
        /// </summary>
        public bool HasEnable { get; private set; }

        /// <summary>
        /// Declares DefaultValue true for parameter 16, matching
        /// EthConnectorUpdateDeviceParametersFactory, which sets a newly added parameter 16 to
        /// true.
        /// </summary>
        [ParameterBind(16, IgnoreWhenNonExistent = true, ExistPropertyName = nameof(HasEnable), DefaultValue = true)]
        [PositionId(16)]
        public bool IsEnabled { get; set; }
        
        public bool HasDhcp { get; private set; }
        
        [ParameterBind(20, IgnoreWhenNonExistent = true, ExistPropertyName = nameof(HasDhcp))]
        [PositionId(20)]
        public bool IsDhcp { get; set; }
        
        public bool HasRedundant { get; private set; }

        [ParameterBind(6, IgnoreWhenNonExistent = true, ExistPropertyName = nameof(HasRedundant))]
        [PositionId(6)]
        public bool IsRedundant { get; set; }

        public bool HasSwitch { get; private set; }

        [ParameterBind(15, IgnoreWhenNonExistent = true, ExistPropertyName = nameof(HasSwitch))]
        [PositionId(15)]
        public bool IsSwitch { get; set; }

        public bool HasLoopProtectionMode { get; private set; }

        [ParameterBind(22, IgnoreWhenNonExistent = true, ExistPropertyName = nameof(HasLoopProtectionMode))]
        public LoopProtectionMode LoopProtectionMode { get; set; }

        /// <summary>
        /// The RSTP parameters 23 to 29 are optional but, unlike the flags above, name no
        /// ExistPropertyName.
        /// </summary>
        [ParameterBind(23, IgnoreWhenNonExistent = true)]
        public int RstpBridgePriority { get; set; }

        [ParameterBind(24, IgnoreWhenNonExistent = true)]
        public int RstpMaxAge { get; set; }

        [ParameterBind(25, IgnoreWhenNonExistent = true)]
        public int RstpHelloTime { get; set; }

        [ParameterBind(26, IgnoreWhenNonExistent = true)]
        public int RstpForwardDelay { get; set; }

        [ParameterBind(27, IgnoreWhenNonExistent = true)]
        public int RstpTxHoldCount { get; set; }

        [ParameterBind(28, IgnoreWhenNonExistent = true)]
        public int RstpPathCost { get; set; }

        [ParameterBind(29, IgnoreWhenNonExistent = true)]
        public bool RstpAutoPortsPathCost { get; set; }

        [ParameterBind(17, IgnoreWhenNonExistent = true)]
        public bool SwitchoverOnFailure { get; set; }

        public bool HasIpMethod { get; private set; }

        [ParameterBind(14, IgnoreWhenNonExistent = true, DefaultValue = IpMethodEnum.FixedIP, ExistPropertyName = nameof(HasIpMethod))]
        public IpMethodEnum IpMethod { get; set; }

        /// <summary>
        /// Parameters 1 to 3 lack IgnoreWhenNonExistent, unlike every other address below, and all
        /// the addresses use the IP-address access provider.
        /// </summary>
        [ParameterBind(1)]
        [PositionId(1)]
        [AccessProviders.IPAddressAccessProvider]
        public string IpAddress { get; set; }

        [ParameterBind(2)]
        [PositionId(2)]
        [AccessProviders.IPAddressAccessProvider]
        public string SubnetMask { get; set; }

        [ParameterBind(3)]
        [PositionId(3)]
        [AccessProviders.IPAddressAccessProvider]
        public string Gateway { get; set; }

        [ParameterBind(4, IgnoreWhenNonExistent = true)]
        [PositionId(4)]
        [AccessProviders.IPAddressAccessProvider]
        public string IpAddressNonActivePlcA { get; set; }

        [ParameterBind(5, IgnoreWhenNonExistent = true)]
        [PositionId(5)]
        [AccessProviders.IPAddressAccessProvider]
        public string IpAddressNonActivePlcB { get; set; }

        [ParameterBind(13, IgnoreWhenNonExistent = true)]
        [PositionId(13)]
        [AccessProviders.IPAddressAccessProvider]
        public string IpAddressActivePlcB { get; set; }

        [ParameterBind(8, IgnoreWhenNonExistent = true)]
        public int PeriodRedundancyTest { get; set; }

        [ParameterBind(9, IgnoreWhenNonExistent = true)]
        public int RetriesRedundancyTest { get; set; }


        [ParameterBind(10, IgnoreWhenNonExistent = true)]
        public int SwitchingPeriod { get; set; }

        /// <summary>
        /// Stores the meta object the binding belongs to; HasChildrenDevices, GetEthConnector and
        /// GetEthConnectorId in EthConnectorHelper read it, so they need this call first.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        /// <summary>
        /// Produces the class name, then Name, then the id in parentheses; the id comes from
        /// GetEthConnectorId, which for an NX5000 module is a rack-derived address, not
        /// InterfaceIndex.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(EthConnectorBinding)}: {Name} ({GetId()})";
        }

        private int GetId()
        {
            return EthConnectorHelper.GetEthConnectorId(this);
        }
    }
}
