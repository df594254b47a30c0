/*
 * Hosts the style editor. On construction it creates every registered command and builds the menu
 * and tool bar from them. The open style is a ControlAndModel set through StyleControlAndModel:
 * its control fills the content panel, and its modified state drives the caption. Every command
 * call goes through Run, which checks Enabled, reports errors through the message service and
 * refreshes the tool bar; the same refresh also runs whenever the application is idle. Batch
 * options run from OnShown, and closing asks FileCommandHelper to close the current style first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.VisualStylesEditor.Commands;
using PELTELOR.VisualStylesEditor.Properties;

namespace PELTELOR.VisualStylesEditor
{
    /// <summary>
    /// The main window: a menu and a tool bar built from the commands registered by TypeGuid, and the style control of
    /// the open style. Batch options on the command line (--newwithbase, --openwithcopy) run their command once the
    /// window is shown.
    /// </summary>
    public class MainForm : Form
    {
        private readonly MenuStrip _menu = new MenuStrip();
        private readonly TD.SandBar.ToolBar _toolBar = new TD.SandBar.ToolBar();
        private readonly Panel _content = new Panel { Dock = DockStyle.Fill };
        private readonly ToolBarHelper _toolBarHelper;
        private readonly List<ICommandBase> _commands;
        private ControlAndModel _styleControlAndModel;

        public MainForm()
        {
            Text = Resources.VisualStylesEditor;
            Width = 900;
            Height = 650;
            // Commands must be found, and the helper made, before RebuildMenu, since RebuildMenu
            // also rebuilds the tool bar through the helper.
            _commands = FindCommands();
            // The filling panel is added before the bars; WinForms docks the last-added controls
            // first, so the bars take their edges and the content fills what is left.
            Controls.Add(_content);
            Controls.Add(_toolBar);
            Controls.Add(_menu);
            MainMenuStrip = _menu;
            _toolBarHelper = new ToolBarHelper(this);
            RebuildMenu();
            UpdateCaption();
            // Application.Idle is static and keeps this handler until OnFormClosed removes it.
            Application.Idle += OnIdle;
        }

        internal TD.SandBar.ToolBar ToolBar => _toolBar;

        internal IEnumerable<ICommandBase> Commands => _commands;

        /// <summary>The open style, or null. Setting it shows its control in place of the former one.</summary>
        internal ControlAndModel StyleControlAndModel
        {
            get { return _styleControlAndModel; }
            set
            {
                if (_styleControlAndModel != null)
                {
                    _styleControlAndModel.ModifiedChanged -= OnModifiedChanged;
                    _content.Controls.Remove(_styleControlAndModel.Control);
                    // The old control is disposed here, but the old model is only dropped.
                    _styleControlAndModel.Control.Dispose();
                }
                _styleControlAndModel = value;
                if (value != null)
                {
                    value.Control.Dock = DockStyle.Fill;
                    _content.Controls.Add(value.Control);
                    value.ModifiedChanged += OnModifiedChanged;
                }
                // The caption and the tool bar state follow the new style, also when it is null.
                UpdateCaption();
                RefreshState();
            }
        }

        /// <summary>The commands of this program and its plug-ins, found by their TypeGuid.</summary>
        private static List<ICommandBase> FindCommands()
        {
            List<ICommandBase> commands = new List<ICommandBase>();
            foreach (Guid typeGuid in ComponentManager.Singleton.GetTypeGuids().ToList())
            {
                Type type = ComponentManager.Singleton.GetType(typeGuid);
                // Only concrete types implementing ICommandBase are created, one instance each.
                if (typeof(ICommandBase).IsAssignableFrom(type) && !type.IsAbstract)
                    commands.Add((ICommandBase)ComponentManager.Singleton.CreateInstance(typeGuid));
            }
            // Sorted by group ordinal, then by the command's own ordinal; RebuildMenu relies on
            // this order.
            return commands.OrderBy(c => c.Group.Ordinal).ThenBy(c => c.Ordinal).ToList();
        }

        internal void RebuildMenu()
        {
            _menu.Items.Clear();
            // GroupBy keeps the order in which groups first appear, so menus come out by group
            // ordinal and their items by ordinal; two groups with the same name merge into one
            // menu.
            foreach (IGrouping<string, ICommandBase> group in _commands.GroupBy(c => c.Group.Name))
            {
                ToolStripMenuItem groupItem = new ToolStripMenuItem(group.Key);
                // -1 marks that no item has been added yet, so the first item never gets a
                // separator before it.
                int nLastOrdinal = -1;
                foreach (ICommandBase cmd in group)
                {
                    // A separator goes between neighbours whose ordinals differ by more than
                    // Constants.OrdinalBorderDifference, so commands numbered close together form
                    // one block.
                    if (nLastOrdinal >= 0 && cmd.Ordinal - nLastOrdinal > Constants.OrdinalBorderDifference)
                        groupItem.DropDownItems.Add(new ToolStripSeparator());
                    nLastOrdinal = cmd.Ordinal;
                    groupItem.DropDownItems.Add(CreateMenuItem(cmd));
                }
                groupItem.DropDownOpening += (s, e) =>
                {
                    foreach (ToolStripMenuItem item in groupItem.DropDownItems.OfType<ToolStripMenuItem>())
                        if (item.Tag is ICommandBase command)
                        {
                            // Enabled is evaluated each time the menu opens; separators are
                            // skipped by OfType.
                            item.Enabled = command.Enabled(this);
                            // the list (recent files) is read when the menu opens, so the one loaded after the window was made shows
                            if (command is IListCommand listCommand)
                                FillSubCommands(item, listCommand);
                        }
                };
                _menu.Items.Add(groupItem);
            }
            _toolBarHelper.RebuildTooBar(_commands);
        }

        private ToolStripMenuItem CreateMenuItem(ICommandBase cmd)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(cmd.Name) { Tag = cmd, ToolTipText = cmd.Tooltip };
            if (cmd.OptionalIcon != null)
                item.Image = cmd.OptionalIcon.ToBitmap();
            if (cmd.OptionalShortcut != null)
                item.ShortcutKeys = (Keys)cmd.OptionalShortcut.Shortcut;
            // A list command always gets a submenu and no click handler, even if it also
            // implements ICommand or ICommandBatchCallable, because it is tested first.
            IListCommand listCommand = cmd as IListCommand;
            if (listCommand != null)
                FillSubCommands(item, listCommand);
            else if (cmd is ICommand)
                item.Click += (s, e) => ExecuteCommand((ICommand)cmd);
            else if (cmd is ICommandBatchCallable)
                item.Click += (s, e) => ExecuteCommand((ICommandBatchCallable)cmd);
            return item;
        }

        private void FillSubCommands(ToolStripMenuItem item, IListCommand listCommand)
        {
            // Cleared first, because this runs each time the parent menu opens and would otherwise
            // add the entries again.
            item.DropDownItems.Clear();
            foreach (string stSub in listCommand.SubCommands)
            {
                string stArgs = stSub;
                // Each entry passes its own text to the list command as the argument.
                item.DropDownItems.Add(new ToolStripMenuItem(stSub, null, (s, e) => ExecuteCommand(listCommand, stArgs)));
            }
        }

        internal void ExecuteCommand(ICommand cmd)
        {
            Run(cmd, () => cmd.Execute(this));
        }

        /// <summary>Asks the command for its arguments interactively; none (cancelled) runs nothing.</summary>
        internal void ExecuteCommand(ICommandBatchCallable cmd)
        {
            Run(cmd, () =>
            {
                object args = cmd.GetArgsForInteractiveCall(this);
                if (args != null)
                    cmd.Execute(this, args);
            });
        }

        internal void ExecuteCommand(ICommandWithArgs cmd, object args)
        {
            Run(cmd, () => cmd.Execute(this, args));
        }

        private void Run(ICommandBase cmd, Action action)
        {
            // Enabled is checked again here, because batch options and other callers reach
            // commands without passing the menu's check.
            if (!cmd.Enabled(this))
                return;
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // Any exception from the command is shown as its message, and the tool bar is
                // refreshed afterwards either way.
                SystemInstances.MessageService.Error(ex.Message, "VisualStylesEditor_Command_Error");
            }
            RefreshState();
        }

        /// <summary>Runs the commands whose batch option the command line gives, with its value as argument.</summary>
        internal void RunBatchOptions(CommandLine commandLine)
        {
            foreach (ICommandBatchCallable cmd in _commands.OfType<ICommandBatchCallable>())
            {
                // GetOptionValue gives null when the option is absent, which skips the command.
                // Otherwise the value goes straight to Execute through the ICommandWithArgs
                // overload, without asking for arguments interactively.
                string stValue = commandLine.GetOptionValue(cmd.NecessaryBatchOption);
                if (stValue != null)
                    ExecuteCommand(cmd, stValue);
            }
        }

        internal void UpdateCaption()
        {
            string stCaption = Resources.VisualStylesEditor;
            if (_styleControlAndModel != null)
            {
                // For example, a modified read-only style saved at a.style shows the title, then "
                // - a.style *", then the ReadOnly text in brackets; a style without a path shows
                // the Untitled text instead.
                stCaption += " - " + (_styleControlAndModel.Path ?? Resources.Untitled);
                if (_styleControlAndModel.Modified)
                    stCaption += " *";
                if (_styleControlAndModel.Readonly)
                    stCaption += " [" + Resources.ReadOnly + "]";
            }
            Text = stCaption;
        }

        internal void RefreshState()
        {
            _toolBarHelper.RefreshState();
        }

        private void OnModifiedChanged(object sender, EventArgs e)
        {
            UpdateCaption();
        }

        private void OnIdle(object sender, EventArgs e)
        {
            // Idle can still arrive during teardown, so a disposed window skips the refresh.
            if (!IsDisposed)
                RefreshState();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // A form raises Shown only once, after it first becomes visible, so the batch options
            // run a single time.
            RunBatchOptions(new CommandLine());
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Asked only when nothing has cancelled closing already; a false answer keeps the
            // window open.
            if (!e.Cancel && !FileCommandHelper.CloseCurrentStyle(this))
                e.Cancel = true;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Unhooked so the static Idle event no longer calls into this closed window.
            Application.Idle -= OnIdle;
            base.OnFormClosed(e);
        }
    }
}
