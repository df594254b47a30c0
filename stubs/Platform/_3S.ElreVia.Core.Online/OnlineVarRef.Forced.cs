// Stand-in for the host platform: a watch of an application's variable tells whether the device holds
// the variable forced.
namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineVarRef
    {
        public bool Forced => _application != null && _application.IsForced(ExpressionText);
    }
}
