using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;

namespace NextoSet {
  /// <summary>
  /// The devices of one family in a project.
  /// </summary>
  public interface INextoSet {
    /// <summary>
    /// The CPU device that holds the object; null outside a device.
    /// </summary>
    IMetaObjectStub GetCpuDeviceFrom(IMetaObjectStub referenceStub);

    /// <summary>
    /// Which devices are the set's controllers (targets), CPU modules and bus devices.
    /// </summary>
    NextoLooks Looks { get; }

    /// <summary>
    /// The CPU modules the set's controllers run with.
    /// </summary>
    NextoService Service { get; }

    /// <summary>
    /// The devices below the object's controller that are none of the set's controllers, CPU
    /// modules or bus devices.
    /// </summary>
    IEnumerable<IMetaObjectStub> GetModulesFrom(IMetaObjectStub referenceStub);

    /// <summary>
    /// The object's controller when it is one of the set's; null otherwise.
    /// </summary>
    IMetaObjectStub GetTargetDeviceFrom(IMetaObjectStub referenceStub);

    /// <summary>
    /// The set's bus device below the object's controller; null when there is none.
    /// </summary>
    IMetaObjectStub GetBusDeviceFrom(IMetaObjectStub referenceStub);
  }
}
