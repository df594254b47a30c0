/*
 * Decides whether the CPU sits on a hot-swap-capable rack. It returns false as soon as a rack
 * without hot-swap support lists the CPU object, and true otherwise.
 */
namespace Evsatro.DiagramEditor.RenrabexDevices.Services
{
    using System.Linq;

    using _3S.ElreVia.Core.Objects;

    using static AP;

    using Evsatro.Devices;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.DevicesBase;

    using RenrabexDeviceConfiguration = Evsatro.Devices.DeviceData.Configuration;

    internal class IsMainRackSupportHotSwapFrom : IIsMainRackSupportHotSwapFrom
    {
        public bool Execute(IMetaObjectStub referenceStub)
        {
            IMetaObjectStub cpuObjectStub = NextoSystem.GetCpuDeviceFrom(referenceStub);
            ICpuDevice cpuDevice = (ICpuDevice)RenrabexDeviceConfiguration.FindDevice(cpuObjectStub);

            // When no CPU device is found, the loop runs over an empty sequence and the result is
            // true.
            foreach (var rack in cpuDevice?.Configuration.GetRacks() ?? Enumerable.Empty<RackDataBase>())
            {
                if (!rack.HasHotSwapSupport && rack.GetDeviceList().Contains(cpuObjectStub.ObjectGuid))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
