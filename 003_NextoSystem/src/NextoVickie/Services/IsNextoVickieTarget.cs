using NextoSet;

namespace NextoVickie.Services {
  /// <summary>
  /// The controller of the scope is a Nexto Vickie target when a set of the Vickie tags looks on it as its target.
  /// </summary>
  public class IsNextoVickieTarget : IIsNextoVickieTarget {
    private readonly INextoFinder<INextoVickieTag> finder;

    public IsNextoVickieTarget(INextoFinder<INextoVickieTag> finder) {
      this.finder = finder;
    }

    public bool Value => finder.IsTarget;
  }
}
