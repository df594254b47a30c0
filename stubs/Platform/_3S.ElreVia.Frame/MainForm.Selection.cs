// Stand-in for the host platform: the frame tells the project which of its objects is selected in
// the project tree (a project's own node selects nothing).
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.Frame
{
    public partial class MainForm
    {
        private static void SelectNode(object tag)
        {
            IMetaObjectStub stub = tag as IMetaObjectStub;
            IProject primary = Engine.Projects.PrimaryProject;
            Project project = primary as Project;
            if (project == null)
                return;
            ISVNode node = null;
            IObjectManager13 objectManager;
            if (stub != null && stub.ProjectHandle == project.Handle && ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance(out objectManager))
                node = objectManager.GetStructuredView(project.Handle, Guid.Empty).GetNode(stub.ObjectGuid);
            project.SelectedSVNodes = node == null ? new ISVNode[0] : new[] { node };
        }
    }
}
