/*
 * Reads how many clients are connected to a device by running one synchronous service request and
 * taking the first byte of its reply; a null reader counts as zero.
 */
using _3S.ElreVia.Core.Online;
using CodeBase.Online;

namespace Evsatro.DiagramEditor.Communication {
  public static class ConnectedClientCommunicationService {
    public static int GetConnectedClientsCount(IOnlineDevice10 onlineDevice) {
      var serviceReader = SynchronousCommunicationService.ExecuteService(onlineDevice, 0x10260009, 0);
      return GetConnectedClientsCount(serviceReader);
    }

    private static int GetConnectedClientsCount(IServiceReader serviceReader) {
      if (serviceReader == null) return 0;

      var content = serviceReader.GetContent();
      return content[0];
    }
  }
}
