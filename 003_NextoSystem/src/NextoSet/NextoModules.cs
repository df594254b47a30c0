using System.Linq;
using CodeObject;

namespace NextoSet {
  /// <summary>
  /// Counts the set's modules below the controller its finder reads.
  /// </summary>
  public class NextoModules : INextoModules {
    public NextoModules(INextoFinder nextoFinder) {
      NextoFinder = nextoFinder;
    }

    public INextoFinder NextoFinder { get; }

    public int CountModules(string deviceId) {
      return NextoFinder.NextoSet.GetModulesFrom(NextoFinder.Finder.PlcDeviceStub)
        .Count(stub => stub.GetDeviceIdentification()?.Id == deviceId);
    }
  }

  /// <summary>
  /// The modules of the set of the tag <typeparamref name="TTag"/>.
  /// </summary>
  public class NextoModules<TTag> : NextoModules, INextoModules<TTag> where TTag : INextoTag {
    public NextoModules(INextoFinder<TTag> nextoFinder)
      : base(nextoFinder) {
    }
  }
}
