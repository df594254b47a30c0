/*
 * Binds the NX6020 module type to an I/O mapping on the Nexto.CYTATRO connector. Only IsDigital,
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
    /// The second IOMappingBindAttribute argument is 8 here, against 16 for NX6000 and NX6010.
    /// </summary>
    [DeviceBindAttribute(typeof(NX6020), "DeviceIdentificationId", "")]
    [ConnectorBindAttribute("Nexto.CYTATRO")]
    [IOMappingBindAttribute(33554434, 8)]
    public class NX6020MappingBinding : IOMappingAbstract, IIoSimulator
    {
        public bool IsDigital
        {
            get { return false; }
        }
    }
}
