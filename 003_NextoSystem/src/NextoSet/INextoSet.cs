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
  }
}
