// Stand-in for the host platform: the types a device's description declares.
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public partial class DeviceObject : IDeviceObject14, System.ICloneable
    {
        /// <summary>A copy with copies of the connectors and their parameters.</summary>
        public object Clone()
        {
            var copy = (DeviceObject)MemberwiseClone();
            copy._metaObject = null;
            copy.Connectors = new ConnectorCollection();
            foreach (IConnector connector in Connectors)
            {
                copy.Connectors.Add(connector is Connector own ? own.CloneFor(copy) : connector);
            }
            return copy;
        }

        public ITypeList TypeDefinitions { get; } = new TypeList();

        private sealed class TypeList : ITypeList
        {
            public IDictionary<string, string> Types { get; } = new Dictionary<string, string>();
        }
    }
}
