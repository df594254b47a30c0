// Stand-in for the host platform: a command of the frame's menus and its category; the same as the _3S ones
// (one platform under two namespaces), so the command manager and the frame's menu take both.
using System;
using System.Drawing;

namespace PELTELOR.ElreVia.Core.Commands
{
    public interface ICommandCategory : _3S.ElreVia.Core.Commands.ICommandCategory
    {
        string Text { get; }
        string Description { get; }
    }

    public interface IStandardCommand : _3S.ElreVia.Core.Commands.IStandardCommand
    {
        string Name { get; }
        string Description { get; }
        string ToolTipText { get; }
        Icon SmallIcon { get; }
        Icon LargeIcon { get; }
        Guid Category { get; }
        string[] BatchCommand { get; }
        bool Enabled { get; }
        string[] CreateBatchArguments();
        void ExecuteBatch(string[] arguments);
        bool IsVisible(bool bContextMenu);
        void AddedToUI();
        void RemovedFromUI();
    }
}
