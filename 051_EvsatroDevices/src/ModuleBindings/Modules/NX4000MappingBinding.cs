/*
 * Binds the NX4000 module type to an I/O mapping on the Nexto.CYTATRO connector with
 * IOMappingBindAttribute(33554434, 1). The empty class inherits everything from IOMappingAbstract
 * and, unlike the other mapping bindings here, does not implement IIoSimulator.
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
    [DeviceBindAttribute(typeof(NX4000), "DeviceIdentificationId", "")]
    [ConnectorBindAttribute("Nexto.CYTATRO")]
    [IOMappingBindAttribute(33554434, 1)]
    public class NX4000MappingBinding : IOMappingAbstract
    {
    }
}
