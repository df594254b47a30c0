// Stand-in for the host platform: a watched variable of an online application: its value, a value prepared for writing, and a change event.
namespace _3S.ElreVia.Core.Online
{
    public delegate void OnlineVarRefEventHandler(IOnlineVarRef varRef);

    public interface IOnlineVarRef
    {
        object Value { get; }

        VarRefState State { get; }

        event OnlineVarRefEventHandler Changed;
    }

    public interface IOnlineVarRef2 : IOnlineVarRef
    {
        object PreparedValue { get; set; }
    }

    public interface IOnlineVarRef6 : IOnlineVarRef2
    {
    }
}
