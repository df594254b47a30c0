/*
 * Requests the network configuration from the network service group and hands the raw reply to
 * NetworkConfiguration.Parse through a Content cursor.
 */
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Plugin.Communication
{
    using Evsatro.DiagramEditor.Plugin.Communication.ResumeNetwork;

    public class GetNetworkConfiguration : ICustomService
    {
        #region Constants
        private const int NetworkConfigurationRequestCommand = 4;
        #endregion

        #region ICustomService Implementation

        public object Execute(IOnlineDevice10 device)
        {
            var customServiceWriter = device.CreateCustomService(CommunicationServices.ServiceGroupNetwork, NetworkConfigurationRequestCommand, 0);
            var customServiceReader = device.ExecuteService(customServiceWriter);
            // The cursor starts at index zero and advances as Parse reads each field from it.
            var content = new Content(customServiceReader.GetContent());
            return NetworkConfiguration.Parse(content);
        }

        #endregion
    }
}
