// Stand-in for the host platform: the frame's main window: the node selected in the project tree is
// the selection of its project (the commands read it from there).
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.Frame
{
    public partial class MainForm
    {
        /// <summary>The node becomes the selection of its project; other projects keep none.</summary>
        private static void SelectSVNode(ISVNode node)
        {
            foreach (Project project in Engine.Projects.Projects.OfType<Project>())
            {
                project.SelectedSVNodes = node != null && node.ProjectHandle == project.Handle ? new[] { node } : new ISVNode[0];
            }
        }
    }
}
