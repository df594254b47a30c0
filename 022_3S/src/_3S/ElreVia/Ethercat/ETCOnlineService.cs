using System;
using _3S.ElreVia.DeviceEditorEthercat;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// One EtherCAT online service request of the slave services: where it goes, what it carries,
    /// and the callbacks that write it and read its reply. Each request gets its own reference
    /// number, which the reply carries back.
    /// </summary>
    internal class ETCOnlineService : IETCOnlineService
    {
        internal ETCOnlineService(ETCServices services)
        {
            Services = services;
        }

        /// <summary>The slave services that sent the request.</summary>
        internal ETCServices Services { get; }

        public uint ModuleInstance { get; set; }

        public ushort SlaveAddress { get; set; }

        public Guid ReferenceNumber { get; set; } = Guid.NewGuid();

        public ETCOnlineServiceType ServiceType { get; set; }

        public object Service { get; set; }

        public EtcWriterCallback WriterCallback { get; set; }

        public EtcReaderCallback ReaderCallback { get; set; }

        public AsyncCallback ServiceEndCallback { get; set; }
    }
}
