// Stand-in for the host platform: the engine is also the PELTELOR engine the refactoring plug-in asks for.
namespace _3S.ElreVia.Core
{
    internal partial class Engine : PELTELOR.ElreVia.Core.IEngine10
    {
    }
}
