// Stand-in for the host platform: an open project.
using System;

namespace _3S.ElreVia.Core
{
    public delegate void ProjectEventHandler(IProject project);

    public interface IProject
    {
        int Handle { get; }

        Guid ActiveApplication { get; set; }

        /// <summary>True for a library project.</summary>
        bool Library { get; }

        /// <summary>The project's identifier as its file names it.</summary>
        string Id { get; }

        string Path { get; set; }

        bool Dirty { get; }

        void Save();

        event ProjectEventHandler DirtyChanged;

        event ProjectEventHandler ActiveApplicationChanged;

        /// <summary>The nodes selected in the project tree (none: an empty array).</summary>
        _3S.ElreVia.Core.Objects.ISVNode[] SelectedSVNodes { get; }

        /// <summary>Marks the project as changed.</summary>
        void SetDirty();

        /// <summary>Selects the node in the project tree (added to the selection, or in its place).</summary>
        void SelectSVNode(_3S.ElreVia.Core.Objects.ISVNode node, bool addToSelection);

        /// <summary>The profile the project is stored with, and its name.</summary>
        void GetProfile(out _3S.ElreVia.Core.Components.Profile profile, out string stProfileName);

        /// <summary>Whether the project was created or opened with the attribute (see ProjectAttributes).</summary>
        bool HasAttribute(Guid attribute);

        /// <summary>Closes the project.</summary>
        void Close();
    }
}
