// Stand-in for the host platform: the command manager also answers as the version 048 casts to.
namespace _3S.ElreVia.Core
{
    public partial class CommandManager : ICommandManager12
    {
    }
}
