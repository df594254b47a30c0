using _3S.ElreVia.Core.Objects;

namespace NextoSystem {
  /// <summary>
  /// Whether the CPU of a project uses CPU or cluster redundancy.
  /// </summary>
  public interface IRedundancyHelper {
    bool IsClusterRedundancyEnabledFrom(IMetaObjectStub referenceStub);
    bool IsCpuRedundancyEnabledFrom(IMetaObjectStub referenceStub);
    bool IsRedundantFrom(IMetaObjectStub referenceStub);
  }
}
