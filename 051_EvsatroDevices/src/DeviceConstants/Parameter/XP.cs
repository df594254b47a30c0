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
            public const string DeviceIdentificationId = nameof(DeviceIdentificationId);
        }

        public static class NextoXpConnectorIds
        {
            public const string CommonIoConfiguration = "Nexto.IO";
        }

        public static class MappingsParametersListIds
        {
            public const long CpuXpDigitalInputs = CommonIoMappingsDigitalInputsBinding.ParameterListHeaderId;
            public const long CpuXpDigitalOutputs = CommonIoMappingsDigitalOutputsBinding.ParameterListHeaderId;
            public const long CpuXpAnalogInputs = CommonIoMappingsAnalogInputsBinding.ParameterListHeaderId;
            public const long CpuXpAnalogOutputs = CommonIoMappingsAnalogOutputsBinding.ParameterListHeaderId;
            public const long CpuXpRtdInputs = CommonIoMappingsRtdInputsBinding.ParameterListHeaderId;
        }

        public static class MappingsParameterIds
        {
            public const long CpuXpDi00 = CommonIoMappingsDigitalInputsBinding.FirstParameterId;
            public const long CpuXpDo00 = CommonIoMappingsDigitalOutputsBinding.FirstParameterId;
            public const long CpuXpAi00 = CommonIoMappingsAnalogInputsBinding.FirstParameterId;
            public const long CpuXpAo00 = CommonIoMappingsAnalogOutputsBinding.FirstParameterId;
            public const long CpuXpRi00 = CommonIoMappingsRtdInputsBinding.FirstParameterId;
        }

        public static class NextoXpConnectorImportExportIds
        {
            public const string IoConnectorMappingsDigitalInputs = nameof(IoConnectorMappingsDigitalInputs);
            public const string IoConnectorMappingsDigitalOutputs = nameof(IoConnectorMappingsDigitalOutputs);
            public const string IoConnectorMappingsAnalogInputs = nameof(IoConnectorMappingsAnalogInputs);
            public const string IoConnectorMappingsAnalogOutputs = nameof(IoConnectorMappingsAnalogOutputs);
            public const string IoConnectorMappingsRtdInputs = nameof(IoConnectorMappingsRtdInputs);
        }
    }
}
