/*
 * Wizard page for choosing which programs to create and in which IEC language. The constructor
 * builds one view model from the target model and shares it as DataContext for the main view and
 * the information panel. UpdateXML walks every group's programs depth first and asks the XML
 * helper for a Programming/Pou element holding each kept program's name and language.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Controls;

using Utility.Xml;

using TargetWizard.TargetPages.ProgramsWizardPage.ProgramModels;

namespace TargetWizard.TargetPages.ProgramsWizardPage
{
    internal class ProgramsPage : IWizardPage
    {
        /// <summary>
        /// Single instance that both controls bind to, so a selection made in one view shows in the
        /// other.
        /// </summary>
        private ProgramsViewModel viewModel;
        
        public ProgramsPage(TargetModels.ITargetModel targetModel)
        {
            Control = new ProgramsView();
            viewModel = new ProgramsViewModel(targetModel);
            Control.DataContext = viewModel;
            Information = new ProgramsInfoView();
            Information.DataContext = viewModel;
        }

        public string Id => Name;

        public string Name => Strings.Strings.ProgramsPage_Programs;

        public Control Control { get; private set; }

        public Control Information { get; private set; }

        public void UpdateXML(XElement wizardXml)
        {
            viewModel.ProgramGroups.ToList().ForEach(programGroup =>
            {
                ProcessPrograms(programGroup.Programs.ToList(), wizardXml);
            });

        }

        private void ProcessPrograms(IList<IProgramModel> programs, XElement wizardXml)
        {
            programs.ToList().ForEach(programModel =>
            {

                // Skips hidden programs and those set to "do not create". Return leaves only this
                // lambda call. A skipped program's children are never visited, because the
                // recursion below is not reached.
                if (!programModel.IsVisible || programModel.SelectedLanguage?.Language == null)
                {
                    return;
                }

                var name = programModel.Program.Name;
                // Enum name as written, e.g. IecLanguage.ST gives "ST".
                var language = programModel.SelectedLanguage.Language.ToString();

                XmlWriter.CreateNewElementsByXPath(wizardXml, "Programming/Pou", null,
                    new (string, object)[] { ("Name", name), ("Language", language) });

                // Children are handled right after their parent, so a parent's element is
                // requested before its children's.
                if (programModel.ChildrenProgramModels?.Count > 0)
                {
                    ProcessPrograms(programModel.ChildrenProgramModels.ToList(), wizardXml);
                }
            });
        }
    }
}
