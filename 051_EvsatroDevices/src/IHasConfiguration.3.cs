/*
 * Gives access to a device's Configuration object, read-only through this interface.
 */
namespace Evsatro.Devices
{
    public interface IHasConfiguration
    {
        DeviceData.Configuration Configuration { get; }
    }
}
