namespace PELTELOR.ElreVia.VisualElem
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	using PELTELOR.ElreVia.Core.Components;
	using PELTELOR.ElreVia.Controls.Controls;
	using PELTELOR.ElreVia.ProjectCompare;

	#endregion

	#region ExecuteCommandInputActionControl

	/// <summary>
	/// Represents execute command input action control.
	/// </summary>
	public class ExecuteCommandInputActionControl : UserControl, IInputActionControl
	{
		#region Data

		private System.Windows.Forms.Label labelTop;
		private System.Windows.Forms.ComboBox comboBoxCommands;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonUp;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonDown;
		private System.Windows.Forms.Panel _pnConfiguration;
		private PELTELOR.ElreVia.Controls.Controls.TreeTableView _treeTableView;
		private System.Windows.Forms.Label _lblDescription;
		private System.Windows.Forms.Label label1;

		/// <summary>Given list of commands</summary>
		private ExecuteCommandList _executeCommandList;

		/// <summary>Execute command model</summary>
		private ExecuteCommandModel _model = new ExecuteCommandModel();

		private ControlScalingUtils _scalingInfo;
		private const int PANEL_MARGIN = 6;
		/// <summary>Flag whether the file open/save dialog is available</summary>
		private bool _bFileDialogExist;

		private const string FILE_OPEN_SAVE_DIALOG = "FileOpenSave";

		// Project handle and GUID of visu object on which this input action control is placed
		private int	 _nProjectHandle;
		private Guid _gdObject;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public ExecuteCommandInputActionControl()
		{		
			InitializeComponent();
			_scalingInfo = new ControlScalingUtils(this, PANEL_MARGIN);

			_treeTableView.Model = _model;
			_model.CommandValueChanged += OnCommandValueChanged;
			// _executeCommandList is still null here because the setter has not run yet, so the
			// model starts out loaded from null.
			_model.Load(_executeCommandList);
			// Column widths change only once the handle exists, so this call does nothing while
			// the control is built before it is shown.
			UpdateColumnWidths(true);

			foreach (ExecuteCommandMappingItem item in ExecuteCommandMapping.AllItems)
				comboBoxCommands.Items.Add(item.CommandName);
			if (comboBoxCommands.Items.Count > 0)
				comboBoxCommands.SelectedIndex = 0;

			// check if our library with dialogs is available (may be not installed)
			string[] asAvailableDialogs = Utilities.GetAllDialogs(DialogSearchType.AllWithoutNumpadsKeypads, true);
			foreach (string sDialog in asAvailableDialogs)
			{
				// Matching on the name ending accepts the dialog whatever its library prefix is.
				if (sDialog.EndsWith(FILE_OPEN_SAVE_DIALOG))
					_bFileDialogExist = true;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Scales the control
		/// </summary>
		/// <param name="factor">Factor for scaling</param>
		/// <param name="specified">Bounds will be set as specified</param>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			// The scaling helper records the factor so that InitializeBounds later gets scaled
			// sizes.
			_scalingInfo.NotifyScaling(factor);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExecuteCommandInputActionControl));
			this.labelTop = new System.Windows.Forms.Label();
			this.comboBoxCommands = new System.Windows.Forms.ComboBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonUp = new System.Windows.Forms.Button();
			this.buttonDown = new System.Windows.Forms.Button();
			this._treeTableView = new PELTELOR.ElreVia.Controls.Controls.TreeTableView();
			this._lblDescription = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this._pnConfiguration = new System.Windows.Forms.Panel();
			this._pnConfiguration.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelTop
			// 
			resources.ApplyResources(this.labelTop, "labelTop");
			this.labelTop.Name = "labelTop";
			// 
			// comboBoxCommands
			// 
			resources.ApplyResources(this.comboBoxCommands, "comboBoxCommands");
			this.comboBoxCommands.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCommands.Name = "comboBoxCommands";
			this.comboBoxCommands.SelectedIndexChanged += new System.EventHandler(this.comboBoxCommands_SelectedIndexChanged);
			// 
			// buttonAdd
			// 
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.ImageList = this.imageList1;
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			// 
			// buttonRemove
			// 
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.ImageList = this.imageList1;
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonUp
			// 
			resources.ApplyResources(this.buttonUp, "buttonUp");
			this.buttonUp.ImageList = this.imageList1;
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
			// 
			// buttonDown
			// 
			resources.ApplyResources(this.buttonDown, "buttonDown");
			this.buttonDown.ImageList = this.imageList1;
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
			// 
			// _treeTableView
			// 
			this._treeTableView.AllowColumnReorder = false;
			resources.ApplyResources(this._treeTableView, "_treeTableView");
			this._treeTableView.AutoRestoreSelection = false;
			this._treeTableView.BackColor = System.Drawing.SystemColors.Window;
			this._treeTableView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._treeTableView.DoNotShrinkColumnsAutomatically = false;
			this._treeTableView.ForceFocusOnClick = false;
			this._treeTableView.GridLines = true;
			this._treeTableView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this._treeTableView.ImmediateEdit = true;
			this._treeTableView.Indent = 20;
			this._treeTableView.KeepColumnWidthsAdjusted = false;
			this._treeTableView.Model = null;
			this._treeTableView.MultiSelect = false;
			this._treeTableView.Name = "_treeTableView";
			this._treeTableView.NoSearchStrings = false;
			this._treeTableView.OnlyWhenFocused = false;
			this._treeTableView.OpenEditOnDblClk = true;
			this._treeTableView.ReadOnly = false;
			this._treeTableView.Scrollable = true;
			this._treeTableView.ShowLines = false;
			this._treeTableView.ShowPlusMinus = false;
			this._treeTableView.ShowRootLines = false;
			this._treeTableView.ToggleOnDblClk = false;
			// 
			// _lblDescription
			// 
			resources.ApplyResources(this._lblDescription, "_lblDescription");
			this._lblDescription.Name = "_lblDescription";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// _pnConfiguration
			// 
			resources.ApplyResources(this._pnConfiguration, "_pnConfiguration");
			this._pnConfiguration.Controls.Add(this.label1);
			this._pnConfiguration.Controls.Add(this._lblDescription);
			this._pnConfiguration.Controls.Add(this._treeTableView);
			this._pnConfiguration.Controls.Add(this.buttonDown);
			this._pnConfiguration.Controls.Add(this.buttonUp);
			this._pnConfiguration.Controls.Add(this.buttonRemove);
			this._pnConfiguration.Controls.Add(this.buttonAdd);
			this._pnConfiguration.Controls.Add(this.comboBoxCommands);
			this._pnConfiguration.Controls.Add(this.labelTop);
			this._pnConfiguration.Name = "_pnConfiguration";
			// 
			// ExecuteCommandInputActionControl
			// 
			this.Controls.Add(this._pnConfiguration);
			resources.ApplyResources(this, "$this");
			this.Name = "ExecuteCommandInputActionControl";
			this._pnConfiguration.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Executes the Delete command
		/// </summary>
		private void Delete()
		{
			try
			{
				_treeTableView.BeginUpdate();
				_model.BeginUpdate();
				ExecuteCommandNode[] nodes = this.GetSelectedNodes();
				foreach (ExecuteCommandNode execCmdNode in nodes)
				{
					// The index is taken before the model node is removed, so the list and the
					// model stay in step item by item; removing in a different order would shift
					// the indexes.
					int nIndex = _model.Sentinel.GetIndex(execCmdNode);
					_executeCommandList.RemoveItem(nIndex);
					_model.Remove(execCmdNode);
				}
				// After a delete leaves nothing selected, the last remaining row is selected so
				// the Up/Down/Remove buttons still have a target.
				if(this.GetSelectedNodes().Length == 0 && _treeTableView.Nodes.Count > 0)
				{
					int nIndex = _treeTableView.Nodes.Count - 1;
					_treeTableView.Nodes[nIndex].Selected = true;
					_treeTableView.Nodes[nIndex].Focus(0);
				}
			}
			finally
			{
				_model.EndUpdate();
				_treeTableView.EndUpdate();
			}
		}

		/// <summary>
		/// Gets all the selected execute command nodes of the TreeTableView
		/// </summary>
		/// <returns>TreeTable nodes</returns>
		private ExecuteCommandNode[] GetSelectedNodes()
		{
			// A selected row whose model node is not an ExecuteCommandNode leaves a null entry in
			// the array.
			ExecuteCommandNode[] execCommands = new ExecuteCommandNode[_treeTableView.SelectedNodes.Count];
			for (int i = 0; i < _treeTableView.SelectedNodes.Count; i++)
			{
				TreeTableViewNode selectedNode = _treeTableView.SelectedNodes[i];
				ExecuteCommandNode model = _treeTableView.GetModelNode(selectedNode) as ExecuteCommandNode;
				execCommands[i] = model;
			}
			return execCommands;
		}

		/// <summary>
		/// Gets the index of the selected tree table node or -1 if not exactly one node is selected.
		/// </summary>
		/// <returns>Index of the selected node or -1</returns>
		private int GetSelectionIndex()
		{
			if(_treeTableView.SelectedNodes.Count == 1)
			{
				TreeTableViewNode selectedNode = _treeTableView.SelectedNodes[0];
				ExecuteCommandNode model = _treeTableView.GetModelNode(selectedNode) as ExecuteCommandNode;
				// The index comes from the model sentinel, not the view row, because the command
				// list is indexed by model position.
				return _model.Sentinel.GetIndex(model);
			}
			return -1;
		}

		/// <summary>
		/// Initialization of IntelliSense for input fields.
		/// </summary>
		/// <param name="nProjectHandle">Project in which this is used</param>
		/// <param name="gdObject">Visu object on which this is used</param>
		public void InitializeIntellisense(int nProjectHandle, Guid gdObject)
		{
			_nProjectHandle = nProjectHandle;
			_gdObject = gdObject;
		}

		/// <summary>
		/// Updates the width of the columns of the TreeTableView
		/// </summary>
		/// <param name="bInitial">Flag for initial setting of column width</param>
		private void UpdateColumnWidths(bool bInitial)
		{
			if (this.IsHandleCreated && _model != null)
			{
				if(bInitial)
					_treeTableView.Columns[0].Width = 120;
				// The space left after the scroll bar, both 3D borders and the fixed first column
				// is split evenly between the two parameter columns; e.g. 400 - 17 - 4 - 120 =
				// 259, giving 129 each.
				int nWidth = (_treeTableView.Width - SystemInformation.VerticalScrollBarWidth 
					- 2 * SystemInformation.Border3DSize.Width - _treeTableView.Columns[0].Width) / 2;
				_treeTableView.Columns[1].Width = _treeTableView.Columns[2].Width = nWidth;
			}
		}

		#region Event handling

		/// <summary>
		/// Command was changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCommandValueChanged(object sender, EventArgs e)
		{
			// Only changes raised by this control's own model are written back to the command
			// list.
			if (sender.Equals(_model))
			{
				TreeTableModelEventArgs eventArgs = e as TreeTableModelEventArgs;
				int nIndex = eventArgs.ChildIndex;
				ExecuteCommandNode model = eventArgs.Child as ExecuteCommandNode;
				
				// ChildIndex is used as the position in _executeCommandList, so the model rows
				// must keep the same order as the list.
				ExecuteCommandItem execCmd = _executeCommandList[nIndex];
				execCmd.Parameter1 = model.Param1;
				execCmd.Parameter2 = model.Param2;

				// The model is reloaded from the list so that the view shows exactly what was
				// stored.
				_model.Load(_executeCommandList);
				UpdateColumnWidths(false);
			}
		}

		/// <summary>
		/// Handles click on "Add" button: Adds a new node with currently selected command
		/// to the data model and updates the represenation in the TreeTableView
		/// </summary>
		/// <param name="sender">Handle of sender</param>
		/// <param name="e">Event arguments</param>
		private void buttonAdd_Click(object sender, EventArgs e)
		{
			ExecuteCommandItem cmd = new ExecuteCommandItem();
			// The combo box holds command names only; the stored Command is the mapping identifier
			// looked up by name. This needs a selected entry, so an empty mapping leaves
			// SelectedIndex at -1.
			cmd.Command = ExecuteCommandMapping.FindByName(comboBoxCommands.Items[comboBoxCommands.SelectedIndex].ToString()).Identifier;
			_executeCommandList.Add(cmd);
			_model.Load(_executeCommandList);
			UpdateColumnWidths(false);
		}

		/// <summary>
		/// Handles click on "Remove" button: Removes all selected commands from the data model
		/// and updates the represenation in the TreeTableView
		/// </summary>
		/// <param name="sender">Handle of sender</param>
		/// <param name="e">Event arguments</param>
		private void buttonRemove_Click(object sender, EventArgs e)
		{
			Delete();
			_model.Load(_executeCommandList);
			UpdateColumnWidths(false);
		}

		/// <summary>
		/// Handles click on the "Up" button: Moves the selected command one position
		/// towards the end of the list and updates data and presentation
		/// </summary>
		/// <param name="sender">Handle of sender</param>
		/// <param name="e">Event arguments</param>
		private void buttonUp_Click(object sender, EventArgs e)
		{
			// Avoid flickering: Only update component
			int nIndex = this.GetSelectionIndex();
			// "Up" moves the item to a higher index, so the last item cannot move; the list and
			// the model are changed the same way to avoid a full reload.
			if (nIndex >= 0 && nIndex < _executeCommandList.Count - 1)
			{
				// Get selected node
				TreeTableViewNode selectedNode = _treeTableView.GetNodeAtRow(nIndex);
				// The old row is deselected before removal so that no selection stays on a node
				// that is about to be replaced.
				selectedNode.Selected = false;
				ITreeTableNode targetNode = _treeTableView.GetModelNode(selectedNode); 
				ExecuteCommandItem execCmd = _executeCommandList[nIndex];
				_executeCommandList.RemoveItem(nIndex);
				_executeCommandList.Insert(nIndex + 1, execCmd);
				_model.Remove(targetNode as ExecuteCommandNode);
				// The model node is rebuilt from the moved item's command and parameters because
				// the old node was removed.
				_model.Insert(nIndex + 1, execCmd.Command, execCmd.Parameter1, execCmd.Parameter2);
				selectedNode = _treeTableView.GetNodeAtRow(nIndex + 1);
				selectedNode.Focus(0);
				selectedNode.Selected = true;
			}
		}

		/// <summary>
		/// Handles click on the "Down" button: Moves the selected command one position
		/// towards the start of the list and updates data and presentation
		/// </summary>
		/// <param name="sender">Handle of sender</param>
		/// <param name="e">Event arguments</param>
		private void buttonDown_Click(object sender, EventArgs e)
		{
			// Avoid flickering: Only update component
			int nIndex = this.GetSelectionIndex();
			// "Down" moves the item to a lower index, so index 0 cannot move; -1 also stands for
			// no single selection.
			if (nIndex > 0)
			{
				TreeTableViewNode selectedNode = _treeTableView.GetNodeAtRow(nIndex);
				selectedNode.Selected = false;
				ITreeTableNode targetNode = _treeTableView.GetModelNode(selectedNode); 
				ExecuteCommandItem execCmd = _executeCommandList[nIndex];
				_executeCommandList.RemoveItem(nIndex);
				_executeCommandList.Insert(nIndex - 1, execCmd);
				_model.Remove(targetNode as ExecuteCommandNode);
				_model.Insert(nIndex - 1, execCmd.Command, execCmd.Parameter1, execCmd.Parameter2);
				selectedNode = _treeTableView.GetNodeAtRow(nIndex - 1);
				selectedNode.Focus(0);
				selectedNode.Selected = true;
			}
		}

		/// <summary>
		/// Updates the decription label when the selected command is changed
		/// </summary>
		/// <param name="sender">Handle of sender</param>
		/// <param name="e">Event arguments</param>
		private void comboBoxCommands_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(comboBoxCommands.SelectedIndex != -1)
			{
				ExecuteCommandMappingItem item = ExecuteCommandMapping.FindByName((string)comboBoxCommands.Items[comboBoxCommands.SelectedIndex]);
				if (item != null)
				{
					_lblDescription.Text = item.CommandDescription;
				}
				else
				{
					_lblDescription.Text = string.Empty;
				}
			}
			else
			{
				_lblDescription.Text = string.Empty;
			}
		}

		#endregion

		#endregion

		#region Interface IInputActionControl

		/// <summary>
		/// Gets the execute command list.
		/// </summary>
		/// <value></value>
		public ExecuteCommandList ExecuteCommandList
		{
			get
			{
				// check if an entry exists which needs the file dialog library
				for (int i = 0; i < _executeCommandList.Count; i++)
				{
					ExecuteCommandItem resultItem = _executeCommandList[i];
					// Only these two commands need the file-dialog library, and it is added when
					// the getter is read only if the dialog was not found at construction.
					if ((resultItem.Command.Equals("SaveRecipeAs"))
						|| (resultItem.Command.Equals("LoadRecipeFrom")))
					{
						if (!_bFileDialogExist)
							InputUtilities.AddVisuDialogsLibrary(_nProjectHandle, _gdObject);
					}
				}

				return _executeCommandList;
			}

			set
			{
				_executeCommandList = value;
				// Init the list with empty items if list is null
				if(_executeCommandList == null)
				{
					_executeCommandList = new ExecuteCommandList();
				}
				_model.Load(_executeCommandList);
				this.UpdateColumnWidths(false);
			}
		}

		/// <summary>
		/// Caller sets the position of the offset (current show point)
		/// </summary>
		/// <param name="lPositionOffset">Current position offset inside element</param>
		/// <param name="control">Control whose borders can be used</param>
		public void SetPositionOffset(long lPositionOffset, Control control)
		{
			// get Row and Column
			int nVerticalOffset, nHorizontalOffset;
			ControlPositionHelper.SplitPosition(lPositionOffset, out nHorizontalOffset, out nVerticalOffset);
			// The row and column travel in the upper 16 bits of the horizontal offset as one
			// value, row * 3 + column, because every row has three columns; e.g. 7 splits into row
			// 2, column 1. This mirrors GetPositionOffset, which shifts row * 3 + column left by
			// 48.
			int nUniqueIndex = (int)(nHorizontalOffset & 0xFFFF0000L) >> 16;
			int nIndex = nUniqueIndex / 3;
			int nColumn = nUniqueIndex % 3;
			TreeTableViewNode node = _treeTableView.GetNodeAtRow(nIndex);
			// deselect nodes
			TreeTableViewNode[] selectedNodes = new TreeTableViewNode[_treeTableView.SelectedNodes.Count];
			_treeTableView.SelectedNodes.CopyTo(selectedNodes, 0);
			// Only the lower 48 bits are the edit position inside the cell; the upper bits hold
			// the row/column index and must not reach SetEditPositionOffset.
			long lPosition = lPositionOffset & 0xFFFFFFFFFFFF;
			foreach (TreeTableViewNode iNode in selectedNodes)
				iNode.Selected = false;
			_treeTableView.SetEditPositionOffset(node, nColumn, lPosition, false);
		}

		/// <summary>
		/// Caller gets the position of the offset (current show point)
		/// </summary>
		/// <param name="control">Control whose borders can be used</param>
		/// <returns>Current position offset inside element</returns>
		public long GetPositionOffset(Control control)
		{
			if (_treeTableView.SelectedNodes.Count == 1)
			{
				int nColumnOfFocusedNode = 0;
				TreeTableViewNode focusedNode = _treeTableView.GetFocusedNode(out nColumnOfFocusedNode);
				// Encodes row and column as index * 3 + column, so row 2, column 1 gives 7;
				// SetPositionOffset decodes it with / 3 and % 3.
				long lPositionOfIndex = focusedNode.Index * 3
					+ nColumnOfFocusedNode;
				long lPositionOffset = _treeTableView.GetEditPositionOffset(focusedNode, nColumnOfFocusedNode);
				// The index goes into bits 48 and up, leaving the lower 48 bits for the edit
				// offset; an offset that uses those upper bits would corrupt the index.
				long lPosition = lPositionOffset | (lPositionOfIndex << 48);
				return lPosition;
			}
			// Zero is returned when there is no single selection, and it is also the value for row
			// 0, column 0 at offset 0.
			return 0;
		}

		/// <summary>
		/// Initializes the boundaries of the input action control
		/// </summary>
		/// <param name="nodeBounds">Bounds of the node</param>
		/// <param name="viewBounds">Bounds of the view</param>
		public void InitializeBounds(Rectangle nodeBounds, Rectangle viewBounds)
		{			
			// The fixed location and the scaled size ignore the given bounds; the panel sits
			// inside the margin computed by _scalingInfo.
			Location = new System.Drawing.Point(20, 30);
			Size = _scalingInfo.ResultingSize;
			_pnConfiguration.Size = _scalingInfo.ResultingSizeWithoutMargin;
			_pnConfiguration.Location = _scalingInfo.MarginAsLocation;
			this.BorderStyle = BorderStyle.FixedSingle;
		}

		#endregion
	}
	#endregion

	#region ExecuteCommandInputActionFactory

	/// <summary>
	/// Represents the input action factory for the execute command action. 
	/// This factory uses the following resources: 
	///		-	ExecuteCommandInput_Description for the Description
	///		-	ExecuteCommandInput_Name for the Name
	///		- PELTELOR.ElreVia.VisualElem.Resources.ExecuteSmall.ico as small and large icon
	/// </summary>
	[TypeGuid("{3B0725DB-F6C2-404d-9122-55DA535C5065}")]
	public class ExecuteCommandInputActionFactory : IInputActionFactory2, IInputActionFactory, IInputActionFactoryProvidingDiffGeneric
	{		
		#region Interface IInputActionFactory

		/// <summary>
		/// Gets the name for this input action
		/// </summary>
		public string Name
		{
			get { return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "ExecuteCommandInput_Name"); }
		}

		/// <summary>
		/// Gets the description for this input action
		/// </summary>
		public string Description
		{
			get { return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "ExecuteCommandInput_Description"); }
		}

		/// <summary>
		/// Gets the category for this input action (none)
		/// </summary>
		public string Category
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the small icon for this input action
		/// </summary>
		public Icon SmallIcon
		{
			get { return APEnvironment.Engine.ResourceManager.GetIcon(
					  this.GetType(), 
					  "_3S.ElreVia.VisualElem.Resources.ExecuteSmall.ico"); }
		}

		/// <summary>
		/// Gets the large icon for this input action
		/// </summary>
		public Icon LargeIcon
		{
			get { return this.SmallIcon; }
		}

		/// <summary>
		/// In this case always true.
		/// </summary>
		/// <param name="elem">Element for which a input action will be created</param>
		/// <param name="stEvent">Event for which an input action will be created</param>
		/// <returns>Flag whether creation is possible (always true).</returns>
		public bool IsAvailable(IVisualElem elem, string stEvent)
		{	
			return true;
		}

		/// <summary>
		/// Creates the instance of ExecuteCommandInputActionControl.
		/// </summary>
		/// <returns></returns>
		public Control CreateControl()
		{
			return new ExecuteCommandInputActionControl();
		}

		/// <summary>
		/// Creates an instance of a ExecuteCommandInputAction
		/// </summary>
		/// <returns>ExecuteCommandInputAction</returns>
		public IInputAction CreateInputAction()
		{
			return new ExecuteCommandInputAction();
		}

		#endregion

		#region IInputActionFactory2

		/// <summary>
		/// Flag whether this factory can create an input action for the specified condition
		/// </summary>
		/// <param name="elem">Visu element to be tested</param>
		/// <param name="condition">Condition to be tested</param>
		/// <param name="stEvent">Event name</param>
		/// <returns>Availability flag</returns>
		public bool IsAvailable(IVisualElem elem, InputActionCondition condition, string stEvent)
		{
			return true;
		}

		/// <summary>
		/// Returns the type of the input action produced
		/// </summary>
		public Type GetActionType()
		{
			return typeof(ExecuteCommandInputAction);
		}

		#endregion

		#region IInputActionFactoryProvidingDiffGeneric Members

		/// <summary>
		/// Provides difference nodes for the input action
		/// Create own subnodes for all input fields
		/// </summary>
		public IEnumerable<IDiffGenericNode> ProvideDiffNodes(IDiffGenericContentProviderBase provider, IDiffGenericSnippetContext ctx, IInputAction action)
		{
			if (provider == null)
				throw new ArgumentNullException("provider");
			InputActionsDiffSnippetProviderBase castedProvider = provider as InputActionsDiffSnippetProviderBase;
			if (castedProvider == null)
				throw new InvalidOperationException("Instance of InputActionsDiffSnippetProviderBase necessary");
			if (action == null)
				throw new ArgumentNullException("action");
			ExecuteCommandInputAction concrete = action as ExecuteCommandInputAction;
			if (concrete == null)
				throw new InvalidOperationException("Instance of InputBoxInputAction expected");

			InputExecuteCommandDiffNodeList execCmdNodeList = new InputExecuteCommandDiffNodeList(castedProvider, ctx);
			for (int i = 0; i < concrete.CommandList.Count; i++) {
				// A per-iteration copy of i is kept because the delegates run later; capturing the
				// loop variable itself would give every delegate the final count.
				int localIndex = i;
				InputExecuteCommandDiffNode execCmdNode = new InputExecuteCommandDiffNode(castedProvider, ctx, concrete.CommandList[i], i);
				execCmdNodeList.AddChild(execCmdNode);
				// parameters
				InputActionCategoryNode catNode = new InputActionCategoryNode(castedProvider, string.Format(Strings.Parameter_Pattern, 1));
				// The setter writes into whichever action it is handed at the same index, so that
				// action must have at least as many commands as this one.
				catNode.AddChild(new InputExecuteCommandDiffParamNode(castedProvider, ctx, concrete.CommandList[i].Parameter1, delegate(IInputAction actToModify, object value)
				{
					((ExecuteCommandInputAction)actToModify).CommandList[localIndex].Parameter1 = (string)value;
				}));
				execCmdNode.AddChild(catNode);

				catNode = new InputActionCategoryNode(castedProvider, string.Format(Strings.Parameter_Pattern, 2));
				catNode.AddChild(new InputExecuteCommandDiffParamNode(castedProvider, ctx, concrete.CommandList[i].Parameter2, delegate(IInputAction actToModify, object value)
				{
					((ExecuteCommandInputAction)actToModify).CommandList[localIndex].Parameter2 = (string)value;
				}));
				execCmdNode.AddChild(catNode);
			}
			// This is an iterator, so the argument checks above run only when the result is first
			// enumerated, not when the method is called.
			yield return execCmdNodeList;
		}

		#endregion
	}

	#endregion
}
