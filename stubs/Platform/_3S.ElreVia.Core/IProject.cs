// Stand-in for the host platform: an open project.
using System;

namespace _3S.ElreVia.Core
{
    public interface IProject
    {
        int Handle { get; }

        Guid ActiveApplication { get; }
    }
}
