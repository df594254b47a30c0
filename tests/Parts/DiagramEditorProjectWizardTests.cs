using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.TaskConfig;
using CodeBase.Customization;
using CodeBase.Customization.Serializable;
using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.Wizard;
using Evsatro.DiagramEditor;
using Evsatro.DiagramEditor.Wizard;
using IntegrationTools.ArchitexToMasterTool;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's new-project wizard (ProjectWizard, TypeGuid 70bb23a0) creates a Nexto project: the
    /// controller with its application and bus, the CPU module in the diagram, the task
    /// configuration, the common GVLs and the wizard's programs.
    /// </summary>
    public class DiagramEditorProjectWizardTests : IDisposable
    {
        private static readonly Guid ProjectWizardGuid = new Guid("{70bb23a0-617b-4171-aa27-89c164e59c2b}");

        public DiagramEditorProjectWizardTests()
        {
            CorePlatform.Get<IEngine>();
            new DevicesLoader().OnAllSystemInstancesAvailable();
            // the product's start: the Lite edition, which covers the XP315
            MasterTool.MasterToolOEMCustomization.ConfigureCustomization();
            InstallNx3030();
        }

        public void Dispose()
        {
            CorePlatform.CloseAll();
            // the wizard keeps the diagnostic variables of the projects it creates apart
            CorePlatform.Get<Protocols.Diagnostic.IStoreDiagnosticVariable>().SetIsSeparateDiagnosticVariablesToProject(false);
            Key.LicenseKey.SetDefaultProduct(null);
            Key.SoftwareInformation.Instance.License = null;
        }

        [Fact]
        public void TheWizardCreatesANextoProjectWithItsBusCpuPowerSupplyGvlsAndPrograms()
        {
            var options = new WizardOptions { PlcIdentification = new DeviceIdentification { Type = 4096, Id = NX3030.TargetIdentificationId, Version = Version }, ProjectProfile = "Single", RackDeviceBase = (Evsatro.Devices.ShapeControllers.DevicesBase.RackBase)DeviceBuilder.GetDeviceByName("NX9010") };
            options.NewModules = new System.Collections.Generic.List<WizardModule> { new WizardModule(Description(NX8000.DeviceIdentificationId)), new WizardModule(Description(NX3030.DeviceIdentificationId)) };
            options.Programs.Add(new Pou(new OemPou { ProgramName = "MainPrg" }), new _3S.ElreVia.STObject.STImplementationObjectFactory());
            options.Programs.Add(new Pou(new OemPou { ProgramName = "UserPrg" }), new _3S.ElreVia.STObject.STImplementationObjectFactory());
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

            IProject project = new ProjectWizard().Execute("Wizard.project", folder, () => options);

            var objects = CorePlatform.ObjectMgr.GetAllObjects(project.Handle).Select(g => CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, g)).ToList();
            var plc = objects.Single(s => s.ParentObjectGuid == Guid.Empty && typeof(IDeviceObject).IsAssignableFrom(s.ObjectType));
            Assert.Equal(NX3030.TargetIdentificationId, DeviceId(plc));
            var bus = objects.Single(s => s.ParentObjectGuid == plc.ObjectGuid && s.Name == "Bus");
            var cpu = objects.Single(s => s.ParentObjectGuid == bus.ObjectGuid);
            Assert.Equal(NX3030.DeviceIdentificationId, DeviceId(cpu));
            Assert.Contains(objects, s => DeviceId(s) == NX8000.DeviceIdentificationId);
            Assert.Equal("SystemPOUs", Parent(objects, objects.Single(s => s.Name == "MainPrg" && typeof(IPOUObject).IsAssignableFrom(s.ObjectType))).Name);
            Assert.Equal("UserPOUs", Parent(objects, objects.Single(s => s.Name == "UserPrg" && typeof(IPOUObject).IsAssignableFrom(s.ObjectType))).Name);
            Assert.Equal(new[] { "Disables", "Qualities", "ReqDiagnostics" }, objects.Where(s => Parent(objects, s)?.Name == "UserGVLs").Select(s => s.Name).OrderBy(n => n));
            Assert.Contains(objects, s => typeof(ITaskConfigObject).IsAssignableFrom(s.ObjectType) && s.ParentObjectGuid == project.ActiveApplication);
            // the diagram shows the CPU module in front of its rack, which goes to the back
            var editor = ((_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame).GetEditorViews().OfType<DiagramEditorWrapper>().Single(e => e.ProjectHandle == project.Handle);
            var shapes = editor.View.Document.ActiveLayer.OfType<Nevron.Diagram.NShape>().ToList();
            Assert.Equal(0, shapes.Single(s => (s.Text ?? s.Name) == "NX9010").ZOrder);
            Assert.True(shapes.Single(s => s.UniqueId == cpu.ObjectGuid).ZOrder > 0);
        }

        [Fact]
        public void TheFramesNewProjectCommandOpensTheWizardWhichOffersNoControllerTheLicenceDoesNotCover()
        {
            EvsatroFormsStartTests.InstallSoftPlc();
            var engine = CorePlatform.Get<IEngine>();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Framed.project");
            string[] offered = null;
            EventHandler lookAndCancel = null;
            lookAndCancel = (sender, e) =>
            {
                var form = Application.OpenForms.OfType<Evsatro.Forms.Wizard.WizardForm>().FirstOrDefault();
                if (form == null)
                    return;
                Application.Idle -= lookAndCancel;
                offered = All(form).OfType<Evsatro.Forms.Wizard.NewProjectControl>().Single().PlcComboItems.OfType<Evsatro.Forms.Wizard.Entries.PlcDescriptionEntry>().Select(entry => entry.DeviceIdentification.Id).ToArray();
                ((Button)form.Controls.Find("cancelButton", true).Single()).PerformClick();
            };
            Application.Idle += lookAndCancel;

            // File > New Project... with the wizard's template (its TypeGuid), through the product's customized New
            ((CommandManager)engine.CommandManager).ExecuteCommand(Evsatro.Utilities.CodesysGuids.OriginalNewCommandGuid, new[] { path, ProjectWizardGuid.ToString() });

            Application.Idle -= lookAndCancel;
            // The OEM file allows the NX3010 and its description is installed, but no licence covers it.
            Assert.NotNull(offered);
            Assert.DoesNotContain(NX3010.TargetIdentificationId, offered);
            // the cancelled wizard closes the project it opened
            Assert.Null(engine.Projects.PrimaryProject);
        }

        [Fact]
        public void TheFramesWizardGivesAnNx3008ItsProfileAndTheIoRowsOfItsFamily()
        {
            InstallNx3008UnderTheLiteEdition();
            string[] rows = null;
            string profile = null;
            EventHandler chooseAndCancel = null;
            chooseAndCancel = (sender, e) =>
            {
                var form = Application.OpenForms.OfType<Evsatro.Forms.Wizard.WizardForm>().FirstOrDefault();
                if (form == null)
                    return;
                Application.Idle -= chooseAndCancel;
                // the NX3008 chosen on the wizard's first page
                var plcs = (ComboBox)form.Controls.Find("plcCombo", true).Single();
                plcs.SelectedItem = plcs.Items.OfType<Evsatro.Forms.Wizard.Entries.PlcDescriptionEntry>().Single(entry => entry.DeviceIdentification.Id == NX3008.TargetIdentificationId);
                rows = All(All(form).OfType<Evsatro.Forms.Wizard.IOConfigurationControl>().Single()).Where(c => c.Name == "Module1" || c.Name == "Module2").OrderBy(c => c.Name).Select(c => c.Text).ToArray();
                profile = All(form).OfType<Evsatro.Forms.Wizard.ProfileConfigurationControl>().Single().Profile;
                ((Button)form.Controls.Find("cancelButton", true).Single()).PerformClick();
            };
            Application.Idle += chooseAndCancel;

            // File > New Project... with the wizard's template
            ((CommandManager)CorePlatform.Get<IEngine>().CommandManager).ExecuteCommand(Evsatro.Utilities.CodesysGuids.OriginalNewCommandGuid,
                new[] { Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Io.project"), ProjectWizardGuid.ToString() });

            Application.Idle -= chooseAndCancel;
            Assert.Equal("Single", profile);
            Assert.Equal(new[] { "NX1001 digital inputs", "NX2001 transistor digital outputs" }, rows);
        }

        [Fact]
        public void TheFramesWizardGivesAnNx3008WithoutBusExpansionTheNotConnectedCableCode()
        {
            InstallNx3008UnderTheLiteEdition();
            string cable = null;
            EventHandler chooseAndCancel = null;
            chooseAndCancel = (sender, e) =>
            {
                var form = Application.OpenForms.OfType<Evsatro.Forms.Wizard.WizardForm>().FirstOrDefault();
                if (form == null)
                    return;
                Application.Idle -= chooseAndCancel;
                var plcs = (ComboBox)form.Controls.Find("plcCombo", true).Single();
                plcs.SelectedItem = plcs.Items.OfType<Evsatro.Forms.Wizard.Entries.PlcDescriptionEntry>().Single(entry => entry.DeviceIdentification.Id == NX3008.TargetIdentificationId);
                cable = form.Options.ExpansionCableType;
                ((Button)form.Controls.Find("cancelButton", true).Single()).PerformClick();
            };
            Application.Idle += chooseAndCancel;

            ((CommandManager)CorePlatform.Get<IEngine>().CommandManager).ExecuteCommand(Evsatro.Utilities.CodesysGuids.OriginalNewCommandGuid,
                new[] { Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Cable.project"), ProjectWizardGuid.ToString() });

            Application.Idle -= chooseAndCancel;
            // the code the bus expansion module's cable parameter takes, not the combo's text
            Assert.Equal("0", cable);
        }

        [Fact]
        public void TheFramesWizardRefusesIoPointsPastTheLiteEditionsLimit()
        {
            InstallNx3008UnderTheLiteEdition();
            bool nextWithPoints = true, nextWithoutPoints = false;
            EventHandler enter = null;
            enter = (sender, e) =>
            {
                var form = Application.OpenForms.OfType<Evsatro.Forms.Wizard.WizardForm>().FirstOrDefault();
                if (form == null)
                    return;
                Application.Idle -= enter;
                // the NX3008 on its first rack (NX9001), 20 digital inputs on the I/O page: the unlicensed (Lite) edition's
                // limit, which no file gives, stops the wizard there until the points are taken back
                var plcs = (ComboBox)form.Controls.Find("plcCombo", true).Single();
                plcs.SelectedItem = plcs.Items.OfType<Evsatro.Forms.Wizard.Entries.PlcDescriptionEntry>().Single(entry => entry.DeviceIdentification.Id == NX3008.TargetIdentificationId);
                var points = (NumericUpDown)All(form).Single(c => c.Name == "numericUpDown1");
                points.Value = 20;
                Button next = (Button)form.Controls.Find("nextButton", true).Single();
                while (next.Enabled && !points.Visible)
                    next.PerformClick();
                nextWithPoints = next.Enabled;
                points.Value = 0;
                nextWithoutPoints = next.Enabled;
                ((Button)form.Controls.Find("cancelButton", true).Single()).PerformClick();
            };
            Application.Idle += enter;

            ((CommandManager)CorePlatform.Get<IEngine>().CommandManager).ExecuteCommand(Evsatro.Utilities.CodesysGuids.OriginalNewCommandGuid,
                new[] { Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Io.project"), ProjectWizardGuid.ToString() });

            Application.Idle -= enter;
            Assert.False(nextWithPoints);
            Assert.True(nextWithoutPoints);
        }

        /// <summary>The profile chosen in the wizard is recorded in the CPU's connector, where Build finds it.</summary>
        [Fact]
        public void TheWizardRecordsTheChosenProfileWhereBuildFindsIt()
        {
            InstallNx3008UnderTheLiteEdition();
            int handle = CreateNx3008Project("Machine").Handle;
            var cpu = CorePlatform.ObjectMgr.GetAllObjects(handle).Select(g => CorePlatform.ObjectMgr.GetObjectToRead(handle, g).Object).OfType<IDeviceObject>().Single(d => d.DeviceIdentification.Id == NX3008.DeviceIdentificationId);
            var storage = CorePlatform.Get<_3S.ElreVia.Core.Messages.IMessageStorage>();

            CorePlatform.Get<IEngine>().CommandManager.GetCommand(_3S.ElreVia.Core.LanguageModel.BuildCommand.Guid).ExecuteBatch(new string[0]);

            Assert.Equal("'Machine'", cpu.Connectors.Cast<IConnector>().Single(c => c.HostParameterSet.Contains(ProfileParameter)).HostParameterSet.GetParameter(ProfileParameter).Value);
            Assert.DoesNotContain(Evsatro.Resources.Strings.ProjectConstraintsVerifier_ProfileDoesNotExistError, storage.Categories.SelectMany(storage.GetMessages).Select(m => m.Text));
        }

        /// <summary>048's Create Project Remotely (legacy arguments, as a script runs it) creates the NX3008's project through the wizard and rewrites its diagram's configuration kept in the project.</summary>
        [Fact]
        public void CreateProjectRemotelyCreatesAnNx3008ProjectAndSavesItsConfiguration()
        {
            InstallNx3008UnderTheLiteEdition();

            ((CommandManager)CorePlatform.Get<IEngine>().CommandManager).ExecuteCommand(new Guid("{30D37A32-3641-4763-8A45-A08A2CBE3377}"),
                new[] { "NX3008", "NX9001", "Single", "Structured Text (ST)", "--ForceLegacyMethod" });

            int handle = CorePlatform.Get<IEngine>().Projects.PrimaryProject.Handle;
            var configuration = Evsatro.Devices.DeviceData.Configuration.GetAvailableConfigurations(handle).Single();
            Assert.Contains(Evsatro.Devices.DeviceData.Configuration.GetAuxiliaryFileName(configuration.TargetId), CorePlatform.ObjectMgr.GetAuxiliaryFileEntries(handle));
        }

        /// <summary>
        /// 048's Update Project Configuration (as a script runs it) on the project Create Project Remotely made: the next run
        /// updates the program in its folder that the first one made, and a run with another profile records it in the project.
        /// </summary>
        [Fact]
        public void UpdateProjectConfigurationUpdatesTheProgramItMadeAndRecordsAnotherProfile()
        {
            InstallNx3008UnderTheLiteEdition();
            var commands = (CommandManager)CorePlatform.Get<IEngine>().CommandManager;
            commands.ExecuteCommand(new Guid("{30D37A32-3641-4763-8A45-A08A2CBE3377}"), new[] { "NX3008", "NX9001", "Single", "Structured Text (ST)", "--ForceLegacyMethod" });
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            string integration = Path.Combine(folder, "integration.json"), pous = Path.Combine(folder, "pous.json");
            File.WriteAllText(integration, JsonConvert.SerializeObject(new ProjectIntegration { POUsFilePath = pous }));
            void Run(string profile, string code)
            {
                File.WriteAllText(pous, JsonConvert.SerializeObject(new[] { new PouIntegration { Name = "POU_A", Folder = "IntegrationPOUs", VarDeclarationContent = "PROGRAM POU_A", CodeContent = code } }));
                commands.ExecuteCommand(new Guid("{EC26AAF9-1A64-4D34-8E90-4EA779952C43}"), new[] { "NX9001", profile, "10", "false", integration });
            }

            Run("Single", "x := 1;");
            Run("Machine", "x := 2;");

            int handle = CorePlatform.Get<IEngine>().Projects.PrimaryProject.Handle;
            var pou = (IPOUObject)CorePlatform.ObjectMgr.GetObjectToRead(handle, Assert.Single(CorePlatform.ObjectMgr.GetAllObjects(handle, "POU_A"))).Object;
            Assert.Equal("x := 2;", ((_3S.ElreVia.STObject.STImplementationObject)pou.Implementation).TextDocument.Text);
            Assert.Equal("Machine", Evsatro.Devices.ProjectUpdate.ProjectUpdate.GetCurrentProfile(handle));
        }

        /// <summary>048's Update Project Configuration (as a script runs it) sets each interface of its nets file, where the entry before names an interface of the same device of another module type.</summary>
        [Fact]
        public void UpdateProjectConfigurationSetsTheAddressOfEachInterfaceOfTheNetsFile()
        {
            InstallNx3008UnderTheLiteEdition();
            // the NX3008 with NET 1 and a NET 2 of another module type, each with its address, mask and gateway
            string Net(string name, int moduleType) => "<Connector ModuleType='" + moduleType + "' Role='Child' Explicit='true' Interface='Nexto.ETH' InterfaceName='" + name + "'>"
                + string.Concat(new[] { 1, 2, 3 }.Select(id => "<Parameter ParameterId='" + id + "' Type='std:STRING'><Name>P" + id + "</Name><Default>[0, 0, 0, 0]</Default></Parameter>")) + "</Connector>";
            InstallController("NX3008", NX3008.TargetIdentificationId, NX3008.DeviceIdentificationId, 63004, "<Connector ModuleType='63004' Role='Parent'><Parameter ParameterId='2147483762' Type='std:DINT'><Default>4</Default></Parameter></Connector>"
                + "<Connector ModuleType='40065' Role='Child'><Parameter ParameterId='2231369728' Type='std:DINT'><Default>0</Default><Custom><NX9001 /><NX9002 /></Custom></Parameter></Connector>" + Net("NET 1", 60000) + Net("NET 2", 60001));
            try
            {
                var commands = (CommandManager)CorePlatform.Get<IEngine>().CommandManager;
                commands.ExecuteCommand(new Guid("{30D37A32-3641-4763-8A45-A08A2CBE3377}"), new[] { "NX3008", "NX9001", "Single", "Structured Text (ST)", "--ForceLegacyMethod" });
                int handle = CorePlatform.Get<IEngine>().Projects.PrimaryProject.Handle;
                var nets = new[] { "NET 1", "NET 2" }.Select(name => CorePlatform.ObjectMgr.GetMetaObjectStub(handle, Assert.Single(CorePlatform.ObjectMgr.GetAllObjects(handle, name)))).ToArray();
                string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
                string integration = Path.Combine(folder, "integration.json"), netsFile = Path.Combine(folder, "nets.json");
                File.WriteAllText(integration, JsonConvert.SerializeObject(new ProjectIntegration { NetsFilePath = netsFile }));
                string cpu = CorePlatform.ObjectMgr.GetMetaObjectStub(handle, nets[0].ParentObjectGuid).Name;
                File.WriteAllText(netsFile, JsonConvert.SerializeObject(new[] { ("NET 1", 60000, "10.1.2.3"), ("NET 2", 60001, "10.2.2.3") }.Select(n => new NetworkIntegration
                    { DeviceName = cpu, InterfaceName = n.Item1, ConnectorModuleType = n.Item2, IPAddress = n.Item3, SubnetworkMask = "255.255.0.0", GatewayAddress = "0.0.0.0" })));

                commands.ExecuteCommand(new Guid("{EC26AAF9-1A64-4D34-8E90-4EA779952C43}"), new[] { "NX9001", "Single", "10", "false", integration });

                Assert.Equal(new[] { "[10, 1, 2, 3]", "[10, 2, 2, 3]" }, nets.Select(net => ((IExplicitConnector)CorePlatform.ObjectMgr.GetObjectToRead(handle, net.ObjectGuid).Object).HostParameterSet.GetParameter(1).Value));
            }
            finally
            {
                InstallNx3008UnderTheLiteEdition();
            }
        }

        /// <summary>048's Update Project Configuration (as a script runs it) places a new module of its modules file on the rack while another view than the diagram editor is in front.</summary>
        [Fact]
        public void UpdateProjectConfigurationAddsANewModuleWhileTheDiagramEditorIsNotInFront()
        {
            InstallNx3008UnderTheLiteEdition();
            var commands = (CommandManager)CorePlatform.Get<IEngine>().CommandManager;
            commands.ExecuteCommand(new Guid("{30D37A32-3641-4763-8A45-A08A2CBE3377}"), new[] { "NX3008", "NX9001", "Single", "Structured Text (ST)", "--ForceLegacyMethod" });
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            string integration = Path.Combine(folder, "integration.json"), modules = Path.Combine(folder, "modules.json");
            File.WriteAllText(integration, JsonConvert.SerializeObject(new ProjectIntegration { ModulesFilePath = modules }));
            // the modules on the rack kept where they are, and a new digital input module after them
            int handle = CorePlatform.Get<IEngine>().Projects.PrimaryProject.Handle;
            var rack = Evsatro.Devices.DeviceData.Configuration.GetAvailableConfigurations(handle).Single().GetRacks().Cast<Evsatro.Devices.DeviceData.DevicesBase.RackDataBase>().First();
            var placed = rack.Slots.GroupBy(slot => slot.Value).Select(g => new DeviceIntegration { IntegrationGuid = g.Key, Name = CorePlatform.ObjectMgr.GetMetaObjectStub(handle, g.Key).Name, RackSlot = g.First().Key });
            File.WriteAllText(modules, JsonConvert.SerializeObject(placed.Append(new DeviceIntegration { Name = "DI_1", DeviceIdentificationId = DeviceBuilder.GetDeviceByName("NX1001").DeviceId, RackSlot = rack.Slots.Keys.Max() + 1 })));

            // the bus's device editor in front
            var frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;
            var bus = CorePlatform.ObjectMgr.GetMetaObjectStub(handle, Assert.Single(CorePlatform.ObjectMgr.GetAllObjects(handle, "Bus")));
            frame.OpenEditorView(bus, frame.ViewFactoryManager.GetDefaultEditorViewFactory(bus.ObjectType, bus.EmbeddedObjectTypes), null);

            commands.ExecuteCommand(new Guid("{EC26AAF9-1A64-4D34-8E90-4EA779952C43}"), new[] { "NX9001", "Single", "10", "false", integration });

            Assert.Single(CorePlatform.ObjectMgr.GetAllObjects(handle, "DI_1"));
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control control) => control.Controls.OfType<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>The version of the descriptions these tests install (other tests install the same devices in other versions; a current one, whose MainPrg is no legacy one).</summary>
        private const string Version = "1.4.0.10";

        /// <summary>The CPU connector's parameter that holds the project's profile.</summary>
        private const long ProfileParameter = 2147605047;

        private static IDeviceDescription Description(string moduleId) => CorePlatform.Get<_3S.ElreVia.Core.Device.IDeviceRepository>().GetDevice(new DeviceIdentification { Type = 40065, Id = moduleId, Version = Version });

        private static string DeviceId(IMetaObjectStub stub) => (CorePlatform.ObjectMgr.GetObjectToRead(stub.ProjectHandle, stub.ObjectGuid).Object as IDeviceObject)?.DeviceIdentification.Id;

        private static IMetaObjectStub Parent(System.Collections.Generic.List<IMetaObjectStub> objects, IMetaObjectStub stub) => objects.SingleOrDefault(s => s.ObjectGuid == stub.ParentObjectGuid);

        /// <summary>The CPU's rack configuration (the number of racks, each rack's type and number), which the diagram editor writes.</summary>
        internal static string RacksParameter => "<Parameter ParameterId='2147483763' Type='localTypes:MultiRack'><Name>MultiRack</Name><Component Identifier='NumOfRacks' Type='UINT'><Default>0</Default></Component>"
            + string.Concat(Enumerable.Range(0, 32).Select(i => "<Component Identifier='Rack_" + i + "_Type' Type='UINT'><Default>0</Default></Component><Component Identifier='Rack_" + i + "_ID' Type='UINT'><Default>0</Default></Component>")) + "</Parameter>";

        /// <summary>The NX3030 controller (with its application and its bus) its CPU module, the NX8000 power supply and the wizard's I/O modules, installed in the program's device folder.</summary>
        internal static void InstallNx3030()
        {
            string devices = Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorProjectWizardTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(devices);
            string vendor = "<Vendor>" + Evsatro.Devices.Configurations.Helpers.DeviceHelper.VendorEvsatro + "</Vendor>";
            File.WriteAllText(Path.Combine(devices, "wizardnx3030bus.xml"),
                "<DeviceDescription><DeviceIdentification><Type>40064</Type><Id>" + VickieBusMaster.DeviceIdentificationId + "</Id><Version>" + Version + "</Version></DeviceIdentification><Name>Bus</Name>" + vendor + "<Connector ModuleType='40064' Role='Child' Interface='Nexto.MII' /></DeviceDescription>");
            InstallController("NX3030", NX3030.TargetIdentificationId, NX3030.DeviceIdentificationId, 63030);
            InstallController("NX3010", NX3010.TargetIdentificationId, NX3010.DeviceIdentificationId, 63010);
            File.WriteAllText(Path.Combine(devices, "wizardnx8000.xml"),
                "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>" + NX8000.DeviceIdentificationId + "</Id><Version>" + Version + "</Version></DeviceIdentification><Name>NX8000</Name>" + vendor
                + "<Category>48000</Category><Connector ModuleType='63010' Role='Child' /></DeviceDescription>");
            InstallWizardModules();
        }

        /// <summary>
        /// The I/O modules of the OEM file's families, whose descriptions every wizard run reads (the product's set has them), installed
        /// in an old version (the descriptions other tests install come first). Install them before the first wizard run: the run keeps the families it read.
        /// </summary>
        internal static void InstallWizardModules()
        {
            string devices = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorProjectWizardTests).Assembly.Location), "Devices")).FullName;
            // each in its category (digital inputs, digital outputs, other I/O), as the product's descriptions are
            foreach (var (name, category) in new[] { ("NX1001", 41110), ("NX2001", 41120), ("NJ1001", 41110), ("NJ2001", 41120), ("NJ6010", 41130), ("NJ6011", 41130) })
                File.WriteAllText(Path.Combine(devices, "wizard" + name.ToLowerInvariant() + ".xml"),
                    "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>" + DeviceBuilder.GetDeviceByName(name).DeviceId + "</Id><Version>0.1.0.0</Version></DeviceIdentification><Name>" + name + "</Name>"
                    + "<Vendor>" + Evsatro.Devices.Configurations.Helpers.DeviceHelper.VendorEvsatro + "</Vendor><Category>" + category + "</Category>"
                    // its I/O points and the slots it takes
                    + "<Connector ModuleType='1' Role='Child'><Parameter ParameterId='2231369731' Type='std:DINT'><Name>IoPoints</Name><Default>16</Default></Parameter>"
                    + "<Parameter ParameterId='2231369729' Type='std:DINT'><Name>Slots</Name><Default>1</Default></Parameter></Connector></DeviceDescription>");
        }

        /// <summary>
        /// The product's start (the Lite edition, its licence read anew) with the NX3008 controller and its CPU module
        /// (as the NX3030's), which the Lite edition covers, installed beside the NX3030's and NX3010's.
        /// </summary>
        internal static void InstallNx3008UnderTheLiteEdition()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            new Evsatro.DiagramEditor.DevicesLoader().OnAllSystemInstancesAvailable();
            MasterTool.MasterToolOEMCustomization.ConfigureCustomization();
            Key.SoftwareInformation.Instance.License = null;
            InstallNx3030();
            // its racks (the wizard offers those the CPU names) and at most four of them
            InstallController("NX3008", NX3008.TargetIdentificationId, NX3008.DeviceIdentificationId, 63004, "<Connector ModuleType='63004' Role='Parent'><Parameter ParameterId='2147483762' Type='std:DINT'><Default>4</Default></Parameter></Connector>"
                + "<Connector ModuleType='40065' Role='Child'><Parameter ParameterId='2231369728' Type='std:DINT'><Default>0</Default><Custom><NX9001 /><NX9002 /></Custom></Parameter></Connector>");
        }

        /// <summary>A controller (its target with the bus, and its CPU module on a connector of the module type) installed in the program's device folder.</summary>
        private static void InstallController(string stName, string stTargetId, string stCpuId, int nModuleType, string stConnectors = "")
        {
            string devices = Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorProjectWizardTests).Assembly.Location), "Devices");
            string vendor = "<Vendor>" + Evsatro.Devices.Configurations.Helpers.DeviceHelper.VendorEvsatro + "</Vendor>";
            File.WriteAllText(Path.Combine(devices, "wizard" + stName.ToLowerInvariant() + "target.xml"),
                "<DeviceDescription><DeviceIdentification><Type>4096</Type><Id>" + stTargetId + "</Id><Version>" + Version + "</Version></DeviceIdentification><Name>" + stName + "</Name>" + vendor
                + "<Category>" + DeviceCategories.PlcCategory + "</Category><DriverInfo /><Application /><Connector ModuleType='40064' Role='Parent' />"
                + "<FixedDevice Type='40064' Id='" + VickieBusMaster.DeviceIdentificationId + "' Version='" + Version + "' Name='Bus' /></DeviceDescription>");
            File.WriteAllText(Path.Combine(devices, "wizard" + stName.ToLowerInvariant() + "cpu.xml"),
                "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>" + stCpuId + "</Id><Version>" + Version + "</Version></DeviceIdentification><Name>" + stName + "</Name>" + vendor
                + "<Category>43000</Category><Connector ModuleType='" + nModuleType + "' Role='Child'>" + RacksParameter
                + "<Parameter ParameterId='" + ProfileParameter + "' Type='std:STRING'><Name>CurrentProjectProfileParameter</Name><Default>''</Default></Parameter>"
                // its diagnostics area at %QB0 (64 bytes) and the check of the retain and persistent areas, off, which Build reads
                + "<Parameter ParameterId='2147483729' Type='std:UDINT'><Name>DiagAddress</Name><Default>0</Default></Parameter><Parameter ParameterId='2147483730' Type='std:UDINT'><Name>DiagSize</Name><Default>64</Default></Parameter>"
                + "<Parameter ParameterId='2147483733' Type='std:UDINT'><Name>DiagLength</Name><Default>0</Default></Parameter>"
                + "<Parameter ParameterId='2231369736' Type='std:BOOL'><Name>CheckAreaRetainPersistent</Name><Default>FALSE</Default></Parameter></Connector>" + stConnectors + "</DeviceDescription>");
        }

        /// <summary>A project the wizard made for the NX3008 with an NX9010 rack holding the NX8000 power supply (slots 0 and 1).</summary>
        internal static IProject CreateNx3008Project(string profile = "Single")
        {
            var options = new WizardOptions { PlcIdentification = new DeviceIdentification { Type = 4096, Id = NX3008.TargetIdentificationId, Version = Version }, ProjectProfile = profile, RackDeviceBase = (Evsatro.Devices.ShapeControllers.DevicesBase.RackBase)DeviceBuilder.GetDeviceByName("NX9010") };
            options.NewModules = new System.Collections.Generic.List<WizardModule> { new WizardModule(Description(NX8000.DeviceIdentificationId)), new WizardModule(Description(NX3008.DeviceIdentificationId)) };
            options.Programs.Add(new Pou(new OemPou { ProgramName = "MainPrg" }), new _3S.ElreVia.STObject.STImplementationObjectFactory());
            return new ProjectWizard().Execute("Wizard.project", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), () => options);
        }
    }
}
