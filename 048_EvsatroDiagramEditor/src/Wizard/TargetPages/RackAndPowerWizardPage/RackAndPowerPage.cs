/*
 * Wizard page for choosing a rack and power supply. It pairs a SelectRackPage control and an
 * information control with one shared SelectRackViewModel. The page is added to the wizard only
 * when the view model reports racks. It writes the chosen rack, power supply, redundancy flag and
 * expansion cable as attributes of the Nexto/Bus element in the wizard XML.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Xml.Linq;
using _3S.ElreVia.Core.Components;
using CommunityToolkit.Diagnostics;
using TargetWizard.TargetPages;
using Utility.Xml;
using static Evsatro.DiagramEditor.AP;
using Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage.Strings;
using Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;


namespace Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage
{
    internal class RackAndPowerPage : INextoWizardPage
    {
        private readonly SelectRackViewModel viewModel;


        /// <summary>
        /// Both controls get the same view model instance as DataContext, so choices made on the
        /// page also show in the information control and reach UpdateXML.
        /// </summary>
        public RackAndPowerPage(INextoWizardPageService wizardPageService)
        {
            Guard.IsNotNull(wizardPageService);
            this.Control = new SelectRackPage();
            this.viewModel = new SelectRackViewModel(wizardPageService);
            this.Control.DataContext = this.viewModel;
            this.Information = new RackAndPowerPageInfo() { DataContext = this.viewModel }; 
        }

        public string Id => "Rack";

        public string Name => Strings.Strings.RackPage_RackAndPowerSupply;

        public Control Control { get; private set; }

        public Control Information { get; private set; }


        public bool IsAddToWizard() => this.viewModel.HasRacks;

        /// <summary>
        /// If no rack or power supply is selected, its attribute is written as an empty string. The
        /// redundancy flag is formatted with the invariant culture, so it reads True or False
        /// whatever the UI locale.
        /// </summary>
        public void UpdateXML(XElement wizardXml)
        {
            var moduleXPath = "Nexto/Bus";
            string rackNodeName = viewModel.SelectedRack?.Name ?? string.Empty;
            string powerNodeName = viewModel.SelectedPowerSupply?.DeviceDescription.DeviceInfo.Name ?? string.Empty;
            string powerRedundant = viewModel.IsPowerSupplyRedundant.ToString(CultureInfo.InvariantCulture);
            string expansionCable = viewModel.SelectedExpansionCable.ToString();
            XmlWriter.UpdateValuesByXPath(wizardXml, 
                ($"{moduleXPath}/@RackModel", rackNodeName),
                ($"{moduleXPath}/@PowerModel", powerNodeName),
                ($"{moduleXPath}/@RedundantPower", powerRedundant),
                ($"{moduleXPath}/@ExpansionCable", expansionCable)
            );
        }

    }
}
