/*
 * Bundle of the values one update pass works with: the no-UI flag, the new PLC description and
 * profile name, a device finder and a cache manager. Everything is set once in the constructor and
 * only read afterward.
 */
using CdsObjectsHelper.Objects;

using _3S.ElreVia.DeviceObject;

namespace ProjectUpdate
{
  public class UpdateContext : IUpdateContext
  {
    public UpdateContext(
      bool isNoUI,
      IDeviceDescription newPlcDescription,
      string newProfileName,
      IFinder finder,
      ICacheManager cacheManager)
    {
      IsNoUI = isNoUI;
      NewPlcDescription = newPlcDescription;
      NewProfileName = newProfileName;
      Finder = finder;
      CacheManager = cacheManager;
    }

    public bool IsNoUI { get; }

    public IDeviceDescription NewPlcDescription { get; }

    public string NewProfileName { get; }

    public IFinder Finder { get; }

    public ICacheManager CacheManager { get; }
  }
}
