/*
 * Provides the building blocks of a parameter dialog: a holder for parameter and result tables,
 * two tree-table models, and a cell editor for the value column. DialogParameterTreeTableModel
 * shows one row per accepted interface variable, with name, type and value columns. The value
 * column is edited through SingleLineIECCellEditor, which reads the row's value from cell index 2.
 * ResultTreeTableModel shows one checkbox row per result name. Both models exchange their contents
 * as Hashtables, keyed by parameter name or by row position, and these match the two tables held
 * by DialogConfiguration.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.VisualElem
{
	#region DialogConfiguration
	
	/// <summary>
	/// Only carries two tables between callers; it neither creates nor checks them, so either may
	/// be null until assigned.
	/// </summary>
	internal sealed class DialogConfiguration
	{
		private Hashtable _parameters;
		private Hashtable _resultValues;
		
		#region Properties
		
		internal Hashtable Parameters
		{
			get { return _parameters; }
			set { _parameters = value; }
		}
		
		internal Hashtable ResultValues
		{
			get { return _resultValues; }
			set { _resultValues = value; }
		}
	
		#endregion
	}
	
	#endregion
	
	#region SingleLineIECCellEditor
	
	/// <summary>
	/// Edits one tree-table cell with a single-line IEC text editor and a "..." button beside it;
	/// each BeginEdit replaces both controls, and AcceptEdit reads the text from the latest ones.
	/// </summary>
	internal sealed class SingleLineIECCellEditor : ITreeTableViewEditor
	{
		private ISingleLineIECTextEditor _iecTextEditor;
		private Button _btnToAttachInputAssistant;
		
		/// <summary>
		/// Fixed width of the "..." button in pixels; the text editor gets the rest of the cell
		/// width.
		/// </summary>
		private const int BUTTON_WITH = 24;
		
		private Guid _gdCallingObject;
		private int _nProjectHandle;
				
		#region Constructors
		
		internal SingleLineIECCellEditor(Guid gdCallingObject, int nProjectHandle)
		{
			Initialize(gdCallingObject, nProjectHandle);
		}
		
		#endregion
	
		#region Methods
		
		/// <summary>
		/// Sets the project handle and calling object that BeginEdit and the IntelliSense callback
		/// use for their lookups.
		/// </summary>
		internal void Initialize(Guid gdCallingObject, int nProjectHandle)
		{
			_gdCallingObject = gdCallingObject;
			_nProjectHandle = nProjectHandle;
		}
	
		/// <summary>
		/// Forwards every IntelliSense request to the shared helper, together with this editor's
		/// project handle and calling object.
		/// </summary>
		private void EditorIntellisenseCallback(string stAccessPath, out Icon[] icons, out string[] texts, out string[] descriptions, out bool bIncludeKeywordsIfAppropriate)
		{
			InputAssistantUtilities.GeneralIntellisenseCallbackHelper(stAccessPath, out icons, out texts, out descriptions, out bIncludeKeywordsIfAppropriate, _nProjectHandle, _gdCallingObject, false, null);
		}
		
		/// <summary>
		/// Valid only after BeginEdit, since _iecTextEditor is first assigned there.
		/// </summary>
		public object AcceptEdit(TreeTableViewNode node, Control control)
		{
			return _iecTextEditor.Text;
		}

		public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
		{
			Panel retVal = new Panel();
			retVal.Bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.EditWithFrame);
			
			// Index 2 is the value column, matching the third column that
			// DialogParameterTreeTableModel adds with this editor.
			object oResultValue = node.CellValues[2];
			// A missing value becomes an empty string, so the ToString call below does not fail.
			if(null == oResultValue)
					oResultValue = string.Empty;

			// den ElreVia-Inputassistenten können wir erst erzeugen, wenn auch schon das entsprechende Control (z.B. eine Form) existiert
			_btnToAttachInputAssistant = new Button();
			_btnToAttachInputAssistant.FlatStyle = FlatStyle.Standard;
			_btnToAttachInputAssistant.Text ="...";
			// The click handler finds its editor and context through the button's Tag, which is
			// set further down.
			_btnToAttachInputAssistant.Click += new EventHandler(InputAssistantUtilities.OnButtonClick);
			
			_iecTextEditor = APEnvironment.CreateSingleLineIECTextEditor();
			// Input-assistant categories and IntelliSense both use the project handle and calling
			// object passed to Initialize.
			_iecTextEditor.InputAssistantCategories = CommonInputAssistantCategories.Singleton.GetExpressionCategoriesWithContext(_nProjectHandle, _gdCallingObject);
			_iecTextEditor.SetIntelliSenseItemsCallback(new IntelliSenseItemsCallback(EditorIntellisenseCallback));
			
			_iecTextEditor.Text = oResultValue.ToString();
			// Selects the whole starting text, so typing replaces it.
			_iecTextEditor.SelectAll();
			
			// die Größe muss gesetzt werden, damit AcceptEdit die richtige Höhe liefert !
			UserControl uc = (UserControl)_iecTextEditor;
			retVal.Controls.Add(uc);
			// Worked layout: in a 120x20 panel the button is 24x20 at x=96, and the editor fills
			// 96x20 on its left.
			_btnToAttachInputAssistant.Size = new Size(BUTTON_WITH, retVal.Bounds.Height);
			uc.Size = new Size(retVal.Bounds.Width - BUTTON_WITH, retVal.Bounds.Height);
			_btnToAttachInputAssistant.Location = new Point(retVal.Bounds.Width - BUTTON_WITH, 0);
			_btnToAttachInputAssistant.Tag = new InputAssistantButtonInfo( _iecTextEditor, _nProjectHandle, _gdCallingObject);
			retVal.Controls.Add(_btnToAttachInputAssistant);
			
			// außerdem bekommt man den Button erst jetzt sichtbar 
			return retVal;
		}

		/// <summary>
		/// Returning false means a single click never opens this editor.
		/// </summary>
		public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
		{
			return false;
		}
		
		#endregion
	}
	
	#endregion
	
	#region ResultTreeTableNode
	
	/// <summary>
	/// One checkbox row of the result table: column 0 is the checkbox and column 1 the read-only
	/// result name; it has no parent and no children.
	/// </summary>
	internal sealed class ResultTreeTableNode : ITreeTableNode
	{
		private const int COLIDX_SELECTED = 0;
		private const int COLIDX_RESULT_NAME = 1;
		
		private string _stResultName;
		private bool _bSelected;
		private ITreeTableModel _owningModel;
		
		#region Constructors
		
		internal ResultTreeTableNode(string stResultName, ITreeTableModel owningModel)
		{
			_stResultName = stResultName;
			_owningModel = owningModel;
		}
		
		#endregion
		
		#region Properties
		
		internal bool Selected
		{
			get { return _bSelected; }
			set { _bSelected = value; }
		}
	
		#endregion
		
		#region ITreeTable Members

		public bool HasChildren
		{
			get { return false; }
		}

		public int ChildCount
		{
			get { return 0; }
		}

		public ITreeTableNode GetChild(int nIndex)
		{
			return null;
		}

		public int GetIndex(ITreeTableNode node)
		{
			return -1;
		}

		/// <summary>
		/// Any column other than 0 or 1 returns the string "???".
		/// </summary>
		public object GetValue(int nColumnIndex)
		{
			object retVal = null;
			switch(nColumnIndex)
			{
				case COLIDX_SELECTED:
					retVal = _bSelected;
					break;
				case COLIDX_RESULT_NAME:
					retVal = _stResultName;
					break;
				default:
					retVal = "???";
					break;
			}
			
			return retVal;
		}

		/// <summary>
		/// Only the checkbox column may be edited; the name column is display-only.
		/// </summary>
		public bool IsEditable(int nColumnIndex)
		{
			return COLIDX_SELECTED == nColumnIndex;	// nur die Checkbox soll aktiv sein
		}

		public ITreeTableNode Parent
		{
	get { return null; }
		}

		/// <summary>
		/// Ignores other columns and non-bool values; a valid change is stored and reported to the
		/// owning model so the view redraws the row.
		/// </summary>
		public void SetValue(int nColumnIndex, object value)
		{
			if(COLIDX_SELECTED == nColumnIndex && value is bool)
			{
				_bSelected = (bool)value;
				_owningModel.RaiseChanged(new TreeTableModelEventArgs(null, -1, this));
			}
		}

		public void SwapChildren(int nIndex1, int nIndex2)
		{
			// nothing todo here
		}

		#endregion
	}
	
	#endregion
	
	#region ResultTreeTableModel
	
	/// <summary>
	/// Builds one ResultTreeTableNode per name in the semicolon-separated resource string and keeps
	/// them in creation order, which gives each row its numeric ID.
	/// </summary>
	internal sealed class ResultTreeTableModel : AbstractTreeTableModel
	{
		/// <summary>
		/// Same nodes in the same order as the underlying model's root nodes; Selected relies on
		/// that order.
		/// </summary>
		System.Collections.Generic.List<ResultTreeTableNode> _rootNodes;
		
		#region Constructors
		
		internal ResultTreeTableModel()
		{
			_rootNodes = new System.Collections.Generic.List<ResultTreeTableNode>();
			// The checkbox column is editable and the name column is not, which matches
			// ResultTreeTableNode.IsEditable.
			UnderlyingModel.AddColumn(Strings.ResultUse_Label, HorizontalAlignment.Center, CheckBoxTreeTableViewRenderer.CheckBox, CheckBoxTreeTableViewEditor.CheckBox, true);
			UnderlyingModel.AddColumn(Strings.ResultValue_Label, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);

			string[] results = Strings.InputDialog_Result.Split(';');
			if(null != results && 0 < results.Length)
			{
				for(int i = 0 ; i  < results.Length ; i ++)
				{
					ResultTreeTableNode node = new ResultTreeTableNode(results[i], this);
					UnderlyingModel.AddRootNode(node);
					_rootNodes.Add(node);
				}
			}
		}
		
		#endregion
		
		#region Properties
		
		/// <summary>
		/// The table keys are row positions and every value is null. Example: with three rows where
		/// rows 0 and 2 are checked, the getter returns the keys {0, 2}.
		/// </summary>
		internal Hashtable Selected
		{
			get 
			{
				Hashtable retVal = new Hashtable();
				
				int iID = 0;
				foreach(ResultTreeTableNode node in _rootNodes)
				{
					if(node.Selected)
						retVal.Add(iID, null);
					
					iID ++;
				}
				return retVal;
			}
			// A null table leaves every row unchanged. Otherwise each row is checked only if its
			// position is a key, so a table holding only key 1 checks row 1 and clears all others.
			set
			{
				if(null != value)
				{
					Hashtable result = value;
					int iID = 0;
					foreach(ResultTreeTableNode node in _rootNodes)
					{
						node.Selected = result.ContainsKey(iID);
						// Raises a change for every row, not only the rows that changed.
						RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
						iID ++;
					}
				}
			}
		}
	
		#endregion
	}
	
	#endregion
	
	#region DialogParameterTreeTableModel
	
	/// <summary>
	/// Das Tabellenmodell liefert Informationen über jede Zeile der einzelnen Spalten. 
	/// </summary>
	internal sealed class DialogParameterTreeTableModel : AbstractTreeTableModel
	{
		/// <summary>
		/// Keeps the accepted rows in insertion order, for the Parameters and
		/// OutputParametersConfigured lookups.
		/// </summary>
		System.Collections.Generic.List<DialogParameterTreeTableNode> _rootNodes;
		/// <summary>
		/// Counts only the parameters that pass the type filter, so it can be smaller than the
		/// length of the array passed in.
		/// </summary>
		private int _iRowCount;
		private bool _bHasOutputParameters;
		
		#region Constructors
		
		/// <summary>
		/// Builds the name, type and value columns, where only the value column is editable, and
		/// adds a row for each in/out, input, global constant, output or external variable; all
		/// other variable types are skipped.
		/// </summary>
		internal DialogParameterTreeTableModel(IVisualInterfaceVariable[] parameters, Guid gdCallingObject, int nProjectHandle)
		{
			_rootNodes = new System.Collections.Generic.List<DialogParameterTreeTableNode>();
			UnderlyingModel.AddColumn(Strings.DialogParameterName_Label, HorizontalAlignment.Left, IconLabelTreeTableViewRenderer.NormalString, IconTextBoxTreeTableViewEditor.TextBox, false);
			UnderlyingModel.AddColumn(Strings.DialogParameterType_Label, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false );
			UnderlyingModel.AddColumn(Strings.DialogParameterValue_Label, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, new SingleLineIECCellEditor(gdCallingObject, nProjectHandle), true);
			
			if(null != parameters && parameters.Length > 0)
			{
				_iRowCount = 0;
				_bHasOutputParameters = false;
				for(int i = 0; i < parameters.Length; i ++)
				{
					// A variable is shown only if it has one of these five variable types.
					if( Operator.InputOutputVar == parameters[i].VariableType		// In/Out
						|| Operator.InputVar == parameters[i].VariableType			// Input
						|| Operator.GlobalConstVar == parameters[i].VariableType 	// Konstanten
						|| Operator.OutputVar == parameters[i].VariableType 		// Output
						|| Operator.ExternalVar == parameters[i].VariableType 		// External
						)	
					{
						DialogParameterTreeTableNode node = new DialogParameterTreeTableNode(parameters[i], this);
						UnderlyingModel.AddRootNode(node);
						_rootNodes.Add(node);
						_iRowCount ++;
						
						// Output, external and in/out variables mark the model as having output
						// parameters, while input and constant variables do not.
						if(Operator.OutputVar == parameters[i].VariableType 
							|| Operator.ExternalVar == parameters[i].VariableType
							|| Operator.InputOutputVar == parameters[i].VariableType)
						{
							_bHasOutputParameters = true;
						}
					}
				}		
			}
		}
		
		#endregion
		
		#region Properties
		
		internal int RowCount
		{
			get { return _iRowCount; }
		}
		
		internal bool HasOutputParameters
		{
			get { return _bHasOutputParameters; }
		}
		
		/// <summary>
		/// True only when at least one output, external or in/out row has a non-empty value; the
		/// loop stops at the first such row.
		/// </summary>
		internal bool OutputParametersConfigured
		{
			get 
			{ 
				bool retVal = false;
				if(HasOutputParameters)
				{
					foreach(DialogParameterTreeTableNode node in _rootNodes)
					{
						if(
							Operator.OutputVar == node.ParameterType 	 	// Output
							|| Operator.ExternalVar == node.ParameterType 	// External
							|| Operator.InputOutputVar == node.ParameterType // In/Out
						)
						{
							if(!string.IsNullOrEmpty(node.ParameterValue))
							{
								// Output-Parameter sind konfiguriert
								retVal = true;
								break;
							}
						}
					}
				}
				return retVal;
			}
		}
		
		/// <summary>
		/// The getter maps each row's parameter name to its value; Hashtable.Add throws
		/// ArgumentException if two rows share a name.
		/// </summary>
		internal Hashtable Parameters
		{
			get
			{
				Hashtable retVal = new Hashtable();
				foreach(DialogParameterTreeTableNode node in _rootNodes)
				{
					retVal.Add(node.ParameterName, node.ParameterValue);
				}
				return retVal;
			}
			// Only string entries are taken over; rows whose name is missing or maps to a
			// non-string keep their current value, but each row still raises a change.
			set
			{
				if(null != value)
				{
					Hashtable parameters = value;
					foreach(DialogParameterTreeTableNode node in _rootNodes)
					{
						object oValue = parameters[node.ParameterName];
						if(null != oValue && oValue is string)
						{
							node.ParameterValue = (string)oValue;
						}
						RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
					}
				}
			}
		}
		
		#endregion
	}
	#endregion
}
