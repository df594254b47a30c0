// Stand-in for the host platform: the reply of a device to a service request: its content, and for a
// tagged service the tree of tags it holds.
using System.Collections;
using System.Text;

namespace _3S.ElreVia.Core.Online
{
    public interface IServiceReader : IEnumerable
    {
        byte[] GetContent();
    }

    public interface IServiceTagReader : IEnumerable
    {
        uint TagId { get; }

        bool IsDataTag { get; }

        byte[] ReadBytes();

        byte[] ReadBytes(int nCount);

        ushort ReadUShort();

        string ReadString(Encoding encoding);
    }
}
