// Stand-in for the host platform: a command that shows a list of subcommands in its menu; the same
// as the _3S one (one platform under two namespaces), so the frame lists its subcommands.
namespace PELTELOR.ElreVia.Core.Commands
{
    public interface IListCommand : _3S.ElreVia.Core.Commands.IListCommand
    {
    }
}
