// Stand-in for the host platform: a new project has been created (by a project wizard, or without
// one when the wizard is null).
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class ProjectCreatedEventArgs : EventArgs
    {
        public ProjectCreatedEventArgs(int nProjectHandle, IProjectWizard wizard)
        {
            ProjectHandle = nProjectHandle;
            Wizard = wizard;
        }

        public int ProjectHandle { get; }

        public IProjectWizard Wizard { get; }
    }

    public delegate void ProjectCreatedEventHandler(object sender, ProjectCreatedEventArgs e);
}
