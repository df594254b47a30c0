// Stand-in for the host platform: the frame's main window for the platform's second namespace (one host under
// two namespaces): its objects in the project tree, "add object" from the object factories of both namespaces,
// opening an object of either namespace through the editor view factories that accept it, and the context menus
// of the commands.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using PObjects = PELTELOR.ElreVia.Core.Objects;
using PViews = PELTELOR.ElreVia.Core.Views;

namespace _3S.ElreVia.Frame
{
    public partial class MainForm
    {
        internal static PViews.Frame EditorFrame => (PViews.Frame)PELTELOR.ElreVia.Core.SystemInstances.Engine.Frame;

        private void JoinSecondNamespace()
        {
            _projectTree.ContextMenuStrip = ContextCommands();
            EditorFrame.ContextMenuFactory = ContextCommands;
            EditorFrame.ActiveViewChanged += (s, e) => { if (EditorFrame.ActiveView != null) ((Frame)Engine.Frame).LeaveActiveView(); };
            JoinDeviceEditor();
            JoinStatusFields();
        }

        private ToolStripMenuItem ObjectMenu()
        {
            // the Project menu of the command category, if one is there, takes the item
            var menu = _menu.Items.OfType<ToolStripMenuItem>().FirstOrDefault(m => m.Text == "Project") ?? new ToolStripMenuItem("Project");
            ToolStripItem add = menu.DropDownItems.Add("Add Object...", null, (s, e) => ShowAddObject());
            menu.DropDownOpening += (s, e) => add.Enabled = Engine.Projects.PrimaryProject != null;
            return menu;
        }

        /// <summary>The objects of the platform's second namespace in the project.</summary>
        private static void AddSecondNamespaceObjects(TreeNode node, int projectHandle)
        {
            foreach (PObjects.IMetaObject mo in new PObjects.ObjectManager().GetAllObjects(projectHandle))
            {
                node.Nodes.Add(new TreeNode(mo.Name) { Tag = mo });
            }
        }

        /// <summary>The commands shown in a context menu, read each time it opens.</summary>
        private static ContextMenuStrip ContextCommands()
        {
            var menu = new ContextMenuStrip();
            menu.Items.Add(new ToolStripMenuItem());
            menu.Opening += (s, e) =>
            {
                menu.Items.Clear();
                var commandManager = (CommandManager)Engine.CommandManager;
                foreach (Guid commandGuid in commandManager.CommandGuids)
                {
                    try
                    {
                        object command = commandManager.GetCommandObject(commandGuid);
                        if (Command(command).IsVisible(true))
                        {
                            var item = new ToolStripMenuItem(Command(command).Name) { Tag = commandGuid, Enabled = Command(command).Enabled };
                            // a list command (the visual editor's add-element) lists its subcommands
                            if (IsListCommand(command))
                                AddSubcommands(item);
                            else
                                item.Click += OnCommandClick;
                            menu.Items.Add(item);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine("Command {0:B} is left out of the context menu: {1}", commandGuid, ex.Message);
                    }
                }
                e.Cancel = menu.Items.Count == 0;
            };
            return menu;
        }

        /// <summary>Opens the object in the first editor view factory that accepts its type: in a window, or outside the frame.</summary>
        private void OpenObject(object tag)
        {
            var mo = tag as PObjects.IMetaObject;
            if (mo == null)
            {
                if (tag is Core.Objects.IMetaObjectStub stub)
                    OpenObject(stub);
                return;
            }
            try
            {
                PlugInCache cache = ComponentManager.Singleton.PlugInCache;
                PViews.IEditorViewFactory external = cache.GetTypesFast(typeof(PViews.IExternalEditorViewFactory).FullName)
                    .Select(g => ComponentManager.Singleton.CreateInstance<PViews.IExternalEditorViewFactory>(g))
                    .FirstOrDefault(f => f.AcceptsObjectType(mo.Object.GetType(), new Type[0]));
                PViews.IModelessEditorViewFactory modeless = cache.GetTypesFast(typeof(PViews.IModelessEditorViewFactory).FullName)
                    .Select(g => ComponentManager.Singleton.CreateInstance<PViews.IModelessEditorViewFactory>(g))
                    .FirstOrDefault(f => f.AcceptsObjectType(mo.Object.GetType(), new Type[0]));
                if (modeless != null)
                {
                    PViews.IEditorView view = EditorFrame.OpenEditor(modeless, mo.ProjectHandle, mo.ObjectGuid);
                    var window = new Form { Text = mo.Name, Size = new Size(800, 500), ContextMenuStrip = ContextCommands() };
                    view.Control.Dock = DockStyle.Fill;
                    window.Controls.Add(view.Control);
                    window.FormClosed += (s, e) => EditorFrame.CloseEditor(view);
                    // the editor of the window in front is the frame's editor view in front (the commands act on it)
                    window.Activated += (s, e) => EditorFrame.ActiveView = view;
                    window.Activated += (s, e) => EditorFrame.ActiveView = view;
                    window.VisibleChanged += (s, e) => (view as PViews.INotifyOnVisibilityChanged)?.OnVisibilityChanged(window.Visible);
                    window.Show(this);
                    EditorFrame.UpdateCaption(view);
                }
                else if (external != null)
                {
                    ((PViews.IExternalEditorViewFactory)external).Create((PObjects.IMetaObjectStub)mo);
                }
            }
            catch (Exception ex)
            {
                Engine.MessageService.Error(ex.Message);
            }
        }

        /// <summary>Opens a _3S object the same way: in a window with the default editor view factory that accepts it.</summary>
        private void OpenObject(Core.Objects.IMetaObjectStub stub)
        {
            try
            {
                Guid factory = Engine.Frame.ViewFactoryManager.GetDefaultEditorViewFactory(stub.ObjectType, stub.EmbeddedObjectTypes);
                if (factory == Guid.Empty)
                {
                    return;
                }
                Engine.Frame.OpenEditorView(stub, factory, null);
            }
            catch (Exception ex)
            {
                Engine.MessageService.Error(ex.Message);
            }
        }

        /// <summary>Shows an editor view of the object in a window of its own; closing the window saves and closes the editor.</summary>
        internal Form ShowEditorView(Core.Views.IEditorView view, Core.Objects.IMetaObjectStub stub)
        {
            // A view that is its own editor is held as such, else the editor it hands out.
            var editor = view as Core.Objects.IEditor ?? view.Editor;
            editor.Reload();
            ((EditorManager)Engine.EditorManager).OpenEditor(editor);
            var window = new Form { Text = stub.Name, Size = new Size(800, 500), ContextMenuStrip = ContextCommands() };
            view.Control.Dock = DockStyle.Fill;
            window.Controls.Add(view.Control);
            window.FormClosed += (s, e) => { editor.Save(true); Engine.EditorManager.CloseEditor(editor); };
            window.Show(this);
            return window;
        }

        /// <summary>
        /// The _3S factories' step: the factory makes the object, which goes under the first object of the project
        /// that the factory accepts as parent (at the project's top when it accepts no parent object; nothing is added
        /// when it accepts neither), named by the factory's name control or else its base name; then the factory is told
        /// it was created.
        /// </summary>
        private static void AddObject(Core.Objects.IObjectFactory factory, int projectHandle)
        {
            var objects = ComponentManager.Singleton.GetSystemInstance<Core.Objects.IObjectManager>();
            Guid parent = objects.GetAllObjects(projectHandle).FirstOrDefault(g => factory.AcceptsParentObject(objects.GetObjectToRead(projectHandle, g).Object));
            if (parent == Guid.Empty && !factory.AcceptsParentObject(null))
                return;
            string name = factory.ObjectNameControl?.Text;
            Guid guid = objects.AddObject(projectHandle, parent, Guid.NewGuid(), factory.Create(), string.IsNullOrEmpty(name) ? factory.ObjectBaseName : name, -1);
            factory.ObjectCreated(projectHandle, guid);
        }

        /// <summary>
        /// The "add object" step: the object factories of both namespaces; the factory shows its wizard page and
        /// makes the object in the primary project.
        /// </summary>
        private void ShowAddObject()
        {
            IProject project = Engine.Projects.PrimaryProject;
            using (var dialog = new Form { Text = "Add Object", Size = new Size(700, 450), StartPosition = FormStartPosition.CenterParent })
            {
                var factories = new ListBox { Dock = DockStyle.Left, Width = 220 };
                var page = new Panel { Dock = DockStyle.Fill };
                var ok = new Button { Text = "Add", Dock = DockStyle.Bottom, Enabled = false };
                Control wizardPage = null;
                foreach (object factory in ((Frame)Engine.Frame).ObjectFactories)
                {
                    factories.Items.Add(new FactoryItem(factory));
                }
                factories.SelectedIndexChanged += (s, e) =>
                {
                    page.Controls.Clear();
                    object selected = (factories.SelectedItem as FactoryItem)?.Factory;
                    var factory = selected as PObjects.IObjectFactory;
                    wizardPage = factory?.CreateWizardPage() ?? (selected as Core.Objects.IObjectFactory)?.WizardPage;
                    if (wizardPage != null)
                    {
                        page.Controls.Add(wizardPage);
                    }
                    ok.Enabled = selected != null;
                };
                ok.Click += (s, e) =>
                {
                    try
                    {
                        string message;
                        if (((FactoryItem)factories.SelectedItem).Factory is Core.Objects.IObjectFactory factory3S)
                        {
                            AddObject(factory3S, project.Handle);
                            dialog.DialogResult = DialogResult.OK;
                            return;
                        }
                        var factory = (PObjects.IObjectFactory)((FactoryItem)factories.SelectedItem).Factory;
                        // below the object of the platform's second namespace selected in the tree, else at the top
                        Guid parent = (_projectTree.SelectedNode?.Tag as PObjects.IMetaObject)?.ObjectGuid ?? Guid.Empty;
                        if (EditorFrame.AddObject(factory, project.Handle, parent, wizardPage, out message) == null)
                        {
                            Engine.MessageService.Error(message);
                            return;
                        }
                        dialog.DialogResult = DialogResult.OK;
                    }
                    catch (Exception ex)
                    {
                        Engine.MessageService.Error(ex.Message);
                    }
                };
                dialog.Controls.Add(page);
                dialog.Controls.Add(factories);
                dialog.Controls.Add(ok);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    RefreshProjectTree();
                }
                // A _3S factory keeps its wizard page for the next time, so the dialog does not dispose it.
                if ((factories.SelectedItem as FactoryItem)?.Factory is Core.Objects.IObjectFactory)
                {
                    page.Controls.Clear();
                }
            }
        }

        private sealed class FactoryItem
        {
            internal FactoryItem(object factory)
            {
                Factory = factory;
            }

            internal object Factory { get; }

            public override string ToString()
            {
                return (Factory as PObjects.IObjectFactory)?.Name ?? (Factory as Core.Objects.IObjectFactory)?.Name;
            }
        }
    }
}
