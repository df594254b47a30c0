/*
 * Binds the NX1001 module type to an I/O mapping on the Nexto.CYTATRO connector through three
 * attributes. Every member except IsDigital is inherited from IOMappingAbstract.
 */
using DeviceBinding;
using DeviceObject;
using _3S.ElreVia.Core.Objects;
using Evsatro.Utilities.Localization;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.ConnectionControl;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Utilities.Device;
using Evsatro.Devices.ModuleBindings.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBindAttribute(typeof(NX1001), "DeviceIdentificationId", "")]
    [ConnectorBindAttribute("Nexto.CYTATRO")]
    [IOMappingBindAttribute(16777218, 16777223)]
    public class NX1001MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// Constant true. The getter reads no state and takes no input.
        /// </summary>
        public bool IsDigital
        {
            get { return true; }
        }
    }
}
