/*
 * Lets a power supply report its current consumption as an integer.
 */
namespace Evsatro.Devices.DeviceData.DevicesBase
{
    public interface IPowerSupply
    {
        int CurrentConsumption { get; }
    }
}
