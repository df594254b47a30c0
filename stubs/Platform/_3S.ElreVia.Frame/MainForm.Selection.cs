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
        /// <summary>A node below a project carries its object's stub.</summary>
        private static void SelectNode(System.Windows.Forms.TreeNode treeNode)
        {
            IMetaObjectStub stub = treeNode.Tag as IMetaObjectStub;
            IProject primary = Engine.Projects.PrimaryProject;
            Project project = primary as Project;
            if (project == null)
                return;
            ISVNode node = null;
            IObjectManager13 objectManager;
            if (ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance(out objectManager))
            {
                if (stub != null && stub.ProjectHandle == project.Handle)
                    node = objectManager.GetStructuredView(project.Handle, Guid.Empty).GetNode(stub.ObjectGuid);
            }
            project.SelectedSVNodes = node == null ? new ISVNode[0] : new[] { node };
        }
    }
}
