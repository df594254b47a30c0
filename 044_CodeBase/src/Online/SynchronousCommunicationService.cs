using _3S.ElreVia.Core.Online;

namespace CodeBase.Online
{
    /// <summary>
    /// Runs a custom service of the device and waits for its answer.
    /// </summary>
    public static class SynchronousCommunicationService
    {
        /// <summary>The device's answer to the service group's command, sent with no payload; null when the answer holds nothing.</summary>
        public static IServiceReader ExecuteService(IOnlineDevice10 onlineDevice, long serviceGroup, int command)
        {
            ICustomServiceWriter service = onlineDevice.CreateCustomService(serviceGroup, command, 0);
            IServiceReader reply = onlineDevice.ExecuteService(service);
            return reply.GetContent().Length == 0 ? null : reply;
        }
    }
}
