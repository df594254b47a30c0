using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using License.OccurrenceRegistry;
using Evsatro.Devices.ProjectUpdate;
using ProjectUpdate;
using Xunit;

namespace Tests.Parts
{
    public class ProjectUpdateTests : IDisposable
    {
        /// <summary>
        /// Closes the platform after each test, so a project opened or reopened by one test does
        /// not carry over to the next Start.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void TheBatchArgumentsGiveTheUpdateContextWithTheDevicesBeforeTheUpdate()
        {
            var project = Start();
            var io = new DeviceObject();
            // An extra device under the controller; the context's cache must still hold it as it
            // was before the update.
            var ioGuid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), io, "IO", -1);

            var context = new UpdateContextFactory(new[] { "4700 0001", "1.0.0.0", "Basic", "NoUI" }).Create();

            Assert.True(context.IsNoUI);
            // NewPlcDescription carries the target version from the arguments, while the project's
            // controller is still at 0.9.0.0.
            Assert.Equal("1.0.0.0", context.NewPlcDescription.DeviceIdentification.Version);
            Assert.Equal("Basic", context.NewProfileName);
            // The cache manager returns the object by its GUID, so actions can read devices as
            // they were before the update.
            Assert.IsType<DeviceObject>(context.CacheManager.GetObject(ioGuid).Object);
        }

        [Fact]
        public void TheRegisteredUpdateActionRecordsTheUpdateOfTheController()
        {
            var project = Start();
            var context = new UpdateContextFactory(new[] { "4700 0001", "1.0.0.0", "Basic", "noui" }).Create();

            // The action registered under this GUID records an UpdateDevice occurrence for the
            // controller and lets the pipeline continue.
            var action = (IUpdateProjectAction)ComponentManager.Singleton.CreateInstance(new Guid("{1D0ABC26-8E59-44E6-A7EE-FF8E7D1146FE}"));
            Assert.Equal(UpdateControl.Continue, action.Execute(context));

            // LoadOrCreate returns the project's occurrence registry; the newest entry is the last
            // one.
            var occurrence = CorePlatform.Get<IOccurrenceRegistryService>().LoadOrCreate(project.Handle).Occurrences.Last();
            Assert.Equal(OccurrenceActionEnum.UpdateDevice, occurrence.Action);
            Assert.Equal(project.Plc, occurrence.TargetGuid);
        }

        [Fact]
        public void TheUpdateCommandIsTheBatchCommandProjectUpdateAndIsGreyedOutInSimulation()
        {
            var project = Start();
            var command = (IStandardCommand)ComponentManager.Singleton.CreateInstance(new Guid("{53C84388-0B4D-4D13-B782-ADAE04118CF9}"));

            // BatchCommand is the word pair a batch call uses to reach this command.
            Assert.Equal(new[] { "project", "update" }, command.BatchCommand);
            Assert.True(command.Enabled);
            ((DeviceObject)CorePlatform.ObjectMgr.GetObjectToModify(project.Handle, project.Plc).Object).SimulationMode = true;
            // The same command object turns disabled once the controller is in simulation mode, so
            // Enabled reads the controller's current state on each call.
            Assert.False(command.Enabled);
        }

        [Fact]
        public void TheBatchRunGoesThroughTheThreePhasesAndTheStatusServiceShowsNoUpdateRunningAfterwards()
        {
            var project = Start();
            ((DeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.Plc).Object).Attributes["Owner"] = "Plant 1";
            var command = (IStandardCommand)ComponentManager.Singleton.CreateInstance(new Guid("{53C84388-0B4D-4D13-B782-ADAE04118CF9}"));
            var status = (ITargetUpdateInformationProvider)ComponentManager.Singleton.CreateInstance(new Guid("{D40915D6-F404-456A-9C6D-9437EF05A434}"));
            // The switch handler sets this when the new primary project is the same object Start
            // returned.
            var reopened = false;
            _3S.ElreVia.Core.PrimaryProjectSwitchedEventHandler switched = (o, n) => reopened |= n == project;
            // Subscribed before the run and removed in finally, so a failing run leaves no handler
            // on the engine for later tests.
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>().Projects.PrimaryProjectSwitched += switched;

            // The confirmations let the console run go on (ShowConfirmationMessage asks nothing without a UI),
            // the controller is replaced and the legacy update runs; then the other actions, then save, close, reopen.
            try
            {
                // The arguments match the context tests, so the run applies the same version and
                // profile and runs without a UI.
                command.ExecuteBatch(new[] { "4700 0001", "1.0.0.0", "Basic", "noui" });
                // the frame goes idle after the reopen: the remap the legacy update asked for, then the code the open asked for
                Application.RaiseIdle(EventArgs.Empty);
                Application.RaiseIdle(EventArgs.Empty);
            }
            finally
            {
                CorePlatform.Get<_3S.ElreVia.Core.IEngine>().Projects.PrimaryProjectSwitched -= switched;
            }

            // Read after the run: the controller carries the new version, and the Owner attribute
            // set before the update survives the replacement.
            var plc = (DeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.Plc).Object;
            Assert.Equal("1.0.0.0", plc.DeviceIdentification.Version);
            Assert.Equal("Plant 1", plc.Attributes["Owner"]);
            Assert.Equal(OccurrenceActionEnum.UpdateDevice, CorePlatform.Get<IOccurrenceRegistryService>().LoadOrCreate(project.Handle).Occurrences.Last().Action);
            Assert.True(reopened);
            // Both status flags are clear once the batch run has ended.
            Assert.False(status.IsExecuting);
            Assert.False(status.IsNoUiExecuting);
        }

        [Fact]
        public void AnsweringNoToTheConfirmationDialogStopsTheUpdateBeforeTheControllerIsReplaced()
        {
            var project = Start();
            var command = (IStandardCommand)ComponentManager.Singleton.CreateInstance(new Guid("{53C84388-0B4D-4D13-B782-ADAE04118CF9}"));

            // A WinForms timer ticks only while a message loop runs, which the dialog's modal loop
            // provides; it polls every 50 ms until the update dialog is open.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<ProjectUpdateDialog>().FirstOrDefault();
                if (dialog == null)
                    return;
                // Disposed before the click, so No is answered only once.
                timer.Dispose();
                ((Button)dialog.Controls.Find("btnNo", true)[0]).PerformClick();
            };
            timer.Start();
            // With no NoUI argument the confirmation dialog opens, and ExecuteBatch returns after
            // it is answered.
            command.ExecuteBatch(new[] { "4700 0001", "1.0.0.0", "Basic" });

            var plc = (DeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.Plc).Object;
            Assert.Equal("0.9.0.0", plc.DeviceIdentification.Version);
        }

        [Fact]
        public void AProfibusHeadOfAnOldRevisionIsAskedForAndNoStopsTheUpdate()
        {
            var project = Start();
            // Two GetDirectoryName calls go from the assembly file to its folder's parent, which
            // is passed as the product's folder.
            CodeBase.ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", Path.GetDirectoryName(Path.GetDirectoryName(typeof(ProjectUpdateTests).Assembly.Location)));
            var head = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 33, Id = Evsatro.Devices.ProfibusHelper.NX5110DeviceId, Version = "Revision=0.0.0.27, Build=1" } };
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), head, "Head", -1);
            var context = new UpdateContextFactory(new[] { "4700 0001", "1.0.0.0", "Basic" }).Create();
            var action = (IUpdateProjectAction)ComponentManager.Singleton.CreateInstance(new Guid("{EF9921EF-0A76-4D96-8909-5A0265D7A0BF}"));

            // The host's prompt asks; its No button answers.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // This prompt is found through any open form that has a button whose text is No.
                var no = Application.OpenForms.OfType<Form>().SelectMany(f => f.Controls.OfType<Button>()).FirstOrDefault(b => b.Text == "No");
                if (no == null)
                    return;
                timer.Dispose();
                no.PerformClick();
            };
            timer.Start();

            // Cancel is the action's result after the No answer.
            Assert.Equal(UpdateControl.Cancel, action.Execute(context));
        }

        [Fact]
        public void TheTargetDialogsDeviceFilterTakesTheControllersTheCatalogueShows()
        {
            Start();
            // The categories read the OEM file of the program's folder, as the program sets it up.
            CodeBase.ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", Path.GetDirectoryName(Path.GetDirectoryName(typeof(ProjectUpdateTests).Assembly.Location)));
            // 4096 in the descriptions below equals 0x1000, the first value passed to Create.
            var filter = ((Evsatro.DiagramEditor.IDeviceFilterFactory)ComponentManager.Singleton.CreateInstance(new Guid("{A19B6581-5770-4D85-AE73-A6708FD275E1}"))).Create(0x1000, 0x1006);
            // Builds a minimal description; the device argument is the opening Device tag, so a
            // case can add attributes to it.
            DeviceDescription Description(string device, int category) => new DeviceDescription(XElement.Parse(
                "<DeviceDescription>" + device + "<DeviceIdentification><Type>4096</Type><Id>4700 0009</Id><Version>1.0.0.0</Version></DeviceIdentification>" +
                "</Device><Category>" + category + "</Category></DeviceDescription>"));

            // The same controller passes with category 4096, fails when hidden in the catalogue,
            // and fails with category 64.
            Assert.True(filter.Match(Description("<Device>", 4096)));
            Assert.False(filter.Match(Description("<Device hideInCatalogue='true'>", 4096)));
            Assert.False(filter.Match(Description("<Device>", 64)));
        }

        [Fact]
        public void TheTargetDialogsProfileProviderReadsTheProfileTheProjectInformationNames()
        {
            var project = Start();
            var provider = CorePlatform.Get<IProfileProvider>();
            // With no project information object yet, the provider returns null.
            Assert.Null(provider.GetProfileNameFrom(project.Stub(project.Plc)));

            var info = new _3S.ElreVia.ProjectInfoObject.ProjectInfoObject();
            info.PutValue("Project Profile", "Basic");
            // The information object goes at the project root, with Guid.Empty as its parent,
            // under the fixed project-info GUID.
            CorePlatform.ObjectMgr.AddObject(project.Handle, Guid.Empty, Evsatro.Utilities.CodesysGuids.ProjectInfoObjectGuid, info, "Project Information", -1);

            Assert.Equal("Basic", provider.GetProfileNameFrom(project.Stub(project.Plc)));
        }

        [Fact]
        public void TheLastActionSavesClosesAndReopensTheProject()
        {
            var project = Start();
            var context = new UpdateContextFactory(new[] { "4700 0001", "1.0.0.0", "Basic", "noui" }).Create();
            var projects = CorePlatform.Get<_3S.ElreVia.Core.IEngine>().Projects;
            var steps = new System.Collections.Generic.List<string>();
            _3S.ElreVia.Core.Objects.ProjectSavingEventHandler saving = (s, e) => steps.Add("saved " + e.ProjectHandle);
            // Close and open are told apart by comparing the old project with this one; both
            // entries record the same handle.
            _3S.ElreVia.Core.PrimaryProjectSwitchedEventHandler switched = (o, n) => steps.Add((o == project ? "closed" : "opened") + " " + project.Handle);
            CorePlatform.ObjectMgr.ProjectSaving += saving;
            projects.PrimaryProjectSwitched += switched;

            var action = (IUpdateProjectAction)ComponentManager.Singleton.CreateInstance(new Guid("{B066172E-9D5F-4279-977F-3FB6563FFCDE}"));
            try
            {
                // The action saves, closes and reopens within Execute; the idle event then runs
                // the work the reopen queued.
                Assert.Equal(UpdateControl.Continue, action.Execute(context));
                // the frame goes idle after the reopen, which asked for the code of the project
                Application.RaiseIdle(EventArgs.Empty);
            }
            finally
            {
                CorePlatform.ObjectMgr.ProjectSaving -= saving;
                projects.PrimaryProjectSwitched -= switched;
            }

            // The order must be save, then close, then open.
            Assert.Equal(new[] { "saved " + project.Handle, "closed " + project.Handle, "opened " + project.Handle }, steps);
            // Assert.Same shows the reopened primary project is the very object Start returned.
            Assert.Same(project, projects.PrimaryProject);
        }

        [Fact]
        public void OnANextoControllerThePipelineRunsTheNextoSystemUpdateActions()
        {
            var project = Start();
            var om = CorePlatform.ObjectMgr;
            ((DeviceObject)om.GetObjectToModify(project.Handle, project.Plc).Object).DeviceIdentification = new DeviceIdentification { Type = 4096, Id = Evsatro.Devices.ShapeControllers.Modules.NX3010.TargetIdentificationId, Version = "1.0.0.0" };
            // the protections other tests' projects set
            CorePlatform.Get<Protocols.PreventModification.IPreventObjectModification>().ResetAllProtections();
            // The existing application is replaced by a fresh ApplicationObject, so its boot
            // settings can be checked afterwards.
            om.RemoveObject(project.Handle, project.ActiveApplication);
            var application = new _3S.ElreVia.ApplicationObject.ApplicationObject();
            project.ActiveApplication = om.AddObject(project.Handle, project.Plc, Guid.NewGuid(), application, "Application", -1);
            // The inner AddObject creates the task configuration under the new application, and
            // its GUID becomes the parent of a 20 ms MainTask.
            project.Task = om.AddObject(project.Handle, om.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new TestTaskConfig(), "Task Configuration", -1), Guid.NewGuid(), new TestTask { Interval = "20", IntervalUnit = "ms" }, "MainTask", -1);
            // A CPU with two connectors and a bus master whose connector has the interface named
            // here sit under the controller beside the application.
            var cpu = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4098, Id = Evsatro.Devices.ShapeControllers.Modules.NX3010.DeviceIdentificationId, Version = "1.0.0.0" } };
            cpu.Connectors.Add(new Connector { ModuleType = 4098 });
            cpu.Connectors.Add(new Connector { ModuleType = 63010 });
            om.AddObject(project.Handle, project.Plc, Guid.NewGuid(), cpu, "CPU", -1);
            var bus = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4098, Id = Evsatro.Devices.ShapeControllers.VickieBusMaster.DeviceIdentificationId, Version = "1.0.0.0" } };
            bus.Connectors.Add(new Connector { ModuleType = 0x9C80, Interface = "Nexto.MII" });
            om.AddObject(project.Handle, project.Plc, Guid.NewGuid(), bus, "Bus", -1);
            var context = new UpdateContextFactory(new[] { "4700 0001", "1.0.0.0", "Basic", "noui" }).Create();

            var bridge = (IUpdateProjectAction)ComponentManager.Singleton.CreateInstance(new Guid("{8F40FE87-DA78-4DE8-8BB1-E58E895A83F2}"));
            // as the pipeline runs it, with the update's status set
            UpdateProjectActiveApplication.SetStatus(true, true, context.NewPlcDescription, context.NewProfileName);
            try
            {
                Assert.Equal(UpdateControl.Continue, bridge.Execute(context));
            }
            finally
            {
                UpdateProjectActiveApplication.SetStatus(false, false);
                ((_3S.ElreVia.Core.ProjectManager)CorePlatform.Get<_3S.ElreVia.Core.IEngine>().Projects).Close(project);
            }

            // UpdateBootApplicationSettings, one of them, sets the boot application's creation
            Assert.True(((_3S.ElreVia.Core.Online.IBootApplicationSettings2)application.BootApplicationSettings).CreateBootApplicationOnDownload);
        }

        [Fact]
        public void ARedundancyObjectThatNoNavigatorShowsIsNotExportedAndNothingIsImportedBack()
        {
            var project = Start();
            var guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new _3S.ElreVia.Redundancy.RedundancyObject(), "Redundancy Configuration", -1);

            // Export returns false for an object no navigator shows; the import then brings
            // nothing back, and the object still exists.
            Assert.False(UpdateRedundancyConfiguration.ExportRedundancyConfiguration(CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, guid)));
            UpdateRedundancyConfiguration.ImportRedundancyConfiguration();
            Assert.True(CorePlatform.ObjectMgr.ExistsObject(project.Handle, guid));
        }

        /// <summary>
        /// A primary project with an older controller; the program runs with a profile.
        /// </summary>
        internal static TestProject Start()
        {
            // Device descriptions come from the target wizard tests' installer.
            TargetWizardTests.InstallDevices();
            var project = CorePlatform.CreateProject(new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4096, Id = "4700 0001", Version = "0.9.0.0" } });
            // A profile is created and activated only when none is active; otherwise the active
            // profile stays, whatever its name.
            if (ComponentManager.Singleton.ActiveProfile == null)
            {
                var profiles = Path.Combine(ComponentManager.Singleton.PlugInsFolder, "Profiles");
                Directory.CreateDirectory(profiles);
                // An empty file is enough for the Basic profile to be set active.
                File.WriteAllText(Path.Combine(profiles, "Basic.profile"), string.Empty);
                ComponentManager.Singleton.SetActiveProfile("Basic");
            }
            return project;
        }

        [Fact]
        public void TheProfileWrittenIntoTheProjectInformationIsTheCurrentProfileAndAnUnknownOneReadsAsTheFreeProfile()
        {
            var project = Start();
            CorePlatform.ObjectMgr.AddObject(project.Handle, Guid.Empty, Evsatro.Utilities.CodesysGuids.ProjectInfoObjectGuid, new _3S.ElreVia.ProjectInfoObject.ProjectInfoObject(), "Project Information", -1);

            // Writing a known profile name stores it, and it reads back unchanged.
            Evsatro.Devices.ProjectUpdate.ProjectUpdate.UpdateProjectInfoObject(project.Handle, "Machine");
            Assert.Equal("Machine", Evsatro.Devices.ProjectUpdate.ProjectUpdate.GetCurrentProfile(project.Handle));

            Evsatro.Devices.ProjectUpdate.ProjectUpdate.UpdateProjectInfoObject(project.Handle, "Basic");
            // Basic is not one of the names GetCurrentProfile knows, so it reads back as Single.
            Assert.Equal("Single", Evsatro.Devices.ProjectUpdate.ProjectUpdate.GetCurrentProfile(project.Handle));
        }
    }
}
