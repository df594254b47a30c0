// Stand-in for the host platform: an open project, known by its handle and path.
using System;
using System.Threading;

namespace _3S.ElreVia.Core
{
    public class Project : IProject
    {
        private static int s_lastHandle;

        public Project(string path)
        {
            Handle = Interlocked.Increment(ref s_lastHandle);
            Path = path;
        }

        public int Handle { get; }

        public Guid ActiveApplication { get; set; }

        public string Path { get; }

        public bool Dirty { get; private set; }

        public event ProjectEventHandler DirtyChanged;

        public event ProjectEventHandler ActiveApplicationChanged;

        /// <summary>Marks the project changed (once), as a change of one of its objects does.</summary>
        public void SetDirty()
        {
            if (!Dirty)
            {
                Dirty = true;
                DirtyChanged?.Invoke(this);
            }
        }
    }
}
