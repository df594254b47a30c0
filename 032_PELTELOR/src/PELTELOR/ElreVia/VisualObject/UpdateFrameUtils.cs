namespace PELTELOR.ElreVia.VisualObject
{
    using System.Collections.Generic;

    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Util class for updating frames.
    /// </summary>
    public static class UpdateFrameUtils
    {
        /// <summary>
        /// Returns all <see cref="IVisualizationNode"/> elements of the given list of root nodes.
        /// </summary>
        /// <param name="roots">A list of root elements.</param>
        /// <returns>All <see cref="IVisualizationNode"/> elements of the given <paramref name="roots"/>.</returns>
        public static IVisualizationNode[] FindAllVisualizationNodes(ITypeNode[] roots)
        {
            List<IVisualizationNode> lVisNodes = new List<IVisualizationNode>();
            foreach (ITypeNode root in roots)
            {
                // Every root is walked depth-first and results are appended in visiting order, so
                // parents come before their children. A null roots array throws.
                FindAllVisualizationNodesRec(root, lVisNodes);
            }

            return lVisNodes.ToArray();
        }

        private static void FindAllVisualizationNodesRec(ITypeNode root, List<IVisualizationNode> lVisNodes)
        {
            // The node itself is tested before its children, so a visualization node that contains
            // other visualization nodes yields both.
            if (root is IVisualizationNode)
            {
                lVisNodes.Add((IVisualizationNode)root);
            }

            foreach (ITypeNode child in root)
            {
                FindAllVisualizationNodesRec(child, lVisNodes);
            }
        }
    }
}
