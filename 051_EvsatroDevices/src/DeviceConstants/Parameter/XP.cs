/*
 * Gathers the constant ids used by the XP compact CPUs' integrated I/O in nested static classes: a
 * shape member name, a connector id, mapping list and first-point ids, import/export ids and
 * configuration parameter ids. All of them are compile-time constants, so code that uses them has
 * the values built in and must be rebuilt when one changes.
 */
using Evsatro.Devices.ModuleBindings.CPUs;

namespace Evsatro.Devices.DeviceConstants.Parameter
{
    /// <summary>
    /// The ids the XP compact CPUs' integrated I/O bindings name: their connector, the mapping
    /// parameter lists with their first points (the common mapping bindings' ids) and the
    /// import/export schema ids.
    /// </summary>
    public static class XP
    {
        /// <summary>The member of a device's shape controller that holds its identification id.</summary>
        public static class IoModuleShape
        {
            /// <summary>
            /// nameof makes the constant's value its own name, so renaming the constant changes the
            /// string as well.
            /// </summary>
            public const string DeviceIdentificationId = nameof(DeviceIdentificationId);
        }

        public static class NextoXpConnectorIds
        {
            public const string CommonIoConfiguration = "Nexto.IO";
        }

        /// <summary>
        /// Each value is read from the matching common mapping binding, so the XP list ids always
        /// equal that binding's header id. The source must itself be a const for this to compile.
        /// </summary>
        public static class MappingsParametersListIds
        {
            public const long CpuXpDigitalInputs = CommonIoMappingsDigitalInputsBinding.ParameterListHeaderId;
            public const long CpuXpDigitalOutputs = CommonIoMappingsDigitalOutputsBinding.ParameterListHeaderId;
            public const long CpuXpAnalogInputs = CommonIoMappingsAnalogInputsBinding.ParameterListHeaderId;
            public const long CpuXpAnalogOutputs = CommonIoMappingsAnalogOutputsBinding.ParameterListHeaderId;
            public const long CpuXpRtdInputs = CommonIoMappingsRtdInputsBinding.ParameterListHeaderId;
        }

        /// <summary>
        /// Likewise, the first point of each mapping list is the binding's first parameter id, not
        /// a number of its own.
        /// </summary>
        public static class MappingsParameterIds
        {
            public const long CpuXpDi00 = CommonIoMappingsDigitalInputsBinding.FirstParameterId;
            public const long CpuXpDo00 = CommonIoMappingsDigitalOutputsBinding.FirstParameterId;
            public const long CpuXpAi00 = CommonIoMappingsAnalogInputsBinding.FirstParameterId;
            public const long CpuXpAo00 = CommonIoMappingsAnalogOutputsBinding.FirstParameterId;
            public const long CpuXpRi00 = CommonIoMappingsRtdInputsBinding.FirstParameterId;
        }

        /// <summary>
        /// Each string equals its constant's name through nameof, so renaming a constant changes
        /// the id it holds. The mapping ids and the plain connector ids differ only by the Mappings
        /// part of the name.
        /// </summary>
        public static class NextoXpConnectorImportExportIds
        {
            public const string IoConnectorMappingsDigitalInputs = nameof(IoConnectorMappingsDigitalInputs);
            public const string IoConnectorMappingsDigitalOutputs = nameof(IoConnectorMappingsDigitalOutputs);
            public const string IoConnectorMappingsAnalogInputs = nameof(IoConnectorMappingsAnalogInputs);
            public const string IoConnectorMappingsAnalogOutputs = nameof(IoConnectorMappingsAnalogOutputs);
            public const string IoConnectorMappingsRtdInputs = nameof(IoConnectorMappingsRtdInputs);
            public const string IoConnectorDigitalInputs = nameof(IoConnectorDigitalInputs);
            public const string IoConnectorDigitalOutputs = nameof(IoConnectorDigitalOutputs);
            public const string IoConnectorFastInputs = nameof(IoConnectorFastInputs);
            public const string IoConnectorAnalogOutputs = nameof(IoConnectorAnalogOutputs);
            public const string IoConnectorRtdInputs = nameof(IoConnectorRtdInputs);
        }

        /// <summary>
        /// The integrated I/O's configuration parameters (the ids the XP340 bindings and the older
        /// copies of the XP300/315/325 bindings write as numbers).
        /// </summary>
        public static class InputParameterIds
        {
            /// <summary>
            /// The input filter ids run one apart from the time constant. I07 is 0x80000009 and I10
            /// follows at 0x8000000A, so the names skip where the numbers do not.
            /// </summary>
            public const long InputFilterTimeConstant = 0x80000001L;
            public const long InputFilterI00 = 0x80000002L;
            public const long InputFilterI01 = 0x80000003L;
            public const long InputFilterI02 = 0x80000004L;
            public const long InputFilterI03 = 0x80000005L;
            public const long InputFilterI04 = 0x80000006L;
            public const long InputFilterI05 = 0x80000007L;
            public const long InputFilterI06 = 0x80000008L;
            public const long InputFilterI07 = 0x80000009L;
            public const long InputFilterI10 = 0x8000000AL;
            public const long InputFilterI11 = 0x8000000BL;
            public const long InputFilterI12 = 0x8000000CL;
            public const long InputFilterI13 = 0x8000000DL;
            public const long InputFilterI14 = 0x8000000EL;
            public const long InputFilterI15 = 0x8000000FL;
            public const long InputFilterI16 = 0x80000010L;
            public const long InputFilterI17 = 0x80000011L;
            /// <summary>
            /// The analog output types and the temperature settings sit in ranges of their own,
            /// again one apart within each range.
            /// </summary>
            public const long OutputTypeAO00 = 0x80000501L;
            public const long OutputTypeAO01 = 0x80000502L;
            public const long OutputTypeAO02 = 0x80000503L;
            public const long OutputTypeAO03 = 0x80000504L;
            public const long TemperatureUnit = 0x80000601L;
            /// <summary>
            /// The RTD ids are not evenly spaced: each channel's filter is two above its type, and
            /// R01's type comes one after R00's filter.
            /// </summary>
            public const long InputTypeR00 = 0x80000602L;
            public const long InputFilterR00 = 0x80000604L;
            public const long InputTypeR01 = 0x80000605L;
            public const long InputFilterR01 = 0x80000607L;
        }
    }
}
