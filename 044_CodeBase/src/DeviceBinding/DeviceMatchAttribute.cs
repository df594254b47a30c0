using System;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// Names the class (an <see cref="IDeviceMatch"/>) that tells which devices a binding applies
    /// to and which of their connectors it reads, in place of <see cref="DeviceBindAttribute"/> and
    /// <see cref="ConnectorBindAttribute"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class DeviceMatchAttribute : Attribute, IDeviceMatch
    {
        private readonly IDeviceMatch _match;

        public DeviceMatchAttribute(Type deviceMatchType)
        {
            DeviceMatchType = deviceMatchType;
            _match = (IDeviceMatch)Activator.CreateInstance(deviceMatchType, true);
        }

        public Type DeviceMatchType { get; }

        public bool IsMatch(IDeviceIdentification deviceIdentification)
        {
            return deviceIdentification != null && _match.IsMatch(deviceIdentification);
        }

        public IConnector FindConnector(IConnectorCollection connectorCollection)
        {
            return connectorCollection == null ? null : _match.FindConnector(connectorCollection);
        }
    }

    /// <summary>
    /// A device match that also tells whether one connector is the one it reads.
    /// </summary>
    public interface IDeviceMatch2 : IDeviceMatch
    {
        bool IsValidConnector(IConnector connector);
    }
}
