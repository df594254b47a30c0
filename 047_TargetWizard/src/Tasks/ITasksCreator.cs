namespace TargetWizard.Tasks
{
    /// <summary>
    /// A plug-in's task for a program of the wizard; true when it made one.
    /// </summary>
    public interface ITasksCreator
    {
        bool CreateTask(string programName);
    }
}
