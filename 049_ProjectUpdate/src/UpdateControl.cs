namespace ProjectUpdate
{
  /// <summary>
  /// What the pipeline does after an action: go on, or stop the whole update (Cancel; the
  /// confirmation calls it Break).
  /// </summary>
  public enum UpdateControl
  {
    Continue,
    Cancel,
    Break = Cancel,
  }
}
