namespace NextoXF {
  /// <summary>
  /// Names the XF family of devices; the tag its set is asked for.
  /// </summary>
  public interface INextoXFTag : NextoSet.INextoTag {
  }
}
