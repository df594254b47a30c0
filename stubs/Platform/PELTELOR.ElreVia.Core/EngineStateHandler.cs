// Stand-in for the host platform: handler of the engine's state events (Initialized, UIReady, ConsoleReady).
namespace PELTELOR.ElreVia.Core
{
    public delegate void EngineStateHandler();
}
