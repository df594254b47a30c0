/*
 * Sends the 64-bit hash given at construction to the device with command 2, discards the reply and
 * always returns null.
 */
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Communication {
  public class SetDownloadHashService : ICustomService {
    private const int SetHashCommand = 2;
    private readonly long _hash;

    public SetDownloadHashService(long hash) {
      _hash = hash;
    }

    public object Execute(IOnlineDevice10 device) {
      var customService = device.CreateCustomService(0x10260001, SetHashCommand, 0x00);
      customService.Write(_hash);
      device.ExecuteService(customService);

      return null;
    }
  }
}
