namespace TargetWizard.Options
{
    /// <summary>
    /// The wizard's user options.
    /// </summary>
    public interface ITargetWizardOptions
    {
        bool CreateDirectoryForProject { get; }

        void SetCreateDirectoryForProject(bool value);
    }
}
