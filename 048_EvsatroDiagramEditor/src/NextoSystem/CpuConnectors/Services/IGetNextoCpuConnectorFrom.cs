namespace NextoSystem.CpuConnectors.Services
{
    public interface IGetNextoCpuConnectorFrom
    {
    }
}
