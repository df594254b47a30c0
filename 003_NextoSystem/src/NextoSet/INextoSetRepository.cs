namespace NextoSet {
  /// <summary>
  /// Hands out the set of a device family by its tag.
  /// </summary>
  public interface INextoSetRepository {
    INextoSet GetNextoSet<TTag>() where TTag : INextoTag;
  }
}
