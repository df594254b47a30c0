namespace NextoSet {
  /// <summary>
  /// The modules of a set below the controller its finder reads.
  /// </summary>
  public interface INextoModules {
    INextoFinder NextoFinder { get; }

    /// <summary>How many of the set's modules have the given device id.</summary>
    int CountModules(string deviceId);
  }

  /// <summary>
  /// The modules of the set of the tag <typeparamref name="TTag"/>.
  /// </summary>
  public interface INextoModules<TTag> : INextoModules where TTag : INextoTag {
  }
}
