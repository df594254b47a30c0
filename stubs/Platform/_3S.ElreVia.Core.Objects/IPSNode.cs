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

        /// <summary>The object's name; qualified, the names of the nodes above it first, joined by dots.</summary>
        string GetName(bool bQualified);

        /// <summary>The position among the parent's children (-1 at the top).</summary>
        int Index { get; }

        /// <summary>The child nodes, in order.</summary>
        IPSNode[] GetNodes();

        /// <summary>Moves the node below the new parent, to the index there (-1 for the end).</summary>
        void Move(IPSNode newParentNode, int nIndex);

        /// <summary>Adds below the node a copy of what the stream holds (written by IProjectStructure2.CopyToStream); the other two arguments are passed as null by the callers.</summary>
        void PasteFromStream(System.IO.Stream stream, object insertBefore, object context);

        /// <summary>The node's object, to read.</summary>
        IObject GetObject();
    }
}
