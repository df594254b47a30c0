/*
 * Tests of the input assistants the visual element editor offers: one over the project's image
 * pools, opened through the editor's dependency bag, and one over the project's text lists. The
 * dialogs are modal, so each test hooks Application.Idle with a handler that waits until a form
 * holding an Items tree is open, records every category with its entries, selects the second entry
 * of the first category and presses the accept button; the blocking open call then returns the
 * chosen value. A third test asks the image pool category for its items directly, with no dialog.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.VisualElem;
using Xunit;

namespace Tests.Parts
{
    public class VisualElementEditingTests
    {
        /// <summary>
        /// The image ID editor, made by the visual editor's dependency bag by its type guid and opened the way
        /// the editor opens it for an image element, shows the input assistant with a category for the project's
        /// image pool listing its images; the image chosen there gives its ID.
        /// </summary>
        [Fact]
        public void ImageIdEditorOpensTheInputAssistantOverTheProjectsImagePools()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // Registering the assembly of the editor factory with the component manager makes the
            // types it holds available to it.
            PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.RegisterAssembly(typeof(InputAssistantImagePoolEditorFactory).Assembly);
            const int nProjectHandle = 971;
            var pool = new ImagePoolObject();
            // Images are added with an ID, a file name and a 16 by 16 bitmap, in the order Pump,
            // Valve.
            pool.Add("Pump", "pump.png", new Bitmap(16, 16));
            pool.Add("Valve", "valve.png", new Bitmap(16, 16));
            new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(nProjectHandle, Guid.Empty, Guid.NewGuid(), pool, "ImagePool");

            IImagePoolInputAssistantHelper helper = new PELTELOR.ElreVia.VisualEditor.DependencyBag().InputAssistantImagePoolTreeTableViewEditorProvider.Create();
            // The helper is initialised with the pool's project handle and a new guid.
            helper.Initialize(nProjectHandle, Guid.NewGuid());
            string[] listed = null;
            // Declared as null first so the lambda can refer to itself and unsubscribe.
            EventHandler choose = null;
            choose = (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Controls.Find("Items", false).Length > 0);
                // Idle can fire before the dialog is shown; the handler then returns and waits for
                // the next idle.
                if (dialog == null)
                    return;
                // Unsubscribing first makes the handler act only once, even though clicking accept
                // raises further idle events.
                Application.Idle -= choose;
                TreeView items = (TreeView)dialog.Controls.Find("Items", false)[0];
                // Each top-level node becomes its text, a colon and its children joined by commas,
                // for example ImagePool:Pump,Valve.
                listed = items.Nodes.Cast<TreeNode>().Select(n => n.Text + ":" + string.Join(",", n.Nodes.Cast<TreeNode>().Select(i => i.Text))).ToArray();
                // The second entry of the first category is chosen: Valve here, Stop in the text
                // list test.
                items.SelectedNode = items.Nodes[0].Nodes[1];
                ((Button)dialog.AcceptButton).PerformClick();
            };
            Application.Idle += choose;

            // Blocks until the dialog closes, so the handler has run by the time the asserts below
            // are reached.
            string stChosen = helper.OpenImagePoolInputAssistantDialog(null, null, string.Empty);

            Assert.Equal(new[] { "ImagePool:Pump,Valve" }, listed);
            Assert.Equal("Valve", stChosen);
        }

        /// <summary>
        /// The text list input assistant of an element's text ID offers a category per text list of the project
        /// with its rows; the row chosen gives its text.
        /// </summary>
        [Fact]
        public void TextListInputAssistantOffersTheProjectsTextLists()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.RegisterAssembly(typeof(InputAssistantImagePoolEditorFactory).Assembly);
            var projects = (PELTELOR.ElreVia.Core.ProjectManager)PELTELOR.ElreVia.VisualObject.APEnvironment.Engine.Projects;
            // A primary project is created only if there is none, since the text list project
            // below is added as a non-primary one.
            if (projects.PrimaryProject == null)
                CorePlatform.CreateProject();
            const int nProjectHandle = 972;
            projects.Add(new PELTELOR.ElreVia.Core.Project.Project(nProjectHandle, System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Texts.project"), false), false);
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            var list = new PELTELOR.ElreVia.TextList.TextListObject();
            foreach (string stText in new[] { "Start", "Stop" })
            {
                // Each pass appends an empty row and fills the last row, index RowCount - 1, with
                // ID IdStart or IdStop and the default text.
                list.AddEmptyRow();
                list.GetTextListRowAt(list.RowCount - 1).ID = "Id" + stText;
                list.GetTextListRowAt(list.RowCount - 1).Default = stText;
            }
            om.AddObject(nProjectHandle, Guid.Empty, Guid.NewGuid(), list, "Messages");
            // The program object gives the assistant an object to open for, next to the text list.
            var pou = om.AddObject(nProjectHandle, Guid.Empty, Guid.NewGuid(), new PELTELOR.ElreVia.POUObject.POUObject("PROGRAM Visu", ""), "Visu");
            string[] listed = null;
            EventHandler choose = null;
            choose = (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Controls.Find("Items", false).Length > 0);
                if (dialog == null)
                    return;
                Application.Idle -= choose;
                TreeView items = (TreeView)dialog.Controls.Find("Items", false)[0];
                listed = items.Nodes.Cast<TreeNode>().Select(n => n.Text + ":" + string.Join(",", n.Nodes.Cast<TreeNode>().Select(i => i.Text))).ToArray();
                items.SelectedNode = items.Nodes[0].Nodes[1];
                ((Button)dialog.AcceptButton).PerformClick();
            };
            Application.Idle += choose;

            string stChosen = new InputAssistantTextList(nProjectHandle, pou.ObjectGuid).OpenInputAssistantDialog(null);

            Assert.Equal(new[] { "Messages:Start,Stop" }, listed);
            Assert.Equal("Stop", stChosen);
        }

        /// <summary>The image pool's category lists only images that have an ID and a file ID.</summary>
        [Fact]
        public void ImagePoolCategoryLeavesOutImagesWithoutAFile()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.RegisterAssembly(typeof(InputAssistantImagePoolEditorFactory).Assembly);
            const int nProjectHandle = 973;
            var pool = new ImagePoolObject();
            pool.Add("Pump", "pump.png", new Bitmap(16, 16));
            // The second image's file argument is empty, so only Pump is expected.
            pool.Add("Unsaved", "", new Bitmap(16, 16));
            var mo = new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(nProjectHandle, Guid.Empty, Guid.NewGuid(), pool, "ImagePool");

            // The category is queried directly, without any dialog.
            var items = new AvailableImagePoolsInputAssistantCategory(nProjectHandle, mo.ObjectGuid, "ImagePool").GetItems(false, nProjectHandle, mo.ObjectGuid);

            Assert.Equal(new[] { "Pump" }, items.Select(item => item.Name).ToArray());
        }
    }
}
