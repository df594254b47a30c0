/*
 * Device data that also carries redundancy link parameters.
 */
using Evsatro.Devices.Redundancy;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    public interface IRedundancyLinkData : IDeviceDataBase
    {
        RedundancyLinkParameters RedundancyLinkParameters { get; }
    }
}
