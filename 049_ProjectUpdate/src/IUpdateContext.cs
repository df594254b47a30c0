using CdsObjectsHelper.Objects;
using _3S.ElreVia.DeviceObject;

namespace ProjectUpdate
{
  /// <summary>
  /// What every update action works with: the new controller and profile, the finder of the
  /// active application and the devices as they were before the update.
  /// </summary>
  public interface IUpdateContext
  {
    bool IsNoUI { get; }

    IDeviceDescription NewPlcDescription { get; }

    string NewProfileName { get; }

    IFinder Finder { get; }

    ICacheManager CacheManager { get; }
  }
}
