/*
 * Declares a public, empty interface in the VisualElem namespace.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    public interface ITraceMgrPacketDiffGenericSnippetContext
    {
    }
}
