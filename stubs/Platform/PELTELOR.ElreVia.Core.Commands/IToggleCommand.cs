// Stand-in for the host platform: a command the menu shows with a check mark; the same as the _3S
// one (one platform under two namespaces).
namespace PELTELOR.ElreVia.Core.Commands
{
    public interface IToggleCommand : IStandardCommand, _3S.ElreVia.Core.Commands.IToggleCommand
    {
    }
}
