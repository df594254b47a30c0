// Stand-in for the host platform: the state of a watched variable's value.
namespace _3S.ElreVia.Core.Online
{
    public enum VarRefState
    {
        Good,
        Ok = Good,
        NotLoggedIn,
        Unknown
    }
}
