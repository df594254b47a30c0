// Stand-in for the host platform: a connector as a node of the I/O tree: its type, its object, the node above
// it and the address of its module in the process image (as the address allocation stored it).
using System;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public partial class Connector
    {
        public int TypeId => ModuleType;

        public IMetaObject GetMetaObject() => Device?.MetaObject;

        /// <summary>The first connector of the device above this connector's device, or null at the top.</summary>
        public IIoProvider Parent
        {
            get
            {
                IMetaObject meta = Device?.MetaObject;
                if (meta == null || meta.ParentObjectGuid == Guid.Empty)
                    return null;
                var objects = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
                var parent = objects.GetObjectToRead(meta.ProjectHandle, meta.ParentObjectGuid).Object as IDeviceObject;
                return parent?.Connectors.Cast<IConnector>().FirstOrDefault() as IIoProvider;
            }
        }

        public uint ModuleAddressBit { get; set; }

        public uint ModuleAddressByte { get; set; }

        public void GetModuleAddress(out uint uiBitOffset, out uint uiByteOffset)
        {
            uiBitOffset = ModuleAddressBit;
            uiByteOffset = ModuleAddressByte;
        }
    }
}
