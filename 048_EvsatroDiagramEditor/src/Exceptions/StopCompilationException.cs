/*
 * A NoActionException with no message, inner exception or extra data.
 */
namespace Evsatro.DiagramEditor.Exceptions {
  using System;

  [Serializable]
  public class StopCompilationException : NoActionException {
    public StopCompilationException() {
    }
  }
}
