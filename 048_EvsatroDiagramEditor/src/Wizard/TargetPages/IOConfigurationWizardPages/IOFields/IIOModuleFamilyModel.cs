/*
 * Wraps an IO module family together with a settable selection flag and raises property change
 * notifications.
 */
using System.ComponentModel;
using Evsatro.DiagramEditor.Wizard.IoConfiguration;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.IOFields
{
    public interface IIOModuleFamilyModel : INotifyPropertyChanged
    {
        IIoConfigurationModuleFamily Family { get; }
        bool IsSelected { get; set; }
    }
}
