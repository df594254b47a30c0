using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.Properties;
using Evsatro.Devices.Parameters.CompactPLCs;
using Evsatro.Devices.Utilities;
using Evsatro.Utilities;
using static Evsatro.Devices.DeviceConstants.Parameter.XP;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    ///  XP300 binding for nexto I/O digital outputs.
    /// </summary>
    [DeviceBind(typeof(XP300), nameof(IoModuleShape.DeviceIdentificationId))]
	[ConnectorBind( NextoXpConnectorIds.CommonIoConfiguration )]
	[DeviceExportable( NextoXpConnectorImportExportIds.IoConnectorDigitalOutputs )]
	public class XP300IoDigitalOutputsBinding : NextoXpIoDigitalOutputsBinding
    {
    }
}
