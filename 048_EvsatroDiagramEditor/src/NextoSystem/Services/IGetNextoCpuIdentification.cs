namespace NextoSystem.Services
{
    using _3S.ElreVia.Core.Device;
    using NextoSet;

    public interface IGetNextoCpuIdentification
    {
        /// <summary>Gets the identification of the CPU module of a Nexto target with the given features.</summary>
        IDeviceIdentification Execute(IDeviceIdentification targetIdentification, TargetCpuFeatures features);
    }
}
