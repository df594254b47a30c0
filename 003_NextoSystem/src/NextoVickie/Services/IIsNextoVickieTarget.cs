namespace NextoVickie.Services {
  /// <summary>
  /// Tells whether the controller of the active application is a target of a Nexto Vickie set.
  /// </summary>
  public interface IIsNextoVickieTarget {
    bool Value { get; }
  }
}
