/*
 * Builds the main form's toolbar from a command list and keeps its buttons' enabled states
 * current. RebuildTooBar turns each command that has an icon into a SimpleCommandItem or
 * BatchCommandItem, depending on its interface, and inserts group breaks. RefreshState asks each
 * button's command again whether it is enabled, and a click goes back to MainForm.ExecuteCommand
 * with the command cast to its concrete interface.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using TD.SandBar;
using PELTELOR.VisualStylesEditor.Commands;

namespace PELTELOR.VisualStylesEditor
{
	internal class ToolBarHelper
	{
		private MainForm _form;
		
		internal ToolBarHelper(MainForm form)
		{
            Debug.Assert(form != null, "form != null");
			if (form == null)
			{
				throw new ArgumentNullException("form");
			}
			_form = form;
		}
		

		/// <summary>
		/// Buttons appear in the order given, without sorting. lastGroup and lastOrdinal change
		/// only for commands that become buttons, so skipped commands never affect grouping.
		/// </summary>
		internal void RebuildTooBar(IEnumerable<ICommandBase> commands)
		{
            Debug.Assert(_form.ToolBar != null, "_form.ToolBar != null");
		
            _form.ToolBar.Items.Clear();
            ICommandGroup lastGroup = null;
            int lastOrdinal = 0;
            foreach (ICommandBase cmd in commands)
            {
                // Commands of any other kind stay off the toolbar, as do commands without an icon
                // in the check below.
                if (cmd is ICommand || cmd is ICommandBatchCallable)
                {
                    if (cmd.OptionalIcon != null)
                    {
                        // A group starts at the first button, when the group name changes, or when
                        // the ordinal rises by more than 20000. Example: in one group, ordinals
                        // 100 then 30000 give a gap of 29900 and a new group, while 30000 then 100
                        // give a negative gap and no break.
                        bool beginGroup = lastGroup == null || lastGroup.Name != cmd.Group.Name;
                        if (cmd.Ordinal - lastOrdinal > 20000) beginGroup = true;
                        lastOrdinal = cmd.Ordinal;
                        lastGroup = cmd.Group;

                        ICommand simpleCommand = cmd as ICommand;
                        ICommandBatchCallable batchCommand = cmd as ICommandBatchCallable;
                        CommandItemBase item;
                        if(simpleCommand != null)
                            item = new SimpleCommandItem(simpleCommand, _form);
                        else
                            item = new BatchCommandItem(batchCommand, _form);

                        item.BeginGroup = beginGroup;
                        _form.ToolBar.Items.Add(item);
                    }
                }
            }

		}

        /// <summary>
        /// Only CommandItemBase buttons are refreshed; other toolbar items keep their state.
        /// </summary>
        internal void RefreshState()
        {
            foreach (ToolbarItemBase item in _form.ToolBar.Items)
            {
                CommandItemBase cmdItem = item as CommandItemBase;
                if (cmdItem != null)
                {
                    cmdItem.Refresh();
                }
            }
        }

        private abstract class CommandItemBase : ButtonItem
        {
            protected ICommandBase _cmd;
            protected MainForm _mainForm;

            /// <summary>
            /// Sets the enabled state right away, so a button never shows as enabled before its
            /// command has been asked.
            /// </summary>
            public CommandItemBase(ICommandBase cmd, MainForm form)
            {
                Debug.Assert(cmd != null, "cmd != null");
                Debug.Assert(cmd.OptionalIcon != null, "cmd.OptionalIcon != null");
                Debug.Assert(form != null, "form != null");
                this._cmd = cmd;
                this._mainForm = form;
                this.ToolTipText = cmd.Tooltip;
                this.Icon = cmd.OptionalIcon;
                this.Activate += new EventHandler(OnClick);
                Refresh();
            }

            protected abstract void OnClick(object sender, EventArgs e);
            
            public void Refresh()
            {
                this.Enabled = _cmd.Enabled(_mainForm);
            }

        }
        private class SimpleCommandItem : CommandItemBase
        {
            public SimpleCommandItem(ICommand cmd, MainForm form)
                : base(cmd, form)
            {
            }
            protected override void OnClick(object sender, EventArgs e)
            {
                // The constructor accepts only ICommand, so this cast holds and selects the
                // matching ExecuteCommand overload.
                _mainForm.ExecuteCommand((ICommand)_cmd);
            }
        }
        private class BatchCommandItem : CommandItemBase
        {
            public BatchCommandItem(ICommandBatchCallable cmd, MainForm form)
                : base(cmd, form)
            {
            }
            protected override void OnClick(object sender, EventArgs e)
            {
                // The constructor accepts only ICommandBatchCallable, so this cast holds and
                // selects the batch overload of ExecuteCommand.
                _mainForm.ExecuteCommand((ICommandBatchCallable)_cmd);
            }
        }
	}
}
