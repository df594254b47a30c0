namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// A frame's visualisation node that can be rebuilt from the referenced visualisation's current
	/// interface. Written from its caller (the project event watcher, which brings a frame's parameter
	/// nodes up to date after the referenced visualisation changed).
	/// </summary>
	public interface IVisualizationNode4 : IVisualizationNode
	{
		/// <summary>A copy of the node whose children are the referenced visualisation's current parameters, as the application sees them.</summary>
		IVisualizationNode GetDuplicateWithRecentChildren(int nProjectHandle, System.Guid applicationGuid);

		/// <summary>Takes over the children of the rebuilt node (with their values) into the node of the element.</summary>
		void UpdateChildren(IVisualizationNode4 recentNode, IVisualElem elem);
	}
}
