// Stand-in for the host platform: a text list as the visual elements see it: it finds the text lists an object of a
// project can use; as an object of the project it has its rows and its meta object.
namespace PELTELOR.ElreVia.TextList
{
    public interface ITextListObject2 : ITextListObject, PELTELOR.ElreVia.Core.Objects.IObject
    {
        PELTELOR.ElreVia.Core.Objects.IMetaObjectStub[] GetAllTextLists(int nProjectHandle, System.Guid objectGuid);

        /// <summary>The text list's object (one member for both the text list's and the object's).</summary>
        new PELTELOR.ElreVia.Core.Objects.IMetaObject MetaObject { get; set; }
    }
}
