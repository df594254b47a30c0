/*
 * The wizard page for fieldbus interfaces. It creates its view only when Control is first read and
 * binds it to the shared view model. UpdateXML appends a Fieldbuses element with one EntryPort
 * element for each port that has a real choice.
 */
using System;
using System.Windows.Controls;
using System.Xml.Linq;
using CommunityToolkit.Diagnostics;
using TargetWizard.TargetModels;
using TargetWizard.Fieldbuses;
using TargetWizard.TargetPages.FieldbusWizardPage.FieldbusModels;

namespace TargetWizard.TargetPages.FieldbusWizardPage
{
    public class FieldbusPage
        : IWizardPage
    {
        private readonly Lazy<FieldbusView> lazyFieldbusView;
        private readonly FieldbusViewModel viewModel;

        public FieldbusPage(FieldbusViewModel viewModel)
        {
            this.viewModel = viewModel;
            // Lazy defers building the WPF view until the wizard first shows the page, and later
            // reads reuse the same instance.
            lazyFieldbusView = new Lazy<FieldbusView>(CreateFieldbusView);
        }

        #region IWizardPage Members

        /// <summary>
        /// Id is the same resource string as Name.
        /// </summary>
        public string Id => Name;

        public string Name => Properties.Resources.Wizard_Interfaces;

        public Control Control => lazyFieldbusView.Value;
        
        /// <summary>
        /// Nothing in this class sets Information, so it stays null.
        /// </summary>
        public Control Information { get; private set; } 

        public void UpdateXML(XElement wizardXml)
        {
            var fieldbuses = new XElement("Fieldbuses");

            foreach(var model in viewModel.EntryPorts)
            {
                 // Ports without a choice return null, which Add ignores; a page with no choices
                 // still adds an empty Fieldbuses element.
                 fieldbuses.Add(model.ProcessEntryPortXml());
            }

            wizardXml.Add(fieldbuses);
        }

        #endregion


        #region Helper

        private FieldbusView CreateFieldbusView()
        {
            return new FieldbusView { DataContext = viewModel };
        }

        #endregion
    }
}
