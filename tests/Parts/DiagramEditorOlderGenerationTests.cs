/*
 * Tests reaching the diagram editor's diagnostics explorer and OEM customization through the
 * host's own paths. The explorer is added by invoking the frame's private AddObject through
 * reflection, the project tree is refreshed and read from its private field, and a double click is
 * raised on the explorer's node to open its editor. Dispose closes the platform after every test.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using Evsatro.DiagramEditor.DiagnosticsExplorer;
using Evsatro.Forms.ModulePages.CPU;
using Xunit;

namespace Tests.Parts
{
    /// <summary>048's classes that only its older generation held, as the host reaches them.</summary>
    public class DiagramEditorOlderGenerationTests : IDisposable
    {
        /// <summary>
        /// Closes every project and the platform, so each test starts from a fresh engine.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void TheDiagnosticsExplorerAddedToANextoProjectOpensFromTheTreeOnTheControllersDiagnosticsPage()
        {
            var project = DiagramEditorViewTests.NextoProject();
            // The explorer's factory, found among the registered object factories; Single fails if
            // none or several are registered.
            var factory = CorePlatform.ObjectMgr.ObjectFactoryManager.Factories.OfType<DiagnosticsExplorerObjectFactory>().Single();
            var frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;
            // the frame's Add Object: below the first object the factory accepts, the application
            MethodInfo addObject = typeof(_3S.ElreVia.Frame.MainForm).GetMethod("AddObject", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(_3S.ElreVia.Core.Objects.IObjectFactory), typeof(int) }, null);
            // Invoked with a null target because AddObject is static; it adds the explorer below
            // the first object the factory accepts.
            addObject.Invoke(null, new object[] { factory, project.Handle });
            // one explorer a project: the factory refuses a second below every object, and the frame adds none
            addObject.Invoke(null, new object[] { factory, project.Handle });
            Guid guid = CorePlatform.ObjectMgr.GetAllObjects(project.Handle).Single(g => CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, g).Name == "Diagnostic Explorer");
            // The explorer's parent must be the project's active application.
            Assert.Equal(project.ActiveApplication, CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, guid).ParentObjectGuid);

            frame.Form.RefreshProjectTree();
            // The project tree is a private field of MainForm, read by reflection after the
            // refresh so that it holds the new node.
            var tree = (TreeView)typeof(_3S.ElreVia.Frame.MainForm).GetField("_projectTree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frame.Form);
            // Searches second-level nodes whose parent's index matches this project's position in
            // the engine's project list and whose text is the explorer's name.
            var node = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Parent.Index == CorePlatform.Get<IEngine>().Projects.Projects.ToList().IndexOf(project) && n.Text == "Diagnostic Explorer");
            // Raises the protected double-click handler with a two-click left-button event, as a
            // user's double click on the node does.
            typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0) });

            var view = frame.GetEditorViews().OfType<DiagnosticsExplorerEditor>().Single();
            Assert.Equal("Diagnostic Explorer", view.Caption);
            // The explorer's editor hosts the CPU's diagnostics page control.
            Assert.IsType<CpuPageControl>(view.Control);
            // Closes the view, so it does not stay open for the next test.
            frame.CloseView(view);
        }

        [Fact]
        public void TheProductsOemCustomizationSaysAModbusServersDiagnosticsAreModuleDiagnosticsOnANextoController()
        {
            DiagramEditorViewTests.NextoProject();
            var oem = ((IEngine3)CorePlatform.Get<IEngine>()).OEMCustomization;

            // Reads the Modbus.Server section's IsModuleDiagnostic flag from the OEM customization
            // active for the project created above.
            Assert.True(oem.GetBoolValue("Modbus.Server", "IsModuleDiagnostic"));
        }
    }
}
