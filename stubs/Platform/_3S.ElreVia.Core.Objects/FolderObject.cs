// Stand-in for the host platform: a folder of the project tree (such as the PLC's logic folder that holds
// its applications).
namespace _3S.ElreVia.Core.Objects
{
    [_3S.ElreVia.Core.Components.TypeGuid("{738bea1e-99bb-4f04-90bb-a7a567e74e3a}")]
    public class FolderObject : IFolderObject
    {
        public IMetaObject MetaObject { get; set; }

        public System.Guid StructuredViewGuid { get; set; }
    }
}
