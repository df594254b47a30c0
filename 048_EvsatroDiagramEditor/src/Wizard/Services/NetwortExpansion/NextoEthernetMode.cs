/*
 * Ethernet expansion modes, single or redundant, each with or without switchover on failure.
 */
namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion
{
    public enum NextoEthernetMode
    {
        SingleMode,
        SingleModelAndSwitchoverOnFailure,
        RedundantMode,
        RedundantModeAndSwitchoverOnFailure
    }
}
