/*
 * Holds a port collection together with the controls that display it, rejecting null for either
 * argument.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NetExtensions;
using Evsatro.DiagramEditor.Components.Ethernet.ModulePages;

namespace Evsatro.DiagramEditor.Components.Ethernet.Bindings.Verifiers
{
    internal class EthConnectorInfo
    {
        public EthConnectorInfo(EthConnectors ethConnectors, IEnumerable<EthConnectorControl> ethConnectorControls)
        {
            Contracts.RequireArgNotNull(ethConnectors, nameof(ethConnectors));
            Contracts.RequireArgNotNull(ethConnectorControls, nameof(ethConnectorControls));

            this.EthConnectors = ethConnectors;

            // ToList takes a snapshot, so later changes to the passed sequence are not seen here,
            // and the read-only wrapper makes Add or Remove on the exposed list throw.
            EthConnectorControls =
                new ReadOnlyCollection<EthConnectorControl>(ethConnectorControls.ToList());
        }

        public EthConnectors EthConnectors { get; }

        public IList<EthConnectorControl> EthConnectorControls { get; }
    }
}
