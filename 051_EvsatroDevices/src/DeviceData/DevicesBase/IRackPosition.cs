/*
 * Rack placement of a module: rack number, slot, and rack size.
 */
namespace Evsatro.Devices.DeviceData.DevicesBase
{
    public interface IRackPosition
    {
        int RackNum { get; }

        int RackSlot { get; }

        int RackSize { get; }
    }
}
