// Stand-in for the host platform: the joined engine gives the visual elements its command manager.
namespace _3S.ElreVia.Core
{
    internal partial class Engine
    {
        PELTELOR.ElreVia.Core.ICommandManager PELTELOR.ElreVia.Core.IEngine9.CommandManager => CommandManager as PELTELOR.ElreVia.Core.ICommandManager;
    }
}
