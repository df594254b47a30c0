namespace TargetWizard.TargetPages.PageService
{
    /// <summary>
    /// What the pages of one wizard share: their errors.
    /// </summary>
    public interface IWizardPageService
    {
        IWizardPageValueStore<string> Errors { get; }
    }
}
