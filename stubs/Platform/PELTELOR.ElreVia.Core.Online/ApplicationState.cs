// Stand-in for the host platform: the run state of an online application (the names the visualisation plug-ins use).
namespace PELTELOR.ElreVia.Core.Online
{
    public enum ApplicationState
    {
        Unknown,
        Run
    }
}
