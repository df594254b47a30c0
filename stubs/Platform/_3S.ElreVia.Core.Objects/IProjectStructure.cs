// Stand-in for the host platform: the structure of a project, telling of inserted, removed and replaced nodes.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Objects
{
    public interface IProjectStructure
    {
        event EventHandler<PSChangedEventArgs> Changed;

        /// <summary>The node of the object; null when the project lacks it (or, not recursive, when it is not at the top).</summary>
        IPSNode FindNode(Guid objectGuid, bool bRecursive);
    }
}
