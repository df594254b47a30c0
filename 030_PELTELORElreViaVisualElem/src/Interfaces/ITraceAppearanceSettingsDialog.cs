/*
 * Declares a public interface in the VisualElem namespace that has no members.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    public interface ITraceAppearanceSettingsDialog
    {
    }
}
