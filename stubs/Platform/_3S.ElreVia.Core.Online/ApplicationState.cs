// Stand-in for the host platform: the run state of an application on its device.
namespace _3S.ElreVia.Core.Online
{
    public enum ApplicationState
    {
        none,
        stop,
        run
    }
}
