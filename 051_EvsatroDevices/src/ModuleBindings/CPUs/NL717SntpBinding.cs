/*
 * Applies CommonSntpBinding unchanged to NL717 devices on the "Nexto.NL717" connector.
 */
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(ShapeControllers.DataloggerPlcs.NL717), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.NL717")]
    public class NL717SntpBinding : CommonSntpBinding
    {
    }
}
