// Stand-in for the host platform: a device object with its connectors.
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceObject : IObject
    {
        IDeviceIdentification DeviceIdentification { get; }

        IDeviceInfo DeviceInfo { get; }

        ConnectorCollection Connectors { get; }

        bool Disable { get; set; }

        /// <summary>The device is left out of the configuration.</summary>
        bool Exclude { get; }

        bool AllowsDirectCommunication { get; }

        DeviceAttributesCollection Attributes { get; }

        ICommunicationSettings CommunicationSettings { get; }

        /// <summary>The device's custom items (named data blocks of its description).</summary>
        ICustomItemList CustomItems { get; }
    }

    public interface IDeviceObject2 : IDeviceObject
    {
        IDriverInfo DriverInfo { get; }
    }

}
