namespace NextoSet {
  /// <summary>
  /// Names a family of devices; the tag a set is asked for.
  /// </summary>
  public interface INextoTag {
  }
}
