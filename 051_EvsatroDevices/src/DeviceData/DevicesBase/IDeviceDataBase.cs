/*
 * Common view of a device that belongs to a Configuration. It gives the device's meta object,
 * device object, diagnostic variable range and size, and a settable unique id. GetModifyableCopy
 * returns a meta object for editing, and Save stores the device.
 */
using System;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    public interface IDeviceDataBase
    {
        IMetaObject MetaObject { get; }

        IDeviceObject9 DeviceObject { get; }

        IecVariableRange DiagInfo { get; set; }

        int DiagInfoSize { get; }

        Configuration Configuration { get; }

        Guid UniqueId { get; set; }

        IMetaObject GetModifyableCopy();

        void Save();
    }
}
