// Stand-in for the host platform: a command that shows a list of subcommands in its menu.
namespace _3S.ElreVia.Core.Commands
{
    public interface IListCommand : ICommand
    {
        string[] Subcommands { get; }

        string[] CreateBatchArguments(int nIndex);
    }

    public interface IListCommand2 : IListCommand
    {
        string[] CreateBatchArguments(int nIndex, bool bInvokedByContextMenu);
    }

    public interface IListCommand3 : IListCommand2
    {
    }

    public interface IListCommand4 : IListCommand3
    {
    }
}
