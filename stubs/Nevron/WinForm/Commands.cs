// Stand-in for the diagram library (Nevron.Diagram.WinForm.Commands): the commander that runs the
// view's commands by id. It holds the view toggles and zoom of DiagramCommand; other ids give null.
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
            Add(DiagramCommand.ToggleGridVisible, view => view.Grid.Visible = !view.Grid.Visible);
            Add(DiagramCommand.ToggleRulersVisible, view => view.HorizontalRuler.Visible = view.VerticalRuler.Visible = !view.HorizontalRuler.Visible);
            Add(DiagramCommand.ToggleShowPorts, view => view.GlobalVisibility.ShowPorts = !view.GlobalVisibility.ShowPorts);
            Add(DiagramCommand.ToggleShowArrowHeads, view => view.GlobalVisibility.ShowArrowheads = !view.GlobalVisibility.ShowArrowheads);
            Add(DiagramCommand.ToggleShowShadows, view => view.GlobalVisibility.ShowShadows = !view.GlobalVisibility.ShowShadows);
            Add(DiagramCommand.ZoomIn, view => view.Zoom(view.ScaleX * 1.25f));
            Add(DiagramCommand.ZoomOut, view => view.Zoom(view.ScaleX / 1.25f));
            Add(DiagramCommand.ToggleSnapTo, view => view.SnapManager.SnapTo.Grid = !view.SnapManager.SnapTo.Grid);
        }

        private void Add(DiagramCommand id, Action<NView> action)
        {
            Commands.Add(new NDiagramButtonCommand((int)id, action) { Commander = this });
        }

        public NView View { get; set; }

        public NDiagramCommandCollection Commands { get; }
    }

    /// <summary>The ids of the view's standard commands.</summary>
    public enum DiagramCommand
    {
        ToggleGridVisible = 1,
        ToggleRulersVisible,
        ToggleShowPorts,
        ToggleShowArrowHeads,
        ToggleShowShadows,
        ZoomIn,
        ZoomOut,
        ToggleSnapTo
    }
}
