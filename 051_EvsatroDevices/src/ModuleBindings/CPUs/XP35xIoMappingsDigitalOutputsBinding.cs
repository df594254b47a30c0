/*
 * Applies CommonIoMappingsDigitalOutputsBinding to devices that XP35xDeviceMatch accepts, using
 * the same point and header ids as the XP315 binding.
 */
using _3S.ElreVia.DeviceObject;
using CodeBase.Verifiers;
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceMatch(typeof(XP35xDeviceMatch))]
    [Point(2147485570)]
    [ParametersListHeader(2147485568)]
    public class XP35xIoMappingsDigitalOutputsBinding : CommonIoMappingsDigitalOutputsBinding
    {
    }
}
