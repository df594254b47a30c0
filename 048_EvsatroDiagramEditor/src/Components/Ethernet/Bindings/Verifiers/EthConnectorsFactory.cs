/*
 * Builds EthConnectors for the ports under a parent device object. The input is resolved to the
 * parent's stub, the id step is chosen from the device identification, each port reference becomes
 * a binding, and the bindings are keyed by their port id. Missing input yields a shared empty
 * collection.
 */
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices;
using CodeObject;
using Evsatro.DiagramEditor.Components.Ethernet.Bindings.Verifiers;
using DeviceBinding;
using NetExtensions;

namespace Evsatro.DiagramEditor.Components.Ethernet.Bindings.Verifiers
{
    internal class EthConnectorsFactory
    {
        /// <summary>
        /// Returned instead of null, so callers can use Count and lookups without checking for
        /// null.
        /// </summary>
        private static readonly EthConnectors EmptyEthConnectors = new EthConnectors(new Dictionary<int, EthConnectorBinding>(), 1);

        private readonly EthConnectorBindFactory factory;

        public EthConnectorsFactory(IDeviceAdapter adapter)
        {
            this.factory = new EthConnectorBindFactory(adapter);
        }

        public static int GetIdSize(ObjectRef parentRef)
        {
            return GetIdSize(parentRef.ToStub());
        }

        public static int GetIdSize(IMetaObjectStub parentStub)
        {
            var deviceIdentification = parentStub.GetDeviceIdentification();
            
            // The id step is 2 for devices matched as NX5000 and 1 for any other, so on NX5000 the
            // port after id 4 is id 6.
            if (NextoModule.NX5000.IsDevice(deviceIdentification))
            {
                return 2;
            }

            return 1;
        }

        public EthConnectors Create(IMetaObject ethConnectorMeta)
        {
            if (ethConnectorMeta == null)
            {
                return EmptyEthConnectors;
            }

            // The collection is built from the parent's ports, not from this port alone.
            var parentRef = new ObjectRef(ethConnectorMeta.ProjectHandle, ethConnectorMeta.ParentObjectGuid);
            return CreateFromParent(parentRef);
        }

        public EthConnectors CreateFromParent(ObjectRef parentRef)
        {
            var parentStub = parentRef.ToStub();
            return CreateFromParent(parentStub);
        }

        public EthConnectors CreateFromParent(IMetaObjectStub parentStub)
        {
            // A parent reference that resolves to no stub also gives the empty collection.
            if (parentStub == null)
            {
                return EmptyEthConnectors;
            }

            var idSize = GetIdSize(parentStub);
            var ethConnectorRefs = parentStub.GetEthConnectorsStubsFromParent().Select(ObjectRef.ToObjectRef);
            return new EthConnectors(GetEthConnectorBindsById(ethConnectorRefs), idSize);
        }

        public IDictionary<int, EthConnectorBinding> GetEthConnectorBindsById(IEnumerable<ObjectRef> ethConnectorRefs)
        {
            return GetEthConnectorBindsById(ethConnectorRefs.Select(this.factory.GetEthConnectorBind));
        }

        public static IDictionary<int, EthConnectorBinding> GetEthConnectorBindsById(IEnumerable<EthConnectorBinding> ethConnectorBinds)
        {
            var ret = new Dictionary<int, EthConnectorBinding>();

            foreach (var ethConnectorBind in ethConnectorBinds)
            {
                // Bindings with a negative id are skipped. For a duplicate id, the later binding
                // overwrites the earlier one, so with ids 1, -1 and 1 only the second binding with
                // id 1 is kept.
                var ethConnectorId = ethConnectorBind.GetEthConnectorId();
                if (ethConnectorId < 0)
                {
                    continue;
                }

                ret[ethConnectorId] = ethConnectorBind;
            }

            return ret;
        }
    }
}
