/*
 * Resolves the Ethernet-connector binding for a connector given either as an object reference or
 * as a meta object. A reference is first turned into a meta object fetched for reading. The
 * adapter then loads that object's bindings, and the first EthConnectorBinding among them is
 * returned.
 */
using System.Linq;
using _3S.ElreVia.Core.Objects;
using CodeObject;
using DeviceBinding;

namespace Evsatro.DiagramEditor.Components.Ethernet.Bindings
{
    internal class EthConnectorBindFactory
    {
        public EthConnectorBindFactory(IDeviceAdapter adapter)
        {
            NetExtensions.Contracts.RequireArgNotNull(adapter, nameof(adapter));
            this.Adapter = adapter;
        }

        public EthConnectorBindFactory()
            : this(EthConnectorHelper.CreateDeviceAdapter())
        { }

        public IDeviceAdapter Adapter { get; }

        public EthConnectorBinding GetEthConnectorBind(ObjectRef ethConnectorRef)
        {
            IMetaObject metaObj = ToMetaObject(ethConnectorRef);
            return GetEthConnectorBind(metaObj);
        }

        public EthConnectorBinding GetEthConnectorBind(IMetaObject ethConnectorMeta)
        {
            // Returns null when the adapter yields no EthConnectorBinding; other binding types in
            // the result are skipped.
            return Adapter.LoadDevices(ethConnectorMeta).OfType<EthConnectorBinding>().FirstOrDefault();
        }

        public static IMetaObject ToMetaObject(ObjectRef objRef)
        {
            return AP.Deps.ObjectMgr.GetObjectToRead(objRef.ProjectHandle, objRef.ObjectGuid);
        }
    }
}
