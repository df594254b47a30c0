/*
 * Checks the new-project wizard's pages by running them inside a real WizardControl and reading
 * back what they report. The first test puts three pages in the wizard's page container on a shown
 * form and clicks Next. It checks that a page with nothing to configure is skipped, so Finish is
 * enabled at once. The other tests use the profile and fieldbus pages on their own. Every test
 * first asks CorePlatform for the engine, and the private models give the pages the PLC
 * identification they read through WizardModel.
 */
using System.Linq;
using System.Windows.Forms;
using Evsatro.Forms.BaseForms.Wizard;
using Evsatro.Forms.Wizard;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 053's new-project wizard: its control leads through the pages, and the pages hand the
    /// wizard model what was chosen.
    /// </summary>
    public class EvsatroFormsWizardTests
    {
        [Fact]
        public void WizardGoesPageByPagePastAnEmptyPageToFinishAndTheProgramPageGivesItsProgram()
        {
            // The result is discarded; the call only makes the engine come up before any page is
            // built.
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var profilePage = new ProfileConfigurationControl();
            var cpuNetsPage = new CpuNetsConfigurationControl();
            // This page reads its WizardModel, so it gets the private Model, whose identification
            // has type 4096.
            var programPage = new NonNextoTaskProgramsControl { WizardModel = new Model() };
            // The predicate accepts every profile, so the combo box offers all of them.
            profilePage.FillProfilesComboBox(profile => true);

            using (var form = new Form { ShowInTaskbar = false })
            {
                var wizard = new WizardControl();
                wizard.PagesContainer.Controls.AddRange(new Control[] { profilePage, cpuNetsPage, programPage });
                form.Controls.Add(wizard);
                // Showing the form creates the control handles, so the buttons' state is read as a
                // user would see it.
                form.Show();
                // The button is looked up by control name among all nested children; Single fails
                // the test if the name matches no control or several.
                var next = (Button)wizard.Controls.Find("nextButton", true).Single();
                var finish = (Button)wizard.Controls.Find("finishButton", true).Single();
                Assert.True(next.Enabled && !finish.Enabled);

                // Starting at index 0, one click passes index 1 and lands on index 2. That is the
                // last page, so Next turns off and Finish turns on.
                next.PerformClick();

                // The CPU nets page has no net without a CPU, so the program page follows the profile page.
                Assert.Equal(2, wizard.CurrentPageIndex);
                Assert.True(finish.Enabled && !next.Enabled);
                var programs = new System.Collections.Generic.Dictionary<CodeBase.Customization.IWizardObject, _3S.ElreVia.ImplementationObject.IImplementationObjectFactory>();
                // The page adds one entry per program it would create. The key carries the
                // program's name and the value is the factory that builds its implementation.
                programPage.AddProgramsToList(programs);
                Assert.Equal("PLC_PRG", programs.Single().Key.ProgramName);
                Assert.IsType<_3S.ElreVia.STObject.STImplementationObjectFactory>(programs.Single().Value);
            }
        }

        [Fact]
        public void ProfilePageOffersOnlyTheRedundantProfileToARedundantProject()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            using (var page = new ProfileConfigurationControl())
            {
                // Every profile except Machine is offered; Single is then selected by name and
                // reads back unchanged.
                page.FillProfilesComboBox(profile => profile != "Machine");
                page.Profile = "Single";
                Assert.Equal("Single", page.Profile);

                // Refreshing for a Redundancy project narrows the choices, so the selection moves
                // to the only profile still offered.
                page.RefreshProfilesComboBox("Redundancy");

                Assert.Equal("Redundancy", page.Profile);
            }
        }

        /// <summary>
        /// Returns a fixed PLC identification of type 4096 to any page that reads it through
        /// WizardModel.
        /// </summary>
        private class Model : IWizardModel
        {
            public _3S.ElreVia.Core.Device.IDeviceIdentification PlcIdentification { get; } =
                new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = 4096, Id = "1000 0053", Version = "1.0.0.0" };
        }

        [Fact]
        public void FieldbusPageTakesNoMastersForTheSoftController()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            using (var page = new FieldbusConfigurationControl { WizardModel = new Model() })
            {
                // With profile Single and both flags false, this identification leaves the page
                // non-empty, and COM2 starts with no fieldbus.
                page.UpdateControlsState("Single", false, false);
                Assert.False(page.IsPageEmpty);
                Assert.Equal(FieldbusType.None, page.COM2.Type);

                // The wizard asks only pages that are not empty for their fieldbus masters.
                page.WizardModel = new SoftControllerModel();

                // Swapping the model alone makes the page empty; no further UpdateControlsState
                // call is needed.
                Assert.True(page.IsPageEmpty);
            }
        }

        /// <summary>
        /// The same as Model except that the id is the soft controller's device id, for which the
        /// fieldbus page offers nothing.
        /// </summary>
        private class SoftControllerModel : IWizardModel
        {
            public _3S.ElreVia.Core.Device.IDeviceIdentification PlcIdentification { get; } =
                new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = 4096, Id = CodeBus.CODESYSControl.CodesysControlWinV3x64.DeviceId, Version = "1.0.0.0" };
        }
    }
}
