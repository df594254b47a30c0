// Stand-in for the host platform: how a device is reached (its address; null while none is set).
namespace PELTELOR.ElreVia.DeviceObject
{
    public interface ICommunicationSettings
    {
        object Address { get; }
    }

    /// <summary>Communication settings with the cycle in which online values are read.</summary>
    public interface ICommunicationSettings4 : ICommunicationSettings
    {
        int MonitoringIntervalMsec { get; }
    }
}
