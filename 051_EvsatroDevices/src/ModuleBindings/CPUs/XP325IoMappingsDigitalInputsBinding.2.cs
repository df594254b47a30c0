/*
 * Declares the XP325 digital-input mappings binding; it adds no members and takes all of its
 * behaviour from CommonIoMappingsDigitalInputsBinding.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.Properties;
using Evsatro.Devices.DeviceConstants.Parameter;
using Evsatro.Utilities;
using static Evsatro.Devices.DeviceConstants.Parameter.XP;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Same attributes as the XP300 digital-input mappings binding, including the
    /// CpuXpDigitalInputs list header and point CpuXpDi00, except that DeviceBind names the XP325
    /// device type.
    /// </summary>
    [DeviceBind(typeof(XP325), nameof(IoModuleShape.DeviceIdentificationId))]
	[ConnectorBind( NextoXpConnectorIds.CommonIoConfiguration )]
	[ParametersListHeader( MappingsParametersListIds.CpuXpDigitalInputs )]
	[Point( MappingsParameterIds.CpuXpDi00 )]
    [DeviceExportable(NextoXpConnectorImportExportIds.IoConnectorMappingsDigitalInputs)]
    public class XP325IoMappingsDigitalInputsBinding : CommonIoMappingsDigitalInputsBinding
    {
    }
}
