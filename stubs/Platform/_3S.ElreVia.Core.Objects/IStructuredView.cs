// Stand-in for the host platform: a structured view of the project tree (folders and objects) and its nodes.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IStructuredView
    {
        ISVNode GetNode(Guid objectGuid);
    }

    public interface ISVNode
    {
        Guid ObjectGuid { get; }

        int ProjectHandle { get; }

        bool IsFolder { get; }

        ISVNode Parent { get; }

        IMetaObject GetObjectToRead();

        /// <summary>Adds an object below this node at index (-1 for the end).</summary>
        void AddObject(Guid objectGuid, IObject obj, string stName, int nIndex);
    }
}
