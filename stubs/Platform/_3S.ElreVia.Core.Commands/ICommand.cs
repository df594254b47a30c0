// Stand-in for the host platform: a command the frame shows in its menu and the command manager runs.
using System;
using System.Drawing;

namespace _3S.ElreVia.Core.Commands
{
    public interface ICommand
    {
        Guid Category { get; }

        string Name { get; }

        string Description { get; }

        string ToolTipText { get; }

        Icon SmallIcon { get; }

        Icon LargeIcon { get; }

        bool Enabled { get; }

        string[] BatchCommand { get; }

        void ExecuteBatch(params string[] arguments);

        bool IsVisible(bool bContextMenu);

        void AddedToUI();

        void RemovedFromUI();
    }

    public interface IStandardCommand : ICommand
    {
        string[] CreateBatchArguments();
    }

    public interface IStandardCommand2 : IStandardCommand
    {
        string[] CreateBatchArguments(bool bInvokedByContextMenu);
    }

    public interface ICommandCategory
    {
        string Text { get; }

        string Description { get; }
    }
}
