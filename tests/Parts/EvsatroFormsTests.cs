/*
 * Tests that drive the program's WinForms dialogs, pages and grids against the shared CorePlatform
 * engine, reading their controls by name. Each test builds the state it needs first, such as a
 * project, target settings values, a device description file or a registry key, and then opens a
 * form. It opens the form directly, or through a command run the way a menu click runs it.
 * ShowDialogOfCommand and the memory card test reach a modal dialog with a WinForms timer that
 * polls Application.OpenForms while the modal loop pumps messages. Shared state is restored in
 * finally blocks, CloseProjects closes every open project, and Dispose calls CorePlatform.CloseAll
 * after each test.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Evsatro.Forms.CRC;
using Evsatro.Forms.Cluster;
using Evsatro.Forms.ImportExportOnlineVariable;
using Evsatro.Forms.ProjectHistory;
using License.OccurrenceRegistry;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// xUnit creates a new instance for each test method and disposes it afterwards, so Dispose
    /// runs once after every test.
    /// </summary>
    public class EvsatroFormsTests : System.IDisposable
    {
        /// <summary>
        /// Runs after every test, including failing ones, so the next test starts from what
        /// CloseAll leaves.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// Controls.Find with true searches nested containers as well, and Single throws when no
        /// control or more than one control has the name, so a renamed or duplicated control fails
        /// at the lookup.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        [Fact]
        public void CrcDialogMarksACpuCodeThatDiffersFromTheProjectsInRed()
        {
            // The two codes differ only in their last character, which is enough to count as a
            // mismatch; ShowInTaskbar is off so the test shows nothing on the taskbar.
            using (var form = new CRCForm { CPCodeId = "1A2B", ProjectCodeId = "1A2C", ShowInTaskbar = false })
            {
                // Show raises Load, so the assertions below read the controls as the form's load
                // set them.
                form.Show();
                Assert.Equal("1A2B", Find<TextBox>(form, "tbCpCodeID").Text);
                Assert.Equal(Color.Red, Find<Label>(form, "lblStatusCRC").ForeColor);
            }
        }

        [Fact]
        public void ClusterDialogShowsTheControllersAddressAndSubnetAndThePlcCodeWrittenToIt()
        {
            // A Nexto project whose CPU's NET 1 is at 10.1.2.3, the address of the controller it stands for.
            var project = DiagramEditorViewTests.NextoProject();
            // CreateDirectory does nothing when the folder already exists, so repeated runs leave
            // the Devices folder next to the test assembly as it is.
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(EvsatroFormsTests).Assembly.Location), "Devices"));
            // The loader's callback is invoked by hand here, since the test starts no full
            // application that would call it.
            new Evsatro.DiagramEditor.DevicesLoader().OnAllSystemInstancesAvailable();
            // the CPU module is added in the open diagram editor (the cables' auto connection works in it)
            CorePlatform.Get<Evsatro.DiagramEditor.IDiagramEditorService>().OpenDiagramEditorIfNeeded(project.Handle);
            // The IP default [10, 1, 2, 3] is the address the dialog's title is expected to end
            // with.
            DiagramEditorViewTests.AddCpu(project, connectors: "<Connector ModuleType='60000' Role='Child' Explicit='true' Interface='Nexto.ETH' InterfaceName='NET 1'>"
                + "<Parameter ParameterId='1' Type='std:STRING'><Name>IP</Name><Default>[10, 1, 2, 3]</Default></Parameter></Connector>");
            // the controller's description asks for the firmware it runs, which the command checks first
            var plc = CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.Plc).Object as _3S.ElreVia.DeviceObject.IDeviceObject;
            // The values are looked up by the PLC's own device identification, so the key set
            // below applies to this controller only.
            var settings = ((_3S.ElreVia.Core.TargetSettings.TargetSettingsManager.TargetSettings)CorePlatform.Get<_3S.ElreVia.Core.TargetSettings.ITargetSettingsManager>().Settings
                .GetTargetSettingsById(plc.DeviceIdentification)).Values;
            // Setting the minimum to the device's own version makes the firmware check pass; the
            // key is removed in finally so later tests don't see it.
            settings["mastertool_configuration/minimum_required_firmware"] = plc.DeviceIdentification.Version;
            var engine = (_3S.ElreVia.Core.IEngine2)CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // The engine's current message service is kept so that the finally block can put it
            // back.
            var shown = engine.MessageService;
            // the write's prompt answered with its default, Yes
            engine.SetMessageService(new RecordingMessageService());
            // The same command is run twice below: once to write, and once to read back what the
            // first run stored.
            var command = new System.Guid("{f3bd5205-2485-46ab-8336-d6ccbad6a960}");
            try
            {
                // The title and subnet are read before the option changes, so they show what the
                // dialog opened with.
                var read = ShowDialogOfCommand<ClusterForm, (string Title, byte[] Subnet)>(command, form =>
                {
                    var seen = (form.Text, form.IPTbSubNet);
                    // PLC B, written to the PLC
                    form.CbOptionPLC = 2;
                    form.btnWritePLC.PerformClick();
                    return seen;
                });

                // The title's ending comes from the IP parameter of the connector added above.
                Assert.EndsWith(" - 10.1.2.3", read.Title);
                Assert.Equal(new byte[] { 10, 1, 2, 0 }, read.Subnet);
                // A fresh dialog reading 2 shows that the write in the first run persisted the
                // chosen option.
                Assert.Equal(2, ShowDialogOfCommand<ClusterForm, int>(command, form => form.CbOptionPLC));
            }
            finally
            {
                // The cleanup runs in the reverse order of the setup: the message service first,
                // then the firmware key, then the projects.
                engine.SetMessageService(shown);
                settings.Remove("mastertool_configuration/minimum_required_firmware");
                CloseProjects();
            }
        }

        [Fact]
        public void ImportErrorListShowsEachEndedLine()
        {
            // Only the first two parts end with CRLF; "unended" has no line break after it.
            using (var form = new ListOfDetails("Import errors", "first\r\nsecond\r\nunended"))
            {
                // The expected items show that each ended line appears with a trailing space and
                // that the unended last part is dropped.
                Assert.Equal(new[] { "first ", "second " }, Find<ListBox>(form, "lbDetails").Items.Cast<string>());
                Assert.Equal("Import errors", form.Text);
            }
        }

        [Fact]
        public void ProjectHistoryDialogListsTheSavedOccurrencesOfThePrimaryProject()
        {
            var project = CorePlatform.CreateProject();
            var service = CorePlatform.Get<IOccurrenceRegistryService>();
            // LoadOrCreate gives a registry even for a project that has none yet.
            var registry = service.LoadOrCreate(project.Handle);
            // One Created occurrence is added with an empty GUID and a profile, id and version
            // that the assertions look for.
            registry.AddOccurrence(OccurrenceActionEnum.Created, "Profile", "1000 0001", "1.0.0.0", System.Guid.Empty);
            // Saving is needed because the dialog is expected to read the saved registry, not the
            // instance held here.
            service.Save(project.Handle, registry);

            try
            {
                // Single fails the test unless the saved registry yields exactly one row.
                var row = ShowDialogOfCommand<ProjectHistoryForm, ListViewItem>(new System.Guid("{6C0F76BB-0391-4A8D-8202-0092FD60F827}"),
                    form => Find<ListView>(form, "HistoryList").Items.Cast<ListViewItem>().Single());

                // Sub item 2 holds the profile and sub item 3 holds the id string passed to
                // AddOccurrence.
                Assert.Equal("Profile", row.SubItems[2].Text);
                Assert.Equal("1000 0001", row.SubItems[3].Text);
            }
            finally
            {
                CloseProjects();
            }
        }

        [Fact]
        public void AboutDialogShowsTheProductTheOemCustomizationNames()
        {
            // As the program starts: its component manager with its profile, the product set up in
            // its folder, its version, then its OEM customization.
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // The folder is the parent of the folder that holds the test assembly.
            string folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(typeof(EvsatroFormsTests).Assembly.Location));
            CodeBase.ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", folder);
            // The version given here is the one the software information reports.
            Key.SoftwareInformation.Setup(new System.Version("3.75.300.00"));
            MasterTool.MasterToolOEMCustomization.ConfigureCustomization();
            try
            {
                using (var form = new Evsatro.Forms.AboutForm { ShowInTaskbar = false })
                {
                    form.Show();
                    // The expected title is built from ProductOEMCustomization.Name, so it holds
                    // for whatever name the customization above sets.
                    Assert.Equal("About " + Evsatro.Utilities.ProductOEMCustomization.Name, form.Text);
                }
            }
            finally
            {
                // The customization's default product and the dialog's key stay with the process.
                Key.LicenseKey.SetDefaultProduct(null);
                // The license is cleared together with the default product, so the next test
                // starts without either.
                Key.SoftwareInformation.Instance.License = null;
            }
        }

        [Fact]
        public void WizardNetworkPageGivesTheWizardModelOneModulePerSingleEthernetNetwork()
        {
            // Only this identification's target settings are changed below.
            var plc = new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = 4096, Id = "1000 0053", Version = "1.0.0.0" };
            var settings = (_3S.ElreVia.Core.TargetSettings.TargetSettingsManager.TargetSettings)CorePlatform.Get<_3S.ElreVia.Core.TargetSettings.ITargetSettingsManager>().Settings.GetTargetSettingsById(plc);
            // The maximum number of interfaces is stored as the string "2", and the page reports
            // it as MaximumNetworkNumber 2.
            settings.Values["mastertool_configuration/ethernet_extension_interface_config/max_interfaces"] = "2";

            using (var page = new Evsatro.Forms.Wizard.NetworkChoices.NetworkChoice(Evsatro.Forms.Wizard.NetworkChoices.NetworkName.EthNetwork))
            {
                // The page reads the settings of this identification here, so the settings value
                // must be stored before this call.
                page.UpdateControls(plc, false);
                // With one network chosen, the page's NetworkTypes are expected to give exactly
                // one type.
                page.NetworkNumber = 1;
                // One WizardModule is built for each type the page reports, as the wizard model
                // receives them; the null first argument is enough for reading NetworkType.
                var options = new Evsatro.Devices.Wizard.WizardOptions
                {
                    NewModules = page.NetworkTypes.Select(type => new Evsatro.DiagramEditor.Wizard.WizardModule(null, type)).ToList()
                };

                Assert.Equal(2, page.MaximumNetworkNumber);
                // Single fails the test if one Ethernet network yields more than one module.
                Assert.Equal(Evsatro.DiagramEditor.Wizard.NetworkType.SingleFailureDisable, options.NewModules.Single().NetworkType);
            }
        }

        [Fact]
        public void SoePageShowsAKeepAliveIntervalStoredBelowItsRangeAtTheRangesMinimum()
        {
            // the SOE parameter's keep-alive interval (1 to 60) stored as 0
            var soe = new _3S.ElreVia.DeviceObject.Parameter { Id = 2147484930L };
            // The stored value "0" lies below the minimum of 1 that is set on the next line.
            var keepAlive = soe.AddSubElement("KEEP_ALIVE_INTERVAL", "INT", "0");
            keepAlive.MinValue = "1";
            keepAlive.MaxValue = "60";
            // The default of 10 lets the assertion tell clamping to the minimum apart from falling
            // back to the default.
            keepAlive.DefaultValue = "10";

            using (var page = new Evsatro.Forms.ModulePages.CPU.CpuSoeConfigurationControl())
            {
                // ConnectorOf hands the page the same in-memory connector, so no project is
                // needed.
                page.Reload(new ConnectorOf(new _3S.ElreVia.DeviceObject.Connector().Add(soe)));
                // The page shows 1, the range's minimum, and neither the stored 0 nor the default
                // 10.
                Assert.Equal(1, Find<NumericUpDown>(page, "keepAliveIntervalNud").Value);
            }
        }

        [Fact]
        public void ConsumptionPromptClosesAtOnceOnceNotToBeShownAgain()
        {
            using (var prompt = new Evsatro.Forms.PromptBox { ShowInTaskbar = false })
            {
                // The check box is ticked before the dialog is shown, as a stored choice would
                // tick it.
                prompt.dontShowAgainCheckBoxCurrentConsumption.Checked = true;
                Assert.True(prompt.DontShowAgainCheckBoxCurrentConsumption);

                // ShowDialog returns Cancel without any user input, which also keeps the test from
                // blocking.
                Assert.Equal(DialogResult.Cancel, prompt.ShowDialog());
            }
        }

        [Fact]
        public void WizardFreeTaskPageHandsTheWizardEachProgramWithTheLanguageChosen()
        {
            // The engine is started so that the language's factory can be resolved.
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // This GUID is both the POU's included language and the page's default language, and
            // the result is expected to use the ST factory.
            var st = new System.Guid("cc393387-a21c-4f68-a3e3-84c36951965d");
            var pou = new CodeBase.Customization.Pou(new CodeBase.Customization.Serializable.OemPou
            {
                ProgramName = "FreePrg",
                GroupString = "Free task",
                IncludedLanguages = new[] { new CodeBase.Customization.Serializable.OemIncludedLanguage { Value = st.ToString() } },
                ExcludedLanguages = new CodeBase.Customization.Serializable.OemExcludedLanguage[0]
            });
            // The page fills this dictionary, keyed by wizard object, with the factory chosen for
            // each program.
            var programs = new System.Collections.Generic.Dictionary<CodeBase.Customization.IWizardObject, _3S.ElreVia.ImplementationObject.IImplementationObjectFactory>();

            using (var page = new Evsatro.Forms.Wizard.FreeTaskProgramControl())
            {
                // LoadObjects must come before SetDefaultLanguage and AddProgramsToList, since
                // both work on the loaded POUs.
                page.LoadObjects(new[] { pou }, false, false);
                page.SetDefaultLanguage(st, false, false);
                page.AddProgramsToList(programs);
            }

            // The indexer throws KeyNotFoundException if the page did not add the POU.
            Assert.IsType<_3S.ElreVia.STObject.STImplementationObjectFactory>(programs[pou]);
        }

        [Fact]
        public void WizardFreeTaskPageShowsARedundantOnlyProgramAgainWhenRedundancyIsTurnedBackOn()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var st = new System.Guid("cc393387-a21c-4f68-a3e3-84c36951965d");
            var pou = new CodeBase.Customization.Pou(new CodeBase.Customization.Serializable.OemPou
            {
                ProgramName = "RedundantPrg",
                GroupString = "Free task",
                OnlyRedundantProject = true,
                IncludedLanguages = new[] { new CodeBase.Customization.Serializable.OemIncludedLanguage { Value = st.ToString() } },
                ExcludedLanguages = new CodeBase.Customization.Serializable.OemExcludedLanguage[0]
            });

            using (var page = new Evsatro.Forms.Wizard.FreeTaskProgramControl())
            {
                // The POU is loaded with the second flag set to true; the next call then turns
                // redundancy off.
                page.LoadObjects(new[] { pou }, true, false);
                page.UpdateControlsState("Redundancy", false, false);
                // With redundancy off, the label of the POU that is only for redundant projects is
                // hidden.
                Assert.False(pou.LabelControl.Visible);

                page.UpdateControlsState("Redundancy", true, false);
                // Turning redundancy back on shows the label again, so hiding it is not permanent.
                Assert.True(pou.LabelControl.Visible);
            }
        }

        [Fact]
        public void ModbusMappingGridLeavesTheReadAreaOfAWriteRequestBlank()
        {
            // A request writing holding registers (function 16), with a read start the device keeps.
            var request = new _3S.ElreVia.DeviceObject.Connector().Add(2, "16").Add(3, "100").Add(6, "200");

            using (var page = new Evsatro.Forms.ModbusPageControl("1026 F002"))
            {
                var grid = page.MappingGridConfig;
                // The first column is built from the grid itself; the columns for parameters 3 and
                // 6 use GetColumnValueOrEmpty.
                grid.AddColumn(new Evsatro.Forms.Grids.ParameterColumn(grid));
                grid.AddColumn(new Evsatro.Forms.Grids.ParameterColumn(3L, Evsatro.Forms.Grids.ParameterColumn.GetColumnValueOrEmpty));
                grid.AddColumn(new Evsatro.Forms.Grids.ParameterColumn(6L, Evsatro.Forms.Grids.ParameterColumn.GetColumnValueOrEmpty));
                // The header names must be loaded, the rows initialized and then the row filled,
                // in this order.
                grid.LoadHeaderNames(request);
                grid.InitRows(2);
                grid.SetupMappingRow(request);

                // The cast to Control is needed for Find; the inner DataGridView is the one named
                // "grid".
                var row = Find<DataGridView>((Control)grid, "grid").Rows[0];
                // The first cell shows "0", the read start from parameter 3 is blank for a write
                // request, and parameter 6 shows its 200.
                Assert.Equal(new object[] { "0", string.Empty, "200" }, row.Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            }
        }

        [Fact]
        public void ModbusMappingGridIgnoresDeleteWhileRemoveIsDisabled()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // A request reading holding registers (function 3), so its row holds a read start.
            var request = new _3S.ElreVia.DeviceObject.Connector().Add(2, "3").Add(3, "100").Add(6, "200");
            // The flag is set only if the grid raises CommandButtonsClick, which a remove would
            // do.
            var removed = false;

            using (var page = new Evsatro.Forms.ModbusPageControl("1026 F002"))
            {
                // The page disables remove this way while logged in.
                page.QueryButtonsEnabled += (s, e) => e.Cancel = true;
                var grid = page.MappingGridConfig;
                grid.CommandButtonsClick += (s, e) => removed = true;
                // The grid is built the same way as in the previous test, but with one data column
                // and one row.
                grid.AddColumn(new Evsatro.Forms.Grids.ParameterColumn(grid));
                grid.AddColumn(new Evsatro.Forms.Grids.ParameterColumn(3L, Evsatro.Forms.Grids.ParameterColumn.GetColumnValueOrEmpty));
                grid.LoadHeaderNames(request);
                grid.InitRows(1);
                grid.SetupMappingRow(request);

                var view = Find<DataGridView>((Control)grid, "grid");
                view.Rows[0].Selected = true;
                // OnKeyDown is protected, so it is called through reflection; this delivers Delete
                // without the view needing focus or a message loop.
                typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(view, new object[] { new KeyEventArgs(Keys.Delete) });
            }

            // The assertion runs after the page is disposed, so any handler that ran during
            // disposal would also be counted.
            Assert.False(removed);
        }

        [Fact]
        public void MemoryCardDialogStoresTheApplicationPathInTheProjectsCardSettings()
        {
            var project = CorePlatform.CreateProject();
            // The frame gives the static ShowDialog below the project's PLC to edit.
            var frame = new _3S.ElreVia.DeviceEditor.DeviceEditorFrame(project.Handle, project.Plc);
            // Ticks every 50 ms run inside the dialog's modal loop, because ShowDialog keeps
            // pumping messages.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // ToList copies the matches first, since closing a dialog while iterating could
                // change Application.OpenForms.
                foreach (var dialog in Application.OpenForms.OfType<Evsatro.Forms.ModulePages.CPU.CpuParametersMemoryCardForm>().Where(d => d.Modal && d.Visible).ToList())
                {
                    dialog.PathToApplication = @"App\Application.crc";
                    // Setting DialogResult on a modal form closes it, which ends ShowDialog as an
                    // OK would.
                    dialog.DialogResult = DialogResult.OK;
                }
            };
            // forms other tests left behind are finalized and their messages handled before the modal loop starts
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            Application.DoEvents();
            // The timer starts only after the cleanup above, so the modal loop sees no leftover
            // forms.
            timer.Start();
            try
            {
                // This blocks until a timer tick closes the dialog.
                Evsatro.Forms.ModulePages.CPU.CpuParametersMemoryCardForm.ShowDialog(null, frame);
            }
            finally
            {
                // The timer is disposed even if the dialog throws, so it can't tick into a later
                // test.
                timer.Dispose();
                // The file of that name in the current directory is deleted, so the assertion
                // below can only read the project's auxiliary file entry.
                System.IO.File.Delete("Nexto.mcf");
            }

            // read back from the stored entry itself: reloading goes through every open editor's configuration
            var stored = new System.IO.MemoryStream();
            // The auxiliary file entry's bytes are copied into the stream.
            CorePlatform.ObjectMgr.GetAuxiliaryFileEntry(project.Handle, "Nexto.mcf", stored);
            // The stored bytes are decrypted with SdcConfiguration.DecryptAES and decoded as UTF-8
            // before the path element is searched.
            Assert.Contains(@"<PathToApplication>App\Application.crc</PathToApplication>", System.Text.Encoding.UTF8.GetString(Evsatro.Devices.SdcConfiguration.DecryptAES(stored.ToArray())));
        }

        [Fact]
        public void OpcDialogAddsTheNextPlcToTheOpcConfiguration()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // The OPC server's installation names its configuration file in the machine's registry.
            string file = System.IO.Path.GetTempFileName();
            // CreateSubKey under LocalMachine throws when the process lacks rights to write there;
            // the whole key tree is deleted in finally.
            using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Evsatro.Utilities.OPCPlcConfig.RegistryKeyPath))
                key.SetValue("INIFileName", file);
            try
            {
                var plcs = ShowDialogOfCommand<Evsatro.Forms.OPCConfig.OPCConfigForm, string[]>(new System.Guid("{fbf594b1-1a5a-4da8-b22f-3ff9840907ca}"), form =>
                {
                    // After one click on New, the list read next is expected to hold PLC01 and
                    // PLC02.
                    Find<Button>(form, "btnNewPLC").PerformClick();
                    var items = Find<ListBox>(form, "lbPlcs").Items.Cast<string>().ToArray();
                    // OK is what writes the configuration file that is checked below.
                    Find<Button>(form, "btnOk").PerformClick();
                    return items;
                });

                Assert.Equal(new[] { "PLC01", "PLC02" }, plcs);
                // Every line of the file is read, and one of them must be the section header of
                // the new PLC.
                Assert.Contains("[PLC:PLC02]", System.IO.File.ReadAllLines(file));
            }
            finally
            {
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(Evsatro.Utilities.OPCPlcConfig.RegistryKeyPath);
                System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// With the mapped value 12, data type module "0" gives the bit address %QX12.0 and module
        /// "1" gives the word address %QW12.
        /// </summary>
        [Theory]
        [InlineData("0", "%QX12.0")]
        [InlineData("1", "%QW12")]
        public void ModbusMappingColumnAddressesCoilsAsBitsAndRegistersAsWords(string dataTypeModuleId, string address)
        {
            // Only the device's module id differs between the two cases; parameter 3 holds 12 in
            // both.
            var mapping = new _3S.ElreVia.DeviceObject.Connector
            {
                Device = new _3S.ElreVia.DeviceObject.DeviceObject { DeviceIdentification = new _3S.ElreVia.DeviceObject.ModuleIdentification { ModuleId = dataTypeModuleId } }
            }.Add(3, "12");

            Assert.Equal(address, Evsatro.Forms.Grids.ParameterColumn.GetIecVarMappingColumnValue(3, mapping));
        }

        [Fact]
        public void IntegratedIoGvlDeclaresTheCpusIoStructureAndADirectTagOfEachMapping()
        {
            // A CPU made from its description: the integrated I/O connector (an object of its own)
            // holds the digital inputs' structure parameter.
            var (project, io) = Nx3003WithItsIoConnector("iocpu", 4098, "1.0.0.1", "<Parameter ParameterId='2147483648' Type='T_DIGITAL_INPUTS'><Component Identifier='Address' Type='std:STRING'><Default>ADR(IoConfig.DigitalInputs)</Default></Component></Parameter>");
            ((_3S.ElreVia.DeviceObject.CustomItemList)io.HostParameterSet.GetParameter(2147483648).CustomItems).Add("<StructVarType><Type>T_DIGITAL_INPUTS</Type></StructVarType>", -1);
            // Index 9 is the value that the existing assertion below traces to I11.
            var pump = new Evsatro.Devices.ModuleBindings.CPUs.XP315IoMappingsDigitalInputsBinding { VariableName = "Pump", Index = 9, DataType = "BOOL", Description = "Pump running" };

            // The four null arguments are the mapping lists that this test does not use.
            new Evsatro.Forms.Util.IntegratedIoGvl(project, new[] { pump }, null, null, null, null).Create();

            // The GVL is found by the fixed IntegratedIoGvlGuid that Create gave it, and its text
            // is read through the var declaration interface.
            var gvl = (_3S.ElreVia.VarDeclObject.ITextVarDeclObject)((_3S.ElreVia.GVLObject.IGVLObject)CorePlatform.ObjectMgr
                .GetObjectToRead(project.Handle, Evsatro.Devices.ModuleBindings.CPUs.IoConnectorCommon.IntegratedIoGvlGuid).Object).Interface;
            // Each line is trimmed and its runs of spaces collapsed, so the assertions don't
            // depend on how the declarations are aligned.
            var lines = gvl.TextDocument.Text.Split('\n').Select(line => System.Text.RegularExpressions.Regex.Replace(line.Trim(), " +", " ")).ToArray();
            Assert.Equal("VAR_GLOBAL", lines.First());
            Assert.Contains("DigitalInputs : T_DIGITAL_INPUTS; // Digital Inputs structure", lines);
            // Index 9 names the input by its octal digits, as the CPU's inputs are numbered.
            Assert.Contains("Pump : REFERENCE TO BOOL := DigitalInputs.I11; // Pump running", lines);
        }

        [Fact]
        public void IntegratedIoGvlTakesTheMappingsTheCpusIoConnectorObjectHolds()
        {
            // An NX3003 whose explicit I/O connector lists one digital input and one digital output mapping.
            string Mapping(long header, string name, string channel) =>
                "<Parameter ParameterId='" + header + "' Type='T_HEADER'>" + Component("FirstParameterId", (header + 2).ToString()) + Component("MaxCount", "2") + "</Parameter>"
                + "<Parameter ParameterId='" + (header + 2) + "' Type='T_MAPPING'>" + Component("Index", "0") + Component("VariableName", name) + Component("DataType", "BOOL")
                + Component("ChannelName", channel) + Component("Description", "") + "</Parameter>";
            // The header of the inputs, 0x80000700, and the header of the outputs, 0x80000780,
            // each hold one mapping: Start on I00 and Lamp on Q00.
            var (project, _) = Nx3003WithItsIoConnector("nx3003io", 4096, "1.0.0.0", Mapping(0x80000700, "Start", "I00") + Mapping(0x80000780, "Lamp", "Q00"));

            // Built from the project alone; InsertDefaultData is what reads the connector object's
            // mappings.
            var gvl = new Evsatro.Forms.Util.IntegratedIoGvl(project);
            gvl.InsertDefaultData();

            Assert.True(gvl.ShouldCreateDirectTags);
            // The casts check that each mapping became a binding of the right kind, and Single
            // checks that there is exactly one of each.
            Assert.Equal("Start", ((Evsatro.Devices.ModuleBindings.CPUs.CommonIoMappingsDigitalInputsBinding)gvl.DeviceBindingsDigitalInputsQuery.Single()).VariableName);
            Assert.Equal("Lamp", ((Evsatro.Devices.ModuleBindings.CPUs.CommonIoMappingsDigitalOutputsBinding)gvl.DeviceBindingsDigitalOutputsQuery.Single()).VariableName);
        }

        [Fact]
        public void SynchronismPageKeepsTheSntpTimeZoneOfADeviceWithoutATimeZoneParameter()
        {
            var sntp = new _3S.ElreVia.DeviceObject.Parameter { Id = 2147484929 };
            // Every other SNTP sub element is stored as a zero UDINT, so only TIMEZONE has a value
            // to keep.
            foreach (var name in new[] { "SNTP_SERVICE_ENABLE_DISABLE", "PERIOD_FOR_SNTP_SYNCHRONIZATION", "MIN_ERROR_BEFORE_CLOCK_UPDATE", "IP_ADD_OF_FIRST_SNTP_SERVER", "IP_ADD_OF_SECOND_SNTP_SERVER" })
                sntp.AddSubElement(name, "std:UDINT", "0");
            sntp.AddSubElement("TIMEZONE", "std:STRING", "-03.00");
            var conn = new _3S.ElreVia.DeviceObject.Connector().Add(sntp);

            using (var page = new Evsatro.Forms.ModulePages.CPU.CpuSynchronismControl())
            {
                // Reload and Save use the same connector, so any change the page makes shows up in
                // sntp.
                page.Reload(conn);
                page.Save(conn);
            }

            // The time zone must come through the round trip unchanged.
            Assert.Equal("-03.00", sntp.SubElements["TIMEZONE"].Value);
        }

        [Fact]
        public void IntegratedIoGvlBuildsNoMappingsForACpuWhoseIoConnectorHasNeitherMappingsNorAListHeader()
        {
            // The connector holds only the structure parameter, with no header and no mappings.
            var (project, _) = Nx3003WithItsIoConnector("iocpu", 4098, "1.0.0.1", "<Parameter ParameterId='2147483648' Type='T_DIGITAL_INPUTS'><Component Identifier='Address' Type='std:STRING'><Default>ADR(IoConfig.DigitalInputs)</Default></Component></Parameter>");

            var gvl = new Evsatro.Forms.Util.IntegratedIoGvl(project);
            gvl.InsertDefaultData();

            // Both queries are empty instead of failing on the missing header.
            Assert.Empty(gvl.DeviceBindingsDigitalInputsQuery);
            Assert.Empty(gvl.DeviceBindingsDigitalOutputsQuery);
        }

        /// <summary>
        /// A project whose NX3003 CPU is made from a description of the given type and version, installed in the program's device folder,
        /// whose explicit integrated I/O connector holds the given parameters and is an object of its own.
        /// </summary>
        private static (TestProject Project, _3S.ElreVia.DeviceObject.ExplicitConnector Io) Nx3003WithItsIoConnector(string name, int type, string version, string parameters)
        {
            // The description file is written into the Devices folder next to the test assembly,
            // under the given name.
            string folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(EvsatroFormsTests).Assembly.Location), "Devices");
            System.IO.Directory.CreateDirectory(folder);
            string id = Evsatro.Devices.ShapeControllers.Modules.NX3003.DeviceIdentificationId;
            // Only the type and version change between callers; the id is always the one of the
            // CPU's module class.
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, name + ".xml"), "<DeviceDescription><DeviceIdentification><Type>" + type + "</Type><Id>" + id + "</Id>"
                + "<Version>" + version + "</Version></DeviceIdentification><Name>" + name + "</Name><DriverInfo /><Connector ModuleType='60005' Role='Child' Interface='Nexto.IO' Explicit='true'>"
                + parameters + "</Connector></DeviceDescription>");
            // The engine is started before the device repository is asked for the description.
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // The repository is asked for the identification that the file just written declares.
            var cpu = _3S.ElreVia.DeviceObject.DeviceObject.FromDescription((_3S.ElreVia.Core.Device.DeviceDescription)CorePlatform.Get<_3S.ElreVia.DeviceObject.IDeviceRepository>()
                .GetDevice(new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = type, Id = id, Version = version }));
            var project = CorePlatform.CreateProjectWithCpu(cpu);
            // Single fails if the description yields anything but exactly one explicit connector.
            var io = cpu.Connectors.OfType<_3S.ElreVia.DeviceObject.ExplicitConnector>().Single();
            // Adding the connector under the CPU makes it an object of its own, named IO; -1 is
            // passed as the last argument.
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Cpu, System.Guid.NewGuid(), io, "IO", -1);
            return (project, io);
        }

        /// <summary>
        /// Builds a string component whose default is the value given, for the XML fragments above.
        /// </summary>
        private static string Component(string name, string value) =>
            "<Component Identifier='" + name + "' Type='std:STRING'><Default>" + value + "</Default></Component>";

        /// <summary>
        /// Runs the command as a menu click does (the command manager builds its arguments and runs it) and reads
        /// the modal dialog it opens; the dialog is left to close by what <paramref name="read"/> does, else cancelled.
        /// </summary>
        private static TResult ShowDialogOfCommand<TForm, TResult>(System.Guid command, System.Func<TForm, TResult> read) where TForm : Form
        {
            // The cast reaches ExecuteStandardCommand on the concrete command manager.
            var commands = (_3S.ElreVia.Core.CommandManager)CorePlatform.Get<_3S.ElreVia.Core.IEngine>().CommandManager;
            TResult result = default(TResult);
            bool shown = false;
            // Ticks come every 50 ms while the command's modal loop pumps messages, so the
            // callback runs while ExecuteStandardCommand is still blocked.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<TForm>().FirstOrDefault(f => f.Modal && f.Visible);
                if (form != null)
                {
                    // The timer stops before read runs, so read runs once even if it pumps
                    // messages itself.
                    timer.Stop();
                    shown = true;
                    result = read(form);
                    // If read did not close the dialog, Cancel closes it, which lets
                    // ExecuteStandardCommand return.
                    if (form.Visible)
                        form.DialogResult = DialogResult.Cancel;
                }
            };
            try
            {
                timer.Start();
                // This blocks until the dialog that the command opened is closed.
                commands.ExecuteStandardCommand(command, false);
            }
            finally
            {
                // Disposing the timer stops it even when the command throws or never opens a
                // dialog.
                timer.Dispose();
            }
            // Fails when no visible modal form of the requested type appeared during the command.
            Assert.True(shown);
            return result;
        }

        /// <summary>
        /// Gives a page one fixed connector, whatever GetConnector is asked.
        /// </summary>
        private sealed class ConnectorOf : Evsatro.Forms.Util.ParamLoader.IConnectorProvider
        {
            private readonly _3S.ElreVia.DeviceObject.IConnector _connector;

            public ConnectorOf(_3S.ElreVia.DeviceObject.IConnector connector) => _connector = connector;

            /// <summary>
            /// The isToModify flag is ignored: reading and modifying both get the same instance.
            /// </summary>
            public _3S.ElreVia.DeviceObject.IConnector GetConnector(bool isToModify) => _connector;
        }

        private static void CloseProjects()
        {
            var projects = (_3S.ElreVia.Core.ProjectManager)CorePlatform.Get<_3S.ElreVia.Core.IEngine>().Projects;
            foreach (var project in projects.Projects)
                projects.Close(project);
            // Raising Idle by hand lets idle-time handlers run without a message loop.
            Application.RaiseIdle(System.EventArgs.Empty);
            // Protections are reset after the projects close, so the next test starts without any.
            CorePlatform.Get<Protocols.PreventModification.IPreventObjectModification>().ResetAllProtections();
        }
    }
}
