/*
 * Holds a flat list of CIP parameters as top-level rows of a four-column tree table (name, data
 * type, bit length, help string) and reports changes to the view. Rows are ParamNNode objects kept
 * under the model's sentinel root. When a node is edited it calls RaiseChanged here, which finds
 * the row index and fires a change event. Adding and inserting wrap the work in
 * BeginUpdate/EndUpdate on the view so it repaints once, and swapping or invalidating raises
 * structure-changed events so the view rebuilds the affected rows.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Controls.Controls;
using System.Windows.Forms;
using System;
using _3S.ElreVia.DeviceEditorCIP;

namespace _3S.ElreVia.DeviceEditorCIP
{
	public class ParamNModel : AbstractTreeTableModel
	{
		/// <summary>
		/// View passed to the constructor; used to batch updates and exposed through View.
		/// </summary>
		private TreeTableView _view;

		#region ctros

		public ParamNModel(TreeTableView view)
		{
			_view = view;

			// Column order here must match ParamNColumnIndex as used by ParamNNode.GetValue and
			// SetValue. The data-type column alone gets the generic renderer, the silent editor
			// and false as the last flag, in line with ParamNNode.IsEditable refusing column 1.
			UnderlyingModel.AddColumn(Strings.TreetableColumnName, HorizontalAlignment.Left, MyLabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);
			UnderlyingModel.AddColumn(Strings.TreetableColumnDataType, HorizontalAlignment.Left, GenericCellTreeTableViewRenderer.Generic, MyGenericCellTreeTableViewEditor.Silent, false);
			UnderlyingModel.AddColumn(Strings.TreetableColumnBitLength, HorizontalAlignment.Left, MyLabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);
			UnderlyingModel.AddColumn(Strings.TreetableColumnHelpString, HorizontalAlignment.Left, MyLabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);

		}
		#endregion

		public void RaiseChanged(ParamNNode node)
		{
			if (node == null) throw new ArgumentNullException("node");
			// The row is the node's index in its parent, or in the sentinel for top-level nodes;
			// since ParamNNode.Parent returns null, parameter rows are looked up in the sentinel.
			int nRow = node.Parent != null ? node.Parent.GetIndex(node) : UnderlyingModel.Sentinel.GetIndex(node);
			RaiseChanged(new TreeTableModelEventArgs(node, nRow, node));
		}

		public void RemoveNode(ParamNNode node)
		{
			if (node == null) throw new ArgumentNullException("node");

			// The index is taken before removing, because afterwards the node is no longer in the
			// list and its old row could not be found.
			int nRow = node.Parent != null ? node.Parent.GetIndex(node) : UnderlyingModel.Sentinel.GetIndex(node);
			if (node.Parent != null)
			{
				ParamNNode parent = (ParamNNode)node.Parent;
				parent.RemoveChild(node);

				RaiseRemoved(new TreeTableModelEventArgs(parent, nRow, node));
			}
			else
			{
				// Top-level nodes are removed by position through the underlying model.
				UnderlyingModel.RemoveRootNode(nRow);
			}
		}

		public void Invalidate()
		{
			// With no rows there is nothing to refresh, so no event is raised.
			if (UnderlyingModel.Sentinel.ChildCount > 0)
			{
				ITreeTableNode start = UnderlyingModel.Sentinel.GetChild(0);
				int nRow = start.Parent != null ? start.Parent.GetIndex(start) : UnderlyingModel.Sentinel.GetIndex(start);
				// A null parent marks the change as top-level, starting at the first row.
				RaiseStructureChanged(new TreeTableModelEventArgs((ITreeTableNode)null, nRow, start));
			}
		}

		/// <summary>
		/// Add top level node (parameter only, no groups)
		/// </summary>
		public ParamNNode AddParameterNode(CIPParameter item)
		{
			ParamNNode rNode = null;
			// EndUpdate runs in finally, so a failing constructor or add still takes the view out
			// of update mode.
			try
			{
				_view.BeginUpdate();

				rNode = new ParamNNode(item, this);
				UnderlyingModel.AddRootNode(rNode);
			}
			finally
			{
				_view.EndUpdate();
			}
			return rNode;
		}

		/// <summary>
		/// Insert a Parameter at position iIndex.
		/// </summary>
		public void InsertParameterNode(int iIndex, CIPParameter item)
		{
			try
			{
				_view.BeginUpdate();
				ParamNNode rNode = new ParamNNode(item, this);
				// iIndex is a position among top-level rows; range checks are left to
				// InsertRootNode.
				UnderlyingModel.InsertRootNode(iIndex, rNode);
			}
			finally
			{
				_view.EndUpdate();
			}
		}

		public TreeTableView View
		{
			get
			{
				return _view;
			}
		}
		#region ITreeTableViewModel-Implementation

		public ITreeTableNode GetNode(int index)
		{
			// Index counts top-level rows only.
			return UnderlyingModel.Sentinel.GetChild(index);
		}

		/// <summary>
		/// Zwei Knoten werden getauscht!
		/// </summary>
		public void SwapNodes(int index1, int index2)
		{
			// Tauschung
			UnderlyingModel.Sentinel.SwapChildren(index1, index2);

			// Nun fange ich an alle Zeilen innerhalb "Sortieren" zu val/inval
			UnderlyingModel.RaiseStructureChanged(new TreeTableModelEventArgs((ITreeTableNode)null, index1, this.GetNode(index1)));
			// Both events are raised after the swap and call GetNode again, so each carries the
			// node now at that index; with index1 = 0 and index2 = 3, the former row 3 node is
			// reported at row 0.
			UnderlyingModel.RaiseStructureChanged(new TreeTableModelEventArgs((ITreeTableNode)null, index2, this.GetNode(index2)));
		}
		#endregion
	}
}
