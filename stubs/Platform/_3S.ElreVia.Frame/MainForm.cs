// Stand-in for the host platform: the frame's main window.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.Frame
{
    public partial class MainForm : Form
    {
        private readonly MenuStrip _menu = new MenuStrip();
        private readonly TreeView _projectTree = new TreeView { Dock = DockStyle.Fill };
        private readonly ListView _messageList = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public MainForm()
        {
            Size = new Size(1024, 700);
            _messageList.Columns.Add("Category", 160);
            _messageList.Columns.Add("Severity", 90);
            _messageList.Columns.Add("Description", 700);
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 450 };
            split.Panel1.Controls.Add(_projectTree);
            split.Panel2.Controls.Add(_messageList);
            Controls.Add(split);
            Controls.Add(_menu);
            MainMenuStrip = _menu;
            BuildMenu();
            UpdateCaption();

            Engine.Projects.PrimaryProjectSwitched += (oldProject, newProject) => { RefreshProjectTree(); UpdateCaption(); UpdateMenus(); };
            ((Core.Views.IFrame4)Engine.Frame).ViewOpened += (s, e) => UpdateMenus();
            Engine.Frame.ViewClosed += (s, e) => UpdateMenus();
            EditorFrame.ActiveViewChanged += (s, e) => UpdateMenus();
            EditorFrame.ViewClosed += (s, e) => UpdateMenus();
            ComponentManager.Singleton.GetSystemInstance<IMessageStorage>().MessageAdded += OnMessageAdded;
            Shown += (s, e) => (Engine as Engine)?.ReportUIReady();
            CreateNavigatorExtensions();
            RefreshProjectTree();
            JoinSecondNamespace();
            _projectTree.MouseDown += (s, e) => _projectTree.SelectedNode = _projectTree.GetNodeAt(e.Location) ?? _projectTree.SelectedNode;
            _projectTree.AfterSelect += (s, e) => SelectNode(e.Node);
            _menu.Items.Insert(_menu.Items.Count - 1, RepositoryMenu());
            UpdateMenus();
        }

        private static IEngine Engine => ComponentManager.Singleton.GetSystemInstance<IEngine>();

        public void UpdateCaption()
        {
            string project = Engine.Projects.PrimaryProject?.Path;
            Text = string.IsNullOrEmpty(project) ? Application.ProductName : System.IO.Path.GetFileName(project) + " - " + Application.ProductName;
        }

        /// <summary>One menu per command category, one item per command, by name (shown where visible when the menu opens).</summary>
        private void BuildMenu()
        {
            var commandManager = (CommandManager)Engine.CommandManager;
            var menus = new Dictionary<Guid, ToolStripMenuItem>();
            foreach (Guid commandGuid in commandManager.CommandGuids)
            {
                object command;
                string name;
                Guid category;
                try
                {
                    command = commandManager.GetCommandObject(commandGuid);
                    name = Command(command).Name;
                    category = Command(command).Category;
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Command {0:B} is left out of the menu: {1}", commandGuid, e.Message);
                    continue;
                }
                ToolStripMenuItem menu;
                if (!menus.TryGetValue(category, out menu))
                {
                    menu = new ToolStripMenuItem(CategoryText(category));
                    menu.DropDownOpening += OnMenuOpening;
                    menus[category] = menu;
                }
                var item = new ToolStripMenuItem(string.IsNullOrEmpty(name) ? commandGuid.ToString("B") : name) { Tag = commandGuid };
                if (IsListCommand(command))
                    AddSubcommands(item);
                else
                    item.Click += OnCommandClick;
                menu.DropDownItems.Add(item);
            }
            foreach (ToolStripMenuItem menu in menus.Values.OrderBy(m => m.Text, StringComparer.CurrentCultureIgnoreCase))
            {
                var items = menu.DropDownItems.Cast<ToolStripItem>().OrderBy(i => i.Text, StringComparer.CurrentCultureIgnoreCase).ToArray();
                menu.DropDownItems.Clear();
                menu.DropDownItems.AddRange(items);
                _menu.Items.Add(menu);
            }
            _menu.Items.Add(ObjectMenu());
            // The host's "?" category (its About command) also holds the plug-in list, and comes last.
            ToolStripMenuItem help;
            if (menus.TryGetValue(new Guid("{ab91ad5b-a221-457b-b0a7-04dec62342cb}"), out help))
                _menu.Items.Remove(help);
            else
                help = new ToolStripMenuItem("?");
            help.DropDownItems.Add("Plug-ins", null, (s, e) => ShowPlugIns());
            _menu.Items.Add(help);
        }

        private static string CategoryText(Guid category)
        {
            try
            {
                dynamic instance = ComponentManager.Singleton.PlugInCache.GetType(category) != null
                    ? ComponentManager.Singleton.CreateInstance(category)
                    : null;
                if (instance != null)
                {
                    return instance.Text;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Command category {0:B}: {1}", category, e.Message);
            }
            return category.ToString("B");
        }

        private static void OnMenuOpening(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem item in ((ToolStripMenuItem)sender).DropDownItems.OfType<ToolStripMenuItem>().Where(i => i.Tag is Guid))
            {
                item.Available = IsVisible((Guid)item.Tag);
                try
                {
                    var commandManager = (CommandManager)Engine.CommandManager;
                    object command = commandManager.GetCommandObject((Guid)item.Tag);
                    item.Enabled = Command(command).Enabled;
                    // A toggle shows its check mark; a customization of it gives the mark in its place.
                    var toggle = command as _3S.ElreVia.Core.Commands.IToggleCommand;
                    item.Checked = toggle != null && (commandManager.GetCustomizedCommand((Guid)item.Tag) is _3S.ElreVia.Core.Commands.ICustomizedToggleCommand customized ? customized.GetChecked(toggle) : toggle.Checked);
                }
                catch (Exception)
                {
                    item.Enabled = false;
                }
            }
        }

        private static bool IsVisible(Guid commandGuid)
        {
            try
            {
                return Command(((CommandManager)Engine.CommandManager).GetCommandObject(commandGuid)).IsVisible(false);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>A menu shows while it holds an item of its own or a visible command (asked again as the views and the project change).</summary>
        private void UpdateMenus()
        {
            foreach (ToolStripMenuItem menu in _menu.Items.OfType<ToolStripMenuItem>())
                menu.Available = menu.DropDownItems.OfType<ToolStripMenuItem>().Any(item => !(item.Tag is Guid) || IsVisible((Guid)item.Tag));
            _menu.PerformLayout();
        }

        /// <summary>Runs the command as the host does: it makes its arguments, then executes with them.</summary>
        private static void OnCommandClick(object sender, EventArgs e)
        {
            var commandGuid = (Guid)((ToolStripMenuItem)sender).Tag;
            var commandManager = (CommandManager)Engine.CommandManager;
            object command = commandManager.GetCommandObject(commandGuid);
            try
            {
                // A customization of the command makes its arguments in its place.
                string[] arguments = commandManager.GetCustomizedCommand(commandGuid) is _3S.ElreVia.Core.Commands.ICustomizedStandardCommand customized && command is _3S.ElreVia.Core.Commands.IStandardCommand standard
                    ? customized.CreateBatchArguments(false, standard)
                    : Command(command).CreateBatchArguments();
                if (arguments != null)
                {
                    commandManager.Execute(commandGuid, command, arguments);
                }
            }
            catch (Exception ex)
            {
                Engine.MessageService.Error(ex.Message);
            }
        }

        private void OnMessageAdded(IMessageCategory category, IMessage message)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MessageEventHandler(OnMessageAdded), category, message);
                return;
            }
            _messageList.Items.Add(new ListViewItem(new[] { category.Text, message.Severity.ToString(), message.Text }));
        }

        /// <summary>Each open project with the objects the object manager holds for it.</summary>
        public void RefreshProjectTree()
        {
            _projectTree.BeginUpdate();
            _projectTree.Nodes.Clear();
            IObjectManager objectManager;
            ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance(out objectManager);
            foreach (IProject project in Engine.Projects.Projects)
            {
                TreeNode node = _projectTree.Nodes.Add(System.IO.Path.GetFileNameWithoutExtension(project.Path));
                if (objectManager != null)
                {
                    foreach (Guid objectGuid in objectManager.GetAllObjects(project.Handle))
                    {
                        IMetaObjectStub stub = objectManager.GetMetaObjectStub(project.Handle, objectGuid);
                        // the second namespace's objects (an application both stores hold too) follow with their own nodes
                        if (!(stub is PELTELOR.ElreVia.Core.Objects.IMetaObject) && !new PELTELOR.ElreVia.Core.Objects.ObjectManager().ExistsObject(project.Handle, objectGuid) && IsShownInNavigator(stub))
                            node.Nodes.Add(new TreeNode(stub.Name) { Tag = stub });
                    }
                }
                AddSecondNamespaceObjects(node, project.Handle);
                node.Expand();
            }
            _projectTree.EndUpdate();
        }

        /// <summary>The plug-ins the component manager loaded and how many registered classes each has.</summary>
        private void ShowPlugIns()
        {
            using (var dialog = new Form { Text = "Plug-ins", Size = new Size(600, 500), StartPosition = FormStartPosition.CenterParent })
            {
                var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
                list.Columns.Add("Plug-in", 300);
                list.Columns.Add("Version", 120);
                list.Columns.Add("Classes", 80);
                foreach (PlugInInformation info in ComponentManager.Singleton.PlugInCache.PlugIns.OrderBy(p => p.Title))
                {
                    list.Items.Add(new ListViewItem(new[] { info.Title, info.Name.Version.ToString(), info.TypeGuids.Count.ToString() }));
                }
                dialog.Controls.Add(list);
                dialog.ShowDialog(this);
            }
        }
    }
}
