using Evsatro.Devices.Redundancy;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    /// <summary>
    /// Provides data about the Redundancy Link module.
    /// </summary>
    public interface IRedundancyLinkData : IDeviceDataBase
    {
        /// <summary>
        /// Read-only through this interface; the link parameters cannot be replaced from here.
        /// </summary>
        RedundancyLinkParameters RedundancyLinkParameters { get; }
    }
}
