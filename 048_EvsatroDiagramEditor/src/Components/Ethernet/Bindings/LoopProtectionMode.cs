/*
 * Chooses the loop protection for an Ethernet binding: Disabled, Rstp or Mrp.
 */
namespace Evsatro.DiagramEditor.Components.Ethernet.Bindings
{
  public enum LoopProtectionMode
  {
    Disabled,
    Rstp,
    Mrp
  }
}
