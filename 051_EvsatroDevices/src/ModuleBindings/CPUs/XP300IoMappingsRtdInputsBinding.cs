using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.Properties;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Utilities;
using static Evsatro.Devices.DeviceConstants.Parameter.XP;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    ///  XP300 binding for nexto I/O Rtd inputs for mappings.
    /// </summary>
    [DeviceBind(typeof(XP300), nameof(IoModuleShape.DeviceIdentificationId))]
	[ConnectorBind( NextoXpConnectorIds.CommonIoConfiguration )]
	[ParametersListHeader( MappingsParametersListIds.CpuXpRtdInputs )]
	[Point( MappingsParameterIds.CpuXpRi00 )]
    [DeviceExportable( NextoXpConnectorImportExportIds.IoConnectorMappingsRtdInputs )]
    public class XP300IoMappingsRtdInputsBinding : CommonIoMappingsRtdInputsBinding
    {
    }
}
