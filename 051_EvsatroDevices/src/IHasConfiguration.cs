/*
 * Gives access to the Configuration that an object belongs to.
 */
using Evsatro.Devices.DeviceData;

namespace Evsatro.Devices
{
    public interface IHasConfiguration
    {
        Configuration Configuration { get; }
    }
}
