/*
 * Wizard page service that exposes the target model, the used IO modules text, and value stores
 * for errors and required modules, with property change notification.
 */
using Evsatro.DiagramEditor.Wizard.Hardware;
using TargetWizard.TargetModels;
using TargetWizard.TargetPages.PageService;
using System.ComponentModel;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage
{
    public interface INextoWizardPageService : INotifyPropertyChanged
    {
        ITargetModel TargetModel { get; }
        string UsedIoModulesText { get; }
        IWizardPageValueStore<string> Errors { get; }
        IWizardPageValueStore<IRequiredModule> RequiredModules { get; }
    }
}
