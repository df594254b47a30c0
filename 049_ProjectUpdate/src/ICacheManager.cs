using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;

namespace ProjectUpdate
{
  /// <summary>
  /// Copies of the devices and connectors taken before the update.
  /// </summary>
  public interface ICacheManager
  {
    IReadOnlyCollection<IMetaObject> ObjectsCache { get; }

    IMetaObject GetObject(Guid objectGuid);
  }
}
