// Stand-in for the host platform: an open project: its handle, file path and active application.
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.Core
{
    public class Project : IProject
    {
        private Guid _activeApplication;
        private bool _dirty;

        public Project(int handle, string path)
        {
            Handle = handle;
            Path = path;
        }

        public int Handle { get; }

        public string Path { get; set; }

        /// <summary>Set for a library project.</summary>
        public bool Library { get; set; }

        /// <summary>The project's file name without its extension.</summary>
        public string Id => System.IO.Path.GetFileNameWithoutExtension(Path);

        public Guid ActiveApplication
        {
            get { return _activeApplication; }
            set
            {
                _activeApplication = value;
                ActiveApplicationChanged?.Invoke(this);
            }
        }

        public bool Dirty
        {
            get { return _dirty; }
            set
            {
                _dirty = value;
                DirtyChanged?.Invoke(this);
            }
        }

        /// <summary>The objects stay in the object manager, which tells its saving listeners; the project counts as saved.</summary>
        public void Save()
        {
            Components.ComponentManager.Singleton?.InstanceFactory.SystemInstances.OfType<Objects.ObjectManager>().FirstOrDefault()?.SaveProject(Handle);
            Dirty = false;
        }

        public event ProjectEventHandler DirtyChanged;

        public event ProjectEventHandler ActiveApplicationChanged;

        /// <summary>Set by the frame when the selection in its project tree changes.</summary>
        public _3S.ElreVia.Core.Objects.ISVNode[] SelectedSVNodes { get; set; } = new _3S.ElreVia.Core.Objects.ISVNode[0];

        public void SetDirty() => Dirty = true;

        public void SelectSVNode(_3S.ElreVia.Core.Objects.ISVNode node, bool addToSelection)
        {
            SelectedSVNodes = addToSelection ? SelectedSVNodes.Concat(new[] { node }).ToArray() : new[] { node };
        }

        /// <summary>As the object manager holds it for this project.</summary>
        public void GetProfile(out Components.Profile profile, out string stProfileName)
        {
            profile = null;
            stProfileName = null;
            Components.ComponentManager.Singleton?.InstanceFactory.SystemInstances.OfType<Objects.ObjectManager>().FirstOrDefault()?.GetProfile(Handle, out profile, out stProfileName);
        }

        /// <summary>The attributes the project was created with.</summary>
        public List<Guid> Attributes { get; } = new List<Guid>();

        public bool HasAttribute(Guid attribute) => Attributes.Contains(attribute);

        /// <summary>Closed by the engine's projects.</summary>
        public void Close() => ((ProjectManager)Components.ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects).Close(this);
    }
}
