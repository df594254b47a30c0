// Stand-in for the host platform: the run state of an application on its device (the names the plug-ins use).
namespace _3S.ElreVia.Core.Online
{
    public enum ApplicationState
    {
        none,
        stop,
        Empty,
        run,
        running,
        Stop,
        stopped
    }
}
