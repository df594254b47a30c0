// Stand-in for the host platform: a folder of the project tree (such as the PLC's logic folder that holds
// its applications).
namespace _3S.ElreVia.Core.Objects
{
    public class FolderObject : IFolderObject
    {
        public IMetaObject MetaObject { get; set; }

        public System.Guid StructuredViewGuid { get; set; }
    }
}
