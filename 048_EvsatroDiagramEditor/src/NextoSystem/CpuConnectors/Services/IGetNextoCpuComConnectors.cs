namespace NextoSystem.CpuConnectors.Services
{
    using System.Collections.Generic;
    using _3S.ElreVia.DeviceObject;

    /// <summary>
    /// Gets the serial (COM) connectors of the Nexto CPU.
    /// </summary>
    public interface IGetNextoCpuComConnectors
    {
        IEnumerable<IExplicitConnector> Execute();
    }
}
