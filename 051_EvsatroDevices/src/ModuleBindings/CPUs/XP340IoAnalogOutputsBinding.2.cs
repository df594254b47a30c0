using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binding for XP340 IO analog outputs Module.
    /// </summary>
    [DeviceBind(typeof(XP340), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("XP340_IoConnectorAnalogOutputs", true)]
    public class XP340IoAnalogOutputsBinding : IDeviceBinding
    {
        /// <summary>
        /// Number of Analog Outputs
        /// </summary>
        public const int ChannelsCount = 4;

        /// <summary>
        ///  Number of properties per channel
        /// </summary>
        public const int PropertiesPerChannel = 1;

        /// <summary>
        /// Each output channel has one property, so the channel index alone selects its id: channel
        /// n maps to 0x80000501 + n.
        /// </summary>
        private const int TypeOffset = 0;

        /// <summary>
        /// Channel indexes 0 to 3 cover ChannelsCount = 4 outputs.
        /// </summary>
        private const int Channel0 = 0;

        private const int Channel1 = 1;

        private const int Channel2 = 2;

        private const int Channel3 = 3;

        /// <summary>
        /// Initializes a new instance of the <see cref="XP340IoAnalogOutputsBinding" /> class.
        /// </summary>
        public XP340IoAnalogOutputsBinding()
        {
        }

        /// <summary>
        /// Gets or sets the analog output type of channel 00.
        /// </summary>
        [ParameterBind(0x80000501U)]
        [Exportable]
        public OutputTypeEnumNextoXpress OutputTypeAO00 { get; set; }

        /// <summary>
        /// Gets or sets the analog output type of channel 01.
        /// </summary>
        [ParameterBind(0x80000502U)]
        [Exportable]
        public OutputTypeEnumNextoXpress OutputTypeAO01 { get; set; }

        /// <summary>
        /// Gets or sets the analog output type of channel 02.
        /// </summary>
        [ParameterBind(0x80000503U)]
        [Exportable]
        public OutputTypeEnumNextoXpress OutputTypeAO02 { get; set; }

        /// <summary>
        /// Gets or sets the analog output type of channel 03.
        /// </summary>
        [ParameterBind(0x80000504U)]
        [Exportable]
        public OutputTypeEnumNextoXpress OutputTypeAO03 { get; set; }

        //Gets the CoDeSys object to which the binding belongs
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Sets the CoDeSys object to which the binding belongs.
        /// </summary>
        /// <param name="metaObject">The CoDeSys object to which the binding belongs.</param>
        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject)
        {
            // Stores the owning object; the binding does not read it here.
            MetaObject = metaObject;
        }
    }
}
