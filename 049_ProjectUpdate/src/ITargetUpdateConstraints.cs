/*
 * Answers two questions: whether a new PLC may replace the current one, and whether a profile is
 * accepted for the current PLC given the redundancy flag.
 */
namespace ProjectUpdate
{
    public interface ITargetUpdateConstraints
    {
        bool IsAcceptedDevice(_3S.ElreVia.Core.Device.IDeviceIdentification currentPlc, _3S.ElreVia.Core.Device.IDeviceIdentification newPlc);

        bool IsAcceptedProfile(_3S.ElreVia.Core.Device.IDeviceIdentification currentPlc, string profileName, bool isClusterRedundancyEnabled);
    }
}
