// Stand-in for the host platform: the device's custom services. It answers in-process: a request
// that carries a payload is kept as the value of its service group and command; a request without
// one is answered with the payload last written there (empty if none was).
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineDevice : IOnlineDevice10
    {
        public IDictionary<(long ServiceGroup, int Command), byte[]> ServiceValues { get; } = new Dictionary<(long, int), byte[]>();

        public ICustomServiceWriter CreateCustomService(long serviceGroup, int command, int protocolId)
        {
            return new CustomServiceWriter(serviceGroup, command);
        }

        public IServiceReader ExecuteService(ICustomServiceWriter service)
        {
            var request = (CustomServiceWriter)service;
            var key = (request.ServiceGroup, request.Command);
            if (request.Payload.Length > 0)
            {
                ServiceValues[key] = request.Payload;
                return new ServiceReader(new byte[0]);
            }
            return new ServiceReader(ServiceValues.TryGetValue(key, out byte[] content) ? content : new byte[0]);
        }
    }
}
