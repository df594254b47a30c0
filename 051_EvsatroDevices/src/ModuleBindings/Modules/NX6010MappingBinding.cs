/*
 * Binds the NX6010 module type to an I/O mapping on the Nexto.CYTATRO connector. Only IsDigital,
 * fixed at false, is declared here; the rest comes from IOMappingAbstract.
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
    /// <summary>
    /// Uses the same IOMappingBindAttribute arguments, 33554434 and 16, as NX6000MappingBinding.
    /// </summary>
    [DeviceBindAttribute(typeof(NX6010), "DeviceIdentificationId", "")]
    [ConnectorBindAttribute("Nexto.CYTATRO")]
    [IOMappingBindAttribute(33554434, 16)]
    public class NX6010MappingBinding : IOMappingAbstract, IIoSimulator
    {
        public bool IsDigital
        {
            get { return false; }
        }
    }
}
