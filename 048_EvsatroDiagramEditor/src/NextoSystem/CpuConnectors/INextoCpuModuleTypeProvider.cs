namespace NextoSystem.CpuConnectors
{
    using _3S.ElreVia.Core.Device;

    /// <summary>
    /// Gives the connector module type of a Nexto CPU; -1 when the CPU is not one it knows.
    /// </summary>
    public interface INextoCpuModuleTypeProvider
    {
        int GetModuleType(IDeviceIdentification cpuIdentification);
    }
}
