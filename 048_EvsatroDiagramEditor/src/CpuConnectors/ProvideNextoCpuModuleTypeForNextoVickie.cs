/*
 * Gives the connector module type of a NextoVickie CPU, using the CPU look read once from the
 * repository at construction.
 */
using _3S.ElreVia.Core.Device;
using CommunityToolkit.Diagnostics;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.DiagramEditor.Base;
using NextoSystem.CpuConnectors;

namespace Evsatro.DiagramEditor.CpuConnectors
{
    internal class ProvideNextoCpuModuleTypeForNextoVickie : INextoCpuModuleTypeProvider
    {
        private readonly CodeObject.IDeviceLook nextoCpuLook;

        public ProvideNextoCpuModuleTypeForNextoVickie(NextoSet.INextoSetRepository nextoSetRepository)
        {
            // A null repository throws here rather than on the first lookup.
            Guard.IsNotNull(nextoSetRepository, nameof(nextoSetRepository));

            nextoCpuLook = nextoSetRepository.GetNextoSet<NextoVickie.INextoVickieTag>().Looks.Cpu;
        }

        public int GetModuleType(IDeviceIdentification cpuIdentification)
        {
            if (!nextoCpuLook.IsDevice(cpuIdentification))
            {
                // -1 marks identifications that are not this set's CPU.
                return -1;
            }
            // Creates an instance of the CPU's device data type only to read its module type. That
            // type needs a parameterless constructor and must implement ICpuDevice, or this line
            // throws.
            ICpuDevice instance = (ICpuDevice)System.Activator.CreateInstance(Evsatro.Devices.DeviceBuilder.GetCpuBaseFromId(cpuIdentification.Id).DeviceDataType);
            return instance.CPUConnectorModuleType;
        }
    }
}
