// Stand-in for the host platform: a command of the frame's menus and its category.
using System;
using System.Drawing;

namespace PELTELOR.ElreVia.Core.Commands
{
    public interface ICommandCategory
    {
        string Text { get; }
        string Description { get; }
    }

    public interface IStandardCommand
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
