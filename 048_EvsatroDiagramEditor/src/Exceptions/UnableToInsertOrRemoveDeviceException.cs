/*
 * Wraps the inner exception with an empty message and keeps the Guid of the device involved,
 * returned by DeviceId.
 */
namespace Evsatro.DiagramEditor.Exceptions {
  using System;

  [Serializable]
  public class UnableToInsertOrRemoveDeviceException : NoActionException {
    private Guid _deviceId;

    public UnableToInsertOrRemoveDeviceException(Exception innerException, Guid deviceId) : base(innerException) {
      _deviceId = deviceId;
    }

    public Guid DeviceId {
      get { return _deviceId; }
    }
  }
}
