/*
 * A NoActionException carrying no message, inner exception or other data.
 */
namespace Evsatro.DiagramEditor.Exceptions {
  using System;

  [Serializable]
  public class UnableToPasteObjectException : NoActionException {
    public UnableToPasteObjectException() {
    }
  }
}
