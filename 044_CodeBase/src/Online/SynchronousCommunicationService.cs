using _3S.ElreVia.Core.Online;

namespace CodeBase.Online
{
    /// <summary>
    /// Runs a custom service of the device and waits for its answer.
    /// </summary>
    public static class SynchronousCommunicationService
    {
        /// <summary>The device's answer to the service group's command, sent with no payload.</summary>
        public static IServiceReader ExecuteService(IOnlineDevice10 onlineDevice, long serviceGroup, int command)
        {
            ICustomServiceWriter service = onlineDevice.CreateCustomService(serviceGroup, command, 0);
            return onlineDevice.ExecuteService(service);
        }
    }
}
