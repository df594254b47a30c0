/*
 * Profibus expansion modes: single or redundant.
 */
namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion
{
    public enum NextoProfibusMode
    {
        SingleMode,
        RedundantMode
    }
}
