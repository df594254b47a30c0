/*
 * Contract for bus expansion modules. It exposes connection type and cable text, reads and sets
 * the rack number, and applies a connection type to a ModuleDataBase. RedundancyHelper selects a
 * rack's main expansion among implementers.
 */
using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    public interface IBusExpansion
    {
        int ConnectionType { get; }

        string CableDescription { get; }

        string CableType { get; }

        int GetRackNumber();

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "TODO: Fix and remove this when possible.")]
        void SetConnectionType(ModuleDataBase module, int valueConnectioType);

        void SetRackNumber();
    }
}
