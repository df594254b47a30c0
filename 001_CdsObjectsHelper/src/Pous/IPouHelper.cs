using _3S.ElreVia.Core.Objects;

namespace CdsObjectsHelper.Pous
{
    /// <summary>
    /// Replaces a POU's declaration and implementation text.
    /// </summary>
    public interface IPouHelper
    {
        bool UpdateST(IMetaObjectStub pouStub, string interfaceContent, string implementationContent);
        bool UpdateST(IEditor pouEditor, string interfaceContent, string implementationContent);
    }
}
