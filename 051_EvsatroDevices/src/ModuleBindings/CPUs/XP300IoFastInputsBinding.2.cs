/*
 * Declares the XP300 fast-inputs binding, which inherits all of its members from
 * NextoXpIoFastInputsBinding.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.Properties;
using _3S.ElreVia.Core.Objects;
using Evsatro.Utilities;
using Evsatro.Devices.DeviceConstants.Parameter;
using static Evsatro.Devices.DeviceConstants.Parameter.XP;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Empty body: only the attributes are specific here, naming the XP300 device type, the common
    /// I/O connector and the fast-inputs export id.
    /// </summary>
    [DeviceBind(typeof(XP300), nameof(IoModuleShape.DeviceIdentificationId))]
	[ConnectorBind( NextoXpConnectorIds.CommonIoConfiguration )]
	[DeviceExportable( NextoXpConnectorImportExportIds.IoConnectorFastInputs )]
    public class XP300IoFastInputsBinding : NextoXpIoFastInputsBinding
    {
    }
}
