/*
 * Runs the product's batch, standard and customized commands, and the guards on project objects,
 * through the CorePlatform test host. Each test builds a project with devices, POUs or language
 * models, runs a command through the command manager by GUID or by batch words, and then reads the
 * stored objects back to check the result. The constructor swaps the engine's message service for
 * a console one, and Dispose restores it and closes every project, so no test sees another's
 * project. Statics, files and license state that a test changes are reset in its own finally
 * block. The rack tests go through OnNx3008Rack, which installs the rack's product and undoes that
 * setup around each test.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Xunit;

namespace Tests.Parts
{
    /// <summary>048's own and customized commands and the services guarding the project, as the host reaches them.</summary>
    public class DiagramEditorCommandsTests : IDisposable
    {
        /// <summary>
        /// Cast to IEngine2 because only that interface offers SetMessageService, which the
        /// constructor and Dispose depend on.
        /// </summary>
        private readonly IEngine2 _engine = (IEngine2)CorePlatform.Get<IEngine>();

        /// <summary>
        /// Holds the service that was active before the test, so Dispose can put it back and later
        /// tests are not left with the console one.
        /// </summary>
        private readonly IMessageService _shown;

        public DiagramEditorCommandsTests()
        {
            // the batch mode's message service: a prompt answers its default, nothing is shown
            _shown = _engine.MessageService;
            // Must run after the field above captures the old service; in the reverse order the
            // original would be lost and never restored.
            _engine.SetMessageService(new Evsatro.Utilities.ConsoleMessageService());
        }

        /// <summary>The projects are closed after each test and the program idles with none open.</summary>
        public void Dispose()
        {
            // Restored before CloseAll, so the closing runs with the engine's own service again.
            _engine.SetMessageService(_shown);
            CorePlatform.CloseAll();
        }

        /// <summary>
        /// Fetched again on each access, so it always reflects the engine's current command
        /// manager.
        /// </summary>
        private static CommandManager Commands => (CommandManager)CorePlatform.Get<IEngine>().CommandManager;

        /// <summary>A project whose PLC is a Nexto controller (NX3003's target).</summary>
        private static TestProject CreateNextoProject()
        {
            // Only the TargetDeviceId of the NX3003 module's target pair is kept; it becomes the
            // Id of the PLC device below.
            string target = Evsatro.Devices.VickieDevices.VickieDeviceHelper.ToTargetCpuPair(new Evsatro.Devices.ShapeControllers.Modules.NX3003()).TargetDeviceId;
            return CorePlatform.CreateProject(new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4096, Id = target, Version = "1.0.0.0" } });
        }

        [Fact]
        public void ResettingADevicesParametersSetsThemToTheirDefaults()
        {
            var device = new DeviceObject();
            // The value 7 differs from the default 3, so the test can only pass if the command
            // really overwrote it.
            device.Connectors.Add(new Connector().Add(new Parameter { Id = 1, Value = "7", DefaultValue = "3" }));
            var project = CorePlatform.CreateProject();
            // The returned guid is the one the batch command later takes to find the device.
            Guid guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, "Device", -1);

            // The batch command is looked up by its words and receives the project handle,
            // formatted with the invariant culture, and the device guid as strings.
            Commands.GetBatchCommand(new[] { "device", "reset", "parameters" }).ExecuteBatch(new[] { project.Handle.ToString(CultureInfo.InvariantCulture), guid.ToString() });

            // The device is read back from the object manager by guid instead of through the local
            // instance, so the check sees what the command stored.
            var read = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, guid).Object;
            Assert.Equal("3", ((Connector)read.Connectors[0]).GetParameter(1).Value);
        }

        [Fact]
        public void SetRedundancySetsAPouApartFromRedundancyAndBack()
        {
            var project = CorePlatform.CreateProject();
            var redundancy = new _3S.ElreVia.Redundancy.RedundancyObject();
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), redundancy, "Redundancy Configuration", -1);
            // Looked up once and run twice; the arguments are a POU name and a flag, and the
            // assertions show MainPrg resolving to project.Pou.
            var command = Commands.GetBatchCommand(new[] { "set", "redundancy" });

            // With false the program becomes local, meaning it is held apart from redundancy; with
            // true it is taken out of that list again.
            command.ExecuteBatch(new[] { "MainPrg", "false" });
            Assert.Equal(new[] { project.Pou }, redundancy.GetLocalPrograms());

            command.ExecuteBatch(new[] { "MainPrg", "true" });
            Assert.Empty(redundancy.GetLocalPrograms());
        }

        [Fact]
        public void CleanAllDiscardsTheBuildMessagesAndNeverFails()
        {
            var project = CorePlatform.CreateProject();
            // a language model of the application with an error pragma: its build reports the error
            var models = ((_3S.ElreVia.Core.LanguageModel.LanguageModelManager)CorePlatform.Get<_3S.ElreVia.Core.LanguageModel.ILanguageModelManager>()).LanguageModels;
            Guid pou = Guid.NewGuid();
            models[pou] = "<language-model application-id=\"" + project.ActiveApplication + "\"><pou id=\"" + pou + "\"><body>{error 'broken'}</body></pou></language-model>";
            var storage = CorePlatform.Get<_3S.ElreVia.Core.Messages.IMessageStorage>();
            // The first compile message category among the system instances; messages are read and
            // checked per category.
            var category = _3S.ElreVia.Core.Components.ComponentManager.Singleton.InstanceFactory.SystemInstances.OfType<_3S.ElreVia.Core.Messages.CompileMessageCategory>().First();
            try
            {
                // The build has to run first, or the empty category after clean all would prove
                // nothing.
                Commands.ExecuteCommand(_3S.ElreVia.Core.LanguageModel.BuildCommand.Guid, new string[0]);
                Assert.Contains(storage.GetMessages(category), m => m.Text == "broken");

                Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.CleanAllCommandGuid, new string[0]);
                Assert.Empty(storage.GetMessages(category));
            }
            finally
            {
                models.Remove(pou);
            }

            // with no project open the host's clean all fails; the product's takes that failure
            ((ProjectManager)_engine.Projects).Close(project);
            Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.CleanAllCommandGuid, new string[0]);
        }

        [Fact]
        public void ReplaceDeviceIsEnabledOnlyForTheDeviceTypesThatMayBeReplaced()
        {
            var project = CorePlatform.CreateProject();
            Guid slave = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 18, Id = "Slave", Version = "1.0.0.0" } }, "Slave", -1);
            // The structured view supplies the nodes that the selection below is made of.
            var view = CorePlatform.ObjectMgr.GetStructuredView(project.Handle, Guid.Empty);
            Guid replace = Evsatro.Utilities.CodesysGuids.OriginalReplaceDeviceCommandGuid;
            // The customization is asked for enablement while given the original command; the
            // selection alone decides the answer.
            var customized = (ICustomizedStandardCommand)Commands.GetCustomizedCommand(replace);

            project.SelectedSVNodes = new[] { view.GetNode(slave) };
            // A device of the slave type is replaceable, so the command is enabled; the PLC node's
            // device is not, so it is disabled.
            Assert.True(customized.GetEnabled(Commands.GetCommand(replace)));
            project.SelectedSVNodes = new[] { view.GetNode(project.Plc) };
            Assert.False(customized.GetEnabled(Commands.GetCommand(replace)));
        }

        [Fact]
        public void AControllerModuleCannotBeDeleted()
        {
            var project = CorePlatform.CreateProject();
            var module = new DeviceObject { DeviceInfo = new DeviceInfo { Categories = new[] { 4102 } } };
            Guid guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), module, "Module", -1);

            // Both checks are needed: the throw shows the removal was refused, and the existence
            // check shows nothing was removed before the refusal.
            Assert.ThrowsAny<Exception>(() => CorePlatform.ObjectMgr.RemoveObject(project.Handle, guid));
            Assert.True(CorePlatform.ObjectMgr.ExistsObject(project.Handle, guid));
        }

        [Fact]
        public void AfterTheWizardTheMainProgramOfANextoControllerRefusesModification()
        {
            var project = CreateNextoProject();

            // Signals the wizard's completion for this project; only after that does modifying the
            // main POU throw.
            CorePlatform.Get<TargetWizard.ITargetWizardMonitor>().SendWizardProjectCompleted(project.Handle);

            Assert.ThrowsAny<Exception>(() => CorePlatform.ObjectMgr.GetObjectToModify(project.Handle, project.Pou));
        }

        [Fact]
        public void ReleaseNotesOfTheHelpMenuShowsTheProductsReleaseNotes()
        {
            // the release notes stand in the product's folder
            string folder = System.IO.Path.Combine(CodeBase.ProductDef.RootFolder, "Release Notes");
            string created = folder;
            // Climbs from the target folder to the topmost ancestor that does not exist yet; for
            // example, if RootFolder is missing but its parent exists, created becomes RootFolder,
            // so the finally block deletes every directory this test made.
            while (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(created))))
                created = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(created));
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "ReleaseNotes.rtf"), @"{\rtf1\ansi Version 3.75: the first release.}");
            string shown = null;
            // A forms timer ticks from whatever message loop runs while the command shows its
            // form, so the test can read and close the form without a user.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var notes = Application.OpenForms.OfType<Evsatro.Forms.Rnotes.ReleaseNotesForm>().FirstOrDefault();
                // The timer keeps ticking until the form is open; it stops on the first tick that
                // finds the form, so the form is read only once.
                if (notes != null)
                {
                    timer.Stop();
                    shown = notes.NotesTextBox.Text;
                    // Setting DialogResult closes a form shown as a dialog, which lets
                    // ExecuteStandardCommand return.
                    notes.DialogResult = DialogResult.OK;
                }
            };
            var releaseNotes = new Guid("{eb9059c4-92e9-41fc-ae25-e3818083b7bc}");
            timer.Start();
            try
            {
                // as the frame's Help menu runs it
                Assert.True(Commands.GetCommand(releaseNotes).IsVisible(false));
                Commands.ExecuteStandardCommand(releaseNotes, false);
            }
            finally
            {
                timer.Dispose();
                // Deletes the topmost directory the test created, which removes the notes file
                // with it.
                System.IO.Directory.Delete(created, true);
            }

            // The box holds the plain text of the RTF, so the control words drop away and Trim
            // removes any trailing line break; if the form never opened, shown stays null and the
            // test fails here.
            Assert.Equal("Version 3.75: the first release.", shown.Trim());
        }

        [Fact]
        public void TheSimulationSwitchGivesACpuRedundantProjectsProgramsTheirSimulationTextsAndBack()
        {
            var project = CreateNextoProject();
            var bus = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 40064, Id = Evsatro.Devices.ShapeControllers.VickieBusMaster.DeviceIdentificationId, Version = "1.0.0.0" } };
            // The bus sits under the PLC and the CPU under the bus, and the returned guid is the
            // CPU's parent.
            Guid busGuid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), bus, "Bus", -1);
            var cpu = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4098, Id = Evsatro.Devices.ShapeControllers.Modules.NX3003.DeviceIdentificationId, Version = "1.0.0.0" } };
            // its CPU redundancy switched on
            cpu.Connectors.Add(new Connector { ModuleType = 40065 }.Add(2231369739L, "TRUE"));
            CorePlatform.ObjectMgr.AddObject(project.Handle, busGuid, Guid.NewGuid(), cpu, "CPU", -1);
            // A second program named ProtPrg, whose text is expected to be switched along with the
            // main program's.
            Guid protPrg = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new TestPou(), "ProtPrg", -1);
            // Reads a POU's implementation text through its read-only copy, so each assertion sees
            // the stored state after a switch.
            string Text(Guid pou) => ((_3S.ElreVia.STObject.ISTImplementationObject)((_3S.ElreVia.POUObject.IPOUObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, pou).Object).Implementation).TextDocument.Text;
            // the OEM's texts of the redundant programs
            Evsatro.Utilities.ProductInformationInfo.MainPrgImplementationCpuRedundancySimulation = "SimulatedRedundancy();";
            Evsatro.Utilities.ProductInformationInfo.XtormMainPrgImplementationCpuRedundancy = "Redundancy();";
            Evsatro.Utilities.ProductInformationInfo.ProtPrgImplementationCpuRedundancySimulation = "SimulatedProtection();";
            Evsatro.Utilities.ProductInformationInfo.ProtPrgImplementationCpuRedundancy = "Protection();";
            try
            {
                // as the Online menu runs the host's simulation toggle
                Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.SwitchSimulationModeActiveApplicationCommandGuid, new string[0]);
                Assert.Equal("SimulatedRedundancy();", Text(project.Pou));
                Assert.Equal("SimulatedProtection();", Text(protPrg));

                // The same toggle run a second time leaves simulation mode and writes back the
                // non-simulation texts.
                Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.SwitchSimulationModeActiveApplicationCommandGuid, new string[0]);
                Assert.Equal("Redundancy();", Text(project.Pou));
                Assert.Equal("Protection();", Text(protPrg));
            }
            finally
            {
                // Chained assignments clear both texts of each pair, so later tests see empty
                // texts again.
                Evsatro.Utilities.ProductInformationInfo.MainPrgImplementationCpuRedundancySimulation = Evsatro.Utilities.ProductInformationInfo.XtormMainPrgImplementationCpuRedundancy = string.Empty;
                Evsatro.Utilities.ProductInformationInfo.ProtPrgImplementationCpuRedundancySimulation = Evsatro.Utilities.ProductInformationInfo.ProtPrgImplementationCpuRedundancy = string.Empty;
            }
        }

        [Fact]
        public void AModuleAddedRemotelyIsDrawnInItsRackSlotAfterTheDiagramsRefresh()
        {
            DiagramEditorProjectWizardTests.InstallNx3008UnderTheLiteEdition();
            try
            {
                IProject project = DiagramEditorProjectWizardTests.CreateNx3008Project();
                var editor = (Evsatro.DiagramEditor.DiagramEditorWrapper)CorePlatform.Get<Evsatro.DiagramEditor.IDiagramEditorService>().OpenDiagramEditorIfNeeded(project.Handle);
                // Adds the named module to slot 4 of the rack; the refresh below has to redraw the
                // diagram so that the module's shape appears.
                Commands.ExecuteCommand(new Guid("{773E9882-B157-4640-A6A9-E362A5E391B4}"), new[] { "NX2001", "4" });

                editor.ForceRefresh();

                var shapes = editor.View.Document.ActiveLayer.OfType<Nevron.Diagram.NShape>().ToList();
                var rack = (Evsatro.Devices.DeviceData.DevicesBase.RackDataBase)editor.Configuration.GetRacks().First();
                // The rack shape's port at child index 4, the one the module in slot 4 must attach
                // to.
                var slot = (Nevron.Diagram.NPort)shapes.Single(s => s.UniqueId == rack.UniqueId).Ports.GetChildAt(4);
                var port = shapes.Single(s => s.UniqueId == rack.FindDeviceSlot(4)).Ports.OfType<Nevron.Diagram.NPort>().Single();
                // The module's single port has to point to that slot port and line up with it on
                // X, which shows the shape was placed in its slot and not just added.
                Assert.Same(slot, port.InwardPort);
                Assert.Equal(slot.Location.X, port.Location.X);
            }
            finally
            {
                // Undoes what the install and the wizard changed, including the license state, so
                // later tests start from the default product.
                CorePlatform.Get<Protocols.Diagnostic.IStoreDiagnosticVariable>().SetIsSeparateDiagnosticVariablesToProject(false);
                Key.LicenseKey.SetDefaultProduct(null);
                Key.SoftwareInformation.Instance.License = null;
            }
        }

        /// <summary>Add, Move and Delete Device Remotely, with the diagram editor the wizard opened (which adds each module disabled): the modules placed are enabled, and a two-slot module leaves no slot behind.</summary>
        [Fact]
        public void AddMoveAndDeleteDeviceRemotelyPlaceEnabledModulesAndFreeEverySlotOfATwoSlotOne()
        {
            OnNx3008Rack((project, rack) =>
            {
                IDeviceObject InSlot(int slot) => (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, rack.FindDeviceSlot(slot)).Object;

                // as a script or batch runs them: the module's name, its slot (and the slot to move it to)
                Commands.ExecuteCommand(new Guid("{773E9882-B157-4640-A6A9-E362A5E391B4}"), new[] { "NX8000", "2" });
                Guid added = rack.FindDeviceSlot(2);
                Assert.False(InSlot(2).Disable);

                Commands.ExecuteCommand(new Guid("{FFABD666-A7BA-434F-A54D-E72C7BADE6D5}"), new[] { "NX8000", "2", "4" });
                // The move leaves no object under the old guid, and the two-slot module then fills
                // slots 4 and 5 under a single guid.
                Assert.False(CorePlatform.ObjectMgr.ExistsObject(project.Handle, added));
                // Slots 2 and 3 are both empty, so no part of the two-slot module is left behind
                // at its old place.
                Assert.Equal(new[] { Guid.Empty, Guid.Empty }, new[] { rack.FindDeviceSlot(2), rack.FindDeviceSlot(3) });
                Assert.Equal(rack.FindDeviceSlot(4), rack.FindDeviceSlot(5));
                Assert.Equal(Evsatro.Devices.ShapeControllers.Modules.NX8000.DeviceIdentificationId, InSlot(4).DeviceIdentification.Id);
                Assert.False(InSlot(4).Disable);

                Commands.ExecuteCommand(new Guid("{66EE93EE-57E7-4EAC-B575-486448A6995E}"), new[] { "NX8000", "4" });
                // The delete frees both slots the module took, not just the one given.
                Assert.Equal(new[] { Guid.Empty, Guid.Empty }, new[] { rack.FindDeviceSlot(4), rack.FindDeviceSlot(5) });
            });
        }

        /// <summary>Move Device Remotely from a slot that holds no module: nothing is moved, and the command ends without an error.</summary>
        [Fact]
        public void MoveDeviceRemotelyFromAnEmptySlotMovesNothing()
        {
            OnNx3008Rack((project, rack) =>
            {
                Commands.ExecuteCommand(new Guid("{FFABD666-A7BA-434F-A54D-E72C7BADE6D5}"), new[] { "NX8000", "2", "4" });

                // Slot 4 staying empty shows that no module was created at the target either.
                Assert.Equal(new[] { Guid.Empty, Guid.Empty }, new[] { rack.FindDeviceSlot(2), rack.FindDeviceSlot(4) });
            });
        }

        /// <summary>Add Device Remotely given the module's name alone, as its own batch arguments hold no slot: the module goes to slot 2.</summary>
        [Fact]
        public void AddDeviceRemotelyWithoutASlotPlacesTheModuleInSlotTwo()
        {
            OnNx3008Rack((project, rack) =>
            {
                // Only the name is passed; the command falls back to slot 2.
                Commands.ExecuteCommand(new Guid("{773E9882-B157-4640-A6A9-E362A5E391B4}"), new[] { "NX8000" });

                var added = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, rack.FindDeviceSlot(2)).Object;
                Assert.Equal(Evsatro.Devices.ShapeControllers.Modules.NX8000.DeviceIdentificationId, added.DeviceIdentification.Id);
            });
        }

        /// <summary>Runs <paramref name="test"/> on a new NX3008 project of the Lite edition and its CPU's first rack, then resets what the wizard set.</summary>
        private static void OnNx3008Rack(Action<IProject, Evsatro.Devices.DeviceData.DevicesBase.RackDataBase> test)
        {
            DiagramEditorProjectWizardTests.InstallNx3008UnderTheLiteEdition();
            try
            {
                IProject project = DiagramEditorProjectWizardTests.CreateNx3008Project();
                // The CPU's object guid selects the configuration whose first rack is handed to
                // the test.
                var cpu = Evsatro.Devices.CoDeSysDeviceHelper.GetCpuDevice(project.Handle).MetaObject.ObjectGuid;
                test(project, Evsatro.Devices.DeviceData.Configuration.FindConfigurationForTarget(project.Handle, cpu).GetRacks().Cast<Evsatro.Devices.DeviceData.DevicesBase.RackDataBase>().First());
            }
            finally
            {
                // Runs even when the test throws, so the install's license and diagnostic settings
                // never leak into other tests.
                CorePlatform.Get<Protocols.Diagnostic.IStoreDiagnosticVariable>().SetIsSeparateDiagnosticVariablesToProject(false);
                Key.LicenseKey.SetDefaultProduct(null);
                Key.SoftwareInformation.Instance.License = null;
            }
        }
    }
}
