using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Class XP315Com1Binding.
    /// </summary>
    /// <seealso cref="CommonComBinding" />
    [DeviceBind(typeof(XP315), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.COM")]
    [DeviceExportable("XP315_Com1", true)]
    public class XP315Com1Binding : CommonComBinding
    {
        /// <summary>
        /// Gets or sets the serial interface termination.
        /// </summary>
        [ParameterBind(14)]
        [Exportable]
        public EnabledDisabledEnum EnableComTermination { get; set; }
    }
}
