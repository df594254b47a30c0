// Stand-in for the host platform: the callbacks that write an EtherCAT online service request and read its reply.
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.DeviceEditorEthercat
{
    public delegate void EtcWriterCallback(IDataNodeWriter writer, IETCOnlineService etcService);

    public delegate bool EtcReaderCallback(IServiceTagReader reader, IETCOnlineService etcService);
}
