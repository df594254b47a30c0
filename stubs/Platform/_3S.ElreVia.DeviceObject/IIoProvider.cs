// Stand-in for the host platform: a node of the I/O tree with the nodes plugged below it.
using System.Collections;

namespace _3S.ElreVia.DeviceObject
{
    public interface IIoProvider
    {
        IEnumerable Children { get; }
    }
}
