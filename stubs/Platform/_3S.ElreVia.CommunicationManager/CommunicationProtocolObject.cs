// Stand-in for the host platform: a protocol object of the communication manager.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.CommunicationManager
{
    public class CommunicationProtocolObject : ICommunicationProtocolObject
    {
        public IMetaObject MetaObject { get; set; }
    }
}
