/*
 * Declares a public interface in the VisualElem namespace with no members declared.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    public interface ITraceMgrVariableDiffGenericSnippetContext
    {
    }
}
