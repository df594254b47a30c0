/*
 * Page model of one program with change notification: visibility, the selected and available
 * languages, child program models, and an operation that applies a language.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using TargetWizard.Programs;

namespace TargetWizard.TargetPages.ProgramsWizardPage.ProgramModels
{
    public interface IProgramModel : INotifyPropertyChanged
    {
        IProgram Program { get; }
        bool IsVisible { get; set; }
        IIecLanguageModel SelectedLanguage { get; set; }
        ObservableCollection<IIecLanguageModel> AvailableLanguages { get; }
        IList<IProgramModel> ChildrenProgramModels { get; }

        void ApplyLanguage(IIecLanguageModel language);
    }
}
