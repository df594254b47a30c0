/*
 * Binds the NX2001 module type to an I/O mapping on the Nexto.CYTATRO connector. Apart from
 * IsDigital, which returns true, all members come from IOMappingAbstract.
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
    /// NX2020MappingBinding uses the same IOMappingBindAttribute(16777218, 2). The first argument
    /// also matches the NX1001 and NX1005 bindings.
    /// </summary>
    [DeviceBindAttribute(typeof(NX2001), "DeviceIdentificationId", "")]
    [ConnectorBindAttribute("Nexto.CYTATRO")]
    [IOMappingBindAttribute(16777218, 2)]
    public class NX2001MappingBinding : IOMappingAbstract, IIoSimulator
    {
        public bool IsDigital
        {
            get { return true; }
        }
    }
}
