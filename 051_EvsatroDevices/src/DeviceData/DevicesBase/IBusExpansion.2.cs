using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    /// <summary>
    /// Provides access to Bus expansion specific information.
    /// </summary>
    public interface IBusExpansion
    {
        /// <summary>
        /// Gets the connection type of the module.
        /// </summary>
        int ConnectionType { get; }

        /// <summary>
        /// Gets the cable description.
        /// </summary>
        string CableDescription { get; }

        /// <summary>
        /// Gets the type of the cable.
        /// </summary>
        string CableType { get; }

        /// <summary>
        /// Returns the current rack number.
        /// </summary>
        int GetRackNumber();

        /// <summary>
        /// Sets the connection type of the module.
        /// </summary>
        /// <param name="valueConnectioType">Type of the value connectio.</param>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "TODO: Fix and remove this when possible.")]
        void SetConnectionType(ModuleDataBase module, int valueConnectioType);

        /// <summary>
        /// Configure the Rack number.
        /// </summary>
        void SetRackNumber();
    }
}
