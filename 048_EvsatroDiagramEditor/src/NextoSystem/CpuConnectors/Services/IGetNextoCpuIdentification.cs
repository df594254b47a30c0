namespace NextoSystem.CpuConnectors.Services
{
    public interface IGetNextoCpuIdentification
    {
    }
}
