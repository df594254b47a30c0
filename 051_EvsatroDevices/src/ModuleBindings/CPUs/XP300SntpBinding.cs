/*
 * Registers an SNTP binding for the XP300 on its own connector, inheriting every member from
 * CommonSntpBinding.
 */
using _3S.ElreVia.Core.Objects;
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(XP300), ParameterBinding.DEVICEIDENTIFICATIONID)]
    [ConnectorBind(ConnectorRepository.XP300)]
    public class XP300SntpBinding : CommonSntpBinding
    {
    }
}
