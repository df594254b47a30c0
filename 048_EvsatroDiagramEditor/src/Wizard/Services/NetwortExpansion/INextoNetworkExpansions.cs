/*
 * Groups the Ethernet and Profibus expansion settings into one object.
 */
using Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Profibus;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion
{
    public interface INextoNetworkExpansions
    {
        INextoEthernetExpansion EthernetExpansion { get; }
        INextoProfibusExpansion ProfibusExpansion { get; }
    }
}
