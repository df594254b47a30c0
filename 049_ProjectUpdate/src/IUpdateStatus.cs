namespace ProjectUpdate
{
  /// <summary>
  /// Whether a project update is running, and whether it runs without dialogs.
  /// </summary>
  public interface IUpdateStatus
  {
    bool IsExecuting { get; }

    bool IsNoUiExecuting { get; }
  }
}
