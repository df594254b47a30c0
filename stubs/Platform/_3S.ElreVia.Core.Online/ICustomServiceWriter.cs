// Stand-in for the host platform: the request of a custom service; what is written is its payload.
using System.Text;

namespace _3S.ElreVia.Core.Online
{
    public interface ICustomServiceWriter
    {
        void Write(long value);

        void Write(string value, Encoding encoding);

        void Write(byte[] value);
    }
}
