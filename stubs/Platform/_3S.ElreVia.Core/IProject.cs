// Stand-in for the host platform: an open project.
using System;

namespace _3S.ElreVia.Core
{
    public delegate void ProjectEventHandler(IProject project);

    public interface IProject
    {
        int Handle { get; }

        Guid ActiveApplication { get; }

        string Path { get; }

        bool Dirty { get; }

        event ProjectEventHandler DirtyChanged;

        event ProjectEventHandler ActiveApplicationChanged;
    }
}
