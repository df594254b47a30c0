// Stand-in for the host platform: the state of a watched variable.
namespace _3S.ElreVia.Core.Online
{
    public enum VarRefState
    {
        noError,
        Valid,
        Monitored,
        NotMonitored
    }
}
