using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binding for XP340 IO digital inputs and outputs.
    /// </summary>
    [DeviceBind(typeof(XP340), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("XP340_IoConnectorDigitalInputs", true)]
    public class XP340IoDigitalInputsOutputsBinding : IDeviceBinding
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XP340IoDigitalInputsOutputsBinding" /> class.
        /// </summary>
        public XP340IoDigitalInputsOutputsBinding()
        {
        }

        /// <summary>
        /// Gets or sets the input filter time constant.
        /// </summary>
        [ParameterBind(0x80000001U)]
        [Exportable]
        public int InputFilterTimeConstant { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i00].
        /// </summary>
        [ParameterBind(0x80000002U)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI00 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i01].
        /// </summary>
        [ParameterBind(0x80000003U)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI01 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i02].
        /// </summary>
        [ParameterBind(0x80000004U)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI02 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i03].
        /// </summary>
        [ParameterBind(0x80000005U)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI03 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i04].
        /// </summary>
        [ParameterBind(0x80000006U)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI04 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i05].
        /// </summary>
        [ParameterBind(0x80000007U)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI05 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i06].
        /// </summary>
        [ParameterBind(0x80000008U)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI06 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i07].
        /// </summary>
        [ParameterBind(0x80000009U)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI07 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i10].
        /// </summary>
        [ParameterBind(0x8000000aU)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI10 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i11].
        /// </summary>
        [ParameterBind(0x8000000bU)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI11 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i12].
        /// </summary>
        [ParameterBind(0x8000000cU)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI12 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i13].
        /// </summary>
        [ParameterBind(0x8000000dU)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI13 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i14].
        /// </summary>
        [ParameterBind(0x8000000eU)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI14 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i15].
        /// </summary>
        [ParameterBind(0x8000000fU)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI15 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i16].
        /// </summary>
        [ParameterBind(0x80000010U)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI16 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input filter i17].
        /// </summary>
        [ParameterBind(0x80000011U)]
        [Exportable]
        public EnabledDisabledEnum InputFilterI17 { get; set; }

        //Gets the CoDeSys object to which the binding belongs
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Sets the CoDeSys object to which the binding belongs.
        /// </summary>
        /// <param name="metaObject">The CoDeSys object to which the binding belongs.</param>
        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject)
        {
            // Stores the owning object; the binding does not read it here. The bound ids above run
            // from 0x80000001 for the shared filter time constant through 0x80000011, one per
            // input, with inputs I00 to I07 then I10 to I17.
            MetaObject = metaObject;
        }
    }
}
