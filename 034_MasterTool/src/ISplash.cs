namespace MasterTool
{
    /// <summary>
    /// A splash window that shows the start's progress.
    /// </summary>
    public interface ISplash
    {
        void SetStatusInfo(string currentJob, int completedJobs, int totalJobs);
    }
}
