namespace Evsatro.Devices.DeviceData
{
    /// <summary>
    /// Marks the device data of Profibus devices (masters, heads and slaves); DeviceDataBase treats
    /// their diagnostics apart.
    /// </summary>
    public interface IProfibusDevice
    {
    }
}
