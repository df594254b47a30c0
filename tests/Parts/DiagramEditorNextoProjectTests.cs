/*
 * Tests that drive the diagram editor on controller projects built the way the host builds them.
 * Device description files are written into a Devices folder beside the test assembly, and
 * projects come from the DiagramEditorViewTests helpers or the host's add-device command. The
 * tests then build, open, drag, drop or fill the wizard page, and check the editor's
 * configuration, the message storage, views and controls. The constructor starts the engine and
 * applies the customization before every test, and Dispose undoes the licence state, deletes the
 * installed descriptions and closes the platform. Modal questions are answered by a WinForms timer
 * that polls the open forms while the command that raised them blocks.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using Evsatro.DiagramEditor;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's diagram editor on a Nexto project made as a user makes it: devices added by the host's
    /// device-add command (a script's, the tree's) with the editor open or not, then built.
    /// </summary>
    public class DiagramEditorNextoProjectTests : IDisposable
    {
        /// <summary>
        /// Full paths of the description files written by Install during the current test; Dispose
        /// deletes every one, so a description exists only for the test that wrote it.
        /// </summary>
        private readonly System.Collections.Generic.List<string> installed = new System.Collections.Generic.List<string>();

        /// <summary>Installs a device description in the program's device folder, for this test only.</summary>
        private void Install(string file, string description)
        {
            // The path is the test assembly's folder, then Devices, then the file name, so it does
            // not depend on the working directory the runner uses.
            string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(DiagramEditorNextoProjectTests).Assembly.Location), "Devices", file);
            // CreateDirectory does nothing when the folder already exists and creates it on a
            // fresh output folder.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            // WriteAllText overwrites a file of the same name, so a later test can install a
            // different description under the same file name.
            System.IO.File.WriteAllText(path, description);
            // The path is recorded only after the write succeeds.
            installed.Add(path);
        }

        /// <summary>The product's start: its customization (the vendor of the device ids, the library's categories) and its licence (the Lite edition).</summary>
        public DiagramEditorNextoProjectTests()
        {
            // The engine is requested before the customization is configured, so every test starts
            // on a started platform; the returned engine is not kept.
            CorePlatform.Get<IEngine>();
            MasterTool.MasterToolOEMCustomization.ConfigureCustomization();
        }

        public void Dispose()
        {
            // The default product and the licence are static and are reset here, so licence state
            // set while a test ran does not reach the next test.
            Key.LicenseKey.SetDefaultProduct(null);
            Key.SoftwareInformation.Instance.License = null;
            // Removes this test's descriptions before the platform closes, so the next test's
            // loader cannot pick them up.
            installed.ForEach(System.IO.File.Delete);
            // Closes every project and the platform, so the next test's constructor starts a fresh
            // engine.
            CorePlatform.CloseAll();
        }

        [Fact]
        public void ACpuAddedWithNoEditorOpenIsInTheEditorTheBuildConnectsTheCablesIn()
        {
            var project = DiagramEditorViewTests.NextoProject();

            // openEditor false adds the CPU while no diagram editor is open, so the editor has to
            // learn about it only when it is found later.
            DiagramEditorViewTests.AddCpu(project, openEditor: false);
            // The build is run by its command guid with an empty argument array, the way a batch
            // or script invocation runs it.
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(_3S.ElreVia.Core.LanguageModel.BuildCommand.Guid).ExecuteBatch(new string[0]);

            // The editor is looked up by project handle and CPU guid only after the build.
            var editor = DiagramEditorWrapper.FindCorrectEditor(project.Handle, project.Cpu);
            // A null device here would mean that the CPU added while the editor was closed never
            // reached the editor's configuration.
            Assert.NotNull(editor.Configuration.GetDevice(project.Cpu));
        }
        /// <summary>
        /// Runs once with the bridge priority parameter in the description and once without it, so
        /// the Ethernet page must open in both cases.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheNet1OfAnNx3008OfTheSecondEthernetVersionOpensInItsEthernetPage(bool withBridgePriority)
        {
            string id = Evsatro.Devices.ShapeControllers.Modules.NX3008.DeviceIdentificationId;
            // The Select builds parameters with ids 0 to 3 from the array in order; index 0 is
            // typed DINT and the others STRING, so parameter 1's default is the address the page
            // is expected to show.
            Install("eth1cpu.xml",
                "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>" + id + "</Id><Version>1.4.0.0</Version></DeviceIdentification><Name>eth1cpu</Name>"
                + "<Connector ModuleType='60000' Role='Child' Explicit='true' Interface='Nexto.ETH' InterfaceName='NET 1'>"
                + string.Concat(new[] { "0", "192.168.15.1", "255.255.255.0", "192.168.15.253" }.Select((value, i) =>
                    "<Parameter ParameterId='" + i + "' Type='" + (i == 0 ? "std:DINT" : "std:STRING") + "'><Name>P" + i + "</Name><Default>" + value + "</Default></Parameter>"))
                // its switch's bridge priority, a choice, which a description may lack (the binding lets it)
                + (withBridgePriority ? "<Parameter ParameterId='23' Type='std:DINT'><Name>P23</Name><Default>32768</Default><Enum Value='32768'>32768</Enum></Parameter>" : "") + "</Connector></DeviceDescription>");
            var project = CorePlatform.CreateProject();
            // The host's device-add command with its batch arguments: the project handle, the
            // parent Plc guid, -1, then the type, id and version of the installed description and
            // the name CPU.
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{B3FFC7BE-394A-4e9c-8E85-2FE445849EF6}"))
                .ExecuteBatch(new[] { project.Handle.ToString(), project.Plc.ToString(), "-1", "40065", id, "1.4.0.0", "CPU" });
            // The explicit connector becomes an object of its own named after InterfaceName;
            // Single fails if the add produced none or more than one.
            var net1 = CorePlatform.ObjectMgr.GetAllObjects(project.Handle).Select(g => CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, g)).Single(s => s.Name == "NET 1");

            // as the frame opens an explicit connector double-clicked in its tree
            var frame = CorePlatform.Get<IEngine>().Frame;
            // The factory comes from the frame's default for the object's type and embedded types,
            // and the result is cast to DeviceEditorFrame so that its connector editors can be
            // inspected.
            var view = (_3S.ElreVia.DeviceEditor.DeviceEditorFrame)frame.OpenEditorView(net1, frame.ViewFactoryManager.GetDefaultEditorViewFactory(net1.ObjectType, net1.EmbeddedObjectTypes), null);

            // Exactly one connector editor, of the Ethernet page's type.
            Assert.IsType<Evsatro.DiagramEditor.Components.Ethernet.ModulePages.EthConnectorEditor>(view.ConnectorEditors.Single());
            // Find searches the page's controls recursively for the control named ipAddress, and
            // Single fails if the name is missing or duplicated.
            Assert.Equal("192.168.15.1", view.Control.Controls.Find("ipAddress", true).Single().Text);
            // The combo lists the one enumerated value when parameter 23 is described and stays
            // empty when it is not.
            Assert.Equal(withBridgePriority ? 1 : 0, ((ComboBox)view.Control.Controls.Find("bridgePriorityCombo", true).Single()).Items.Count);
        }
        [Fact]
        public void TheBuildOfAnNx3008OutsideARackReportsItsSlotAndNotItsDiagnosticsArea()
        {
            // the NX3008's target, whose description gives the size of its output area
            Install("nx3008target.xml",
                "<DeviceDescription><DeviceIdentification><Type>4096</Type><Id>" + Evsatro.Devices.ShapeControllers.Modules.NX3008.TargetIdentificationId + "</Id><Version>1.0.0.0</Version></DeviceIdentification>"
                + "<Name>NX3008</Name><TargetSetting Name='memory-layout\\output-size'>65536</TargetSetting></DeviceDescription>");
            // The project is created with the NX3008 target id, so the target description
            // installed above applies to it.
            var project = DiagramEditorViewTests.NextoProject(Evsatro.Devices.ShapeControllers.Modules.NX3008.TargetIdentificationId);
            // No rack is added, so the CPU of module type 63004 sits outside a rack when the build
            // runs.
            DiagramEditorViewTests.AddCpu(project, id: Evsatro.Devices.ShapeControllers.Modules.NX3008.DeviceIdentificationId, name: "NX3008", moduleType: 63004);
            var storage = CorePlatform.Get<_3S.ElreVia.Core.Messages.IMessageStorage>();

            CorePlatform.Get<IEngine>().CommandManager.GetCommand(_3S.ElreVia.Core.LanguageModel.BuildCommand.Guid).ExecuteBatch(new string[0]);
            // Flattens the messages of every category into one list of texts, so the assertions
            // below do not depend on which category a message is filed under.
            var built = storage.Categories.SelectMany(storage.GetMessages).Select(m => m.Text).ToList();

            // outside a rack the CPU is asked for slot 0 of rack 0
            Assert.Contains(string.Format(System.Globalization.CultureInfo.InvariantCulture, Evsatro.Resources.Strings.CpuDataBase_CpuSlotError, 0, 0), built);
            // The diagnostics message is matched by its resource text up to the first placeholder
            // brace, because its arguments are unknown here; for a resource "Size {0} exceeded"
            // the prefix is "Size ".
            Assert.DoesNotContain(built, m => m.StartsWith(Evsatro.Resources.Strings.CpuDataBase_DiagMemSizeExceeded.Split('{')[0], StringComparison.Ordinal));
        }
        [Fact]
        public void AnNx3008ProjectOfAnOlderVersionOpenedFromTheFrameAsksWhetherToUpdateItAndOpens()
        {
            var engine = CorePlatform.Get<IEngine>();
            // Cast to CommandManager for ExecuteCommand, which runs a command by guid with its
            // arguments.
            var commands = (CommandManager)engine.CommandManager;
            // the question of the open, answered as a user does
            string question = null;
            // Local recursive walk in which each child comes before its own descendants; a form
            // holding a panel that holds a label yields the panel, then the label.
            System.Collections.Generic.IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(child => All(child).Prepend(child));
            // A WinForms timer ticks on the UI thread's message loop, which the modal dialog keeps
            // running, so ticks fire while the open command is blocked on its question.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // ToList takes a snapshot, because clicking a button closes the form and changes
                // OpenForms during the loop.
                foreach (var dialog in Application.OpenForms.OfType<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    // The question is taken from the dialog's only label; Single throws if the
                    // dialog has no label or several.
                    question = All(dialog).OfType<Label>().Single().Text;
                    // The Cancel button is found by its resource text and clicked, which declines
                    // the update the way a user would.
                    All(dialog).OfType<Button>().Single(b => b.Text == Evsatro.Resources.Strings.BehavioralHooks_Cancel).PerformClick();
                }
            };
            try
            {
                // a project saved by an older version of the product (under its profile)
                string profiles = System.IO.Path.Combine(_3S.ElreVia.Core.Components.ComponentManager.Singleton.PlugInsFolder, "Profiles");
                // Copies the active profile file under the older profile's name, overwriting a
                // copy left by an earlier run, so that the older profile can be made active.
                System.IO.File.Copy(System.IO.Path.Combine(profiles, "MasterTool IEC XE 3.77.profile"), System.IO.Path.Combine(profiles, "MasterTool IEC XE 3.10.profile"), true);
                // The project and its Plc are created while the older profile is active, so the
                // saved project carries the older version.
                _3S.ElreVia.Core.Components.ComponentManager.Singleton.ActiveProfileName = "MasterTool IEC XE 3.10";
                // A folder named by a fresh guid under the temp path keeps runs from sharing or
                // overwriting each other's project file.
                var project = ((ProjectManager)engine.Projects).CreateProject(System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N")), "Nx3008.project", ProjectAttributes.Primary);
                // The Plc is a root object (parent Guid.Empty) with the NX3008 target identity and
                // the PLC category.
                var plc = CorePlatform.ObjectMgr.AddObject(project.Handle, Guid.Empty, Guid.NewGuid(), new _3S.ElreVia.DeviceObject.DeviceObject
                {
                    DeviceIdentification = new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = 4096, Id = Evsatro.Devices.ShapeControllers.Modules.NX3008.TargetIdentificationId, Version = "1.0.0.0" },
                    DeviceInfo = new _3S.ElreVia.DeviceObject.DeviceInfo { Name = "NX3008", Categories = new[] { Evsatro.Devices.DeviceCategories.PlcCategory } }
                }, "NX3008", -1);
                // The current profile is restored before the rest of the project is added and
                // reopened, so the open sees a project from an older version.
                _3S.ElreVia.Core.Components.ComponentManager.Singleton.ActiveProfileName = "MasterTool IEC XE 3.77";
                ((Project)project).ActiveApplication = CorePlatform.ObjectMgr.AddObject(project.Handle, plc, Guid.NewGuid(), new TestApplication(), "Application", -1);
                CorePlatform.ObjectMgr.AddObject(project.Handle, plc, Guid.NewGuid(), new _3S.ElreVia.DeviceObject.DeviceObject { DeviceIdentification = new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = 40064, Id = Evsatro.Devices.ShapeControllers.VickieBusMaster.DeviceIdentificationId, Version = "1.0.0.0" } }, "Bus", -1);
                // AddCpu takes a TestProject, so the handle is wrapped with Plc set to the object
                // just added.
                DiagramEditorViewTests.AddCpu(new TestProject(project.Handle) { Plc = plc }, id: Evsatro.Devices.ShapeControllers.Modules.NX3008.DeviceIdentificationId, name: "NX3008", moduleType: 63004);
                commands.ExecuteCommand(new Guid("{0e1415d3-e28c-46ec-93b1-10a1d470f9df}"), new string[0]);
                // The project is closed, so the open below loads it from disk through the frame.
                commands.ExecuteCommand(CodeBase.Guids.CommandGuids.CloseCommandGuid, new string[0]);
                // The timer is started only now, so it answers only the question raised by the
                // open.
                timer.Start();

                commands.ExecuteCommand(Evsatro.Utilities.CodesysGuids.OriginalOpenCommandGuid, new[] { project.Path, Guid.Empty.ToString() });
                // the frame goes idle after the open, which asked for the code of the opened project
                Application.RaiseIdle(EventArgs.Empty);

                // Only the text before the first placeholder brace is compared, because the
                // message's arguments are not known here.
                Assert.StartsWith(Evsatro.Resources.Strings.ProjectValidator_OldVersionProduct.Split('{')[0], question);
                // Asserts that the opened project became the primary one even though the update
                // was cancelled.
                Assert.Same(project, engine.Projects.PrimaryProject);
            }
            finally
            {
                // The finally block runs even when an assertion fails, so the timer, the active
                // profile and the copied profile file never leak into other tests.
                timer.Dispose();
                _3S.ElreVia.Core.Components.ComponentManager.Singleton.ActiveProfileName = "MasterTool IEC XE 3.77";
                System.IO.File.Delete(System.IO.Path.Combine(_3S.ElreVia.Core.Components.ComponentManager.Singleton.PlugInsFolder, "Profiles", "MasterTool IEC XE 3.10.profile"));
            }
        }
        [Fact]
        public void AnNx3008ProjectOpenedFromTheFrameHasItsCodeGeneratedOnceOnTheFollowingIdles()
        {
            var engine = CorePlatform.Get<IEngine>();
            var commands = (CommandManager)engine.CommandManager;
            // The project is created and given its CPU, then closed at 156, so that the code
            // generation counted below can only come from the reopen.
            var project = DiagramEditorViewTests.NextoProject(Evsatro.Devices.ShapeControllers.Modules.NX3008.TargetIdentificationId);
            DiagramEditorViewTests.AddCpu(project, id: Evsatro.Devices.ShapeControllers.Modules.NX3008.DeviceIdentificationId, name: "NX3008", moduleType: 63004);
            commands.ExecuteCommand(CodeBase.Guids.CommandGuids.CloseCommandGuid, new string[0]);
            int compiles = 0;
            // Counts every AfterCompile raised by the language model manager from here on.
            _3S.ElreVia.Core.LanguageModel.CompileEventHandler count = (sender, e) => compiles++;
            var languageModels = CorePlatform.Get<_3S.ElreVia.Core.LanguageModel.ILanguageModelManager>();
            languageModels.AfterCompile += count;
            // the product's own setting (its tests' platform generates no code after an open)
            Evsatro.Utilities.ConfigurationOptions.NotGenerateCodeAfterOpenProjectRegistry.Value = false;
            try
            {
                commands.ExecuteCommand(Evsatro.Utilities.CodesysGuids.OriginalOpenCommandGuid, new[] { project.Path, Guid.Empty.ToString() });
                // Two idles are raised; a count of exactly one shows that the second idle does not
                // generate the code again.
                Application.RaiseIdle(EventArgs.Empty);
                Application.RaiseIdle(EventArgs.Empty);
            }
            finally
            {
                // Restores the test platform's default value, even if the open throws.
                Evsatro.Utilities.ConfigurationOptions.NotGenerateCodeAfterOpenProjectRegistry.Value = true;
                // Unsubscribes, so compiles in later tests do not increment this counter.
                languageModels.AfterCompile -= count;
            }

            var storage = CorePlatform.Get<_3S.ElreVia.Core.Messages.IMessageStorage>();
            Assert.Equal(1, compiles);
            // Besides the single compile, no message in any category may mention a
            // NullReferenceException by its full type name.
            Assert.DoesNotContain(storage.Categories.SelectMany(storage.GetMessages), m => m.Text.Contains(typeof(NullReferenceException).FullName));
        }
        [Fact]
        public void AfterAProjectUpdateAProjectOpenedFromTheFrameStillHasItsCodeGenerated()
        {
            // 049's command, whose legacy step (048's older update) asks for a Profibus remap before the next code generation
            ProjectUpdateTests.Start();
            ((_3S.ElreVia.Core.Commands.IStandardCommand)_3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance(new Guid("{53C84388-0B4D-4D13-B782-ADAE04118CF9}")))
                .ExecuteBatch(new[] { "4700 0001", "1.0.0.0", "Basic", "noui" });
            // Closes the project the update command left open, so the body below opens its own
            // project on the state the update left.
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(CodeBase.Guids.CommandGuids.CloseCommandGuid).ExecuteBatch(new string[0]);

            // Calls the other test's body directly, so the same open-and-count checks run after
            // the update.
            AnNx3008ProjectOpenedFromTheFrameHasItsCodeGeneratedOnceOnTheFollowingIdles();
        }
        [Fact]
        public void ACpuAddedWhileTheEditorIsOpenUnblocksTheLibrarysIoBandsAndAnIoModuleAddedIsDrawn()
        {
            string id = Evsatro.Devices.ShapeControllers.Modules.NX2001.DeviceIdentificationId;
            // the NX2001 as the product's modules are described: type 40065, of its vendor
            Install("nx2001.xml",
                "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>" + id + "</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>NX2001</Name>"
                + "<Vendor>" + Evsatro.Devices.Configurations.Helpers.DeviceHelper.VendorEvsatro + "</Vendor><Category>41120</Category><Connector ModuleType='1' Role='Child' /></DeviceDescription>");
            var project = DiagramEditorViewTests.NextoProject();
            // Called after Install, so the description just written is among the devices loaded.
            new DevicesLoader().OnAllSystemInstancesAvailable();
            var editor = (DiagramEditorWrapper)CorePlatform.Get<IDiagramEditorService>().OpenDiagramEditorIfNeeded(project.Handle);
            // Runs the command of this guid, after which the library browser view is fetched by
            // its factory guid and cast.
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{5dbced76-44c3-4238-b2ea-82c85092cd63}")).ExecuteBatch(new string[0]);
            var library = (LibraryBrowserWrapper)CorePlatform.Get<IEngine>().Frame.GetViews(CodeBase.Guids.ObjectGuids.LibraryBrowserFactoryGuid)[0];
            // Same recursive control walk as in the profile test: each child before its own
            // descendants.
            System.Collections.Generic.IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(child => All(child).Prepend(child));
            // Finds the library group whose Tag is the category 41100; the cast throws if a
            // group's Tag is not an int.
            var ioBand = All(library).OfType<Nevron.UI.WinForm.Controls.NLibraryGroup>().Single(g => (int)g.Tag == 41100);
            // blocked as the editor blocks the I/O bands of a project with no CPU
            LibraryBrowserWrapper.InstanciaLib.BlockLibraryBands(true, 41200, 41100);

            // The CPU is added while the editor is already open, which must enable the blocked
            // bands again.
            DiagramEditorViewTests.AddCpu(project);
            // The module is added under the CPU by type, id and name, and its returned guid is the
            // shape id checked below.
            Guid module = ProfibusDevices.Add(project, project.Cpu, 40065, id, "NX2001");

            Assert.True(ioBand.Enabled);
            // The module counts as drawn when the active layer holds a shape whose UniqueId is the
            // module's guid.
            Assert.Contains(editor.View.Document.ActiveLayer.OfType<Nevron.Diagram.NShape>(), s => s.UniqueId == module);
        }
        [Fact]
        public void ACpuDraggedWithTheMouseOntoARacksFirstSlotIsSeatedInIt()
        {
            var project = DiagramEditorViewTests.NextoProject();
            new DevicesLoader().OnAllSystemInstancesAvailable();
            var editor = (DiagramEditorWrapper)CorePlatform.Get<IDiagramEditorService>().OpenDiagramEditorIfNeeded(project.Handle);
            DiagramEditorViewTests.AddCpu(project);
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{5dbced76-44c3-4238-b2ea-82c85092cd63}")).ExecuteBatch(new string[0]);
            var library = (LibraryBrowserWrapper)CorePlatform.Get<IEngine>().Frame.GetViews(CodeBase.Guids.ObjectGuids.LibraryBrowserFactoryGuid)[0];
            // Drops the library's NX9010 master at drawing point (100, 400), creating a rack shape
            // next to the CPU.
            editor.View.Drop(DiagramEditorViewTests.FindMaster(library, "NX9010"), new Nevron.GraphicsCore.NPointF(100, 400));
            var shapes = editor.View.Document.ActiveLayer.OfType<Nevron.Diagram.NShape>().ToList();
            var cpu = shapes.Single(s => s.UniqueId == project.Cpu);
            var rack = shapes.Single(s => s.Name == "NX9010");
            // The rack's slots are its inward ports; ordering by X and taking the first gives the
            // leftmost slot.
            var slot = rack.Ports.OfType<Nevron.Diagram.NPort>().Where(p => !p.IsOutward).OrderBy(p => p.Location.X).First();
            // The CPU's first outward port is the one that has to meet the slot.
            var port = cpu.Ports.OfType<Nevron.Diagram.NPort>().First(p => p.IsOutward);

            // the drawing fitted to the view's corner (the CPU is there), then pressed in the CPU and released with its port a few units beside the slot
            editor.View.Fit();
            // The press point is the CPU's centre in drawing units times the scale; bounds at X 10
            // with width 40 and scale 2 give (10 + 20) * 2 = 60.
            var from = new System.Drawing.Point((int)((cpu.Bounds.X + cpu.Bounds.Width / 2) * editor.View.ScaleX), (int)((cpu.Bounds.Y + cpu.Bounds.Height / 2) * editor.View.ScaleX));
            // The release point moves by the slot-minus-port offset plus 3 and 2 units; slot X
            // 200, port X 150 and scale 2 give (200 - 150 + 3) * 2 = 106 pixels to the right.
            var to = new System.Drawing.Point(from.X + (int)((slot.Location.X - port.Location.X + 3) * editor.View.ScaleX), from.Y + (int)((slot.Location.Y - port.Location.Y + 2) * editor.View.ScaleX));
            // The protected Control handlers are invoked by reflection with left-button arguments,
            // in press, move, release order, as a real drag delivers them.
            foreach (var (name, point) in new[] { ("OnMouseDown", from), ("OnMouseMove", to), ("OnMouseUp", to) })
                typeof(Control).GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(editor.View, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });

            // The rack's own data in the editor's configuration, found by the rack shape's
            // UniqueId.
            var rackData = (Evsatro.Devices.DeviceData.DevicesBase.RackDataBase)editor.Configuration.GetDevice(rack.UniqueId);
            // Index 0 of the rack's device list is its first slot, which must now hold the CPU.
            Assert.Equal(project.Cpu, rackData.GetDeviceList()[0]);
        }
        [Fact]
        public void TheWizardsProfilePageOffersAnNx3008AndAnXp315TheirProfiles()
        {
            // The engine is started and the device descriptions are loaded before the wizard page
            // is built.
            CorePlatform.Get<IEngine>();
            new DevicesLoader().OnAllSystemInstancesAvailable();
            // The using block disposes the control after both checks.
            using (var profiles = new Evsatro.Forms.Wizard.ProfileConfigurationControl())
            {
                // as the wizard fills the page for the controller chosen, by what its CPU takes
                profiles.FillProfilesComboBox(new Evsatro.Devices.ShapeControllers.Modules.NX3008().IsProfileAvailableForCpu);
                // Profile reports the profile the page selects after filling, which must be Single
                // for both CPUs.
                Assert.Equal("Single", profiles.Profile);

                profiles.FillProfilesComboBox(new Evsatro.Devices.ShapeControllers.CompactPlcs.XP315().IsProfileAvailableForCpu);
                Assert.Equal("Single", profiles.Profile);
            }
        }
    }
}
