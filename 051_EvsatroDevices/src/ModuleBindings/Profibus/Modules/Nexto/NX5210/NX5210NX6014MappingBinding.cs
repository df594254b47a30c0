/*
 * An empty IO mapping binding: its attributes give the device id lookup, connector 36 and the
 * mapping options, and IOMappingAbstract provides the behaviour.
 */
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Utilities;
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5210
{
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0EDE_10")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    [DontLoadBitSubelementMapping]
    public class NX5210NX6014MappingBinding : IOMappingAbstract
    {
    }
}
