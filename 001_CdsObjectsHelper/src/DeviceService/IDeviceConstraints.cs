using System.Collections.Generic;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

namespace DeviceService
{
    /// <summary>
    /// The rules one DeviceConstraints entry of the OEM file gives for the targets it names.
    /// </summary>
    public interface IDeviceConstraints
    {
        bool MatchTarget(IDeviceIdentification targetIdentification);

        /// <summary>
        /// The first relationship whose parent is the device, or null.
        /// </summary>
        IDeviceRelationship GetDeviceRelationship(IDeviceIdentification parentIdentification);
    }

    /// <summary>
    /// Hands the device constraints it knows to the device constraints service.
    /// </summary>
    public interface IDeviceConstraintsProvider
    {
        IEnumerable<IDeviceConstraints> GetDevicesConstraints();
    }

    /// <summary>
    /// Which children a parent device accepts.
    /// </summary>
    public interface IDeviceRelationship
    {
        IDeviceFilter Filter { get; }

        bool MatchChild(IDeviceIdentification childIdentification);
    }

    public interface IDeviceFilter
    {
        IEnumerable<IDeviceInclude> Includes { get; }

        /// <summary>
        /// Null when the parent has no limit on its children.
        /// </summary>
        int? MaxChildrenCount { get; }
    }

    public interface IDeviceInclude
    {
        bool MatchDevice(IDeviceIdentification deviceIdentification);

        /// <summary>Gets how many devices the include admits, or null for no limit.</summary>
        int? MaxCount { get; }

        /// <summary>The names of the interfaces the include lists.</summary>
        IEnumerable<string> Interfaces { get; }
    }

    /// <summary>
    /// Whether a connector is the one (by module type) a description names.
    /// </summary>
    public delegate bool MatchConnectorCriteria(IConnector connector);
}
