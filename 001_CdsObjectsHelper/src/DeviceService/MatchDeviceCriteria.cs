using _3S.ElreVia.Core.Device;

namespace DeviceService
{
    /// <summary>
    /// Which device a description names: its type and id, and the version when one is given.
    /// </summary>
    public class MatchDeviceCriteria
    {
        public MatchDeviceCriteria(int type, string id, string version)
        {
            Type = type;
            Id = id;
            Version = version;
        }

        public int Type { get; }

        public string Id { get; }

        public string Version { get; }

        public bool Match(IDeviceIdentification identification)
        {
            return identification.Type == Type && identification.Id == Id
                && (string.IsNullOrEmpty(Version) || identification.Version == Version);
        }
    }
}
