/*
 * Declares the XP300 analog-output mappings binding; every member comes from
 * CommonIoMappingsAnalogOutputsBinding.
 */
using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.Properties;
using Evsatro.Devices.DeviceConstants.Parameter;
using Evsatro.Utilities;
using static Evsatro.Devices.DeviceConstants.Parameter.XP;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// The body is empty, so the attributes carry all that is XP300-specific: device type, common
    /// I/O connector, the CpuXpAnalogOutputs list header, point CpuXpAo00 and the mappings export
    /// id.
    /// </summary>
    [DeviceBind(typeof(XP300), nameof(IoModuleShape.DeviceIdentificationId))]
	[ConnectorBind( NextoXpConnectorIds.CommonIoConfiguration )]
	[ParametersListHeader( MappingsParametersListIds.CpuXpAnalogOutputs )]
	[Point( MappingsParameterIds.CpuXpAo00 )]
    [DeviceExportable(NextoXpConnectorImportExportIds.IoConnectorMappingsAnalogOutputs)]
    public class XP300IoMappingsAnalogOutputsBinding : CommonIoMappingsAnalogOutputsBinding
    {
    }
}
