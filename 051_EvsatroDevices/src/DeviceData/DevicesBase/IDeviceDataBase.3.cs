/*
 * Read-only view of a device: its meta and device objects, a diagnostics variable range and that
 * diagnostics size.
 */
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Utilities.IecVar;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    public interface IDeviceDataBase
    {
        IMetaObject MetaObject { get; }
        IDeviceObject9 DeviceObject { get; }
        IecVariableRange DiagInfo { get; }
        int DiagInfoSize { get; }
    }
}
