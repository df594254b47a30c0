/*
 * Instance wrapper that forwards stub creation, from a project handle and GUID or from a node, to
 * the static CodeObject.Stubber.
 */
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace CdsObjectsHelper.Objects
{
    [TypeGuid("{E49449DA-CC75-4D3A-9864-4095266E8022}")]
    internal class Stubber : IStubber
    {
        public IMetaObjectStub ToStub(int projectHandle, Guid objectGuid) => CodeObject.Stubber.ToStub(projectHandle, objectGuid);

        public IMetaObjectStub ToStub(IPSNode node) => CodeObject.Stubber.ToStub(node);
    }
}
