// Stand-in for the host platform: the identification of a device type: type number, id and version.
namespace _3S.ElreVia.Core.Device
{
    public class DeviceIdentification : IDeviceIdentification
    {
        public DeviceIdentification(int type, string id, string version)
        {
            Type = type;
            Id = id;
            Version = version;
        }

        public int Type { get; }

        public string Id { get; }

        public string Version { get; }

        public override bool Equals(object obj)
        {
            var other = obj as IDeviceIdentification;
            return other != null && other.Type == Type && other.Id == Id && other.Version == Version;
        }

        public override int GetHashCode()
        {
            return Type ^ (Id ?? string.Empty).GetHashCode() ^ (Version ?? string.Empty).GetHashCode();
        }
    }
}
