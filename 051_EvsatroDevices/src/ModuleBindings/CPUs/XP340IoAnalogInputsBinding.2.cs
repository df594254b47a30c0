using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binding for XP340 IO analog inputs Module.
    /// </summary>
    [DeviceBind(typeof(XP340), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("XP340_IoConnectorAnalogInputs", true)]
    public class XP340IoAnalogInputsBinding : IDeviceBinding
    {
        /// <summary>
        /// Number of Analog Inputs
        /// </summary>
        public const int ChannelsCount = 5;

        /// <summary>
        /// Number of properties per channel
        /// </summary>
        public const int PropertiesPerChannel = 3;

        /// <summary>
        /// Offsets of each property within one channel's group of PropertiesPerChannel entries:
        /// type first, then filter.
        /// </summary>
        private const int TypeOffset = 0;
        private const int FilterOffset = 1;

        /// <summary>
        /// Type and filter of each channel sit in consecutive ids, so channel n starts 2 * n
        /// entries in; for example channel 3's type is 0x80000401 + 6 = 0x80000407.
        /// </summary>
        private const int ChannelsOffsetOfFirstTwoProprieties = 2;

        /// <summary>
        /// Channel indexes 0 to 4 cover ChannelsCount = 5 channels.
        /// </summary>
        private const int Channel0 = 0;

        private const int Channel1 = 1;

        private const int Channel2 = 2;

        private const int Channel3 = 3;

        private const int Channel4 = 4;

        //Open Circuit Input Type
        private const int OpenCircuitOffset = 10;

        //Open Circuit Input Type Channel 0
        private const int OpenCircuitChannel0 = 0;

        //Open Circuit Input Type Channel 1
        private const int OpenCircuitChannel1 = 1;

        //Open Circuit Input Type Channel 2
        private const int OpenCircuitChannel2 = 2;

        //Open Circuit Input Type Channel 3
        private const int OpenCircuitChannel3 = 3;

        //Open Circuit Input Type Channel 4
        private const int OpenCircuitChannel4 = 4;

        /// <summary>
        /// Initializes a new instance of the <see cref="XP340IoAnalogInputsBinding" /> class.
        /// </summary>
        public XP340IoAnalogInputsBinding()
        {
        }

        /// <summary>
        /// Gets or sets the analog input type of channel 00.
        /// </summary>
        [ParameterBind(0x80000401U)]
        [Exportable]
        public InputTypeEnumNextoXpress InputTypeAI00 { get; set; }

        /// <summary>
        /// Gets or sets the analog filter of channel 00.
        /// </summary>
        [ParameterBind(0x80000402U)]
        [Exportable]
        public DigitalFilterEnum InputFilterAI00 { get; set; }


        /// <summary>
        /// Gets or sets the analog input Open Circuit value of channel 00.
        /// </summary>
        [ParameterBind(0x8000040BU, IgnoreWhenNonExistent = true)]
        [Exportable]
        public OpenCircuitEnum InputOpenCircuitValueAI00 { get; set; }

        /// <summary>
        /// Gets or sets the analog input type of channel 01.
        /// </summary>
        [ParameterBind(0x80000403U)]
        [Exportable]
        public InputTypeEnumNextoXpress InputTypeAI01 { get; set; }

        /// <summary>
        /// Gets or sets the analog filter of channel 01.
        /// </summary>
        [ParameterBind(0x80000404U)]
        [Exportable]
        public DigitalFilterEnum InputFilterAI01 { get; set; }


        /// <summary>
        /// Gets or sets the analog input Open Circuit value of channel 01.
        /// </summary>
        [ParameterBind(0x8000040CU, IgnoreWhenNonExistent = true)]
        [Exportable]
        public OpenCircuitEnum InputOpenCircuitValueAI01 { get; set; }

        /// <summary>
        /// Gets or sets the analog input type of channel 02.
        /// </summary>
        [ParameterBind(0x80000405U)]
        [Exportable]
        public InputTypeEnumNextoXpress InputTypeAI02 { get; set; }

        /// <summary>
        /// Gets or sets the analog filter of channel 02.
        /// </summary>
        [ParameterBind(0x80000406U)]
        [Exportable]
        public DigitalFilterEnum InputFilterAI02 { get; set; }


        /// <summary>
        /// Gets or sets the analog input Open Circuit value of channel 02.
        /// </summary>
        [ParameterBind(0x8000040DU, IgnoreWhenNonExistent = true)]
        [Exportable]
        public OpenCircuitEnum InputOpenCircuitValueAI02 { get; set; }

        /// <summary>
        /// Gets or sets the analog input type of channel 03.
        /// </summary>
        [ParameterBind(0x80000407U)]
        [Exportable]
        public InputTypeEnumNextoXpress InputTypeAI03 { get; set; }

        /// <summary>
        /// Gets or sets the analog filter of channel 03.
        /// </summary>
        [ParameterBind(0x80000408U)]
        [Exportable]
        public DigitalFilterEnum InputFilterAI03 { get; set; }


        /// <summary>
        /// Gets or sets the analog input Open Circuit value of channel 03.
        /// </summary>
        [ParameterBind(0x8000040EU, IgnoreWhenNonExistent = true)]
        [Exportable]
        public OpenCircuitEnum InputOpenCircuitValueAI03 { get; set; }

        /// <summary>
        /// Gets or sets the analog input type of channel 04.
        /// </summary>
        [ParameterBind(0x80000409U)]
        [Exportable]
        public InputTypeEnumNextoXpress InputTypeAI04 { get; set; }

        /// <summary>
        /// Gets or sets the analog input filter of channel 04.
        /// </summary>
        [ParameterBind(0x8000040AU)]
        [Exportable]
        public DigitalFilterEnum InputFilterAI04 { get; set; }


        /// <summary>
        /// Gets or sets the analog input Open Circuit value of channel 04.
        /// </summary>
        [ParameterBind(0x8000040FU, IgnoreWhenNonExistent = true)]
        [Exportable]
        public OpenCircuitEnum InputOpenCircuitValueAI04 { get; set; }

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
