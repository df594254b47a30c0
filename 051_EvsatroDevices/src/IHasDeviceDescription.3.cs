/*
 * Exposes device identity: ID string, type number, category array and version string.
 */
namespace Evsatro.Devices
{
    public interface IHasDeviceDescription
    {
        string DeviceId { get; }
        int DeviceType { get; }
        int[] DeviceCategory { get; }
        string DeviceVersion { get; }
    }
}
