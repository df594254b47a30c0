using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Class NX3003Com1Binding.
    /// </summary>
    /// <seealso cref="CommonComBinding" />
    [DeviceBind(typeof(NX3003), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.COM")]
    [DeviceExportable("NX3003_Com1", true)]
    public class NX3003Com1Binding : CommonComBinding
    {
        /// <summary>
        /// Gets or sets the serial interface termination.
        /// </summary>
        [ParameterBind(14)]
        [Exportable]
        public EnabledDisabledEnum EnableComTermination { get; set; }
    }
}
