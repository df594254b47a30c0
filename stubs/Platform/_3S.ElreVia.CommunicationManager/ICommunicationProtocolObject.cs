// Stand-in for the host platform: a protocol object of the communication manager (a server such as
// OPC UA that the controller offers), recognised by type.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.CommunicationManager
{
    public interface ICommunicationProtocolObject : IObject
    {
    }
}
