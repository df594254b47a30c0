// Stand-in for the host platform: a node of the project structure.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IPSNode
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }

        Type ObjectType { get; }

        IObject GetObject(bool bToModify);

        IPSNode ParentNode { get; }

        bool IsFolder { get; }

        /// <summary>The node's object, to read.</summary>
        IObject GetObject();
    }
}
