// Stand-in for the host platform: a text list as the visual elements see it: it finds the text lists an object of a
// project can use.
namespace PELTELOR.ElreVia.TextList
{
    public interface ITextListObject2
    {
        PELTELOR.ElreVia.Core.Objects.IMetaObjectStub[] GetAllTextLists(int nProjectHandle, System.Guid objectGuid);
    }
}
