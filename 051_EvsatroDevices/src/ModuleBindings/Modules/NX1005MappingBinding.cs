/*
 * Binds the NX1005 module type to an I/O mapping on the Nexto.CYTATRO connector. Everything except
 * IsDigital, which is fixed at true, is inherited from IOMappingAbstract.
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
    /// The first IOMappingBindAttribute argument is the same as in NX1001MappingBinding. Only the
    /// second differs: 16777222 here versus 16777223.
    /// </summary>
    [DeviceBindAttribute(typeof(NX1005), "DeviceIdentificationId", "")]
    [ConnectorBindAttribute("Nexto.CYTATRO")]
    [IOMappingBindAttribute(16777218, 16777222)]
    public class NX1005MappingBinding : IOMappingAbstract, IIoSimulator
    {
        public bool IsDigital
        {
            get { return true; }
        }
    }
}
