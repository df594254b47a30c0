/*
 * Declares calls that let other code raise a tree table's model notifications and report renamed
 * nodes.
 */
using PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.VisualElem.XYChart.TreeView {

  /// <summary>
  /// Provides access to internal methods of TreeTable
  /// </summary>
  public interface IXYTreeTable {

    void TTRaiseChanged(TreeTableModelEventArgs e);

    /// <summary>
    /// The only raise call here that takes no event arguments.
    /// </summary>
    void TTRaiseColumnsChanged();

    void TTRaiseInserted(TreeTableModelEventArgs e);

    void TTRaiseRemoved(TreeTableModelEventArgs e);

    void TTRaiseStructureChanged(TreeTableModelEventArgs e);

    void NodeNameChanged(AbstractTreeTableNode node);

  }
}
