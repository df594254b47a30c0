/*
 * Builds a read-only eight-column tree table for picking CIP parameters, with columns for name,
 * class, instance, attribute, type, minimum, maximum and default. A single parameter becomes a
 * top-level row, and a group becomes a top-level row with its parameters as children. Both add
 * methods wrap the work in BeginUpdate/EndUpdate on the view, so the view is refreshed once even
 * when many child nodes are created.
 */
using System.Collections.Generic;
using _3S.ElreVia.Controls.Controls;
using System.Windows.Forms;

namespace _3S.ElreVia.DeviceEditorCIP
{
	internal class ParamSelectModel : AbstractTreeTableModel
	{
		private TreeTableView _view;

		public ParamSelectModel(TreeTableView view)
		{
			_view = view;

			// Column order must match the COLUMN_ constants in ParamSelectNode. Every column
			// passes false, and the name column uses ParamSelectRenderer so group rows can be
			// drawn bold.
			UnderlyingModel.AddColumn(Strings.TreetableColumnName, HorizontalAlignment.Left, ParamSelectRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			UnderlyingModel.AddColumn(Strings.TreetableColumnClass, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			UnderlyingModel.AddColumn(Strings.TreetableColumnInstance, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			UnderlyingModel.AddColumn(Strings.TreetableColumnAttribute, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			UnderlyingModel.AddColumn(Strings.TreetableColumnType, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			UnderlyingModel.AddColumn(Strings.TreetableColumnMinimum, HorizontalAlignment.Right, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			UnderlyingModel.AddColumn(Strings.TreetableColumnMaximum, HorizontalAlignment.Right, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			UnderlyingModel.AddColumn(Strings.TreetableColumnDefault, HorizontalAlignment.Right, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
		}

		/// <summary>
		/// Add top level node (parameter only, no groups)
		/// </summary>
		public ParamSelectNode AddParameterNode(CIPParameter item)
		{
			ParamSelectNode rNode = null;
			try
			{
				_view.BeginUpdate();

				// A null parent makes the node its own root.
				rNode = new ParamSelectNode(item, this, null);
				UnderlyingModel.AddRootNode(rNode);
			}
			finally
			{
				// finally ends the update even if the constructor or the add throws.
				_view.EndUpdate();
			}
			return rNode;
		}

		/// <summary>
		/// Add top level node ( node with group)
		/// </summary>
		public ParamSelectNode AddParameterGroup(CIPParameterGroup Group, List<CIPParameter> ParamList)
		{
			ParamSelectNode rNode = null;
			try
			{
				_view.BeginUpdate();
				rNode = new ParamSelectNode(Group, this);
				foreach (CIPParameter param in ParamList)
				{
					// The result is not stored because the node constructor adds itself to rNode's
					// child list.
					new ParamSelectNode(param, this, rNode);
				}
				// The group is added after its children, so the root row already has its full
				// subtree when it reaches the model.
				UnderlyingModel.AddRootNode(rNode);
			}
			finally
			{
				_view.EndUpdate();
			}
			return rNode;
		}

		public TreeTableView View
		{
			get
			{
				return _view;
			}
		}


	}
}
