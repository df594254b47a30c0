using Evsatro.Devices.DeviceData;

namespace Evsatro.Devices
{
    /// <summary>
    /// The configuration object on a given eco-system, containing object references, startup settings and pragma.
    /// </summary>
    public interface IHasConfiguration
    {
        /// <summary>
        /// Gets the configuration.
        /// </summary>
        Configuration Configuration { get; }
    }
}
