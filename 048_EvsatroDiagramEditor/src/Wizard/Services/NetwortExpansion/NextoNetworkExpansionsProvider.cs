/*
 * Builds a target device's network expansion set by asking an Ethernet factory and a Profibus
 * factory for their expansions, then pairing both results.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using CommunityToolkit.Diagnostics;
using Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Ethernet;
using Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Profibus;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion
{
    [TypeGuid("{650B9DBF-260B-4A21-B19A-059CBB8E9339}")]
    internal class NextoNetworkExpansionsProvider : INextoNetworkExpansionsProvider
    {
        private readonly INextoEthernetExpansionFactory ethernetFactory;
        private readonly INextoProfibusExpansionFactory profibusFactory;
        /// <summary>
        /// Parameterless constructor wires in the default concrete factories; the other constructor
        /// accepts substitutes.
        /// </summary>
        public NextoNetworkExpansionsProvider() : this(new NextoEthernetExpansionFactory(), new NextoProfibusExpansionFactory()) { }
        public NextoNetworkExpansionsProvider(INextoEthernetExpansionFactory ethernetFactory, INextoProfibusExpansionFactory profibusFactory)
        {
            // A null factory throws here at construction instead of failing later inside
            // GetNetworkExpansion.
            Guard.IsNotNull(ethernetFactory, nameof(ethernetFactory));
            Guard.IsNotNull(profibusFactory, nameof(profibusFactory));
            this.ethernetFactory = ethernetFactory;
            this.profibusFactory = profibusFactory;
        }

        public INextoNetworkExpansions GetNetworkExpansion(IDeviceIdentification targetIdentification)
        {
            // The same identification goes to both factories, Ethernet first, then Profibus; it is
            // not checked for null here.
            var etherneExpansion = ethernetFactory.Create(targetIdentification);
            var profibusExpansion = profibusFactory.Create(targetIdentification);
            return new NextoNetworkExpansions(etherneExpansion, profibusExpansion);
        }
    }
}
