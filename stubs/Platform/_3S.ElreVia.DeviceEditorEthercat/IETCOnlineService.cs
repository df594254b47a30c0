// Stand-in for the host platform: one EtherCAT online service request: where it goes, what it carries, and the callbacks that write it and read its reply.
using System;

namespace _3S.ElreVia.DeviceEditorEthercat
{
    public interface IETCOnlineService
    {
        uint ModuleInstance { get; }

        ushort SlaveAddress { get; }

        Guid ReferenceNumber { get; }

        ETCOnlineServiceType ServiceType { get; }

        object Service { get; }

        EtcWriterCallback WriterCallback { get; }

        EtcReaderCallback ReaderCallback { get; }

        AsyncCallback ServiceEndCallback { get; }
    }
}
