/*
 * Fixes the base Nexto network expansion to NextoEthernetMode and adds no members.
 */
using Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Common;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion
{
    public interface INextoEthernetExpansion : IBaseNextoNetworkExpansion<NextoEthernetMode>
    {
    }
}
