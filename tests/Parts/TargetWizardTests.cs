/*
 * Exercises the target wizard from the field-bus page model through to project creation. The first
 * two tests build an entry port from factory-made masters and slaves and check the Fieldbus XML it
 * writes. The other tests feed wizard XML to ICreateProject, or to commands run by GUID through
 * the command manager, and then inspect the objects, messages and undo steps that result.
 * InstallDevices writes the two device descriptions those tests need and must be called before
 * them. TestWizardProgramsServices registers the program groups PLC_PRG and Extra that the wizard
 * XML names.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.TaskConfig;
using CdsObjectsHelper.Pous;
using DependencyInjection;
using TargetWizard.Fieldbuses;
using TargetWizard.Programs;
using TargetWizard.Services;
using TargetWizard.TargetPages.FieldbusWizardPage.FieldbusModels;
using Utility.Xml.Exceptions;
using Evsatro.Devices.ShapeControllers.Modules;
using Xunit;

namespace Tests.Parts
{
    public class TargetWizardTests : IDisposable
    {
        /// <summary>
        /// xUnit disposes the test class after every test, so each test starts with all
        /// CorePlatform projects closed.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// Master has type 0x40 (64) and Slave has type 0x41. The entry-port tests check the
        /// written Id against Slave's "S".
        /// </summary>
        private static readonly DeviceIdentification Master = new DeviceIdentification { Type = 0x40, Id = "M", Version = "1.0" };
        private static readonly DeviceIdentification Slave = new DeviceIdentification { Type = 0x41, Id = "S", Version = "2.0" };

        [Fact]
        public void TheChosenFieldbusOfAnEntryPortIsWrittenAsWizardXml()
        {
            var factory = new WizardFieldbusFactory();
            // maxCount 4 sets the upper bound for how many copies of the slave can be chosen. The
            // test picks 2.
            var slave = factory.CreateSlave("Remote IO", Slave, maxCount: 4);
            var master = factory.CreateMaster("Bus master", Master, new[] { slave });
            var port = new EntryPortModel(factory.CreateEntryPoint("COM 1", new[] { master }, new[] { slave }));

            // Single requires exactly one device on the port with this display name. The cast
            // requires it to be a slave model so that Count can be set.
            var chosen = (FieldbusSlaveModel)port.FieldbusDevices.Single(d => d.DisplayName == "Remote IO");
            port.SelectedDevice = chosen;
            chosen.Count = 2;
            // A count of 2 produces two Fieldbus elements, and the space in "Remote IO" becomes an
            // underscore in each Name.
            var xml = port.ProcessEntryPortXml();

            Assert.Equal("COM 1", (string)xml.Attribute("Name"));
            Assert.Equal(new[] { "Remote_IO", "Remote_IO" }, xml.Elements("Fieldbus").Select(f => (string)f.Attribute("Name")));
            // The written Id comes from the slave's DeviceIdentification.
            Assert.Equal("S", (string)xml.Element("Fieldbus").Attribute("Id"));
        }

        [Fact]
        public void ASlaveChosenOnAnEntryPortWithoutInterfaceIsWrittenOnce()
        {
            var factory = new WizardFieldbusFactory();
            var slave = factory.CreateSlave("Remote IO", Slave, maxCount: 4);
            // The port gets no masters, only the slave, so there is no interface on it.
            var port = new EntryPortModel(factory.CreateEntryPoint("COM 1", new IWizardFieldbusMaster[0], new[] { slave }));

            // as the page's combo box chooses it: no count is set
            port.SelectedDevice = port.FieldbusDevices.Single(d => d.DisplayName == "Remote IO");

            // With Count left unset, the slave is still written once rather than not at all.
            Assert.Equal(new[] { "Remote_IO" }, port.ProcessEntryPortXml().Elements("Fieldbus").Select(f => (string)f.Attribute("Name")));
        }

        [Fact]
        public void AProjectIsBuiltFromTheWizardXml()
        {
            InstallDevices();
            // The XML describes the target, one master on COM 1 whose Type 64 and Id match
            // wizardmaster.xml, and two POUs: PLC_PRG in LD and Extra in ST.
            var wizardXml = XDocument.Parse(
                "<Wizard><Target Name='Device' Type='4096' Id='4700 0001' Version='1.0.0.0' />" +
                "<Fieldbuses><EntryPort Name='COM 1'><Fieldbus Id='4700 0002' Type='64' Name='Master' /></EntryPort></Fieldbuses>" +
                "<Programming><Pou Name='PLC_PRG' Language='LD' /><Pou Name='Extra' Language='ST' /></Programming></Wizard>");

            var project = CorePlatform.Get<ICreateProject>().Execute(Path.Combine(Path.GetTempPath(), "wizard", "Wizard.project"), wizardXml);

            var om = CorePlatform.ObjectMgr;
            // Named finds an object by name and fails unless exactly one object has that name, so
            // duplicate names in the project would break the test.
            IMetaObjectStub Named(string name) => om.GetAllObjects(project.Handle).Select(g => om.GetMetaObjectStub(project.Handle, g)).Single(s => s.Name == name);
            // The master must be created under the device object.
            Assert.Equal(Named("Device").ObjectGuid, Named("Master").ParentObjectGuid);
            var task = (ITaskObject)om.GetObjectToRead(project.Handle, Named("MainTask").ObjectGuid).Object;
            // Only PLC_PRG is attached to MainTask, with an interval of 20. Extra is created under
            // Application but is not scheduled.
            Assert.Equal(new[] { "PLC_PRG" }, task.POUs.Select(p => p.Name));
            Assert.Equal("20", task.Interval);
            var plcPrg = (IPOUObject)om.GetObjectToRead(project.Handle, Named("PLC_PRG").ObjectGuid).Object;
            // The LD language from the XML is carried onto the POU's implementation.
            Assert.Equal("LD", ((LanguageImplementationObject)plcPrg.Implementation).Language);
            Assert.Equal(Named("Application").ObjectGuid, Named("Extra").ParentObjectGuid);
        }

        [Fact]
        public void AWizardXmlNamingAnUnknownTargetModelIsReported()
        {
            // A GUID file name keeps runs from reading one another's XML.
            string xmlPath = Path.Combine(Path.GetTempPath(), "wizard", Guid.NewGuid().ToString("N") + ".xml");
            Directory.CreateDirectory(Path.GetDirectoryName(xmlPath));
            File.WriteAllText(xmlPath, "<Wizard><Target Name='Device' Model='No such model' /></Wizard>");
            var messages = CorePlatform.Get<IMessageStorage>();
            // Messages are counted before the command so that only the ones it adds are checked.
            // GetMessages can give null here, which is why the count falls back to 0.
            int before = messages.GetMessages(CorePlatform.Get<IMessageCategory>())?.Length ?? 0;

            // the command reports it and returns
            ((_3S.ElreVia.Core.ICommandManager7)CorePlatform.Get<_3S.ElreVia.Core.IEngine>().CommandManager).ExecuteCommand(new Guid("{B8E3A5B7-9D4F-4A9C-A6F0-1F2E3D4C5678}"), new[] { xmlPath, Path.ChangeExtension(xmlPath, ".project") });

            var added = messages.GetMessages(CorePlatform.Get<IMessageCategory>()).Skip(before).ToList();
            var error = Assert.Single(added);
            Assert.Equal(Severity.Error, error.Severity);
            // The single new error carries the default message of UnexpectedValueException for the
            // unknown Model.
            Assert.Equal(new UnexpectedValueException().Message, error.Text);
        }

        [Fact]
        public void WithTheFolderOptionOnTheProjectGetsAFolderOfItsOwn()
        {
            InstallDevices();
            var options = CorePlatform.Get<TargetWizard.Options.ITargetWizardOptions>();
            var folder = Path.Combine(Path.GetTempPath(), "wizard", Guid.NewGuid().ToString("N"));
            var wizardXml = XDocument.Parse("<Wizard><Target Name='Device' Type='4096' Id='4700 0001' Version='1.0.0.0' /></Wizard>");

            // The option is global, so finally turns it off again; otherwise later tests would
            // also get per-project folders.
            options.SetCreateDirectoryForProject(true);
            try
            {
                var project = CorePlatform.Get<ICreateProject>().Execute(Path.Combine(folder, "Plant.project"), wizardXml);

                Assert.True(options.CreateDirectoryForProject);
                // With the option on, a folder named after the file without its extension is
                // inserted, giving folder\Plant\Plant.project.
                Assert.Equal(Path.Combine(folder, "Plant", "Plant.project"), project.Path);
            }
            finally
            {
                options.SetCreateDirectoryForProject(false);
            }
        }

        [Fact]
        public void TheNewFromXmlCommandBuildsAProjectFromAWizardXmlFile()
        {
            InstallDevices();
            string folder = Path.Combine(Path.GetTempPath(), "wizard", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Plant.xml and the project path made by ChangeExtension share a folder, and the
            // Single lookup on Projects relies on that path.
            string xmlPath = Path.Combine(folder, "Plant.xml");
            File.WriteAllText(xmlPath,
                "<Wizard><Target Name='Device' Type='4096' Id='4700 0001' Version='1.0.0.0' />" +
                "<Fieldbuses><EntryPort Name='COM 1'><Fieldbus Id='4700 0002' Type='64' Name='Master' /></EntryPort></Fieldbuses>" +
                "<Programming><Pou Name='PLC_PRG' Language='LD' /><Pou Name='Extra' Language='ST' /></Programming></Wizard>");
            var engine = CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            int before = CorePlatform.Get<IMessageStorage>().GetMessages(CorePlatform.Get<IMessageCategory>())?.Length ?? 0;

            // as the frame's menu runs it with the arguments its file dialog gives
            ((_3S.ElreVia.Core.ICommandManager7)engine.CommandManager).ExecuteCommand(new Guid("{B8E3A5B7-9D4F-4A9C-A6F0-1F2E3D4C5678}"), new[] { xmlPath, Path.ChangeExtension(xmlPath, ".project") });

            var project = engine.Projects.Projects.Single(p => p.Path == Path.Combine(folder, "Plant.project"));
            var om = CorePlatform.ObjectMgr;
            var names = om.GetAllObjects(project.Handle).Select(g => om.GetMetaObjectStub(project.Handle, g).Name);
            // The first set may hold more objects than the five required names; only those five
            // must be present.
            Assert.Subset(new System.Collections.Generic.HashSet<string>(names), new System.Collections.Generic.HashSet<string> { "Device", "Master", "MainTask", "PLC_PRG", "Extra" });
            // Exactly one new message is added, at Information severity, when the build succeeds.
            Assert.Equal(Severity.Information, Assert.Single(CorePlatform.Get<IMessageStorage>().GetMessages(CorePlatform.Get<IMessageCategory>()).Skip(before)).Severity);
        }

        [Fact]
        public void AddingAControllerToAnOpenProjectIsOneUndoStep()
        {
            InstallDevices();
            // This is an already open project into which the command adds a second controller.
            var project = CorePlatform.CreateProject();
            var om = CorePlatform.ObjectMgr;
            var undo = (_3S.ElreVia.Core.Objects.IUndoManager2)om.GetUndoManager(project.Handle);
            int ended = 0;
            var outsideTheStep = new System.Collections.Generic.List<string>();
            EventHandler onEnded = (s, e) => ended++;
            // Records the name of any object added to this project while no compound action is
            // open, that is, outside the undo step.
            ObjectEventHandler onAdded = (s, e) => { if (e.ProjectHandle == project.Handle && !undo.InCompoundAction) outsideTheStep.Add(om.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid).Name); };
            // Both handlers are removed in finally so that they cannot count events from later
            // tests.
            undo.AfterEndCompoundAction += onEnded;
            om.ObjectAdded += onAdded;
            try
            {
                ((_3S.ElreVia.Core.ICommandManager7)CorePlatform.Get<_3S.ElreVia.Core.IEngine>().CommandManager).ExecuteCommand(new Guid("{2C8D8018-A524-4E12-97E0-FC7EE5819B38}"), new[]
                {
                    "<Wizard><Target Name='Second' Type='4096' Id='4700 0001' Version='1.0.0.0' />" +
                    "<Fieldbuses><EntryPort Name='COM 1'><Fieldbus Id='4700 0002' Type='64' Name='Master 2' /></EntryPort></Fieldbuses></Wizard>"
                });
            }
            finally
            {
                undo.AfterEndCompoundAction -= onEnded;
                om.ObjectAdded -= onAdded;
                ((_3S.ElreVia.Core.ProjectManager)CorePlatform.Get<_3S.ElreVia.Core.IEngine>().Projects).Close(project);
            }

            var names = om.GetAllObjects(project.Handle).Select(g => om.GetMetaObjectStub(project.Handle, g).Name).ToList();
            Assert.Contains("Second", names);
            Assert.Contains("Master 2", names);
            // Exactly one compound action ended and no object was added outside it, so the whole
            // addition undoes as one step.
            Assert.Equal(1, ended);
            Assert.Empty(outsideTheStep);
        }

        [Fact]
        public void OnANextoControllerTheNextoSystemWizardActionsRun()
        {
            // The target carries the controller family's identification id, so the wizard actions
            // for that family apply.
            var target = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4096, Id = NX3010.TargetIdentificationId, Version = "1.0.0.0" } };
            var project = CorePlatform.CreateProject(target);
            var om = CorePlatform.ObjectMgr;
            // as in a project the wizard makes, whose protections its last actions set
            CorePlatform.Get<Protocols.PreventModification.IPreventObjectModification>().ResetAllProtections();
            // the host's application, whose online settings the wizard sets
            om.RemoveObject(project.Handle, project.ActiveApplication);
            // The replaced application and a task configuration holding MainTask give the actions
            // an application and a task to configure.
            project.ActiveApplication = om.AddObject(project.Handle, project.Plc, Guid.NewGuid(), new _3S.ElreVia.ApplicationObject.ApplicationObject(), "Application", -1);
            project.Task = om.AddObject(project.Handle, om.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new TestTaskConfig(), "Task Configuration", -1), Guid.NewGuid(), new TestTask(), "MainTask", -1);
            var cpu = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4098, Id = NX3010.DeviceIdentificationId, Version = "1.0.0.0" } };
            cpu.Connectors.Add(new Connector { ModuleType = 4098 });
            cpu.Connectors.Add(new Connector { ModuleType = 63010 });
            om.AddObject(project.Handle, project.Plc, Guid.NewGuid(), cpu, "CPU", -1);
            var bus = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4098, Id = Evsatro.Devices.ShapeControllers.VickieBusMaster.DeviceIdentificationId, Version = "1.0.0.0" } };
            bus.Connectors.Add(new Connector { ModuleType = 0x9C80, Interface = "Nexto.MII" });
            om.AddObject(project.Handle, project.Plc, Guid.NewGuid(), bus, "Bus", -1);
            try
            {
                // The actions run inside a scope that refers to this project's PLC object, so the
                // services they resolve are bound to this project.
                CorePlatform.Get<DependencyInjection.Services.IRunReferencedScope>().Execute((CodeObject.ObjectRef)(project.Handle, project.Plc), services =>
                {
                    // The wizard XML the actions read must be set on the provider before any
                    // action runs.
                    services.GetService<TargetWizard.ITargetWizardXmlProvider>().WizardXml = XElement.Parse("<Wizard><Nexto><Profile Kind='Single' /></Nexto></Wizard>");
                    foreach (var action in services.GetService<TargetWizard.ITargetWizardAction[]>())
                        action.Execute();
                });

                var names = om.GetAllObjects(project.Handle).Select(g => om.GetMetaObjectStub(project.Handle, g).Name).ToList();
                // The actions are expected to add these global variable lists and to set the
                // task's priority to 13.
                Assert.Subset(new System.Collections.Generic.HashSet<string>(names), new System.Collections.Generic.HashSet<string> { "UserGVLs", "Qualities", "ReqDiagnostics", "Disables" });
                Assert.Equal("13", ((ITaskObject)om.GetObjectToRead(project.Handle, project.Task).Object).Priority);
            }
            finally
            {
                ((_3S.ElreVia.Core.ProjectManager)CorePlatform.Get<_3S.ElreVia.Core.IEngine>().Projects).Close(project);
                // the protections and the diagnostics setting the actions set hold for this project only
                CorePlatform.Get<Protocols.PreventModification.IPreventObjectModification>().ResetAllProtections();
                // Turns off the diagnostic-variable setting that the actions switched on.
                CorePlatform.Get<Protocols.Diagnostic.IStoreDiagnosticVariable>().SetIsSeparateDiagnosticVariablesToProject(false);
            }
        }

        /// <summary>
        /// Each call overwrites two descriptions: a PLC (4096, 4700 0001) with an Application, and
        /// a master of type 64 (4700 0002). These match the Type and Id values in the tests' wizard
        /// XML.
        /// </summary>
        internal static void InstallDevices()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(TargetWizardTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "wizardplc.xml"),
                "<DeviceDescription><DeviceIdentification><Type>4096</Type><Id>4700 0001</Id><Version>1.0.0.0</Version></DeviceIdentification>" +
                "<Name>Wizard PLC</Name><Application /></DeviceDescription>");
            File.WriteAllText(Path.Combine(folder, "wizardmaster.xml"),
                "<DeviceDescription><DeviceIdentification><Type>64</Type><Id>4700 0002</Id><Version>2.0.0.0</Version></DeviceIdentification>" +
                "<Name>Wizard master</Name></DeviceDescription>");
        }
    }

    /// <summary>
    /// A plug-in's program groups: the main program and an optional one.
    /// </summary>
    [TypeGuid("{9a3e5c71-2b4d-4f6e-8a0c-1d3f5b7e9c24}")]
    public class TestWizardProgramsServices : IServiceInitializer
    {
        public void Initialize(IServiceBuilder builder)
        {
            // The initializer is registered as transient, so each resolution creates a new one.
            builder.TransientServices.AddAs<IProgramsInitializer>().Service<TestProgramsInitializer>();
        }

        public class TestProgramsInitializer : IProgramsInitializer
        {
            public void Initialize(IDeviceIdentification targetIdentification, IProgramsBuilder builder)
            {
                // PLC_PRG may be ST or LD, while Extra is optional (true) and ST only.
                builder.AddMainGroup("PLC_PRG", new[] { IecLanguage.ST, IecLanguage.LD })
                    .AddProgram("Extra", true, new[] { IecLanguage.ST });
            }
        }
    }
}
