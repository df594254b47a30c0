// Stand-in for the host platform: a node of the I/O tree (a device or connector with its children).
using System.Collections;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public interface IIoProvider
    {
        IEnumerable Children { get; }

        int TypeId { get; }

        IIoProvider Parent { get; }

        IMetaObject GetMetaObject();

        void GetModuleAddress(out uint uiBitOffset, out uint uiByteOffset);
    }
}
