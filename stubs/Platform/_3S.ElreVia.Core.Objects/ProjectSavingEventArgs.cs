// Stand-in for the host platform: a project is about to be saved.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class ProjectSavingEventArgs : EventArgs
    {
        public ProjectSavingEventArgs(int nProjectHandle)
        {
            ProjectHandle = nProjectHandle;
        }

        public int ProjectHandle { get; }
    }

    public delegate void ProjectSavingEventHandler(object sender, ProjectSavingEventArgs e);
}
