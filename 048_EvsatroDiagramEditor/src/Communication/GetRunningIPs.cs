using System.Collections.Generic;
using System.Net;
using _3S.ElreVia.Core.Online;
using Evsatro.DiagramEditor.Communication.ResumeNetwork;

namespace Evsatro.DiagramEditor.Communication {
  /// <summary>
  /// Service that will return the IP adresses that are used to run a PLC application.
  /// </summary>
  public class GetRunningIPs : ICustomService {
    private const int MinimumFrameSize = 2;
    private const int RunningIpRequestCommand = 5;

    /// <see cref="ICustomService.Execute"/>
    /// <returns>An array of IP addresses. Null if the response is too short</returns>
    public object Execute(IOnlineDevice10 device) {
      var customService = device.CreateCustomService(0x10260001, RunningIpRequestCommand, 0x00);
      var content = device.ExecuteService(customService);
      var response = new Content(content.GetContent());

      // Check the response size
      if (response.Count >= MinimumFrameSize) {
        // Byte 1 Amount of IPs
        var amountOfIPs = response.NextByte();
        // Byte 2 is skipped
        response.NextByte();
        var ipAddresses = new List<IPAddress>();

        // Byte 3 -> n*4 IP addresses (1 Byte per ADDRESS)
        for (var i = 0; i < amountOfIPs; i++) {
          ipAddresses.Add(NetworkChannel.ParseIpAddress(response));
        }

        return ipAddresses.ToArray();
      }
      return null;
    }
  }
}
