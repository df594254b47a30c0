// Stand-in for the host platform: where a watched variable stands in reading its value.
namespace _3S.ElreVia.Core.Online
{
    public enum VarRefState
    {
        PreparingInitialValue,
        ReadingValue,
        Good,
        Error,
        Ok = Good,
        NotLoggedIn,
        Unknown,
        noError,
        Valid,
        Monitored,
        NotMonitored
    }
}
