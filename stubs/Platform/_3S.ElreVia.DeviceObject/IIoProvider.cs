// Stand-in for the host platform: a node of the I/O tree (a device or connector with its children).
using System.Collections;

namespace _3S.ElreVia.DeviceObject
{
    public interface IIoProvider
    {
        IEnumerable Children { get; }
    }
}
