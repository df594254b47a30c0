namespace ProjectUpdate
{
    /// <summary>
    /// Whether a target (device) update of the project is running, with or without the user interface.
    /// </summary>
    public interface ITargetUpdateInformationProvider
    {
        bool IsExecuting { get; }

        bool IsNoUiExecuting { get; }
    }
}
