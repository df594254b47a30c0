/*
 * Defines the common contract for device data: meta object, device object, diagnostic range and
 * size, owning configuration, unique identifier, a modifiable copy, and saving.
 */
using System;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.CommonInterfaces;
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
