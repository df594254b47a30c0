/*
 * Declares a public interface in the VisualElem namespace with no members.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    public interface ICommonInputAssistantCategories
    {
    }
}
