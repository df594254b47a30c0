/*
 * Abstract base for exceptions without message text; wrapping an inner exception passes an empty
 * message.
 */
namespace Evsatro.DiagramEditor.Exceptions {
  using System;

  [Serializable]
  public abstract class NoActionException : Exception {
    protected NoActionException() {
    }

    protected NoActionException(Exception innerException) : base(string.Empty, innerException) {
    }
  }
}
