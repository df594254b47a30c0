/*
 * Applies the digital input mapping row to devices that XP35xDeviceMatch accepts. Its Point and
 * header literals repeat the base class constants.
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
    [Point(2147485442)]
    [ParametersListHeader(2147485440)]
    public class XP35xIoMappingsDigitalInputsBinding : CommonIoMappingsDigitalInputsBinding
    {
    }
}
