// Stand-in for the host platform: an open project and the engine's list of them.
using System;

namespace _3S.ElreVia.Core
{
    public interface IProject
    {
        int Handle { get; }

        Guid ActiveApplication { get; }
    }

    public interface IProjectManager
    {
        IProject PrimaryProject { get; }
    }
}
