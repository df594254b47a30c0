/*
 * Binds four NX6100 outputs, each with the same five settings, to the "Value" field of parameter
 * identifiers, and exports them under NX6100_Parameters. Output n starts at 0x61001000 + 6 × n,
 * and its settings sit at offsets 0, 2, 3, 4 and 5 of that block; offset 1 is not bound in this
 * class. SetDeviceBinding stores the meta object, which is null until then.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// The binding class.
    /// </summary>
    [DeviceBind(typeof(NX6100), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NX6100_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NX6100ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// The Output00 block starts at offset 0. The type is here, then min, max, stop-mode
        /// behaviour and the user-defined value at 0x61001002 through 0x61001005.
        /// </summary>
        [ParameterBind(0x61001000, "Value")]
        [Exportable]
        public OutputTypeEnum Output00Type { get; set; }

        [ParameterBind(0x61001002, "Value")]
        [Exportable]
        public int Output00MinValue { get; set; }

        [ParameterBind(0x61001003, "Value")]
        [Exportable]
        public int Output00MaxValue { get; set; }

        [ParameterBind(0x61001004, "Value")]
        [Exportable]
        public TrueFalseEnum Output00OutputBehaviorStopMode { get; set; }

        [ParameterBind(0x61001005, "Value")]
        [Exportable]
        public int Output00UserDefinedOutputValue { get; set; }

        /// <summary>
        /// The Output01 block starts at 0x61001000 + 6 = 0x61001006, so its min lands at 0x61001008
        /// after the unbound offset.
        /// </summary>
        [ParameterBind(0x61001006, "Value")]
        [Exportable]
        public OutputTypeEnum Output01Type { get; set; }

        [ParameterBind(0x61001008, "Value")]
        [Exportable]
        public int Output01MinValue { get; set; }

        [ParameterBind(0x61001009, "Value")]
        [Exportable]
        public int Output01MaxValue { get; set; }

        [ParameterBind(0x6100100A, "Value")]
        [Exportable]
        public TrueFalseEnum Output01OutputBehaviorStopMode { get; set; }

        [ParameterBind(0x6100100B, "Value")]
        [Exportable]
        public int Output01UserDefinedOutputValue { get; set; }

        /// <summary>
        /// The Output02 block starts at 0x61001000 + 12 = 0x6100100C, so its max at offset 3 is
        /// 0x6100100F.
        /// </summary>
        [ParameterBind(0x6100100C, "Value")]
        [Exportable]
        public OutputTypeEnum Output02Type { get; set; }

        [ParameterBind(0x6100100E, "Value")]
        [Exportable]
        public int Output02MinValue { get; set; }

        [ParameterBind(0x6100100F, "Value")]
        [Exportable]
        public int Output02MaxValue { get; set; }

        [ParameterBind(0x61001010, "Value")]
        [Exportable]
        public TrueFalseEnum Output02OutputBehaviorStopMode { get; set; }

        [ParameterBind(0x61001011, "Value")]
        [Exportable]
        public int Output02UserDefinedOutputValue { get; set; }

        /// <summary>
        /// The Output03 block starts at 0x61001000 + 18 = 0x61001012 and ends with the user-defined
        /// value at 0x61001017. A further output under the same stride would start at 0x61001018.
        /// </summary>
        [ParameterBind(0x61001012, "Value")]
        [Exportable]
        public OutputTypeEnum Output03Type { get; set; }

        [ParameterBind(0x61001014, "Value")]
        [Exportable]
        public int Output03MinValue { get; set; }

        [ParameterBind(0x61001015, "Value")]
        [Exportable]
        public int Output03MaxValue { get; set; }

        [ParameterBind(0x61001016, "Value")]
        [Exportable]
        public TrueFalseEnum Output03OutputBehaviorStopMode { get; set; }

        [ParameterBind(0x61001017, "Value")]
        [Exportable]
        public int Output03UserDefinedOutputValue { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding is called, and that method is its only writer.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
