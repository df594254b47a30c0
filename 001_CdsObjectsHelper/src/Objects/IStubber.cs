using System;
using _3S.ElreVia.Core.Objects;

namespace CdsObjectsHelper.Objects
{
    /// <summary>
    /// Turns a project handle and GUID, or a project-structure node, into a stub.
    /// </summary>
    public interface IStubber
    {
        IMetaObjectStub ToStub(int projectHandle, Guid objectGuid);
        IMetaObjectStub ToStub(IPSNode node);
    }
}
