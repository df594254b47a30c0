/*
 * Binds the NJ6100 module through a mapping binding with a constant IsDigital and a parameter
 * binding. The parameter binding exposes a type, a minimum and a maximum for each of four outputs,
 * and ties each property to a numeric parameter id. Both classes share the NJ6100 device type and
 * the Nexto.CYTATRO connector.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// The first IOMappingBind argument differs from the NJ6000 and NJ6020 mappings, and the second
    /// argument is 4.
    /// </summary>
    [DeviceBind(typeof(NJ6100), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(16777218, 4)]
    [DeviceExportable("NJ6100_Mappings", true)]
    public class NJ6100MappingBinding : IOMappingAbstract, IIoSimulator
    {
        public bool IsDigital => false;
    }

    [DeviceBind(typeof(NJ6100), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NJ6100_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NJ6100ParametersBinding : IDeviceBinding
    {
        // Analog Output 0
        [ParameterBind(1627394048, "Value")]
        [Exportable]
        public OutputTypeEnum Output00Type { get; set; }

        /// <summary>
        /// Each output's block is 6 ids wide, with Type at 1627394048 + 6n, MinValue at +2 and
        /// MaxValue at +3. Output 02 gives 1627394060, 1627394062 and 1627394063, and offsets +1,
        /// +4 and +5 have no property.
        /// </summary>
        [ParameterBind(1627394050, "Value")]
        [Exportable]
        public int Output00MinValue { get; set; }

        [ParameterBind(1627394051, "Value")]
        [Exportable]
        public int Output00MaxValue { get; set; }

        // Analog Output 1
        [ParameterBind(1627394054, "Value")]
        [Exportable]
        public OutputTypeEnum Output01Type { get; set; }

        [ParameterBind(1627394056, "Value")]
        [Exportable]
        public int Output01MinValue { get; set; }

        [ParameterBind(1627394057, "Value")]
        [Exportable]
        public int Output01MaxValue { get; set; }

        // Analog Output 2
        [ParameterBind(1627394060, "Value")]
        [Exportable]
        public OutputTypeEnum Output02Type { get; set; }

        [ParameterBind(1627394062, "Value")]
        [Exportable]
        public int Output02MinValue { get; set; }

        [ParameterBind(1627394063, "Value")]
        [Exportable]
        public int Output02MaxValue { get; set; }

        // Analog Output 3
        [ParameterBind(1627394066, "Value")]
        [Exportable]
        public OutputTypeEnum Output03Type { get; set; }

        [ParameterBind(1627394068, "Value")]
        [Exportable]
        public int Output03MinValue { get; set; }

        [ParameterBind(1627394069, "Value")]
        [Exportable]
        public int Output03MaxValue { get; set; }

        /// <summary>
        /// This is null until SetDeviceBinding assigns it, since the private setter allows no other
        /// path.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// This overwrites any earlier meta object and accepts null without a check.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
