namespace PELTELOR.ElreVia.VisualElem.XYChart.TreeView
{
	/// <summary>A node of the XY chart's tree of axes and curves; a node whose data changed is drawn anew.</summary>
	public abstract class AbstractTreeTableNode
	{
		public abstract void Invalidate();
	}
}
