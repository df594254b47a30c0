/*
 * An invalid-operation exception that also carries the Guid passed as the CPU's id and returns it
 * through DeviceId.
 */
namespace Evsatro.DiagramEditor.Exceptions {
  using System;

  [Serializable]
  public class CancelOnlineOperationException : InvalidOperationException {
    private Guid cpuGuid;

    public CancelOnlineOperationException(string message, Guid cpuGuid) : base(message) {
      this.cpuGuid = cpuGuid;
    }

    public Guid DeviceId {
      get { return this.cpuGuid; }
    }
  }
}
