/*
 * Binds the XP300 COM connector to the serial settings inherited from CommonComBinding, adds a
 * termination switch under parameter 0xE, and exports the result as XP300_Com1.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(XP300), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.COM")]
    [DeviceExportable("XP300_Com1", true)]
    public class XP300Com1Binding : CommonComBinding
    {
        [ParameterBind(0xE)]
        [Exportable]
        public EnabledDisabledEnum EnableComTermination { get; set; }
    }
}
