// Stand-in for the host platform: a plug-in's customization of another command. The command manager
// hands it the original command, whose GUID the customization names, so the customization decides
// what the original does and shows.
using System;
using System.Drawing;

namespace _3S.ElreVia.Core.Commands
{
    public interface ICustomizedCommand
    {
        Guid OriginalCommandGuid { get; }

        Icon GetSmallIcon(ICommand originalCommand);

        Icon GetLargeIcon(ICommand originalCommand);

        void AddedToUI(ICommand originalCommand);

        void RemovedFromUI(ICommand originalCommand);
    }

    public interface ICustomizedStandardCommand : ICustomizedCommand
    {
        Guid GetCategory(ICommand originalCommand);

        string GetName(ICommand originalCommand);

        string GetDescription(ICommand originalCommand);

        string GetToolTipText(ICommand originalCommand);

        bool GetEnabled(ICommand originalCommand);

        bool IsVisible(bool isContextMenu, ICommand originalCommand);

        string[] GetBatchCommand(ICommand originalCommand);

        string[] CreateBatchArguments(bool isInvokedByContextMenu, IStandardCommand originalCommand);

        void ExecuteBatch(string[] arguments, ICommand originalCommand);
    }

    /// <summary>A customization of a list command: it gives the subcommands and the batch arguments of an entry.</summary>
    public interface ICustomizedListCommand : ICustomizedCommand
    {
        string[] GetSubcommands(IListCommand originalCommand);

        string[] CreateBatchArguments(int index, bool invokedByContextMenu, IListCommand originalCommand);
    }

    /// <summary>A customization of a toggle command: besides what a standard command's gives, its check mark.</summary>
    public interface ICustomizedToggleCommand : ICustomizedCommand
    {
        Guid GetCategory(ICommand originalCommand);

        string GetName(ICommand originalCommand);

        string GetDescription(ICommand originalCommand);

        string GetToolTipText(ICommand originalCommand);

        bool GetEnabled(ICommand originalCommand);

        bool IsVisible(bool isContextMenu, ICommand originalCommand);

        string[] GetBatchCommand(ICommand originalCommand);

        string[] CreateBatchArguments(bool isInvokedByContextMenu, IToggleCommand originalCommand);

        void ExecuteBatch(string[] arguments, ICommand originalCommand);

        bool GetChecked(IToggleCommand originalCommand);

        bool GetRadioCheck(IToggleCommand originalCommand);
    }
}
