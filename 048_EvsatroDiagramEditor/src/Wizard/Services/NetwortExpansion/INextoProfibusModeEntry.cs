/*
 * Fixes the base entry to NextoProfibusMode and adds no members of its own.
 */
using Evsatro.DiagramEditor.Wizard.Services.Common;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion
{
    public interface INextoProfibusModeEntry : IBaseEntry<NextoProfibusMode>
    {
    }
}
