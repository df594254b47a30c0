// Stand-in for the host platform: a watch is one for the platform's two namespaces; as the PELTELOR watch
// its state says whether the value was read.
namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineVarRef : PELTELOR.ElreVia.Core.Online.IOnlineVarRef
    {
        PELTELOR.ElreVia.Core.Online.VarRefState PELTELOR.ElreVia.Core.Online.IOnlineVarRef.State
        {
            get
            {
                switch (State)
                {
                    case VarRefState.Good:
                        return PELTELOR.ElreVia.Core.Online.VarRefState.Value;
                    case VarRefState.NotLoggedIn:
                        return PELTELOR.ElreVia.Core.Online.VarRefState.NotLoggedIn;
                    case VarRefState.PreparingInitialValue:
                    case VarRefState.ReadingValue:
                        return PELTELOR.ElreVia.Core.Online.VarRefState.ReadingValue;
                    default:
                        return PELTELOR.ElreVia.Core.Online.VarRefState.Unknown;
                }
            }
        }
    }
}
