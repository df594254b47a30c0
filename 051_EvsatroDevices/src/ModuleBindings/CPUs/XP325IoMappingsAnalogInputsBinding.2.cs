/*
 * Declares the XP325 analog-input mappings binding; all members come from
 * CommonIoMappingsAnalogInputsBinding.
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
    /// Same attributes as the XP300 analog-input mappings binding, including list header
    /// CpuXpAnalogInputs and point CpuXpAi00, except that DeviceBind names XP325.
    /// </summary>
    [DeviceBind(typeof(XP325), nameof(IoModuleShape.DeviceIdentificationId))]
	[ConnectorBind( NextoXpConnectorIds.CommonIoConfiguration )]
	[ParametersListHeader( MappingsParametersListIds.CpuXpAnalogInputs )]
	[Point( MappingsParameterIds.CpuXpAi00 )]
    [DeviceExportable( NextoXpConnectorImportExportIds.IoConnectorMappingsAnalogInputs )]
    public class XP325IoMappingsAnalogInputsBinding : CommonIoMappingsAnalogInputsBinding
    {
    }
}
