/*
 * Picks the buttons a message offers: OK alone, or OK with Cancel.
 */
namespace Evsatro.DiagramEditor.Customizations.Messages
{
  public enum OptionalButton
  {
    OK, OKCancel
  }
}
