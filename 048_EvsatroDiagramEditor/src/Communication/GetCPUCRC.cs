/*
 * Requests a 32-bit value from the device and returns it as a decimal string, or "0" for an empty
 * reply.
 */
using System;
using System.Globalization;
using _3S.ElreVia.Core.Online;
using Evsatro.DiagramEditor.Communication.ResumeNetwork;

namespace Evsatro.DiagramEditor.Communication {
  public class GetCPUCRC : ICustomService {
    #region Methods
    public object Execute(IOnlineDevice10 device) {
      var customService = device.CreateCustomService(0x10260007, 1, 0);
      var content = device.ExecuteService(customService);
      var result = new ResumeNetwork.Content(content.GetContent());
      var bytes = result.Bytes;
      // Reverses the reply in place, inside the Content array, so on a little-endian host bytes 01
      // 02 03 04 read as 0x01020304 and return "16909060".
      Array.Reverse(bytes);
      if (bytes.Length > 0) {
        return BitConverter.ToUInt32(bytes,result.Index).ToString(CultureInfo.InvariantCulture);
      }
      return "0";
    }
    #endregion
  }
}
