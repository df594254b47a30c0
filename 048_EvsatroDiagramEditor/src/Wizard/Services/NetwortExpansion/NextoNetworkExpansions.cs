/*
 * Bundles the Ethernet and Profibus expansion descriptions for one target into a single object,
 * and refuses to be built without both.
 */
using CommunityToolkit.Diagnostics;
using Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Ethernet;
using Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Profibus;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion
{
    internal class NextoNetworkExpansions : INextoNetworkExpansions
    {
        /// <summary>
        /// Both arguments are required; a target with no expansion should pass the empty 0-to-0
        /// instances instead of null.
        /// </summary>
        public NextoNetworkExpansions(INextoEthernetExpansion ethernetExpansion, INextoProfibusExpansion profibusExpansion)
        {
            Guard.IsNotNull(ethernetExpansion, nameof(ethernetExpansion));
            Guard.IsNotNull(profibusExpansion, nameof(profibusExpansion));

            EthernetExpansion = ethernetExpansion;
            ProfibusExpansion = profibusExpansion;
        }

        public INextoEthernetExpansion EthernetExpansion { get; }

        public INextoProfibusExpansion ProfibusExpansion { get; }
    }
} 
