/*
 * Tests of the diagram editor plug-in's services, reached through the running platform. Each test
 * builds a project in the object manager, runs a frame command or creates a component by class
 * GUID, and then reads back the objects, tree nodes or results these produce. CorePlatform starts
 * the platform on first use and hands out the services. Dispose closes all views and projects, so
 * each test starts with no primary project. NextoProject lays out a PLC whose bus holds the CPU.
 * ProjectTree refreshes the main form and reads its private tree control by reflection.
 */
using System;
using System.Linq;
using _3S.ElreVia.CFCObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.VarDeclObject;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's last files, reached the way the host finds them.
    /// </summary>
    public class DiagramEditorLastFilesTests : IDisposable
    {
        /// <summary>The projects are closed after each test and the program idles with none open.</summary>
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>A Nexto project built in the object manager: the NX3003's target with its bus, the CPU module on the bus.</summary>
        private static (TestProject, Guid) NextoProject()
        {
            // Starts the platform before the helper call below, because CreateProject would only
            // start it after the target id has been computed.
            CorePlatform.Get<IEngine>();
            // The PLC device takes its id from the module's target/CPU pair, so the project's root
            // device is that target and not an empty DeviceObject.
            string target = Evsatro.Devices.VickieDevices.VickieDeviceHelper.ToTargetCpuPair(new NX3003()).TargetDeviceId;
            var project = CorePlatform.CreateProject(new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4096, Id = target, Version = "1.0.0.0" } });
            var cpu = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4098, Id = NX3003.DeviceIdentificationId, Version = "1.0.0.0" } };
            cpu.Connectors.Add(new Connector { ModuleType = 63004, ConnectorId = 1 });
            var bus = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 40064, Id = Evsatro.Devices.ShapeControllers.VickieBusMaster.DeviceIdentificationId, Version = "1.0.0.0" } };
            // The bus goes under the PLC and the CPU under the bus, which gives PLC, Bus, CPU. The
            // bus GUID is returned so that tests can add modules beside the CPU.
            Guid busGuid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), bus, "Bus", -1);
            project.Cpu = CorePlatform.ObjectMgr.AddObject(project.Handle, busGuid, Guid.NewGuid(), cpu, "CPU", -1);
            return (project, busGuid);
        }

        [Fact]
        public void CreatePousFromTemplateMakesTheTemplatesPousOfASelectedCfcProgramBesideIt()
        {
            var project = CorePlatform.CreateProject();
            var chart = new CFCImplementationObject();
            chart.Elements.Add(new CFCBoxElement { Text = "Pump1Speed" });
            // The header is a JSON block between the markers inside a comment. Find lists the text
            // to look for, and each entry of Pous names a new POU and the text that replaces every
            // match. Here Pump1 becomes Pump2.
            string declaration = "(*###TEMPLATE###[{\"Template\":[{\"Find\":[\"Pump1\"],\"Pous\":[{\"Name\":\"Pump2\",\"ReplaceAll\":[\"Pump2\"]}]}]}]#$#TEMPLATE#$#*)\n"
                + "PROGRAM Pump1\nVAR\n\tPump1Speed : INT;\nEND_VAR";
            Guid template = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new POUObject(declaration, chart), "Pump1", -1);
            // The command acts on the selected node, so the template POU is selected through its
            // node in the project's structured view.
            project.SelectedSVNodes = new[] { CorePlatform.ObjectMgr.GetStructuredView(project.Handle, Guid.Empty).GetNode(template) };
            var commands = (CommandManager)CorePlatform.Get<IEngine>().CommandManager;
            Guid create = new Guid("{9596dae0-1c27-4d70-a333-1d7afbe5b2da}");

            // Enabled is checked first, because the command must be available once the selection
            // is set.
            Assert.True(((_3S.ElreVia.Core.Commands.IStandardCommand)commands.GetCommand(create)).Enabled);
            commands.ExecuteCommand(create, new string[0]);

            // Single finds the created POU and also fails if the command made more than one POU
            // called Pump2.
            var pump2 = CorePlatform.ObjectMgr.GetAllObjects(project.Handle).Select(g => CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, g)).Single(s => s.Name == "Pump2");
            Assert.Equal(project.ActiveApplication, pump2.ParentObjectGuid);
            var pou = (IPOUObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, pump2.ObjectGuid).Object;
            // The header block is gone, and each Pump1 in the declaration becomes Pump2, including
            // the one inside Pump1Speed.
            Assert.Equal("PROGRAM Pump2\nVAR\n\tPump2Speed : INT;\nEND_VAR", ((ITextVarDeclObject)pou.Interface).TextDocument.Text);
            Assert.Equal("Pump2Speed", ((CFCImplementationObject)pou.Implementation).Elements.Single().Text);
            // The source chart still reads Pump1Speed, so the template itself was left unchanged.
            Assert.Equal("Pump1Speed", chart.Elements.Single().Text);
        }

        [Fact]
        public void TheCfcTemplateHandlerGivesEachReplacementItsOwnCopyOfTheTemplate()
        {
            CorePlatform.Get<IEngine>();
            // The handler is created directly by class GUID, so it can be called with no project
            // or selection.
            var handler = _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<Evsatro.DiagramEditor.ICreatePousFromTemplateReplaceAll>(new Guid("{328e5fa0-b687-4b2c-a86b-5c068dcc493f}"));
            var chart = new CFCImplementationObject();
            chart.Elements.Add(new CFCBoxElement { Text = "Pump1Speed" });
            var find = new System.Collections.Generic.List<string> { "Pump1" };

            // as the command replaces one template line once for each replacement set
            var pump2 = (CFCImplementationObject)handler.ReplaceImplementation(chart, find, new System.Collections.Generic.List<string> { "Pump2" });
            // The same chart is passed twice. If the first call had changed it in place, the
            // second would find no Pump1 and pump3 would read Pump2Speed.
            var pump3 = (CFCImplementationObject)handler.ReplaceImplementation(chart, find, new System.Collections.Generic.List<string> { "Pump3" });

            Assert.Equal("Pump2Speed", pump2.Elements.Single().Text);
            Assert.Equal("Pump3Speed", pump3.Elements.Single().Text);
            Assert.Equal("Pump1Speed", chart.Elements.Single().Text);
        }
    
        [Fact]
        public void ABuildWithoutABusExpansionSwitchesTheHotSwapOfAJetModuleOff()
        {
            var (project, bus) = NextoProject();
            // The module has one category entry and a child connector holding one host parameter
            // set to TRUE. It sits on the bus beside the CPU.
            var module = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 40100, Id = NJ1001.DeviceIdentificationId, Version = "1.0.0.0" }, DeviceInfo = new DeviceInfo { Categories = new[] { 41000 } } };
            module.Connectors.Add(new Connector { Interface = "Nexto.CYTATRO", ConnectorRole = ConnectorRole.Child }.Add(2147488000L, "TRUE"));
            Guid guid = CorePlatform.ObjectMgr.AddObject(project.Handle, bus, Guid.NewGuid(), module, "NJ1001", -1);

            // The build runs as a batch command with no arguments. The project has no bus
            // expansion, so the build is expected to rewrite the module's parameter.
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(_3S.ElreVia.Core.LanguageModel.BuildCommand.Guid).ExecuteBatch(new string[0]);

            // The module is read back through the object manager by its GUID, where the build's
            // change is expected to be stored.
            var saved = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, guid).Object;
            Assert.Equal("FALSE", saved.Connectors.Cast<IConnector>().Single().HostParameterSet.GetParameter(2147488000L).Value);
        }
    
        /// <summary>The frame's main window with its project tree (the navigator, with the plug-ins' extensions), refreshed.</summary>
        private static System.Windows.Forms.TreeView ProjectTree()
        {
            var form = ((_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame).Form;
            // The tree is refreshed first so it shows the objects added since the form was last
            // drawn.
            form.RefreshProjectTree();
            // The tree control is a private field of MainForm, reached by reflection. Renaming
            // that field breaks these tests at run time, not at compile time.
            return (System.Windows.Forms.TreeView)typeof(_3S.ElreVia.Frame.MainForm).GetField("_projectTree", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void TheNavigatorOfANextoProjectHidesItsModbusTask()
        {
            var (project, _) = NextoProject();
            // The task configuration is MainTask's parent, so its GUID is read from MainTask's
            // stub.
            Guid taskConfig = CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, project.Task).ParentObjectGuid;
            // A task is added beside MainTask that differs from it only by name, so the name alone
            // decides whether the navigator hides it.
            CorePlatform.ObjectMgr.AddObject(project.Handle, taskConfig, Guid.NewGuid(), new TestTask(), "ATModbus_1", -1);

            // Names are taken only from the direct children of the root nodes, and the assertion
            // expects MainTask among them.
            var names = ProjectTree().Nodes.Cast<System.Windows.Forms.TreeNode>().SelectMany(n => n.Nodes.Cast<System.Windows.Forms.TreeNode>()).Select(n => n.Text).ToList();

            Assert.Contains("MainTask", names);
            Assert.DoesNotContain("ATModbus_1", names);
        }

        [Fact]
        public void TheNavigatorRefusesADeviceBelowANextoControllerWhoseNameIsTooLong()
        {
            var (project, _) = NextoProject();
            // The tree is built before the additions, so the navigator is in place when the object
            // manager adds the devices.
            ProjectTree();

            // A name of 256 characters must be refused and one of 255 accepted, which pins the
            // limit at 255. ThrowsAny leaves the exception type open.
            Assert.ThrowsAny<Exception>(() => CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), new DeviceObject(), new string('D', 256), -1));
            // This call has no assertion; passing without an exception is the check.
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), new DeviceObject(), new string('D', 255), -1);
        }
    
        [Fact]
        public void TheWizardsIoConfigurationOfANextoTargetOffersTheNxAndNjModuleFamilies()
        {
            string target = Evsatro.Devices.VickieDevices.VickieDeviceHelper.ToTargetCpuPair(new NX3003()).TargetDeviceId;
            // Installs the modules that the wizard's I/O configuration reads, before its manager
            // is asked for anything.
            DiagramEditorProjectWizardTests.InstallWizardModules();
            var manager = CorePlatform.Get<Evsatro.DiagramEditor.Wizard.IoConfiguration.IIoConfigurationManager>();

            var families = manager.GetIoConfigurationModuleFamilies(new DeviceIdentification { Type = 4096, Id = target, Version = "1.0.0.0" });

            // Assert.Equal on a sequence checks order as well as content, so NX-Family must come
            // before NJ-Family.
            Assert.Equal(new[] { "NX-Family", "NJ-Family" }, families.Select(f => f.FamilyName));
        }
    }
}
