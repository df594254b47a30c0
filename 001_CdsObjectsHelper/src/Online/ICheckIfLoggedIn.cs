using _3S.ElreVia.Core.Objects;

namespace CdsObjectsHelper.Online
{
    /// <summary>
    /// Whether the application that holds an object is logged in.
    /// </summary>
    public interface ICheckIfLoggedIn
    {
        bool Execute(IMetaObjectStub referenceStub);
    }
}
