// Stand-in for the host platform: the command manager also answers as the PELTELOR command manager the visual
// elements' editors run standard commands through.
namespace _3S.ElreVia.Core
{
    public partial class CommandManager : PELTELOR.ElreVia.Core.ICommandManager2
    {
    }
}
