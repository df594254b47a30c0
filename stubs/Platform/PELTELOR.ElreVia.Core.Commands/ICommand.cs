// Stand-in for the host platform: a command of the frame's menus; the same as the _3S one (one
// platform under two namespaces), so the command manager finds the classes that name it.
namespace PELTELOR.ElreVia.Core.Commands
{
    public interface ICommand : _3S.ElreVia.Core.Commands.ICommand
    {
    }
}
