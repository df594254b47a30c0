/*
 * View model for the programs page. It loads the available languages and the target's program
 * groups, wraps them as models and then selects ST as the default. Setting SelectedDefaultLanguage
 * raises PropertyChanged and then applies that language to every program in every group.
 * Construction therefore already applies ST to all programs, which is why the groups are filled
 * before the default is set. Setting it earlier would reach no programs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using CommunityToolkit.Diagnostics;
using NetExtensions;
using TargetWizard.Programs;
using TargetWizard.Programs.Services;
using TargetWizard.TargetModels;
using TargetWizard.TargetPages.ProgramsWizardPage.ProgramModels;

namespace TargetWizard.TargetPages.ProgramsWizardPage
{
    public class ProgramsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Passes AP.Deps.GetLanguages and AP.Deps.GetPouGroups as the two services.
        /// </summary>
        public ProgramsViewModel(ITargetModel targetModel)
            : this(targetModel, AP.Deps.GetLanguages, AP.Deps.GetPouGroups)
        {
            
        }

        public ProgramsViewModel(ITargetModel targetModel, IGetIecLanguages getLanguages,
            IGetProgramGroups getProgramGroups)
        {
            Guard.IsNotNull(targetModel, nameof(targetModel));
            Guard.IsNotNull(getLanguages, nameof(getLanguages));
            Guard.IsNotNull(getProgramGroups, nameof(getProgramGroups));

            // Each returned value is wrapped as it is, so a null entry from the service becomes
            // the "do not create" option.
            var languages = getLanguages.Execute().Select(l => new IecLanguageModel(l));
            DefaultLanguages.AddRange(languages);

            var programGroups = getProgramGroups.Execute(targetModel);
            var programGroupModels = programGroups.Select(g => new ProgramGroupModel(g));
            ProgramGroups.AddRange(programGroupModels);

            // If the service offers no ST, FirstOrDefault gives null. The backing field is already
            // null, so the setter sees no change and applies nothing.
            SelectedDefaultLanguage =
                DefaultLanguages.FirstOrDefault(l => l.Language == CdsObjectsHelper.Pous.IecLanguage.ST);
        }

        public ObservableCollection<IProgramGroupModel> ProgramGroups { get; private set; } = new();

        public ObservableCollection<IIecLanguageModel> DefaultLanguages { get; private set; } = new();

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private IIecLanguageModel? selectedDefaultLanguage;

        public IIecLanguageModel? SelectedDefaultLanguage
        {
            get => selectedDefaultLanguage;
            set
            {
                // The != operator on an interface type compares references. A different instance
                // with the same Language still counts as a change and is applied again.
                if (selectedDefaultLanguage != value)
                {
                    selectedDefaultLanguage = value;
                    this.OnPropertyChanged(nameof(SelectedDefaultLanguage));
                    // Listeners are notified before the programs are updated.
                    ApplyDefaultLanguageToAllPrograms(value);
                }
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void ApplyDefaultLanguageToAllPrograms(IIecLanguageModel? language)
        {
            foreach (var programGroupModel in ProgramGroups)
            {
                programGroupModel.ApplyLanguageToAllPrograms(language);
            }
        }
    }
}
