/*
 * Declares a public interface with no members in the VisualElem namespace.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    public interface IInputActionFromHotkeysDiffSnippetProvider
    {
    }
}
