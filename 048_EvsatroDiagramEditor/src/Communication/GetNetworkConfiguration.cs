/*
 * Requests the network configuration and parses the reply through a Content cursor that starts at
 * index 0.
 */
using _3S.ElreVia.Core.Online;
using Evsatro.DiagramEditor.Communication.ResumeNetwork;

namespace Evsatro.DiagramEditor.Communication {
  public class GetNetworkConfiguration : ICustomService {
    private const int NetworkConfigurationRequestCommand = 4;

    public object Execute(IOnlineDevice10 device) {
      // Returns an empty string rather than a NetworkConfiguration, so callers casting with as get
      // null.
      if (CommunicationHelper.IsOnlineSimulationMode(device)) return string.Empty;
      var customService = device.CreateCustomService(0x10260001, NetworkConfigurationRequestCommand, 0x00);
      var content = device.ExecuteService(customService);
      var result = new Content(content.GetContent());
      var netConfig = NetworkConfiguration.Parse(result);

      return netConfig;
    }
  }
}
