/*
 * Drives the main window the way a user does. Tests build projects through CorePlatform,
 * double-click project-tree nodes by calling TreeView's protected handler through reflection, and
 * click menu items after opening their drop-downs. Two frames take part: the main frame, which
 * owns the tree, the menus and its views, and the editor frame of the other namespace, which holds
 * the editors for that namespace's objects. Each test checks the frame where its editor is
 * expected. Dispose closes the views of both frames and disposes the editor controls before
 * closing all projects, so no window or project carries into the next test.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Xunit;

namespace Tests.Parts
{
    /// <summary>The frame's project tree and menus, as a user reaches them in the main window.</summary>
    public class FrameTests : IDisposable
    {
        /// <summary>
        /// Cast to the concrete frame to reach its form, its views and its active view.
        /// </summary>
        private readonly _3S.ElreVia.Frame.Frame _frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;

        /// <summary>
        /// Read on every use from the other namespace's engine instead of being stored.
        /// </summary>
        private static PELTELOR.ElreVia.Core.Views.Frame EditorFrame => (PELTELOR.ElreVia.Core.Views.Frame)PELTELOR.ElreVia.Core.SystemInstances.Engine.Frame;

        public void Dispose()
        {
            // The main frame's views close first, then the editor frame's editors with their
            // controls, and only then the projects.
            foreach (var view in _frame.GetViews())
                _frame.CloseView(view);
            // as the closed window disposes it (an editor left open would still follow the styles installation)
            foreach (var view in EditorFrame.GetEditorViews())
            {
                EditorFrame.CloseEditor(view);
                view.Control.Dispose();
            }
            CorePlatform.CloseAll();
        }

        /// <summary>The node of the object of the name below the project's node, double-clicked.</summary>
        private static void DoubleClick(TestProject project, string name)
        {
            // The refresh makes the tree show objects added since it was last drawn.
            var form = ((_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame).Form;
            form.RefreshProjectTree();
            // The tree is a private field read by reflection under the name _projectTree; if that
            // field is renamed, every test that uses this helper breaks.
            var tree = (TreeView)typeof(_3S.ElreVia.Frame.MainForm).GetField("_projectTree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // The project's node has the same index as the project in the engine's list. The
            // child's name must be unique directly below that node.
            TreeNode node = tree.Nodes[CorePlatform.Get<IEngine>().Projects.Projects.ToList().IndexOf(project)].Nodes.Cast<TreeNode>().Single(n => n.Text == name);
            // OnNodeMouseDoubleClick is protected, so it is invoked by reflection with the left
            // button and a click count of 2. This raises the same event a real double-click would.
            typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0) });
        }

        [Fact]
        public void ADoubleClickOpensTheObjectOfTheNodeOfEitherNamespaceWhereTheNavigatorHidesAnObjectBeforeIt()
        {
            // The device carries a controller target id and the PLC category, which makes this the
            // kind of project whose Modbus task the navigator hides.
            var project = CorePlatform.CreateProject(new DeviceObject
            {
                DeviceIdentification = new DeviceIdentification { Type = 4096, Id = Evsatro.Devices.ShapeControllers.Modules.NX3010.TargetIdentificationId, Version = "1.0.0.0" },
                DeviceInfo = new DeviceInfo { Name = "NX3010", Categories = new[] { Evsatro.Devices.DeviceCategories.PlcCategory } }
            });
            // 048's navigator filter hides the Modbus task of a Nexto project
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Stub(project.Task).ParentObjectGuid, Guid.NewGuid(), new TestTask(), "ATModbus_1", -1);
            // The PID object needs a library manager under the same application, so one is added
            // first.
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new _3S.ElreVia.LibManObject.LibManObject(), "Library Manager", -1);
            // The PID factory comes from its GUID. The object it creates is added, and then
            // ObjectCreated is called with the new GUID to finish the setup.
            var factory = ComponentManager.Singleton.CreateInstance<IObjectFactory>(new Guid("65080a04-205e-4174-ac7b-aa218b8762ce"));
            Guid pid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), factory.Create(), "PID_1", -1);
            factory.ObjectCreated(project.Handle, pid);
            Guid pou = Guid.NewGuid();
            // The POU goes in through the other namespace's object manager as a top-level object,
            // yet its node still sits under the same project node.
            new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(project.Handle, Guid.Empty, pou, new PELTELOR.ElreVia.POUObject.POUObject("PROGRAM Prg\nVAR\nEND_VAR", ""), "Prg");

            DoubleClick(project, "PID_1");
            DoubleClick(project, "Prg");

            // The PID editor is found among the main frame's views and the ST editor among the
            // editor frame's, each showing the object that was double-clicked.
            Assert.Equal(pid, _frame.GetEditorViews().OfType<Veltebex.PIDControl.PIDControlEditor>().Single().Editor.ObjectGuid);
            Assert.Equal(pou, EditorFrame.GetEditorViews().OfType<PELTELOR.ElreVia.STEditor.STEditorView>().Single().ObjectGuid);
        }

        [Fact]
        public void TheVisualisationMenuAndItsInterfaceCommandShowOnceAVisualisationIsOpenedFromTheTree()
        {
            var project = CorePlatform.CreateProject();
            new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(project.Handle, Guid.Empty, Guid.NewGuid(), new PELTELOR.ElreVia.VisualObject.VisualObject(), "Visu");
            Guid showInterface = PELTELOR.ElreVia.Core.Components.TypeGuidAttribute.FromType(typeof(PELTELOR.ElreVia.VisualEditor.VisualShowInterfaceEditorCommand)).Guid;
            // The item is found by its tag, the command type's GUID, and its menu is the item's
            // OwnerItem.
            ToolStripMenuItem item = _frame.Form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => Equals(i.Tag, showInterface));
            var menu = (ToolStripMenuItem)item.OwnerItem;
            // The menu stays hidden while no visualisation is open.
            Assert.False(menu.Available);

            DoubleClick(project, "Visu");
            // Opening the drop-down updates the items' availability, as it does for a user.
            menu.ShowDropDown();

            Assert.True(menu.Available);
            Assert.True(item.Available);
            menu.HideDropDown();
        }

        [Fact]
        public void EditUndoTakesARectangleAddedToAVisualisationOpenedFromTheTreeAwayAndRedoBringsItBack()
        {
            var project = CorePlatform.CreateProject();
            new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(project.Handle, Guid.Empty, Guid.NewGuid(), new PELTELOR.ElreVia.VisualObject.VisualObject(), "Visu");
            DoubleClick(project, "Visu");
            // The compound editor lives in the editor frame; its inner VisualEditor holds the
            // element list that undo is checked against.
            var editor = (PELTELOR.ElreVia.VisualEditor.VisualEditor)EditorFrame.GetEditorViews().OfType<PELTELOR.ElreVia.VisualEditor.CompoundVisualEditor>().Single().VisualEditor;
            var commands = (CommandManager)CorePlatform.Get<IEngine>().CommandManager;
            Guid add = new Guid("{DB667872-2795-444C-9846-2B4E579026C4}");
            var command = (PELTELOR.ElreVia.VisualEditor.AddVisualElementCommand)commands.GetCommandObject(add);
            // Runs the add-element command in batch form with the index of Rectangle among its
            // subcommands, which adds one rectangle.
            commands.ExecuteCommand(add, command.CreateBatchArguments(Array.IndexOf(command.Subcommands, "Rectangle")));

            // Undo and Redo are clicked through the Edit menu, so the rectangle count goes from 0
            // back to 1.
            Click("Undo");
            Assert.Equal(0, editor.CurrentVisualElemList.Count);
            Click("Redo");
            Assert.Equal(1, editor.CurrentVisualElemList.Count);
        }

        [Fact]
        public void EditUndoFollowsTheWindowInFrontWhicheverNamespaceItsEditorHas()
        {
            var project = CorePlatform.CreateProject();
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new _3S.ElreVia.LibManObject.LibManObject(), "Library Manager", -1);
            var factory = ComponentManager.Singleton.CreateInstance<IObjectFactory>(new Guid("65080a04-205e-4174-ac7b-aa218b8762ce"));
            factory.ObjectCreated(project.Handle, CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), factory.Create(), "PID_1", -1));
            new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(project.Handle, Guid.Empty, Guid.NewGuid(), new PELTELOR.ElreVia.VisualObject.VisualObject(), "Visu");

            // the PID editor in front (the menu shows for it) takes no undo, the visualisation opened after it does
            DoubleClick(project, "PID_1");
            // With the PID editor in front, Undo must be disabled; clicking the disabled item
            // changes nothing.
            Click("Undo", enabled: false);
            DoubleClick(project, "Visu");
            var editor = (PELTELOR.ElreVia.VisualEditor.VisualEditor)EditorFrame.GetEditorViews().OfType<PELTELOR.ElreVia.VisualEditor.CompoundVisualEditor>().Single().VisualEditor;
            var commands = (CommandManager)CorePlatform.Get<IEngine>().CommandManager;
            Guid add = new Guid("{DB667872-2795-444C-9846-2B4E579026C4}");
            var command = (PELTELOR.ElreVia.VisualEditor.AddVisualElementCommand)commands.GetCommandObject(add);
            commands.ExecuteCommand(add, command.CreateBatchArguments(Array.IndexOf(command.Subcommands, "Rectangle")));
            // Now the visualisation is in front, so the same Edit item undoes its rectangle.
            Click("Undo");

            Assert.Equal(0, editor.CurrentVisualElemList.Count);
        }

        [Fact]
        public void ADevicesPagesOpenedFromTheTreeAreTheViewInFrontTillClosedThenTheDiagramEditorIsAgain()
        {
            // The project and CPU come from the helpers that DiagramEditorViewTests uses for the
            // same kind of project.
            var project = DiagramEditorViewTests.NextoProject();
            // the product's start sets the library's categories, which the diagram editor's library shows once in front again
            MasterTool.MasterToolOEMCustomization.ConfigureCustomization();
            Key.LicenseKey.SetDefaultProduct(null);
            Key.SoftwareInformation.Instance.License = null;
            DiagramEditorViewTests.AddCpu(project);

            DoubleClick(project, "CPU");
            // After the double-click, the device pages are the active view and show the CPU.
            var pages = Assert.IsType<_3S.ElreVia.DeviceEditor.DeviceEditorFrame>(_frame.ActiveView);
            Assert.Equal(project.Cpu, pages.ObjectGuid);
            _frame.CloseView(pages);

            // Once closed, the view leaves the list and the diagram editor is active again.
            Assert.DoesNotContain(pages, _frame.GetViews());
            Assert.IsType<Evsatro.DiagramEditor.DiagramEditorWrapper>(_frame.ActiveView);
        }

        /// <summary>In a program of its own, as the frame's UIReady gives the engine 048's hooks, which open the diagram editor for the bus.</summary>
        [Fact]
        public void TheBusDoubleClickedOpensTheDiagramEditorAndAgainBringsThatOneInFront()
        {
            // The scenario runs in a domain of its own with the frame shown. It returns whether
            // the diagram editor came back to the front, and that result is asserted here.
            Assert.True(ScriptHost.InDomainOfItsOwn("started frame with a Nexto project").WithTheFrameShown(DoubleClickTheBusTwice));
        }

        private static bool DoubleClickTheBusTwice()
        {
            var frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;
            var project = DiagramEditorViewTests.NextoProject();
            // the product's start sets the library's categories, which the library opened with the diagram editor shows
            MasterTool.MasterToolOEMCustomization.ConfigureCustomization();
            DoubleClick(project, "Bus");
            // Exactly one diagram editor exists after the first double-click; it is kept to
            // compare with the one found after the second.
            var editor = frame.GetViews(CodeBase.Guids.ObjectGuids.DiagramEditorFactoryGuid).Single();
            // the controller's pages in front of it
            DoubleClick(project, "PLC");

            // The second double-click on Bus must reuse the same editor and make it active instead
            // of opening another.
            DoubleClick(project, "Bus");

            bool inFront = frame.GetViews(CodeBase.Guids.ObjectGuids.DiagramEditorFactoryGuid).Single() == editor && frame.ActiveView == editor;
            // Projects are closed inside that domain before returning, so it ends with none open.
            CorePlatform.CloseAll();
            return inFront;
        }

        [Fact]
        public void AModulesPagesCloseWithTheModuleRemovedAndTheDiagramEditorIsInFrontAgain()
        {
            HadronDevicesTests.InstallPowerSupplies();
            var project = DiagramEditorViewTests.NextoProject();
            new Evsatro.DiagramEditor.DevicesLoader().OnAllSystemInstancesAvailable();
            MasterTool.MasterToolOEMCustomization.ConfigureCustomization();
            Key.LicenseKey.SetDefaultProduct(null);
            Key.SoftwareInformation.Instance.License = null;
            DiagramEditorViewTests.AddCpu(project);
            // Runs the add-device command in batch form with the project handle, the CPU's GUID,
            // the value -1 and the module's type, id, version and name, which adds one module
            // under the CPU.
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{B3FFC7BE-394A-4e9c-8E85-2FE445849EF6}"))
                .ExecuteBatch(new[] { project.Handle.ToString(), project.Cpu.ToString(), "-1", "40065", "074B HX8120", "1.0.0.0", "HX8120" });
            // After the command the CPU has exactly one sub-object, the module.
            IMetaObjectStub module = CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, project.Cpu).SubObjectGuids.Single());
            // as the diagram editor's Edit object opens it
            var pages = _frame.OpenEditorView(module, _frame.ViewFactoryManager.GetDefaultEditorViewFactory(module.ObjectType, module.EmbeddedObjectTypes), null);

            // Removing the module closes its pages view by itself, and the diagram editor becomes
            // active again.
            CorePlatform.ObjectMgr.RemoveObject(project.Handle, module.ObjectGuid);

            Assert.DoesNotContain(pages, _frame.GetViews());
            Assert.IsType<Evsatro.DiagramEditor.DiagramEditorWrapper>(_frame.ActiveView);
        }

        [Fact]
        public void OnlineSimulationShowsItsCheckMarkOnceChosenAndNoneOnceChosenAgain()
        {
            CorePlatform.CreateProject();

            // Click returns the check mark as it was before the click, so off, on, off shows that
            // each click toggles simulation.
            Assert.False(Click("Simulation", menuText: "Online"));
            Assert.True(Click("Simulation", menuText: "Online"));
            Assert.False(Click("Simulation", menuText: "Online"));
        }

        /// <summary>The item of the name in the frame's Edit menu or the one named (the menu shown), clicked once the menu is open; whether it showed its check mark.</summary>
        private bool Click(string name, bool enabled = true, string menuText = "Edit")
        {
            // The menu is found by its text and must be visible. Opening its drop-down first lets
            // the items update their enabled and checked state, as they do for a user.
            var menu = _frame.Form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text == menuText);
            Assert.True(menu.Available);
            menu.ShowDropDown();
            ToolStripMenuItem item = menu.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == name);
            Assert.Equal(enabled, item.Enabled);
            // The check state is read before PerformClick, so the result is what the user saw, not
            // the state after the click.
            bool checkMark = item.Checked;
            item.PerformClick();
            menu.HideDropDown();
            return checkMark;
        }
    }
}
