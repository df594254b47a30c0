// Stand-in for the host platform: finds the registered commands by type GUID and runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core
{
    [TypeGuid("{8C2A5174-3D9E-4F40-ACB1-2E3F4A5B6C74}")]
    [SystemInterface("_3S.ElreVia.Core.ICommandManager")]
    public partial class CommandManager : ICommandManager7
    {
        private readonly Dictionary<Guid, object> _commands = new Dictionary<Guid, object>();

        /// <summary>
        /// The GUIDs of every registered command class; the visual parts' commands implement the
        /// same interface in the platform's second namespace.
        /// </summary>
        public IEnumerable<Guid> CommandGuids
        {
            get
            {
                PlugInCache cache = ComponentManager.Singleton.PlugInCache;
                return cache.GetTypesFast(typeof(ICommand).FullName)
                    .Concat(cache.GetTypesFast("PELTELOR.ElreVia.Core.Commands.ICommand"))
                    .Distinct()
                    .ToList();
            }
        }

        public ICommand GetCommand(Guid commandGuid)
        {
            return GetCommandObject(commandGuid) as ICommand;
        }

        /// <summary>One instance per command, created when first asked for; null if none is registered.</summary>
        public object GetCommandObject(Guid commandGuid)
        {
            object command;
            if (!_commands.TryGetValue(commandGuid, out command))
            {
                if (ComponentManager.Singleton.PlugInCache.GetType(commandGuid) == null)
                {
                    return null;
                }
                command = ComponentManager.Singleton.CreateInstance(commandGuid);
                _commands[commandGuid] = command;
            }
            return command;
        }

        public event EventHandler<CommandExecutingEventArgs> CommandExecuting;

        public event EventHandler<CommandExecutedEventArgs> CommandExecuted;

        public event EventHandler<CommandExceptionEventArgs> CommandRaisedException;

        public void ExecuteCommand(Guid commandGuid, string[] arguments)
        {
            object command = GetCommandObject(commandGuid);
            if (command == null)
            {
                throw new ArgumentException("No command is registered under " + commandGuid.ToString("B") + ".", nameof(commandGuid));
            }
            Execute(commandGuid, command, arguments);
        }

        /// <summary>Runs the command with the arguments, raising the events before, after and on an exception.</summary>
        internal void Execute(Guid commandGuid, dynamic command, string[] arguments)
        {
            var typed = command as ICommand;
            CommandExecuting?.Invoke(this, new CommandExecutingEventArgs(commandGuid, typed, arguments));
            try
            {
                // Through the interface where there is one, so internal command classes run too.
                // A customization of the command runs in its place, handed the original.
                if (GetCustomizedCommand(commandGuid) is ICustomizedStandardCommand customized)
                    customized.ExecuteBatch(arguments, typed);
                else if (GetCustomizedCommand(commandGuid) is ICustomizedToggleCommand customizedToggle)
                    customizedToggle.ExecuteBatch(arguments, typed);
                else if (typed != null)
                    typed.ExecuteBatch(arguments);
                else
                    command.ExecuteBatch(arguments);
            }
            catch (Exception e)
            {
                CommandRaisedException?.Invoke(this, new CommandExceptionEventArgs(commandGuid, typed, arguments, e) { CustomizedCommand = GetCustomizedCommand(commandGuid) });
                throw;
            }
            CommandExecuted?.Invoke(this, new CommandExecutedEventArgs(commandGuid, typed, arguments));
        }
    }
}
