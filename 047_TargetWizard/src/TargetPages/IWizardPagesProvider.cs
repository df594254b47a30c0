using System.Collections.Generic;
using TargetWizard.TargetModels;
using TargetWizard.TargetPages.PageService;

namespace TargetWizard.TargetPages
{
    /// <summary>
    /// A plug-in's extra pages for a target.
    /// </summary>
    public interface IWizardPagesProvider
    {
        IEnumerable<IWizardPage> GetPages(ITargetModel targetModel, IWizardPageService wizardPageService);
    }
}
