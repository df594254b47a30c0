namespace ProjectUpdate
{
  /// <summary>
  /// What the pipeline does after an action: go on, or stop the whole update (Cancel).
  /// </summary>
  public enum UpdateControl
  {
    Continue,
    Break,
    Cancel,
  }
}
