// Stand-in for the host platform: the types a device's description declares.
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public partial class DeviceObject : IDeviceObject14
    {
        public ITypeList TypeDefinitions { get; } = new TypeList();

        private sealed class TypeList : ITypeList
        {
            public IDictionary<string, string> Types { get; } = new Dictionary<string, string>();
        }
    }
}
