using DeviceBinding;
using CodeBase.DeviceBinding;
using DeviceBinding.Mappings;
using static Evsatro.Devices.AP;

namespace Evsatro.Devices.ModuleBindings
{
    /// <summary>
    /// Simulated I/O data exposes only whether it is digital.
    /// </summary>
    public interface IIoSimulator
    {
        /// <summary>
        /// Gets a value indicating whether the device simulation data is digital.
        /// </summary>
        bool IsDigital { get; }
    }
}
