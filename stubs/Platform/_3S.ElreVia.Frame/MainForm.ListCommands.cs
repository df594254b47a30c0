// Stand-in for the host platform: the frame's list commands (a menu entry whose subcommands are
// listed when it opens, as the script commands by letter are) and commands of internal classes.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;

namespace _3S.ElreVia.Frame
{
    public partial class MainForm
    {
        /// <summary>
        /// The command for calls: through ICommand where the class has it (dynamic calls do not reach
        /// the members of internal classes), else as it is (the platform's second namespace).
        /// </summary>
        private static dynamic Command(object command)
        {
            return command is ICommand typed ? new TypedCommand(typed) : command;
        }

        private static bool IsListCommand(object command)
        {
            return command is IListCommand;
        }

        /// <summary>A public wrapper, so dynamic calls reach the interface members.</summary>
        public sealed class TypedCommand
        {
            private readonly ICommand _command;

            internal TypedCommand(ICommand command)
            {
                _command = command;
            }

            public string Name => _command.Name;

            public Guid Category => _command.Category;

            public bool Enabled => _command.Enabled;

            public bool IsVisible(bool bContextMenu) => _command.IsVisible(bContextMenu);

            public string[] CreateBatchArguments() => ((IStandardCommand)_command).CreateBatchArguments();
        }

        /// <summary>The subcommands are read each time the entry opens, so they follow the command's current list.</summary>
        private static void AddSubcommands(ToolStripMenuItem item)
        {
            item.DropDownItems.Add(new ToolStripMenuItem());
            item.DropDownOpening += (s, e) =>
            {
                var guid = (Guid)item.Tag;
                var command = (IListCommand)((CommandManager)Engine.CommandManager).GetCommandObject(guid);
                item.DropDownItems.Clear();
                string[] subcommands = command.Subcommands;
                for (int i = 0; i < subcommands.Length; i++)
                {
                    var sub = new ToolStripMenuItem(subcommands[i]) { Tag = new KeyValuePair<Guid, int>(guid, i) };
                    sub.Click += OnSubcommandClick;
                    item.DropDownItems.Add(sub);
                }
            };
        }

        private static void OnSubcommandClick(object sender, EventArgs e)
        {
            var entry = (KeyValuePair<Guid, int>)((ToolStripMenuItem)sender).Tag;
            var commandManager = (CommandManager)Engine.CommandManager;
            var command = (IListCommand)commandManager.GetCommandObject(entry.Key);
            try
            {
                commandManager.Execute(entry.Key, command, command.CreateBatchArguments(entry.Value));
            }
            catch (Exception ex)
            {
                Engine.MessageService.Error(ex.Message);
            }
        }
    }
}
