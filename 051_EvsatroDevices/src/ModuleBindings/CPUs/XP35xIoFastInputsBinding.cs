/*
 * Applies NextoXpIoFastInputsBinding unchanged to devices accepted by XP35xDeviceMatch.
 */
using _3S.ElreVia.DeviceObject;

using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceMatch(typeof(XP35xDeviceMatch))]
    public class XP35xIoFastInputsBinding : NextoXpIoFastInputsBinding
    {
    }
}
