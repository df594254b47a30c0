/*
 * Bit flags for device state; PreventDeletion | Dirty gives 5.
 */
namespace Evsatro.Devices.DeviceData
{
    [System.Flags]
    public enum DeviceAttributes
    {
        None = 0,
        PreventDeletion = 1 << 0,
        NoDeviceShape = 1 << 1,
        Dirty = 1 << 2,
        PreventDisconnection = 1 << 3
    }
}
