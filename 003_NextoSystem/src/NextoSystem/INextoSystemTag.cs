using NextoSet;

namespace NextoSystem {
  /// <summary>
  /// Tags the devices of the Nexto system itself, the set the system's programs and tasks are
  /// made for.
  /// </summary>
  public interface INextoSystemTag : INextoTag {
  }
}
