using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// Tells which devices a binding applies to, and which of their connectors it uses.
    /// </summary>
    public interface IDeviceMatch
    {
        bool IsMatch(IDeviceIdentification deviceIdentification);

        IConnector FindConnector(IConnectorCollection connectorCollection);
    }
}
