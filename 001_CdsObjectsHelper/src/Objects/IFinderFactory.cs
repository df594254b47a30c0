using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;

namespace CdsObjectsHelper.Objects
{
    /// <summary>
    /// Creates finders for the primary project, a reference or a stub.
    /// </summary>
    public interface IFinderFactory
    {
        IProject PrimaryProject { get; }
        int PrimaryProjectHandle { get; }
        IMetaObjectStub GetActiveApplication();
        IFinder CreateWithoutReference();
        IFinder CreateFromPrimaryProject(Guid objectGuid);
        IFinder CreateFrom(CodeObject.ObjectRef? reference);
        IFinder CreateFrom(IMetaObjectStub reference);
        IFinder CreateFromActiveApplication();
    }
}
