namespace NextoVickie.TargetProfile.Actions {
  /// <summary>
  /// A step that applies the project profile to a Nexto Vickie target.
  /// </summary>
  public interface INextoVickieTargetProfileAction {
    void Execute();
  }
}
