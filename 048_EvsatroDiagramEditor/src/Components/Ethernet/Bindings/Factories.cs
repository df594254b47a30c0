/*
 * Bundles the two Ethernet factories so they share one device adapter, by default one created by
 * EthConnectorHelper.CreateDeviceAdapter for EthConnectorBinding.
 */
using Evsatro.DiagramEditor.Components.Ethernet.Bindings.Verifiers;

namespace Evsatro.DiagramEditor.Components.Ethernet.Bindings
{
    class Factories
    {
        public Factories(DeviceBinding.IDeviceAdapter deviceAdapter)
        {
            EthConnectorsFactory = new EthConnectorsFactory(deviceAdapter);
            EthConnectorBindFactory = new EthConnectorBindFactory(deviceAdapter);
        }

        public Factories()
            : this(EthConnectorHelper.CreateDeviceAdapter())
        { }

        public EthConnectorsFactory EthConnectorsFactory { get; }

        public EthConnectorBindFactory EthConnectorBindFactory { get; }
    }
}
