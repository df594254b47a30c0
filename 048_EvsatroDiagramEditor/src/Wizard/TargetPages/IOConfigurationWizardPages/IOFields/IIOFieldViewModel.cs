/*
 * View model for an IO field with change notification, exposing the field, its IO module model, a
 * selected value and a module count, and a factory builds one from an IO module model.
 */
using System.ComponentModel;
using Evsatro.DiagramEditor.Wizard.IoConfiguration;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.IOFields
{
    public interface IIOFieldViewModel : INotifyPropertyChanged
    {
        string DisplayName { get; }
        IIOField IOField { get; }
        /// <summary>
        /// The only writable member of this view model.
        /// </summary>
        int SelectedValue { get; set; }
        int ModuleCount { get; }
        IIoModuleModel IoModuleModel { get; }
    }

    public interface IIOFieldViewModelFactory
    {
        IIOFieldViewModel Create(IIoModuleModel ioModuleModel);
    }
}
