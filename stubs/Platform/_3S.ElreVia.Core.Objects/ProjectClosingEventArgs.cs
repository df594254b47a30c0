// Stand-in for the host platform: a project is about to be closed, or has been closed.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class ProjectClosingEventArgs : EventArgs
    {
        public ProjectClosingEventArgs(int nProjectHandle)
        {
            ProjectHandle = nProjectHandle;
        }

        public int ProjectHandle { get; }
    }

    public delegate void ProjectClosingEventHandler(object sender, ProjectClosingEventArgs e);

    public class ProjectClosedEventArgs : EventArgs
    {
        public ProjectClosedEventArgs(int nProjectHandle)
        {
            ProjectHandle = nProjectHandle;
        }

        public int ProjectHandle { get; }
    }

    public delegate void ProjectClosedEventHandler(object sender, ProjectClosedEventArgs e);
}
