/*
 * Fixes the base Nexto network expansion to NextoProfibusMode and adds no members.
 */
using Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Common;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Profibus
{
    public interface INextoProfibusExpansion : IBaseNextoNetworkExpansion<NextoProfibusMode>
    {
    }
}
