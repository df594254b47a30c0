/*
 * Reports whether a project's CPU device matches either of two NX5110-family identification ids.
 */
namespace Evsatro.DiagramEditor.Plugin.Specials.ProfibusHeads
{
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices;
    using Evsatro.Devices.ShapeControllers.Modules;

    public static class Helper
    {
        public static bool HasProfibusHeadCpu(int projectHandle)
        {
            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);

            // A project without a CPU device yields false.
            return cpuDevice is not null && (cpuDevice.DeviceIdentification.Id == NX5110.DeviceIdentificationId || cpuDevice.DeviceIdentification.Id == NX5110NJ.DeviceIdentificationId);
        }
    }
}
