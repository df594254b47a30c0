// Stand-in for the host platform: the device's custom services. It answers in-process. The services
// 048's cluster configuration sends are answered as a device does, from what it holds:
// - 0x10260001, command 1: its address, one character per byte. The device is the device object it
//   stands for, so its address is that of the interface named NET 1 below it (its parameter 1), as
//   its project sets it: the address 048's gateway configuration logs in to. None without one.
// - 0x10260002, the cluster configuration (three subnet octets, then the PLC code): command 0 reads
//   the one last written, before any write the first three octets of its address with PLC code 0;
//   command 1 writes it and is answered with it, byte 3 the status (254, success).
// - 0x10260003, the project synchronisation: command 255 reads it (0 until it is set); commands 0
//   and 1 set it, answered with the status 254.
// Any other request that carries a payload is kept as the value of its service group and command; a
// request without one is answered with the payload last written there (empty if none was).
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineDevice : IOnlineDevice10
    {
        private const long AddressService = 0x10260001, ClusterService = 0x10260002, ProjectSyncService = 0x10260003;

        private const byte Success = 254;

        private byte[] _clusterConfiguration;

        private byte _projectSync;

        public IDictionary<(long ServiceGroup, int Command), byte[]> ServiceValues { get; } = new Dictionary<(long, int), byte[]>();

        public ICustomServiceWriter CreateCustomService(long serviceGroup, int command, int protocolId)
        {
            return new CustomServiceWriter(serviceGroup, command);
        }

        public IServiceReader ExecuteService(ICustomServiceWriter service)
        {
            var request = (CustomServiceWriter)service;
            switch ((request.ServiceGroup, request.Command))
            {
                case (AddressService, 1):
                    return new ServiceReader(Address.Select(c => (byte)c).ToArray());
                case (ClusterService, 0):
                    return new ServiceReader(_clusterConfiguration ?? Address.Split('.').Take(3).Select(byte.Parse).Concat(new byte[] { 0 }).ToArray());
                case (ClusterService, 1):
                    _clusterConfiguration = request.Payload;
                    return new ServiceReader(_clusterConfiguration.Take(3).Concat(new[] { Success }).ToArray());
                case (ProjectSyncService, 255):
                    return new ServiceReader(new[] { _projectSync });
                case (ProjectSyncService, 0):
                case (ProjectSyncService, 1):
                    _projectSync = (byte)request.Command;
                    return new ServiceReader(new[] { Success });
            }
            var key = (request.ServiceGroup, request.Command);
            if (request.Payload.Length > 0)
            {
                ServiceValues[key] = request.Payload;
                return new ServiceReader(new byte[0]);
            }
            return new ServiceReader(ServiceValues.TryGetValue(key, out byte[] content) ? content : new byte[0]);
        }

        /// <summary>The address of the interface named NET 1 below the device object, as its project sets it ([a, b, c, d] or a.b.c.d); empty without one.</summary>
        private string Address
        {
            get
            {
                var objectManager = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
                IProject project = ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.Projects
                    .FirstOrDefault(p => objectManager.ExistsObject(p.Handle, DeviceObjectGuid));
                var below = new Queue<Guid>(project == null ? new Guid[0] : new[] { DeviceObjectGuid });
                while (below.Count > 0)
                {
                    IMetaObject metaObject = objectManager.GetObjectToRead(project.Handle, below.Dequeue());
                    if (metaObject.Object is IExplicitConnector connector && connector.VisibleInterfaceName == "NET 1")
                    {
                        string value = connector.HostParameterSet.GetParameter(1)?.Value ?? string.Empty;
                        return string.Concat(value.Where(c => c != '[' && c != ']' && c != ' ')).Replace(',', '.');
                    }
                    foreach (Guid child in metaObject.SubObjectGuids)
                        below.Enqueue(child);
                }
                return string.Empty;
            }
        }
    }
}
