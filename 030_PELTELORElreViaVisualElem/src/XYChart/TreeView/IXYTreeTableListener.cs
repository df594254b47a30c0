/*
 * Callback contract for code notified when a tree node's name changes.
 */
namespace PELTELOR.ElreVia.VisualElem.XYChart.TreeView {
  public interface IXYTreeTableListener {
    void NodeNameChanged(AbstractTreeTableNode node);
  }
}
