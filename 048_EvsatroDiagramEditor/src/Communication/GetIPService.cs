/*
 * Reads the device's address as text, turning each reply byte into one character; in simulation
 * mode no request is sent and the empty string is returned.
 */
using System.Text;
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Communication {
  public class GetIPService : ICustomService {
    public object Execute(IOnlineDevice10 device) {
      if (CommunicationHelper.IsOnlineSimulationMode(device)) return string.Empty;
      var customService = device.CreateCustomService(0x10260001, 1, 0x00);
      customService.Write(string.Empty, Encoding.UTF8);
      var content = device.ExecuteService(customService);
      StringBuilder address = new StringBuilder();
      foreach (var item in content.GetContent()) {
        address.Append((char)item);
      }
      return address.ToString();
    }
  }
}
