// Stand-in for the host platform: a command the frame shows and runs; the same as the _3S one (one platform under
// two namespaces). Read as a status field's double-click command.
namespace PELTELOR.ElreVia.Core.Commands
{
    public interface ICommand : _3S.ElreVia.Core.Commands.ICommand
    {
    }
}
