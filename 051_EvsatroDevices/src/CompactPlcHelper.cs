/*
 * Keeps the lists of device ids that count as Nexto Xpress and compact controllers, first as CPU
 * identification ids and then mapped to PLC target ids, and builds device lookups that match a PLC
 * device against those target ids. The obsolete helpers instead compare a project's CPU device
 * with the CPU id list directly.
 */
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.ShapeControllers.DataloggerPlcs;

namespace Evsatro.Devices
{
    public static class CompactPlcHelper
    {
        public static readonly ReadOnlyCollection<string> NextoXpressCpusIds = new ReadOnlyCollection<string>
        (
            new[]
            {
                XP300.DeviceIdentificationId,
                XP315.DeviceIdentificationId,
                XP325.DeviceIdentificationId,
                XP340.DeviceIdentificationId,
                XP350.DeviceIdentificationId,
                XP351.DeviceIdentificationId
            }
        );
        /// <summary>
        /// Holds the same six ids as NextoXpressCpusIds plus NL717.
        /// </summary>
        public static readonly ReadOnlyCollection<string> CompactCpusIds = new ReadOnlyCollection<string>
        (
            new[]
            {
                XP300.DeviceIdentificationId,
                XP315.DeviceIdentificationId,
                XP325.DeviceIdentificationId,
                XP340.DeviceIdentificationId,
                XP350.DeviceIdentificationId,
                XP351.DeviceIdentificationId,
                NL717.DeviceIdentificationId
            }
        );

        /// <summary>
        /// Static initializers run in textual order, so these mappings must stay below the CPU id
        /// lists they read; moved above, those lists would still be null here.
        /// </summary>
        public static readonly IReadOnlyCollection<string> NextoXpressPlcsIds = NextoXpressCpusIds.Select((string cpuId) => DeviceBuilder.GetCpuBaseFromId(cpuId).TargetId).ToArray();
        public static readonly IReadOnlyCollection<string> CompactPlcsIds = CompactCpusIds.Select((string cpuId) => DeviceBuilder.GetCpuBaseFromId(cpuId).TargetId).ToArray();

        /// <summary>
        /// The first lambda accepts a device only if it is a PLC and its id is one of the mapped
        /// target ids; the second returns every PLC device and ignores the stub.
        /// </summary>
        public static CodeObject.DeviceLook NextoXpressPlc { get; } = new CodeObject.DeviceLook
        (
            (IDeviceIdentification devIdent) => CodeObject.Devicer.IsPlcDevice(devIdent) && NextoXpressPlcsIds.Contains(devIdent.Id),
            (IMetaObjectStub s) => CodeObject.Finder.GetAllPlcsDevices()
        );

        public static CodeObject.DeviceLook CompactPlc { get; } = new CodeObject.DeviceLook
        (
            (IDeviceIdentification devIdent) => CodeObject.Devicer.IsPlcDevice(devIdent) && CompactPlcsIds.Contains(devIdent.Id),
            (IMetaObjectStub s) => CodeObject.Finder.GetAllPlcsDevices()
        );

        [Obsolete("MULTI-TARGET. Use CompactPlc.HasDevice().")]
        public static bool HasCompactCpu(int projectHandle) => IsCompactCpu(CoDeSysDeviceHelper.GetCpuDevice(projectHandle));

        [Obsolete("MULTI-TARGET. Use CompactPlc.IsDevice().")]
        public static bool IsCompactCpu(IDeviceObject cpuDevice)
        {
            // A null cpuDevice is looked up as an empty id instead of throwing.
            string deviceId = cpuDevice?.DeviceIdentification.Id ?? string.Empty;
            return CompactCpusIds.Contains(deviceId);
        }
    }
}
