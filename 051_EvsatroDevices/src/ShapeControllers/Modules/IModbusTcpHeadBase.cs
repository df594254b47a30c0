namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// Marks the CPUs that are Modbus TCP heads (NX5100, NX5101); moving between such a CPU and any
    /// other is handled apart.
    /// </summary>
    public interface IModbusTcpHeadBase
    {
    }
}
