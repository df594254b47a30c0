/*
 * Online tests of the diagram editor plug-in against the platform's in-process device. Projects
 * made by the view tests' helpers are built, downloaded and logged in by executing frame commands.
 * The results are then read from the online manager, the language model, dialog controls or the
 * device's ServiceValues table. Dialogs and prompts are answered in-process: a WinForms timer
 * closes the CRC dialog while the modal command runs, and a RecordingMessageService replaces the
 * engine's message service inside a try block. Dispose logs out every open project's application,
 * closes the I/O simulator views and clears the simulator mapping store, and only then closes all
 * projects, so each application is still reachable through its open project when it is logged out.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.Communication;
using Evsatro.Forms.CRC;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's online services against the platform's in-process device: login, download, the
    /// application-CRC dialog, writing prepared values and the device clock.
    /// </summary>
    public class DiagramEditorOnlineTests : IDisposable
    {
        /// <summary>
        /// These are the command GUIDs the tests execute through the command manager, the way a
        /// menu entry would.
        /// </summary>
        private static readonly Guid DownloadCommand = new Guid("{0e1c5a8f-3d27-4b6e-9f41-7a2b8c6d5e93}");
        private static readonly Guid ApplicationCrcCommand = new Guid("{8e84b691-c09d-43a1-a437-3bf28c7fb5ed}");
        private static readonly Guid IoSimulatorCommand = new Guid("{1efe406c-21f4-49e6-ac68-9cca923eec19}");

        public void Dispose()
        {
            var projects = (ProjectManager)CorePlatform.Get<IEngine>().Projects;
            foreach (var project in projects.Projects)
            {
                // Each open project's active application is logged out if it is logged in, so no
                // login carries over into the next test.
                var application = CorePlatform.Get<IOnlineManager8>().GetApplication(project.ActiveApplication);
                if (application.IsLoggedIn)
                    application.Logout();
            }
            // I/O simulator views are found by their factory GUID and closed one by one.
            foreach (var view in CorePlatform.Get<IEngine>().Frame.GetViews(CodeBase.Guids.ObjectGuids.IoSimulatorFactoryGuid))
                CorePlatform.Get<IEngine>().Frame.CloseView(view);
            // the mappings the simulators closed put in the shared store, which only a simulator's next download clears
            _3S.ElreVia.Core.Components.ComponentManager.Singleton.GetSystemInstance<Evsatro.DiagramEditor.IoSimulator.IStoreIoSimulatorMapping>().Clear();
            CorePlatform.CloseAll();
        }

        /// <summary>
        /// Cast to the concrete manager, which offers ExecuteCommand with a GUID and arguments as
        /// well as GetCustomizedCommand.
        /// </summary>
        private static CommandManager Commands => (CommandManager)CorePlatform.Get<IEngine>().CommandManager;

        /// <summary>A Nexto project, built and downloaded (logged in) through the frame's commands.</summary>
        private static TestProject DownloadedNextoProject()
        {
            var project = DiagramEditorViewTests.NextoProject();
            DiagramEditorViewTests.AddCpu(project);
            // The build runs first so that the download has compiled code to send.
            Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.BuildCommandGuid, new string[0]);
            Commands.ExecuteCommand(DownloadCommand, new string[0]);
            return project;
        }

        /// <summary>Runs the CRC command as the frame does and gives the two ids its dialog shows.</summary>
        private static (string Cpu, string Project) ShowCrcDialog()
        {
            (string, string) shown = (null, null);
            // ExecuteCommand blocks while the modal dialog is open, so a timer on the same UI
            // thread polls every 50 ms for the form.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<CRCForm>().FirstOrDefault();
                if (form != null)
                {
                    // The timer is stopped before reading, so a later tick cannot act on the
                    // dialog again while it closes.
                    timer.Stop();
                    // Both text boxes are found by control name anywhere in the form. Single fails
                    // if a name is missing or appears twice.
                    shown = (form.Controls.Find("tbCpCodeID", true).Single().Text, form.Controls.Find("tbProjectCodeID", true).Single().Text);
                    // Setting DialogResult closes the modal form and lets ExecuteCommand return.
                    form.DialogResult = DialogResult.OK;
                }
            };
            try
            {
                timer.Start();
                // The arguments come from the command itself, as the frame makes them before
                // executing it.
                Commands.ExecuteCommand(ApplicationCrcCommand, ((IStandardCommand)Commands.GetCommand(ApplicationCrcCommand)).CreateBatchArguments());
            }
            finally
            {
                // The timer is disposed in finally, so a failing command leaves nothing ticking
                // into later tests.
                timer.Dispose();
            }
            // This stays (null, null) if the dialog never opened.
            return shown;
        }

        private static Guid CompiledCodeId(TestProject project)
        {
            // The second compiled id is discarded; only the code id is compared with the dialog.
            CorePlatform.Get<ILanguageModelManager21>().GetCompiledIds(project.ActiveApplication, out Guid codeId, out _);
            return codeId;
        }

        [Fact]
        public void LoggedInTheCrcCommandShowsTheControllersCodeIdBesideTheProjectsCompiledOne()
        {
            var project = DownloadedNextoProject();

            var (cpu, projectCode) = ShowCrcDialog();

            // Checked against Empty first, so an uncompiled application cannot pass just because
            // both ids are empty.
            Assert.NotEqual(Guid.Empty, CompiledCodeId(project));
            Assert.Equal(CompiledCodeId(project).ToString(), projectCode);
            Assert.Equal(projectCode, cpu);
        }

        [Fact]
        public void LoggedOutTheCrcCommandReadsTheCodeIdThroughALoginItCancelsAndStaysLoggedOut()
        {
            var project = DownloadedNextoProject();
            Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.LogoutActiveApplicationCommandGuid, new string[0]);
            // the project changes after the download: the controller keeps the code downloaded
            Guid downloaded = CompiledCodeId(project);
            // A language model with one extra POU replaces the application's model, so the next
            // build yields a new code id.
            var builder = new LanguageModelBuilder();
            ILanguageModel model = builder.CreateLanguageModel(project.ActiveApplication, Guid.Empty);
            model.AddPou(builder.CreatePou("Other", Guid.NewGuid()));
            CorePlatform.Get<ILanguageModelManager>().PutLanguageModel((ILanguageModelProvider)model, true);
            Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.BuildCommandGuid, new string[0]);

            var (cpu, projectCode) = ShowCrcDialog();

            // The controller still shows the downloaded id, which the command reads through a
            // login it makes itself.
            Assert.Equal(downloaded.ToString(), cpu);
            Assert.Equal(CompiledCodeId(project).ToString(), projectCode);
            Assert.NotEqual(cpu, projectCode);
            // The command's own login is undone, so the application ends logged out, as it
            // started.
            Assert.False(CorePlatform.Get<IOnlineManager8>().GetApplication(project.ActiveApplication).IsLoggedIn);
        }

        [Fact]
        public void WithNothingDownloadedTheCrcCommandShowsAnEmptyControllerCodeId()
        {
            DiagramEditorViewTests.AddCpu(DiagramEditorViewTests.NextoProject());
            Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.BuildCommandGuid, new string[0]);

            // With nothing downloaded the controller reports Guid.Empty, shown in its default form
            // of zeros with hyphens.
            Assert.Equal(Guid.Empty.ToString(), ShowCrcDialog().Cpu);
        }

        /// <summary>The frame's arguments for the host's write command, made by 048's customization of it.</summary>
        private static string[] WriteArguments()
        {
            // The customized command builds the arguments from the standard command it wraps. A
            // null result means the write is not to be made, which the secure-mode test relies on.
            var customized = (ICustomizedStandardCommand)Commands.GetCustomizedCommand(CodeBase.Guids.CommandGuids.WriteActiveApplicationCommand);
            return customized.CreateBatchArguments(false, (IStandardCommand)Commands.GetCommand(CodeBase.Guids.CommandGuids.WriteActiveApplicationCommand));
        }

        private static IOnlineVarRef Watch(TestProject project, string expression)
        {
            // The variable reference is resolved by its expression in the active application's
            // language model, then turned into a watch.
            return CorePlatform.Get<IOnlineManager8>().CreateWatch(CorePlatform.Get<ILanguageModelManager>().GetVarReference(project.ActiveApplication, expression));
        }

        [Fact]
        public void APreparedValueIsWrittenThroughTheCustomizedWriteCommandAndReadBack()
        {
            var project = DownloadedNextoProject();
            // Only a prepared value is set; nothing reaches the controller until the write command
            // runs.
            Watch(project, "MainPrg.x").PreparedValue = 7;

            Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.WriteActiveApplicationCommand, WriteArguments());

            // A new watch reads the value back from the device.
            Assert.Equal(7, Watch(project, "MainPrg.x").Value);
            // After the write, the online application holds no prepared references.
            Assert.Empty(((IOnlineApplication)CorePlatform.Get<IOnlineManager8>().GetApplication(project.ActiveApplication)).PreparedVarRefs);
        }

        [Fact]
        public void InSecureOnlineModeTheWriteIsAskedForAndNotMadeWithoutAYes()
        {
            var project = DownloadedNextoProject();
            // Secure online mode is switched on in the communication settings of the PLC object
            // read from the object manager.
            var plc = (DeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.Plc).Object;
            ((ICommunicationSettings2)plc.CommunicationSettings).SecureOnlineMode = true;
            Watch(project, "MainPrg.x").PreparedValue = 7;
            var engine = (IEngine2)CorePlatform.Get<IEngine>();
            var shown = engine.MessageService;
            // The engine's message service is swapped for a recording one, so the prompt needs no
            // user. The original is put back in finally.
            engine.SetMessageService(new RecordingMessageService());
            try
            {
                // the prompt's default is No
                Assert.Null(WriteArguments());
            }
            finally
            {
                engine.SetMessageService(shown);
            }
        }

        [Fact]
        public void TheClockServiceSetsTheControllersClockAndReadsIt()
        {
            var project = DownloadedNextoProject();
            // The in-process device keeps its service values in a table keyed by a pair of
            // numbers. The test seeds and reads that table directly.
            var device = (OnlineDevice)CorePlatform.Get<IOnlineManager8>().GetApplication(project.ActiveApplication).OnlineDevice;
            var services = CommunicationServices.Instance;

            // The date text is formatted in the current culture. This call, with a date and 1, is
            // the set request; the later call, with an empty text and 0, is the read.
            services.ExecuteService(new ClockServices(new DateTime(2026, 12, 13, 22, 30, 5).ToString(CultureInfo.CurrentCulture), 1));
            // Seeds the entry the read is expected to return. It differs from what was written, so
            // the read cannot pass by echoing the set.
            device.ServiceValues[(0x10260008, 0)] = new byte[] { 1, 2, 20, 27, 3, 4, 5, 0 };

            // The set request stored its eight bytes under the key pair ending in 1.
            Assert.Equal(new byte[] { 13, 12, 20, 26, 22, 30, 5, 0 }, device.ServiceValues[(0x10260008, 1)]);
            // The read returns the seeded bytes of the key pair ending in 0, not the bytes just
            // written.
            Assert.Equal(new byte[] { 1, 2, 20, 27, 3, 4, 5, 0 }, (byte[])services.ExecuteService(new ClockServices(string.Empty, 0)));
        }

        /// <summary>A service that fails (the clock's date text is no date) is reported, and the login made for it is logged out again.</summary>
        [Fact]
        public void AFailingServiceLogsOutTheLoginMadeForIt()
        {
            var project = DiagramEditorViewTests.NextoProject();
            DiagramEditorViewTests.AddCpu(project);
            // The application is taken before the service runs, so its login state can be checked
            // after the failure.
            var application = CorePlatform.Get<IOnlineManager8>().GetApplication(project.ActiveApplication);
            var engine = (IEngine2)CorePlatform.Get<IEngine>();
            var shown = engine.MessageService;
            var recorded = new RecordingMessageService();
            engine.SetMessageService(recorded);
            try
            {
                // No login took place before this call, so the service makes its own. On failure
                // it returns null instead of throwing.
                Assert.Null(CommunicationServices.Instance.ExecuteService(new ClockServices("31.13.2026 10:00:00", 1)));

                Assert.NotEmpty(recorded.Errors);
                Assert.False(application.IsLoggedIn);
            }
            finally
            {
                engine.SetMessageService(shown);
            }
        }

        [Fact]
        public void TheStatusBarShowsTheClientsConnectedToTheControllerWhileLoggedIn()
        {
            // as the frame's status bar creates its fields
            var field = (_3S.ElreVia.Core.Views.ITextStatusField)_3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance(new Guid("{FDA49DCE-D771-4BE9-A3E9-01BED0DD51D3}"));
            var project = DiagramEditorViewTests.NextoProject();
            var device = (OnlineDevice)CorePlatform.Get<IOnlineManager8>().GetApplication(project.ActiveApplication).OnlineDevice;
            // The client count is seeded before the download logs in, so the value is in place
            // when the field updates.
            device.ServiceValues[(0x10260009, 0)] = new byte[] { 3 };

            Commands.ExecuteCommand(DownloadCommand, new string[0]);

            Assert.True(field.Visible);
            // The expected text is formatted from the resource string with the count 3, in the
            // invariant culture.
            Assert.Equal(string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.ConnectedClientsStatusFieldText, 3), field.Text);
            Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.LogoutActiveApplicationCommandGuid, new string[0]);
            // Logging out hides the field again.
            Assert.False(field.Visible);
        }

        [Fact]
        public void ACommandsExceptionIsWrittenToAFileWithTheCommand()
        {
            // Nothing is logged in, so the logout command below throws.
            DiagramEditorViewTests.NextoProject();

            Assert.Throws<InvalidOperationException>(() => Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.LogoutActiveApplicationCommandGuid, new string[0]));

            // Files from earlier runs may already be in the temp folder, so Contains passes if any
            // one file names this command and its GUID.
            Assert.Contains(System.IO.Directory.GetFiles(System.IO.Path.GetTempPath(), "Command Exception *.txt").Select(System.IO.File.ReadAllText),
                text => text.Contains("Command Name: Logout") && text.Contains("Command Guid: " + CodeBase.Guids.CommandGuids.LogoutActiveApplicationCommandGuid));
        }
    
        [Fact]
        public void ALoginToAControllerUnderTheFirmwareItsDescriptionAsksForIsReported()
        {
            var project = DiagramEditorViewTests.NextoProject();
            // The bus is found by name among the PLC's children.
            Guid bus = CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, project.Plc).SubObjectGuids.Single(g => CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, g).Name == "Bus");
            project.Cpu = CorePlatform.ObjectMgr.AddObject(project.Handle, bus, Guid.NewGuid(), new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 40065, Id = Evsatro.Devices.ShapeControllers.Modules.NX3010.DeviceIdentificationId, Version = "1.0.0.0" } }, "CPU", -1);
            var plc = (DeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.Plc).Object;
            // the controller's description asks for a firmware above the one it runs (its version)
            var settings = ((_3S.ElreVia.Core.TargetSettings.TargetSettingsManager.TargetSettings)CorePlatform.Get<_3S.ElreVia.Core.TargetSettings.ITargetSettingsManager>().Settings
                .GetTargetSettingsById(plc.DeviceIdentification)).Values;
            // The minimum is set in the target settings looked up by the PLC's identification. It
            // is removed in finally, so later logins see no minimum.
            settings["mastertool_configuration/minimum_required_firmware"] = "1.0.1.0";
            var engine = (IEngine2)CorePlatform.Get<IEngine>();
            var shown = engine.MessageService;
            var recorded = new RecordingMessageService();
            engine.SetMessageService(recorded);
            try
            {
                // the message names the firmware the controller runs, this version and the firmware it needs
                string Reported(string minimum) => string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.CustomizedLoginActiveApplicationCommand_CheckFirmwareVersion,
                    new Version(plc.DeviceIdentification.Version), Key.SoftwareInformation.CurrentVersion.StaggedLongVersion, minimum);
                Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.LoginActiveApplicationCommandGuid, new string[0]);
                // A minimum above the firmware the controller runs is reported as an error.
                Assert.Contains(Reported("1.0.1.0"), recorded.Errors);

                Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.LogoutActiveApplicationCommandGuid, new string[0]);
                // The errors are cleared, so the second check sees only the second login's
                // messages.
                recorded.Errors.Clear();
                settings["mastertool_configuration/minimum_required_firmware"] = "1.0.0.0";
                Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.LoginActiveApplicationCommandGuid, new string[0]);
                Assert.DoesNotContain(Reported("1.0.0.0"), recorded.Errors);
            }
            finally
            {
                engine.SetMessageService(shown);
                settings.Remove("mastertool_configuration/minimum_required_firmware");
            }
        }

        [Fact]
        public void WithTheMinimumFirmwareCheckSwitchedOffTheClusterCommandGoesOn()
        {
            DiagramEditorViewTests.NextoProject();
            var command = (IStandardCommand)Commands.GetCommand(new Guid("{f3bd5205-2485-46ab-8336-d6ccbad6a960}"));
            // This option is process-wide. It is reset in finally so later tests run with the
            // check on.
            Evsatro.Utilities.ConfigurationOptions.NotCheckMinimumRequiredFirmware.Value = true;
            try
            {
                // A non-null result means the command would go on. Per the test name, the minimum
                // firmware check would otherwise stop it.
                Assert.NotNull(command.CreateBatchArguments());
            }
            finally
            {
                Evsatro.Utilities.ConfigurationOptions.NotCheckMinimumRequiredFirmware.Value = false;
            }
        }

        [Fact]
        public void InSimulationTheIoSimulatorCommandShowsTheCpusIoAndAnInputClickedIsWrittenToTheController()
        {
            // an NX3003 with its integrated I/O connector (an object of its own, as its description gives it) and the integrated I/O list
            string id = Evsatro.Devices.ShapeControllers.Modules.NX3003.DeviceIdentificationId;
            // Adds one DINT parameter for each ParameterBind attribute on the binding's
            // properties, with its id, a name made of P and the id, and a default of 0. This gives
            // the connector every parameter the binding reads.
            string parameters = string.Concat(typeof(Evsatro.Devices.ModuleBindings.CPUs.NX3003IoDigitalInputsOutputsBinding).GetProperties()
                .SelectMany(property => property.GetCustomAttributes(typeof(CodeBase.DeviceBinding.ParameterBindAttribute), true).Cast<CodeBase.DeviceBinding.ParameterBindAttribute>())
                .Select(bind => "<Parameter ParameterId='" + bind.Id + "' Type='std:DINT'><Name>P" + bind.Id + "</Name><Default>0</Default></Parameter>"));
            var project = DiagramEditorViewTests.NextoProject();
            // Simulation mode is switched on before the CPU is added and before the login.
            Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.SwitchSimulationModeActiveApplicationCommandGuid, new string[0]);
            DiagramEditorViewTests.AddCpu(project, "", id, "<Connector ModuleType='60005' Role='Child' Interface='Nexto.IO' Explicit='true'>" + parameters + "</Connector>");
            // The global variable list takes the fixed GUID of the integrated I/O, which matches
            // the IntegratedIO names expected in the grid rows.
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Evsatro.Devices.ModuleBindings.CPUs.IoConnectorCommon.IntegratedIoGvlGuid, new _3S.ElreVia.GVLObject.GVLObject(), "IntegratedIO", -1);
            Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.LoginActiveApplicationCommandGuid, new string[0]);
            var command = (IStandardCommand)Commands.GetCommand(IoSimulatorCommand);
            Assert.True(command.Enabled);

            Commands.ExecuteCommand(IoSimulatorCommand, command.CreateBatchArguments());

            var view = (Evsatro.DiagramEditor.IoSimulator.IoSimulatorWrapper)CorePlatform.Get<IEngine>().Frame.GetViews(CodeBase.Guids.ObjectGuids.IoSimulatorFactoryGuid).Single();
            // The CPU's I/O is shown in a grid control named CPU inside the view.
            var grid = (DataGridView)view.Controls.Find("CPU", true).Single();
            // The test fixes the row count at 24. Row 0 is input I00, shown with its variable
            // path.
            Assert.Equal(24, grid.RowCount);
            Assert.StartsWith("I00 (IntegratedIO.DigitalInputs.I00)", (string)grid[0, 0].Value);
            // OnCellClick is protected, so it is invoked by reflection. The cell at column 1, row
            // 0 is the value cell of input I00.
            typeof(DataGridView).GetMethod("OnCellClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, 0) });
            // DoEvents lets the UI work queued by the click run before the values are read.
            Application.DoEvents();
            // The click wrote true to the controller, which a fresh watch reads back.
            Assert.Equal(true, Watch(project, "IntegratedIO.DigitalInputs.I00").Value);
            Assert.Equal(true, grid[1, 0].Value);
        }

        [Fact]
        public void TheIoSimulatorShowsEachInputBitOfAModuleAddedToTheRackAsAChannel()
        {
            DiagramEditorProjectWizardTests.InstallNx3008UnderTheLiteEdition();
            // an NX1001 (in the file the editor's tests give theirs) whose first mapped parameter, its mapping binding's first id, is a byte of two input bits
            string description = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(DiagramEditorOnlineTests).Assembly.Location), "Devices", "editornx1001.xml");
            // A single BYTE parameter with two BOOL components, so the simulator is expected to
            // show two rows, one per bit.
            System.IO.File.WriteAllText(description,
                "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>" + Evsatro.Devices.ShapeControllers.Modules.NX1001.DeviceIdentificationId + "</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>NX1001</Name><Vendor>" + Evsatro.Devices.Configurations.Helpers.DeviceHelper.VendorEvsatro + "</Vendor>"
                + "<Category>41110</Category><Connector ModuleType='63010' Role='Child' Interface='Nexto.CYTATRO'><Parameter ParameterId='16777218' Type='BYTE' Channel='Input' IecAddress='%IB10'><Name>Inputs</Name>"
                + "<Component Identifier='Input 00' Type='BOOL' /><Component Identifier='Input 01' Type='BOOL' /></Parameter></Connector></DeviceDescription>");
            try
            {
                DiagramEditorProjectWizardTests.CreateNx3008Project();
                // the Project menu's batch command: the module's name and its slot in the rack
                Commands.ExecuteCommand(new Guid("{773E9882-B157-4640-A6A9-E362A5E391B4}"), new[] { "NX1001", "2" });
                // Simulation is switched on and the application logged in before the simulator
                // command runs.
                Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.SwitchSimulationModeActiveApplicationCommandGuid, new string[0]);
                Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.LoginActiveApplicationCommandGuid, new string[0]);

                Commands.ExecuteCommand(IoSimulatorCommand, ((IStandardCommand)Commands.GetCommand(IoSimulatorCommand)).CreateBatchArguments());

                var view = (Evsatro.DiagramEditor.IoSimulator.IoSimulatorWrapper)CorePlatform.Get<IEngine>().Frame.GetViews(CodeBase.Guids.ObjectGuids.IoSimulatorFactoryGuid).Single();
                var grid = (DataGridView)view.Controls.Find("NX1001", true).Single();
                // Only the first 8 characters of each row's first cell, the component identifier,
                // are compared.
                Assert.Equal(new[] { "Input 00", "Input 01" }, grid.Rows.Cast<DataGridViewRow>().Select(row => ((string)row.Cells[0].Value).Substring(0, 8)));
            }
            finally
            {
                // its id is an EtherCAT slave's the scan tests install under another name
                System.IO.File.Delete(description);
                // Puts the diagnostic-variable option, the default product and the license back to
                // their cleared values for later tests.
                CorePlatform.Get<Protocols.Diagnostic.IStoreDiagnosticVariable>().SetIsSeparateDiagnosticVariablesToProject(false);
                Key.LicenseKey.SetDefaultProduct(null);
                Key.SoftwareInformation.Instance.License = null;
            }
        }

        /// <summary>
        /// Logins of a project with its main program set apart from redundancy, then of another with none set apart,
        /// then of that one with its main program set apart: each ends logged in.
        /// </summary>
        [Fact]
        public void ALoginAfterOneWithNothingSetApartFromRedundancyEnds()
        {
            // The batch command is looked up by its words, "set" and "redundancy". Its arguments
            // below are a POU name and false.
            var setRedundancy = Commands.GetBatchCommand(new[] { "set", "redundancy" });
            // Each login is asserted to end logged in before the application is returned.
            IOnlineApplication Login(TestProject project)
            {
                Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.LoginActiveApplicationCommandGuid, new string[0]);
                var application = CorePlatform.Get<IOnlineManager8>().GetApplication(project.ActiveApplication);
                Assert.True(application.IsLoggedIn);
                return application;
            }
            TestProject RedundancyProject()
            {
                var project = DiagramEditorViewTests.NextoProject();
                DiagramEditorViewTests.AddCpu(project);
                // Adds a redundancy configuration object under the application.
                CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new _3S.ElreVia.Redundancy.RedundancyObject(), "Redundancy Configuration", -1);
                return project;
            }
            try
            {
                var first = RedundancyProject();
                // Only the first project has MainPrg set apart before its login.
                setRedundancy.ExecuteBatch(new[] { "MainPrg", "false" });
                Login(first).Logout();
                // The first project is closed before the second opens, so the second becomes the
                // one the commands act on.
                CorePlatform.CloseAll();

                var second = RedundancyProject();
                Login(second).Logout();
                setRedundancy.ExecuteBatch(new[] { "MainPrg", "false" });
                // The case the test names: a login coming after one with nothing set apart.
                Login(second);
            }
            finally
            {
                // These hooks are static. Clearing them keeps later tests free of what the
                // redundancy command set.
                Evsatro.DiagramEditor.BehavioralHooks.RequestNonRedundant = Evsatro.DiagramEditor.BehavioralHooks.ModifiedNonRedundant = null;
            }
        }

        [Fact]
        public void ALoginAListenerCancelsEndsAsNotRunning()
        {
            var project = DiagramEditorViewTests.NextoProject();
            DiagramEditorViewTests.AddCpu(project);
            // The listener cancels every login with an exception, which reaches the caller of
            // ExecuteCommand.
            BeforeApplicationLoginEventHandler cancel = (sender, e) => e.Cancel(new InvalidOperationException("cancelled"));
            CorePlatform.Get<IOnlineManager8>().BeforeApplicationLogin += cancel;
            try
            {
                Assert.Throws<InvalidOperationException>(() => Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.LoginActiveApplicationCommandGuid, new string[0]));
            }
            finally
            {
                // The listener is removed in finally, so later logins in the process are not
                // cancelled.
                CorePlatform.Get<IOnlineManager8>().BeforeApplicationLogin -= cancel;
            }

            // what the save guards read as "the original login is running"
            Assert.False(Evsatro.DiagramEditor.Commands.CustomizedLoginActiveApplicationCommand.IsExecutingOriginalCommand);
        }

        [Fact]
        public void OutsideSimulationTheIoSimulatorCommandIsDisabledWhileLoggedIn()
        {
            // The project is downloaded outside simulation, so the application is logged in on the
            // device.
            DownloadedNextoProject();

            Assert.False(((IStandardCommand)Commands.GetCommand(IoSimulatorCommand)).Enabled);
        }
    }
}
