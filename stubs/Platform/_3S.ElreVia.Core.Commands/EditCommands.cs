// Stand-in for the host platform: the host's Edit menu with its standard undo and redo commands (the GUIDs the
// product's views take as standard commands and its customized redo names). Each shows while a view is in front,
// is enabled while that view can execute it and executes it there; the view in front is the frame's active view, else
// that of the platform's second namespace (one host under two namespaces).
using System;
using System.Drawing;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Commands
{
    [TypeGuid("{a9287ad7-4828-418e-8dbe-23aaf42deaae}")]
    public class EditCommandCategory : ICommandCategory
    {
        public string Text => "Edit";

        public string Description => "Commands that edit what the view in front shows";
    }

    public abstract class StandardEditCommand : IStandardCommand
    {
        /// <summary>The GUID the views take the command by.</summary>
        protected abstract Guid StandardCommandGuid { get; }

        public Guid Category => new Guid("{a9287ad7-4828-418e-8dbe-23aaf42deaae}");

        public abstract string Name { get; }

        public string Description => Name;

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => CanExecute();

        public abstract string[] BatchCommand { get; }

        public string[] CreateBatchArguments() => new string[0];

        public void ExecuteBatch(string[] arguments)
        {
            if (HostView != null)
                HostView.ExecuteStandardCommand(StandardCommandGuid);
            else
                SecondView?.ExecuteStandardCommand(StandardCommandGuid);
        }

        public bool IsVisible(bool bContextMenu) => !bContextMenu && (HostView != null || SecondView != null);

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        private bool CanExecute() => HostView != null ? HostView.CanExecuteStandardCommand(StandardCommandGuid) : SecondView?.CanExecuteStandardCommand(StandardCommandGuid) ?? false;

        private static Views.IView HostView => ComponentManager.Singleton.GetSystemInstance<IEngine>().Frame.ActiveView;

        private static PELTELOR.ElreVia.Core.Views.IView SecondView => PELTELOR.ElreVia.Core.SystemInstances.Engine.Frame.ActiveView;
    }

    [TypeGuid("{9ECCAF22-3293-4165-943E-88C2C40B4A58}")]
    public class EditUndoCommand : StandardEditCommand
    {
        protected override Guid StandardCommandGuid => new Guid("{9ECCAF22-3293-4165-943E-88C2C40B4A58}");

        public override string Name => "Undo";

        public override string[] BatchCommand => new[] { "edit", "undo" };
    }

    [TypeGuid("{871B29A1-9E9F-47f9-A5CE-D56C40976743}")]
    public class EditRedoCommand : StandardEditCommand
    {
        protected override Guid StandardCommandGuid => new Guid("{871B29A1-9E9F-47f9-A5CE-D56C40976743}");

        public override string Name => "Redo";

        public override string[] BatchCommand => new[] { "edit", "redo" };
    }
}
