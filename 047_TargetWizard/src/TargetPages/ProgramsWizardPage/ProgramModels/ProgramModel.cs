/*
 * Represents one program in the wizard's program tree, with the IEC languages the user can pick
 * and child models built recursively. An optional program also offers a "none" entry, a language
 * model without a language, and starts with it; a required program starts with Instruction List.
 * Direct children are visible only while this program has a real language, and each language or
 * visibility change recomputes that. ApplyLanguage walks the whole subtree and sets the language
 * on each visible, required program that offers it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using CommunityToolkit.Diagnostics;
using TargetWizard.Programs;

namespace TargetWizard.TargetPages.ProgramsWizardPage.ProgramModels
{
    internal class ProgramModel
        : IProgramModel
    {
        private IIecLanguageModel selectedLanguage;
        private bool isVisible = true;

        public ProgramModel(IProgram program)
        {
            Guard.IsNotNull(program, nameof(program));

            Program = program;
            // Languages must be filled before selectedLanguage is chosen below, because both First
            // calls search AvailableLanguages.
            InitializeAvailableLanguages();
            // A null child list becomes an empty list, so the loops over children need no null
            // check.
            ChildrenProgramModels = program.ChildrenPrograms?.Select(p => new ProgramModel(p)).ToList<IProgramModel>() ?? new();

            if (program.IsOptional)
            {
                // InitializeAvailableLanguages always adds the "none" entry for optional programs,
                // so this First finds a match.
                selectedLanguage = AvailableLanguages.First(l => !l.Language.HasValue);
            }
            else
            {
                // A required program whose languages lack Instruction List makes First throw
                // InvalidOperationException.
                selectedLanguage = AvailableLanguages.First(l => l.Language == CdsObjectsHelper.Pous.IecLanguage.InstructionList);
            }

            // Setting the field directly skips PropertyChanged, so this call is what sets the
            // children's first visibility.
            UpdateChildrenVisibleState();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<IIecLanguageModel> AvailableLanguages { get; private set; } = new();

        public IProgram Program { get; set; }

        public bool IsVisible
        {
            get => isVisible;
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    OnPropertyChanged();
                    // Child visibility is recomputed from this program's language only, not from
                    // its own visibility, so a hidden parent with a real language leaves its
                    // children visible.
                    UpdateChildrenVisibleState();
                }
            }
        }

        public IIecLanguageModel SelectedLanguage
        {
            get => selectedLanguage;
            set
            {
                if (selectedLanguage != value)
                {
                    selectedLanguage = value;
                    OnPropertyChanged();
                    // Picking the "none" entry hides the direct children, and picking a real
                    // language shows them again.
                    UpdateChildrenVisibleState();
                }
            }
        }

        public IList<IProgramModel> ChildrenProgramModels { get; set; }

        public void ApplyLanguage(IIecLanguageModel language)
        {
            // Optional programs and hidden programs keep their choice; the instance from this
            // program's own list is selected, found by the language models' equality, not the
            // passed instance.
            if (isVisible && AvailableLanguages.Contains(language) && Program.IsOptional == false)
            {
                SelectedLanguage = AvailableLanguages.First(l => l.Equals(language));
            }

            // Children are visited even when this program is skipped, so the language reaches the
            // whole subtree.
            foreach (var child in ChildrenProgramModels)
            {
                child.ApplyLanguage(language);
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void InitializeAvailableLanguages()
        {
            AvailableLanguages.Clear();

            if (Program.IecLanguages != null)
            {
                foreach (var language in Program.IecLanguages)
                {
                    AvailableLanguages.Add(new IecLanguageModel(language));
                }
            }

            if (Program.IsOptional)
            {
                AvailableLanguages.Add(new IecLanguageModel(null));
            }
        }

        private void UpdateChildrenVisibleState()
        {
            // SelectedLanguage must not be null here; the constructor assigns it before its first
            // call.
            var visible = SelectedLanguage.Language.HasValue;

            foreach (var child in ChildrenProgramModels)
            {
                child.IsVisible = visible;
            }
        }
    }
}
