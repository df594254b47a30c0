using CodeBase.DeviceBinding;

namespace InternalPoints
{
    /// <summary>
    /// The match of the CPUs that hold internal data points, and of the connector they are bound through;
    /// a plug-in that knows such CPUs provides it (found by its TypeGuid).
    /// </summary>
    public interface IInternalPointsDeviceMatch : IDeviceMatch
    {
    }
}
