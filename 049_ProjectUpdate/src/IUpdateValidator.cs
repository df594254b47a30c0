using _3S.ElreVia.Core.Device;

namespace ProjectUpdate
{
  /// <summary>
  /// A plug-in's say on which controllers and profiles a project's controller may be updated to.
  /// </summary>
  public interface IUpdateValidator
  {
    bool IsAcceptedDevice(IDeviceIdentification currentPlc, IDeviceIdentification newPlc);

    bool IsAcceptedProfile(IDeviceIdentification currentPlc, string profileName);
  }
}
