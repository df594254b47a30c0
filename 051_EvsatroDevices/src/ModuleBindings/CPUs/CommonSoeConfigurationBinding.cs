/*
 * Binds the Soe service settings to one parameter identifier, and each property picks its field
 * through the name string in ParameterBind. Client port and destination come as fixed pairs for
 * client 1 and client 2. SetDeviceBinding records the meta object, which stays null until then.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    public class CommonSoeConfigurationBinding : IDeviceBinding
    {
        [ParameterBind(0x80000502, "SOE_SERVICE_ENABLE_DISABLE")]
        [Exportable]
        public EnabledDisabledEnum SoeServiceEnableDisable { get; set; }

        [ParameterBind(0x80000502, "ETHERNET_INTERFACE")]
        [Exportable]
        public NetsEnum EthernetInterface { get; set; }

        /// <summary>
        /// KeepAliveInterval and RetainStartQ are long while the other numeric fields are int, so
        /// only these two can hold values beyond the int range.
        /// </summary>
        [ParameterBind(0x80000502, "KEEP_ALIVE_INTERVAL")]
        [Exportable]
        public long KeepAliveInterval { get; set; }

        [ParameterBind(0x80000502, "EVENT_QUEUE_SIZE")]
        [Exportable]
        public int EventQueueSize { get; set; }

        [ParameterBind(0x80000502, "Q_RETAIN_START")]
        [Exportable]
        public long RetainStartQ { get; set; }

        [ParameterBind(0x80000502, "Q_RETAIN_SIZE")]
        [Exportable]
        public int RetainSizeQ { get; set; }

        /// <summary>
        /// Stored independently of the two per-client port and destination pairs; nothing in this
        /// class ties the count to them.
        /// </summary>
        [ParameterBind(0x80000502, "NUMBER_OF_CLIENTS")]
        [Exportable]
        public int NumberOfClients { get; set; }

        [ParameterBind(0x80000502, "PORT_CLIENT_1")]
        [Exportable]
        public int PortClient1 { get; set; }

        [ParameterBind(0x80000502, "PORT_CLIENT_2")]
        [Exportable]
        public int PortClient2 { get; set; }

        [ParameterBind(0x80000502, "SOURCE_ADDRESS")]
        [Exportable]
        public int AdvancedSourceAddress { get; set; }

        [ParameterBind(0x80000502, "DESTINATION_CLIENT_1")]
        [Exportable]
        public int AdvancedDestinationClient1 { get; set; }

        [ParameterBind(0x80000502, "DESTINATION_CLIENT_2")]
        [Exportable]
        public int AdvancedDestinationClient2 { get; set; }

        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
