// Stand-in for the host platform: an open project.
using System;

namespace _3S.ElreVia.Core
{
    public delegate void ProjectEventHandler(IProject project);

    public interface IProject
    {
        int Handle { get; }

        Guid ActiveApplication { get; }

        /// <summary>True for a library project.</summary>
        bool Library { get; }

        /// <summary>The project's identifier as its file names it.</summary>
        string Id { get; }

        string Path { get; }

        bool Dirty { get; }

        void Save();

        event ProjectEventHandler DirtyChanged;

        event ProjectEventHandler ActiveApplicationChanged;

        /// <summary>The nodes selected in the project tree (none: an empty array).</summary>
        _3S.ElreVia.Core.Objects.ISVNode[] SelectedSVNodes { get; }
    }
}
