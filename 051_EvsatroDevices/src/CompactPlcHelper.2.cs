/*
 * Decides whether a project's CPU device is a compact CPU by matching its device identification id
 * against a fixed read-only list of four model ids. HasCompactCpu looks up the project's CPU
 * device and passes it to IsCompactCpu.
 */
using System.Collections.ObjectModel;
using System.Linq;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices
{
    public class CompactPlcHelper
    {
        public static readonly ReadOnlyCollection<string> CompactCpusIds = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new[]
        {
            XP300.DeviceIdentificationId,
            XP315.DeviceIdentificationId,
            XP325.DeviceIdentificationId,
            XP340.DeviceIdentificationId
        });

        public static bool HasCompactCpu(int projectHandle)
        {
            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            return IsCompactCpu(cpuDevice);
        }

        public static bool IsCompactCpu(IDeviceObject cpuDevice)
        {
            // A null device is treated as having an empty id rather than causing a null
            // dereference.
            var cpuId = cpuDevice?.DeviceIdentification.Id ?? string.Empty;
            return CompactCpusIds.Contains(cpuId);
        }
    }
}
