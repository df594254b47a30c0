using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Evsatro.Forms.Wizard;
using Evsatro.Forms.Wizard.NetworkChoices;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 053's dialogs as the program reaches them: the About dialog from the help menu's command, the
    /// new-project wizard form as the project wizard makes it.
    /// </summary>
    public class EvsatroFormsStartTests
    {
        [Fact]
        public void HelpMenusAboutCommandShowsTheProductsAboutDialog()
        {
            var engine = CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            MasterTool.MasterToolOEMCustomization.ConfigureCustomization();
            string shown = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var about = Application.OpenForms.OfType<Evsatro.Forms.AboutForm>().FirstOrDefault();
                if (about != null)
                {
                    timer.Stop();
                    shown = about.Text;
                    about.DialogResult = DialogResult.OK;
                }
            };
            // Under Mono the dialog's load stops at the OS version (WMI is not implemented there),
            // after its title; the exception goes to the thread-exception handler and the dialog stays.
            System.Threading.ThreadExceptionEventHandler failed = (sender, e) => Assert.IsType<NotImplementedException>(e.Exception);
            Application.ThreadException += failed;
            try
            {
                timer.Start();
                ((_3S.ElreVia.Core.ICommandManager2)engine.CommandManager).ExecuteCommand(new Guid("{ec181567-c559-445f-b629-77e6752d12da}"), new string[0]);
            }
            finally
            {
                timer.Dispose();
                Application.ThreadException -= failed;
                Key.LicenseKey.SetDefaultProduct(null);
                Key.SoftwareInformation.Instance.License = null;
            }

            Assert.Equal("About " + Evsatro.Utilities.ProductOEMCustomization.Name, shown);
        }

        /// <summary>The soft controller's description, in the tests' device folder.</summary>
        internal static void InstallSoftPlc()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            string folder = Path.Combine(Path.GetDirectoryName(typeof(EvsatroFormsStartTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "wizardsoftplc.xml"),
                "<DeviceDescription><DeviceIdentification><Type>4096</Type><Id>0000 1001</Id><Version>3.5.0.0</Version></DeviceIdentification>" +
                "<Name>Soft PLC</Name><Category>4096</Category><Application /></DeviceDescription>");
        }

        [Fact]
        public void NewProjectWizardOpensOnTheNewProjectPageWithTheControllerTheOemAllows()
        {
            using (var form = OpenWizard())
            {
                var wizard = (Evsatro.Forms.BaseForms.Wizard.WizardControl)form.Controls.Find("wizardControl", true).Single();
                Assert.Equal(0, wizard.CurrentPageIndex);
                Assert.IsType<NewProjectControl>(wizard.PagesContainer.Controls[0]);
                Assert.Equal("0000 1001", form.Options.PlcIdentification.Id);
            }
        }

        [Fact]
        public void NewProjectWizardDoesNotFinishWithoutAProfileForTheController()
        {
            using (var form = OpenWizard())
            {
                var wizard = (Evsatro.Forms.BaseForms.Wizard.WizardControl)form.Controls.Find("wizardControl", true).Single();
                var next = (Button)wizard.Controls.Find("nextButton", true).Single();
                while (next.Enabled)
                {
                    next.PerformClick();
                }

                // Profiles are offered by the CPU below a controller; the soft controller has none.
                Assert.IsType<ProfileConfigurationControl>(wizard.PagesContainer.Controls[wizard.CurrentPageIndex]);
                Assert.False(((Button)wizard.Controls.Find("finishButton", true).Single()).Enabled);
                Assert.Equal("PLC_PRG", form.Options.Programs.Keys.Single().ProgramName);
            }
        }

        /// <summary>
        /// The wizard form as the project wizard opens it (controllers and redundant controllers, the
        /// redundant profile, the options saved last: none here), with the soft controller and the I/O modules every run reads installed.
        /// </summary>
        private static WizardForm OpenWizard()
        {
            InstallSoftPlc();
            DiagramEditorProjectWizardTests.InstallWizardModules();
            var form = new WizardForm { ShowInTaskbar = false };
            form.LoadWizard(new Evsatro.DiagramEditor.VeltebexDeviceFilter(0x1000, 0x1006), true, CodeBase.Customization.Oem.Profiles.RedundantProfile);
            form.Options = new Evsatro.Devices.Wizard.WizardOptions();
            form.Show();
            return form;
        }

        [Fact]
        public void NetworkPageRefusesMoreEthernetNetworksThanTheRackHasFreeSlots()
        {
            var plc = new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = 4096, Id = "1000 0054", Version = "1.0.0.0" };
            var settings = (_3S.ElreVia.Core.TargetSettings.TargetSettingsManager.TargetSettings)CorePlatform.Get<_3S.ElreVia.Core.TargetSettings.ITargetSettingsManager>().Settings.GetTargetSettingsById(plc);
            settings.Values["mastertool_configuration/ethernet_extension_interface_config/max_interfaces"] = "2";
            using (var page = new NetworkExpansionConfigurationControl { PlcIdentification = plc, CpuSlotSize = 2, PowerSupplySlotSize = 1 })
            {
                page.UpdateControlsState("Single", false, false);
                var ethernet = page.Controls.Find("ethNetwork", true).OfType<NetworkChoice>().Single();
                ethernet.NetworkNumber = 2;

                // CPU and power supply take 3 of 6 slots; two Ethernet modules need 4.
                page.RackSlots = 6;
                Assert.True(page.HasError);

                page.RackSlots = 7;
                Assert.False(page.HasError);
            }
        }
    }
}
