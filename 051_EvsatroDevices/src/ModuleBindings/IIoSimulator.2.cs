using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices.ModuleBindings
{
    /// <summary>
    /// Exposes only whether the simulated module is digital; the value cannot be set here.
    /// </summary>
    public interface IIoSimulator
    {
        /// <summary>
        /// Gets a value indicating whether this instance is digital.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is digital; otherwise, <c>false</c>.
        /// </value>
        bool IsDigital { get; }
    }
}
