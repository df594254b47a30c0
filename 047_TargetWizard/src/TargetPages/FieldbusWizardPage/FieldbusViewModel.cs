/*
 * Builds one EntryPortModel for each entry port in the wizard fieldbus description, once, in the
 * constructor. The target model is only checked for null and is not kept.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Diagnostics;
using TargetWizard.TargetModels;
using TargetWizard.TargetPages.FieldbusWizardPage.FieldbusModels;
using TargetWizard.Fieldbuses;

namespace TargetWizard.TargetPages.FieldbusWizardPage
{
    public class FieldbusViewModel
    {
        private readonly IWizardFieldbus wizardFieldbus;

        public ObservableCollection<EntryPortModel> EntryPorts { get; } = new();

        public FieldbusViewModel(ITargetModel targetModel, IWizardFieldbus wizardFieldbus)
        {
            Guard.IsNotNull(targetModel, nameof(targetModel));
            Guard.IsNotNull(wizardFieldbus, nameof(wizardFieldbus));

            this.wizardFieldbus = wizardFieldbus;

            BuildEntryPorts();
        }

        private void BuildEntryPorts()
        {
            if (wizardFieldbus == null)
            {
                return;
            }

            // The order of EntryPorts follows the description's order, and UpdateXML in
            // FieldbusPage writes the ports in this same order.
            foreach (var entryPoint in wizardFieldbus.EntryPorts)
            {
                EntryPorts.Add(new EntryPortModel(entryPoint));
            }
        }
    }
}
