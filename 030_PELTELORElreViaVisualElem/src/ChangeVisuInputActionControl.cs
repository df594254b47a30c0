using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// The settings of a change-visualisation input action: which way it changes (a named visualisation, an
	/// expression giving the name, the next or the previous one), with the name and the expression.
	/// </summary>
	public class ChangeVisuInputActionControl : UserControl
	{
		private readonly RadioButton _rbAssign = new RadioButton();
		private readonly RadioButton _rbAssignExpr = new RadioButton();
		private readonly RadioButton _rbNext = new RadioButton();
		private readonly RadioButton _rbPrevious = new RadioButton();
		private readonly TextBox _tbAssign = new TextBox();
		private readonly TextBox _tbAssignExpr = new TextBox();
		private int _nProjectHandle;
		private Guid _gdIntellisenseObject;

		public ChangeVisuInputActionControl()
		{
			_rbAssign.Text = Strings.ChangeVisuAssign;
			_rbAssignExpr.Text = Strings.ChangeVisuAssignExpr;
			_rbNext.Text = Strings.ChangeVisuNext;
			_rbPrevious.Text = Strings.ChangeVisuPrevious;
			Control[] rows = { _rbAssign, _tbAssign, _rbAssignExpr, _tbAssignExpr, _rbNext, _rbPrevious };
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i].SetBounds(8, 8 + 26 * i, 240, 22);
				Controls.Add(rows[i]);
			}
			_rbAssign.Checked = true;
		}

		/// <summary>The visualisation the user configures the action in.</summary>
		public Guid ObjectGuid { get; set; }

		public ChangeVisuType TypeOf
		{
			get
			{
				if (_rbAssignExpr.Checked)
					return ChangeVisuType.AssignExpression;
				if (_rbNext.Checked)
					return ChangeVisuType.Next;
				if (_rbPrevious.Checked)
					return ChangeVisuType.Previous;
				return ChangeVisuType.Assignment;
			}
			set
			{
				_rbAssign.Checked = value == ChangeVisuType.Assignment;
				_rbAssignExpr.Checked = value == ChangeVisuType.AssignExpression;
				_rbNext.Checked = value == ChangeVisuType.Next;
				_rbPrevious.Checked = value == ChangeVisuType.Previous;
			}
		}

		/// <summary>The name of the visualisation to change to.</summary>
		public string AssignValue
		{
			get { return _tbAssign.Text; }
			set { _tbAssign.Text = value; }
		}

		/// <summary>The expression that gives the name of the visualisation to change to.</summary>
		public string AssignExpressionValue
		{
			get { return _tbAssignExpr.Text; }
			set { _tbAssignExpr.Text = value; }
		}

		/// <summary>The project and object whose variables the input assistance of the expression offers.</summary>
		public void InitializeIntellisense(int nProjectHandle, Guid gdObject)
		{
			_nProjectHandle = nProjectHandle;
			_gdIntellisenseObject = gdObject;
		}
	}
}
