// Stand-in for the host platform: a node of a project's structured view (the project tree).
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface ISVNode
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }
    }
}
