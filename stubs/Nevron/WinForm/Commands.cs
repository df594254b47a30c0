// Stand-in for the diagram library (Nevron.Diagram.WinForm.Commands): the commander that runs the
// view's commands by id. The stand-in holds no commands of its own: ids it does not hold give null.
using System;
using System.Collections.Generic;

namespace Nevron.Diagram.WinForm.Commands
{
    public class NDiagramCommand
    {
        public NDiagramCommand(int id, Action<NView> action)
        {
            Id = id;
            Action = action;
        }

        public int Id { get; }

        internal Action<NView> Action { get; }

        internal NDiagramCommander Commander { get; set; }
    }

    public class NDiagramButtonCommand : NDiagramCommand
    {
        public NDiagramButtonCommand(int id, Action<NView> action) : base(id, action)
        {
        }

        public void Execute()
        {
            if (Commander?.View != null)
            {
                Action(Commander.View);
                Commander.View.Invalidate();
            }
        }
    }

    public class NDiagramCommandCollection
    {
        private readonly Dictionary<int, NDiagramCommand> _commands = new Dictionary<int, NDiagramCommand>();

        internal void Add(NDiagramCommand command) => _commands[command.Id] = command;

        public NDiagramCommand GetCommandFromId(int id) => _commands.TryGetValue(id, out NDiagramCommand command) ? command : null;
    }

    /// <summary>Runs commands against the view it is given.</summary>
    public class NDiagramCommander
    {
        public NDiagramCommander()
        {
            Commands = new NDiagramCommandCollection();
        }

        public NView View { get; set; }

        public NDiagramCommandCollection Commands { get; }
    }
}
