/*
 * Binds the NX6000 module type to an I/O mapping on the Nexto.CYTATRO connector. Every member
 * other than IsDigital is inherited from IOMappingAbstract.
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
    [DeviceBindAttribute(typeof(NX6000), "DeviceIdentificationId", "")]
    [ConnectorBindAttribute("Nexto.CYTATRO")]
    [IOMappingBindAttribute(33554434, 16)]
    public class NX6000MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// Constant false, unlike the NX1001, NX1005, NX2001 and NX2020 bindings, which return
        /// true.
        /// </summary>
        public bool IsDigital
        {
            get { return false; }
        }
    }
}
