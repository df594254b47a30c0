/*
 * Resolves an online device to its device stub in the primary project and reports whether that
 * device is in simulation mode.
 */
using _3S.ElreVia.Core.Online;
using CodeObject;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Communication {
  public static class CommunicationHelper {
    public static bool IsOnlineSimulationMode(IOnlineDevice10 onlineDevice) {
      var deviceStubToUse = Stubber.ToStub(AP.PrimaryProject, onlineDevice.DeviceObjectGuid);
      return CoDeSysDeviceHelper.IsSimulationModeFrom(deviceStubToUse);
    }
  }
}
