/*
 * Wraps a localized profile together with a settable selection flag and raises property change
 * notifications.
 */
using System.ComponentModel;
using CodeBase.Customization;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.ProjectProfileWizardPage.Models
{
    public interface ILocalizedProfileModel : INotifyPropertyChanged
    {
        ILocalizedProfile LocalizedProfile { get; }

        bool IsSelected { get; set; }
    }
}
