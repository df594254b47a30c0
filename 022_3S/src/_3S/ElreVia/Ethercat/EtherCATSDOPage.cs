/*
 * Edits the ordered list of init commands of an EtherCAT slave connector, shown in a tree table as
 * SDO entries, or as IDN entries when the editor's XmlHelper reports Sercos. Reload reads the list
 * from the associated device object's configuration through XMLFileHelper, copies enum texts from
 * the object directory onto matching entries and fills the model. A ParameterChanged event from
 * the frame sets a flag, and the next Paint runs Reload. Adding, moving and importing entries
 * rewrite each item's uiLine, which sets the list order, and mark the page dirty; Save writes the
 * flattened list back only when committed and dirty. SercosIDNSelectModel and IDNSelectNode form a
 * separate read-only tree model for listing IDN items.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;

using System.Xml;
using System.IO;

using System.Windows.Forms;

using _3S.ElreVia;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.LanguageModel;

using _3S.ElreVia.Controls.Controls;

using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat
{
	#region SDO List classes

	/// <summary>
	/// Read-only tree model for IDN items; nodes are created through the Add methods so that each
	/// node registers itself with its parent before the view is notified.
	/// </summary>
	class SercosIDNSelectModel : AbstractTreeTableModel
	{
		private TreeTableView _view;

		public SercosIDNSelectModel(TreeTableView view)
		{
			_view=view;
			// Column order must match the COLUMN_* constants in IDNSelectNode, because GetValue
			// switches on the column index.
			UnderlyingModel.AddColumn(Strings.TreetableColumnIDN, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			UnderlyingModel.AddColumn(Strings.TreetableColumnName, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			UnderlyingModel.AddColumn(Strings.TreetableColumnType, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			UnderlyingModel.AddColumn(Strings.TreetableColumnDefault, HorizontalAlignment.Right, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
		}

		public IDNSelectNode AddIDNRootNode(SDOITEM item)
		{
			IDNSelectNode node=null;

			try
			{
				// BeginUpdate and EndUpdate are paired through finally, so the view's update state
				// is restored even if node creation or insertion throws.
				_view.BeginUpdate();
				node=new IDNSelectNode(item, this, null);
				UnderlyingModel.AddRootNode(node);
			}

			finally
			{
				_view.EndUpdate();
			}

			return node;
		}

		/// <summary>
		/// The child's constructor appends it to parent's child list, so it must be built before
		/// GetIndex; that index is then the last position, which RaiseInserted reports to the view.
		/// </summary>
		public void AddIDNChild(SDOITEM item, IDNSelectNode parent)
		{
			try
			{
				_view.BeginUpdate();
				IDNSelectNode child=new IDNSelectNode(item, this, parent);
				RaiseInserted(new TreeTableModelEventArgs(parent, parent.GetIndex(child), child));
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
	}

	/// <summary>
	/// Wraps one SDOITEM as a tree-table row; children are held in insertion order in _children,
	/// filled only by child constructors.
	/// </summary>
	class IDNSelectNode : ITreeTableNode
	{
		private SDOITEM _node;
		private SercosIDNSelectModel _model;

		private IDNSelectNode _root;
		private IDNSelectNode _parent;

		private const int COLUMN_INDEX = 0;
		private const int COLUMN_NAME = 1;
		private const int COLUMN_TYPE = 2;
		private const int COLUMN_DEFAULT = 3;
		private const int COLUMN_MINIMUM = 4;
		private const int COLUMN_MAXIMUM = 5;
		private const int COLUMN_UNIT = 6;

		public SDOITEM ItemData
		{
			get
			{
				return _node;
			}
		}

		private ArrayList _children=new ArrayList();

		/// <summary>
		/// A null parent makes this node its own root; otherwise it is appended to the parent's
		/// list, so a parent's children appear in construction order.
		/// </summary>
		public IDNSelectNode(SDOITEM item, SercosIDNSelectModel model, IDNSelectNode parent)
		{
			if (parent == null)
				_root = this;
			else
				parent._children.Add(this);
			_node = item;
			_model = model;
			_parent=parent;
		}

		#region ITreeTableNode implementation

		/// <summary>
		/// Only columns 0 to 3 are answered, matching the four columns the model adds; any other
		/// index throws.
		/// </summary>
		public object GetValue(int nColumnIndex)
		{
			switch (nColumnIndex)
			{
				case COLUMN_INDEX:
					IDN idn=new IDN();
					// The cast to ushort keeps only the low 16 bits of uiIndex, e.g. 0x10005
					// becomes 0x0005, before IDN formats it as text.
					idn.Bin=(ushort)_node.uiIndex;
					return idn.ToString();

				case COLUMN_NAME:
					return _node.sName;

				case COLUMN_TYPE:
					return _node.sDataType;

				case COLUMN_DEFAULT:
					return _node.sDefault;

				default:
					throw new ArgumentOutOfRangeException("nColumnIndex");
			}
		}

		public bool HasChildren
		{
			get
			{
				return ChildCount > 0;
			}
		}

		public int ChildCount
		{
			get
			{
				return _children.Count;
			}
		}

		public void SetValue(int nColumnIndex, object value)
		{
			throw new InvalidOperationException("This cell is read-only.");
		}

		/// <summary>
		/// Returns -1 when the node is not a direct child, as ArrayList.IndexOf does.
		/// </summary>
		public int GetIndex(ITreeTableNode node)
		{
			return _children.IndexOf(node);
		}


		public void SwapChildren(int nIndex1, int nIndex2)
		{
		}

		/// <summary>
		/// An index at or past the end gives null, while a negative index makes the ArrayList
		/// indexer throw.
		/// </summary>
		public ITreeTableNode GetChild(int nIndex)
		{
			if (nIndex < _children.Count)
			{
				return (ITreeTableNode)_children[nIndex];
			}

			return null;
		}

		public bool IsEditable(int nColumnIndex)
		{
			return false;
		}

		public ITreeTableNode Parent
		{
			get
			{
				return null;
			}
		}

		#endregion
	}

	#endregion

	/// <summary>
	/// Editor page listing the SDO/IDN init commands of an EtherCAT slave.
	/// </summary>
	public partial class EtherCATSDOPage : UserControl, IEditorPage, IEditorPageAppearance
	{
		private TreeTableView _parametersTree;
		private ToolStripMenuItem importXmlListToolStripMenuItem;
		private Button _btMoveUp;
		private Button _btMoveDown;
		private Button _btNew;
		private Button _btDelete;
		private Button _btEdit;
		private ToolStripMenuItem exportXmlListToolStripMenuItem;
		private IContainer components;

		IConnectorEditorFrame _ParentFrame;
		public IConnectorEditorFrame ConnectorEditorFrame {
			get { return _ParentFrame; }
			set {
				// Assigning null detaches the page's handler from the current frame and returns at
				// once; any other value is stored and subscribed.
				if (value == null && _ParentFrame != null)
				{
					_ParentFrame.ParameterChanged -= _ehParameterChanged;
					return;
				}

				_ParentFrame=value;
				_ParentFrame.ParameterChanged += _ehParameterChanged;
			}
		}
		
		private int _ConnectorId;
		public int ConnectorId{
			get { return _ConnectorId; }
			set {
				_ConnectorId=value;
			}
		}
		
		public EtherCATSDOPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support. Do not change the
		/// contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(EtherCATSDOPage));
			this._parametersTree = new TreeTableView();
			this.importXmlListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportXmlListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._btMoveUp = new System.Windows.Forms.Button();
			this._btMoveDown = new System.Windows.Forms.Button();
			this._btNew = new System.Windows.Forms.Button();
			this._btDelete = new System.Windows.Forms.Button();
			this._btEdit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _parametersTree
			// 
			resources.ApplyResources(this._parametersTree, "_parametersTree");
			this._parametersTree.BackColor = System.Drawing.SystemColors.Window;
			this._parametersTree.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._parametersTree.DoNotShrinkColumnsAutomatically = false;
			this._parametersTree.GridLines = true;
			this._parametersTree.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this._parametersTree.HideSelection = false;
			this._parametersTree.ImmediateEdit = true;
			this._parametersTree.Indent = 20;
			this._parametersTree.KeepColumnWidthsAdjusted = false;
			this._parametersTree.Model = null;
			this._parametersTree.MultiSelect = true;
			this._parametersTree.Name = "_parametersTree";
			this._parametersTree.OpenEditOnDblClk = true;
			this._parametersTree.ReadOnly = false;
			this._parametersTree.Scrollable = true;
			this._parametersTree.ShowLines = true;
			this._parametersTree.ShowPlusMinus = true;
			this._parametersTree.ShowRootLines = true;
			this._parametersTree.SelectionChanged += new System.EventHandler(this._parametersTree_SelectionChanged);
			this._parametersTree.DoubleClick += new System.EventHandler(this._parametersTree_DoubleClick);
			this._parametersTree.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._parametersTree_KeyPress);
			this._parametersTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this._parametersTree_KeyUp);
			this._parametersTree.AfterEditAccepted += new TreeTableViewEditEventHandler(this._parametersTree_AfterEditAccepted);
			// 
			// importXmlListToolStripMenuItem
			// 
			this.importXmlListToolStripMenuItem.Name = "importXmlListToolStripMenuItem";
			resources.ApplyResources(this.importXmlListToolStripMenuItem, "importXmlListToolStripMenuItem");
			this.importXmlListToolStripMenuItem.Click += new System.EventHandler(this.importXmlListToolStripMenuItem_Click);
			// 
			// exportXmlListToolStripMenuItem
			// 
			this.exportXmlListToolStripMenuItem.Name = "exportXmlListToolStripMenuItem";
			resources.ApplyResources(this.exportXmlListToolStripMenuItem, "exportXmlListToolStripMenuItem");
			this.exportXmlListToolStripMenuItem.Click += new System.EventHandler(this.exportXmlListToolStripMenuItem_Click);
			// 
			// _btMoveUp
			// 
			resources.ApplyResources(this._btMoveUp, "_btMoveUp");
			this._btMoveUp.Name = "_btMoveUp";
			this._btMoveUp.Click += new System.EventHandler(this._btMoveUp_Click);
			// 
			// _btMoveDown
			// 
			resources.ApplyResources(this._btMoveDown, "_btMoveDown");
			this._btMoveDown.Name = "_btMoveDown";
			this._btMoveDown.Click += new System.EventHandler(this._btMoveDown_Click);
			// 
			// _btNew
			// 
			resources.ApplyResources(this._btNew, "_btNew");
			this._btNew.Name = "_btNew";
			this._btNew.Click += new System.EventHandler(this._btNew_Click);
			// 
			// _btDelete
			// 
			resources.ApplyResources(this._btDelete, "_btDelete");
			this._btDelete.Name = "_btDelete";
			this._btDelete.Click += new System.EventHandler(this._btDelete_Click);
			// 
			// _btEdit
			// 
			resources.ApplyResources(this._btEdit, "_btEdit");
			this._btEdit.Name = "_btEdit";
			this._btEdit.Click += new System.EventHandler(this._btEdit_Click);
			// 
			// EtherCATSDOPage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this._btEdit);
			this.Controls.Add(this._btDelete);
			this.Controls.Add(this._btNew);
			this.Controls.Add(this._btMoveDown);
			this.Controls.Add(this._btMoveUp);
			this.Controls.Add(this._parametersTree);
			this.Name = "EtherCATSDOPage";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.EtherCATSDOPage_Paint);
			this.ResumeLayout(false);
		}
		#endregion

		void AdjustColumnWidths()
		{
			for (int i=0; i<_parametersTree.Columns.Count; i++)
				_parametersTree.AdjustColumnWidth(i, true);
		}
		
		/// <summary>
		/// Called when device object parameter changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void _ehParameterChanged(object sender, ParameterChangedEventArgs e)
		{
			// Only sets a flag; the actual Reload runs later from the Paint handler.
			_bReload=true;
		}

		private EthercatSlaveConnectorEditor _editor;
		internal EthercatSlaveConnectorEditor Editor{
			get { return _editor; }
			set { _editor=value; }
		}

		/// <summary>
		/// _bReload requests a reload on the next Paint; _bReloadActive is true while Reload runs,
		/// so that SetProjectChange ignores model changes made during loading.
		/// </summary>
		private bool _bReload, _bReloadActive;

		/// <summary>
		/// Taken from the connector's host parameter ETC_COMPLETEACCESS and handed to the SDO
		/// selection dialog; it stays false when the parameter is missing or does not parse as a
		/// boolean.
		/// </summary>
		private bool _bCompleteAccessAvailable;

		private RemoteDeviceSDOConfigModel _model;
		private IDeviceObject _readdevice;
		private XMLFileHelper _helper;

		/// <summary>
		/// Rebuilds the model from scratch each time: it picks SDO or IDN mode, loads the matching
		/// list from the device configuration, reads the complete-access flag, fills the tree and
		/// selects the first row.
		/// </summary>
		public void Reload()
		{
			_bReloadActive=true;

			try {
				if (_editor != null)
					_bIsSercos = _editor.XmlHelper.HasSercos();

				_model = new RemoteDeviceSDOConfigModel(_parametersTree, _bIsSercos);
				_parametersTree.Model=_model;

				// The device object is kept in _readdevice and _helper for later ShowSDOList and
				// export calls, while Save gets its own device object and helper.
				_readdevice=ConnectorEditorFrame.GetAssociatedDeviceObject(false);
				_helper=new XMLFileHelper(_readdevice);

				// we need to create the objectlist to get the enum values
				_editor.XmlHelper.CreateObjectDirectoryFromXML();
				if (_helper != null)				
				{
					if (_bIsSercos)
						_helper.LoadIDNFromConfig();
					else
						_helper.LoadSDOFromConfig();
				}

				IConnector _connector = ConnectorEditorFrame.GetConnector(ConnectorId, false);
				// The parameter value is read only when the set contains it, so a connector
				// without it leaves _bCompleteAccessAvailable unchanged.
				if (_connector.HostParameterSet.Contains((long)ETCConstants.ETC_COMPLETEACCESS))
				{
					IParameter _par = _connector.HostParameterSet.GetParameter((long)ETCConstants.ETC_COMPLETEACCESS);
					if (!String.IsNullOrEmpty(_par.Value))
						Boolean.TryParse(_par.Value, out _bCompleteAccessAvailable);
				}

				ShowSDOList();
				// With an empty list there is nothing to select, so the edit buttons are switched
				// off directly; an exception thrown while selecting the top node is ignored.
				if (_parametersTree.TopNode != null)
				{
				    try
				    {
					    _parametersTree.TopNode.Selected=true;
						
					}
				    catch
				    {
                        
				    }
				}
				else
					SwitchOnOffButtons(false);
			} finally {
				// Cleared in finally so a failed reload does not leave later edits unable to mark
				// the page dirty.
				_bReloadActive=false;
			}
		}
		
		/// <summary>
		/// Clears the model and adds one node per list entry in list order; nothing is added when
		/// _helper is null.
		/// </summary>
		void ShowSDOList()
		{
			_model.ClearAll();
			
			if (_helper != null)
			{
				ArrayList sdoList;
				if (_helper.HasSercos())
					sdoList=_helper.GetIDNList;
				else
					sdoList=_helper.GetSDOList;
				ArrayList objlist=_helper.CreateObjectDirectoryFromXML();
				if (sdoList!=null)
				{
					for(int i=0; i<sdoList.Count; i++)
					{
						SDOITEM item=(SDOITEM)sdoList[i];
						// get enum text
						if (objlist!=null)
						{
							// objlist holds one ArrayList of SDOITEMs per slave object list; each
							// entry with the same index and subindex and a non-empty enum table
							// gives its table to the item, and a later match replaces an earlier
							// one.
							foreach(object slaveobjlist in objlist)
							{
								foreach(SDOITEM objitem in (ArrayList)slaveobjlist)
								{
									if (item.uiIndex==objitem.uiIndex && item.usSubIndex==objitem.usSubIndex)
										if (objitem.htEnumTexts!=null && objitem.htEnumTexts.Count>0)
											item.htEnumTexts=objitem.htEnumTexts;
								}
							}
						}
						
						_model.AddSDONode(item);
					}
				}
				
				// Column widths are measured while all rows are expanded, so child rows count
				// toward the widths before the tree is collapsed again.
				_parametersTree.ExpandAll();
				AdjustColumnWidths();
				_parametersTree.CollapseAll();
			}			
		}

		/// <summary>
		/// Flattens the tree into sdoList in display order: a top-level SDONode adds its item, and
		/// any other top-level node adds the items of its SDONode children one level down.
		/// </summary>
		private void SaveSDOList(ArrayList sdoList)
		{
			sdoList.Clear();
			for (int i=0; i<GetNodeCount(); i++)
			{
				SDOTreeNode rfNode = GetNode(i);
				
				// A top-level row that is not an SDOTreeNode stops the walk, leaving only the
				// items gathered so far in the list.
				if (rfNode==null)
					return;
				
				if (rfNode is SDONode)
				{
					SDOITEM rfConfigItem=((rfNode as SDONode)).ItemData;
					sdoList.Add(rfConfigItem);
				}
				else
                {
					for (int j=0; j<rfNode.ChildCount; j++)
                    {
						ITreeTableNode childnode = rfNode.GetChild(j);
						if (childnode is SDONode)
                        {
							SDOITEM rfConfigItem=((childnode as SDONode)).ItemData;
							sdoList.Add(rfConfigItem);
						}
					}
				}						
				
			}			
		}


		bool _bChanged;
		/// <summary>
		/// Writes the edited list into the helper's own SDO or IDN list in place and then saves it
		/// to the configuration; without bCommit or without a change nothing is written.
		/// </summary>
		public void Save(bool bCommit)
		{
			// Save it to the strean if commit and the data has changed.
			if (bCommit && _bChanged)
			{
				// The flag is cleared before writing, so an exception during the save leaves the
				// page marked as unchanged.
				_bChanged=false;
				IDeviceObject realdevice=ConnectorEditorFrame.GetAssociatedDeviceObject(true);
				XMLFileHelper helper=new XMLFileHelper(realdevice);

				if (_bIsSercos)
				{
					SaveSDOList(helper.GetIDNList);
					helper.SaveIDNToConfig();
				}
				else
				{
					SaveSDOList(helper.GetSDOList);
					helper.SaveSDOToConfig();
				}
			}
		}

		/// <summary>
		/// Marks the page dirty and returns true only outside a reload and when the frame still
		/// resolves the connector; otherwise returns false and changes nothing.
		/// </summary>
		bool SetProjectChange(object sender, EventArgs e)
		{
			if (!_bReloadActive && ConnectorEditorFrame.GetConnector(ConnectorId, true) != null)
			{
				_bChanged=true;
				return true;
			}

			return false;
		}

		#region Interface IEditorPage

		public System.Windows.Forms.Control Control {
			get { return this; }
		}

		public System.Drawing.Icon Icon
		{
			get { return null;}
		}

		public string PageName
		{
			get { return Strings.EtherCATSDOPageName; }
		}

		/// <summary>
		/// Looks only at the first selected row and returns null when it is not an SDONode, when it
		/// is read-only, or when the lookup throws, so the edit buttons stay off for such rows.
		/// </summary>
		private SDONode GetSelectedNode()
		{
			SDONode selected=null;
			if (_parametersTree.SelectedNodes.Count==0)
				return null;

			try
			{
				TreeTableViewNode node =_parametersTree.SelectedNodes[0];
				selected=_parametersTree.GetModelNode(node) as SDONode;
				if (selected!=null && selected.ReadOnly)
					return null;
			}
			catch
			{
				return null;
			}

			return selected;
		}

		/// <summary>
		/// Returns null for an empty selection; the cast throws if a selected row's model node is
		/// not an SDOTreeNode.
		/// </summary>
		private SDOTreeNode[] GetSelectedNodes()
		{
			if (_parametersTree.SelectedNodes.Count==0)
				return null;

			SDOTreeNode[] selected=new SDOTreeNode[_parametersTree.SelectedNodes.Count];
			for (int i = 0; i < _parametersTree.SelectedNodes.Count; i++)
				selected[i]=(SDOTreeNode)_parametersTree.GetModelNode(_parametersTree.SelectedNodes[i]);

			return selected;
		}

		/// <summary>
		/// Indexes only the top-level view nodes, so rows nested inside a group node are not
		/// reachable here.
		/// </summary>
		private SDOTreeNode GetNode(int iIndex)
		{
			TreeTableViewNode node = _parametersTree.Nodes[iIndex];
			return _parametersTree.GetModelNode(node) as SDOTreeNode;
		}

		private int GetNodeCount()
		{
			return _parametersTree.Nodes.Count;
		}

		private void SwitchOnOffButtons(bool bOn)
		{
			if (bOn)
			{
				_btMoveUp.Enabled=true;
				_btMoveDown.Enabled=true;
				_btDelete.Enabled=true;
				_btEdit.Enabled=true;
			}
			else
			{
				_btMoveUp.Enabled=false;
				_btMoveDown.Enabled=false;
				_btDelete.Enabled=false;
				_btEdit.Enabled=false;
			}
		}

		/// <summary>
		/// An index past the last top-level row, or an exception while selecting, disables the edit
		/// buttons instead of selecting.
		/// </summary>
		private void SelectNode(int iIndex)
		{
			try
			{
				if ( _parametersTree.Nodes.Count>iIndex)
				{
					_parametersTree.Focus();
					_parametersTree.Nodes[iIndex].Selected=true;
					_parametersTree.Nodes[iIndex].EnsureVisible();
				}
				else
					SwitchOnOffButtons(false);
			}
			catch
			{
				SwitchOnOffButtons(false);
			}
		}

		private void ChangeLineNumbers()
		{
			uint uiCount=1;
			for (int i=0; i<GetNodeCount(); i++)
			{
				SDOTreeNode rfNode = GetNode(i);

				if (rfNode is SDONode)									
					(rfNode as SDONode).ItemData.uiLine=uiCount++;
				else
                {
					for (int j=0; j<rfNode.ChildCount; j++)
                    {
						SDONode child = rfNode.GetChild(j) as SDONode;
						if (child!=null)
							child.ItemData.uiLine=uiCount++;
					}
				}
			}
			// The view is refreshed and expanded so the new numbers and any child rows are shown.
			_model.Invalidate();
			_parametersTree.ExpandAll();
		}

		#endregion Control events

		/// <summary>
		/// Orders SDONodes by ascending uiLine; if either argument is not an SDONode the cast
		/// throws and the pair is treated as equal.
		/// </summary>
		private class ComparerNode : IComparer
		{
			#region IComparer Members

			public int Compare(object x, object y)
			{
				try
				{
					SDONode rfNode=(SDONode)x;
					SDONode rfNode2=(SDONode)y;
					if (rfNode.ItemData.uiLine == rfNode2.ItemData.uiLine)
						return 0;
					if (rfNode.ItemData.uiLine < rfNode2.ItemData.uiLine)
						return -1;

					return 1;
				}
				catch
				{
					return 0;
				}
			}

			#endregion
		}

		private bool _bIsSercos;

		/// <summary>
		/// Opens the IDN or SDO selection dialog, turns the chosen entries into SDOITEMs and
		/// inserts them at the selected row or appends them at the end.
		/// </summary>
		private void _btNew_Click(object sender, EventArgs e)
		{
			SDOITEM sdoItem = new SDOITEM();
			sdoItem.uiIndex = 0;
			sdoItem.usSubIndex = 0;
			sdoItem.sName = "";
			sdoItem.sValue = "";
			sdoItem.sDataType = "";
			sdoItem.sComment = "";
			sdoItem.bAbortWhenError = false;

			SDOITEM [] sdoValues = null;
			// select sercos IDNs or SDOs
			if (_bIsSercos)
			{
				EthercatIDNSelect selectIDN = new EthercatIDNSelect();
				if (_editor.XmlHelper != null)
					selectIDN.LoadXMLFile(_editor.XmlHelper, false);
				// In IDN mode the dialog is shown even when XmlHelper is null, while in SDO mode
				// no dialog opens without it and nothing is added.
				if (selectIDN.ShowDialog(this) == DialogResult.OK)
				{
					int iSelected = selectIDN.GetNumberSelected();
					// More than one selection fills an array through the array overload of
					// GetFormData; a count of 0 or 1 uses the single-item overload.
					if (iSelected>1)
					{
						sdoValues = new SDOITEM[iSelected];
						selectIDN.GetFormData(sdoValues);
					}
					else 
					{
						sdoValues = new SDOITEM[1];
						sdoValues[0] = new SDOITEM();
						selectIDN.GetFormData(sdoValues[0]);
					}
				}
			}
			else
			{
				EthercatSDOSelect selectSDO = new EthercatSDOSelect();
				if (_editor.XmlHelper != null)
				{
					selectSDO.LoadXMLFile(_editor.XmlHelper, false);
				
					selectSDO.SetFormData(sdoItem, _bCompleteAccessAvailable);
					if (selectSDO.ShowDialog(this) == DialogResult.OK)
					{
						int iSelected = selectSDO.GetNumberSelected();
						if (iSelected>1)
						{
							sdoValues = new SDOITEM[iSelected];
							selectSDO.GetFormData(sdoValues);
						}
						else 
						{
							sdoValues = new SDOITEM[1];
							sdoValues[0] = new SDOITEM();
							selectSDO.GetFormData(sdoValues[0]);
						}
					}
				}
			}

			if (sdoValues != null)
			{
				if (sdoValues.Length>1)
				{
					// create new node sdoItem.uiLine
					SDONode selected = GetSelectedNode();
					for (int i= 0; i<sdoValues.Length; i++)
					{
						// Without a selection every value gets the current top-level count plus
						// one and is appended, so all of them start with the same line until
						// ChangeLineNumbers renumbers them.
						if (selected == null)
						{
							sdoValues[i].uiLine=(uint)GetNodeCount()+1;
							_model.AddSDONode(sdoValues[i]);
						}
						else
						{
							sdoValues[i].uiLine=(uint)(selected.ItemData.uiLine+i);
							_model.InsertSDONode((int)(sdoValues[i].uiLine-1), sdoValues[i], selected.Parent as SDOTreeNode);
						}
					}
					ChangeLineNumbers();
					// Selects the row of the last inserted value, using the uiLine it holds after
					// renumbering.
					SelectNode((int)(sdoValues[sdoValues.Length-1].uiLine-1));
				}
				else
				{
					// create new node sdoItem.uiLine
					SDONode selected = GetSelectedNode();
					if (selected == null)
					{
						sdoValues[0].uiLine=(uint)GetNodeCount()+1;
						_model.AddSDONode(sdoValues[0]);
					}
					else
					{
						// A single value takes the selected row's line and is inserted before that
						// row.
						sdoValues[0].uiLine=(uint)selected.ItemData.uiLine;
						_model.InsertSDONode((int)(sdoValues[0].uiLine-1), sdoValues[0], selected.Parent as SDOTreeNode);
					}
					ChangeLineNumbers();
					SelectNode((int)sdoValues[0].uiLine-1);
				}
				// Called only when the dialog gave values, so a cancelled dialog leaves the page
				// unchanged.
				SetProjectChange(sender, e);
			}
		}

		/// <summary>
		/// Selected items are processed top to bottom; each one swaps line numbers with the
		/// top-level row directly above it, and a sort by uiLine then reorders the model.
		/// </summary>
		private void _btMoveUp_Click(object sender, EventArgs e)
		{
			SDOTreeNode[] nodes = GetSelectedNodes();  

			// For all selected nodes
			if (nodes != null)
			{
				SDOITEM sdoI = null;
				for (int i = 0; i < nodes.Length; i++)
				{
					if (nodes[i] is SDONode)					
					{
						sdoI =((nodes[i] as SDONode)).ItemData;
						if (sdoI.uiLine > 1)
						{
							SDONode actualNode = GetNode((int)sdoI.uiLine-2) as SDONode;
							if (actualNode == null)
								return;
							
							actualNode.ItemData.uiLine++;
							sdoI.uiLine--;
						}
					}
					_model.Sort(null, true, new ComparerNode());
				}

				SetProjectChange(sender, e);			
				// The moved items are reselected by their new lines, one after the other.
				for (int i = 0; i < nodes.Length; i++)
				{
					if (nodes[i] is SDONode)					
					{
						sdoI =((nodes[i] as SDONode)).ItemData;
						if (sdoI!=null)
							SelectNode((int)sdoI.uiLine-1);						
					}
				}
			}
		}

		/// <summary>
		/// Selected items are processed from the last to the first, so that of two adjacent
		/// selected items the lower one moves first and the upper one does not swap places with it.
		/// </summary>
		private void _btMoveDown_Click(object sender, EventArgs e)
		{
			SDOTreeNode[] nodes = GetSelectedNodes();  

			// For all selected nodes
			if (nodes != null)
			{
				SDOITEM sdoI = null;
				for (int i = (nodes.Length-1); i >=0; i--)
				{
					if (nodes[i] is SDONode)					
					{
						sdoI =((nodes[i] as SDONode)).ItemData;
						if (sdoI.uiLine < (uint)GetNodeCount())
						{
							SDONode actualNode = GetNode((int)sdoI.uiLine) as SDONode;
							if (actualNode == null)
								return;
							
							actualNode.ItemData.uiLine--;
							sdoI.uiLine++;
							_model.Sort(null, true, new ComparerNode());
						}
					}
				}

				SetProjectChange(sender, e);			

				for (int i = 0; i < nodes.Length; i++)
				{
					if (nodes[i] is SDONode)					
					{
						sdoI =((nodes[i] as SDONode)).ItemData;
						if (sdoI!=null)
							SelectNode((int)sdoI.uiLine-1);						
					}
				}
			}
		}

		private void _btDelete_Click(object sender, EventArgs e)
		{
		}

		private void _btEdit_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Buttons are enabled only when the first selected row is an editable SDONode; the
		/// edit-accepted flag is reset so the next Delete key release acts normally.
		/// </summary>
		void _parametersTree_SelectionChanged(object sender, EventArgs e)
		{
			if (GetSelectedNode()!=null)
				SwitchOnOffButtons(true);
			else
				SwitchOnOffButtons(false);
			_bEditAccepted = false;
		}

		/// <summary>
		/// Runs a reload requested by ParameterChanged; the flag is cleared only after Reload
		/// returns.
		/// </summary>
		void EtherCATSDOPage_Paint(object sender, PaintEventArgs e)
		{
			if (_bReload)
			{
				Reload();
				_bReload=false;
			}
		}

		void _parametersTree_DoubleClick(object sender, EventArgs e)
		{
			if (GetSelectedNode()!=null)
				_btEdit_Click(sender, e);
		}
		/// <summary>
		/// An accepted cell edit marks the page dirty and sets a flag so that the key release that
		/// ended the edit is not treated as a command.
		/// </summary>
		private void _parametersTree_AfterEditAccepted(object sender, TreeTableViewEditEventArgs e)
		{
			SetProjectChange(sender, e);
			_bEditAccepted = true;
		}

		bool _bEditAccepted;

		/// <summary>
		/// The first key release after an accepted edit is swallowed; otherwise Delete runs the
		/// delete handler.
		/// </summary>
		private void _parametersTree_KeyUp(object sender, KeyEventArgs e)
		{
			if (_bEditAccepted)
			{
				_bEditAccepted=false;
				return;
			}

			if (e.KeyCode == Keys.Delete)
				_btDelete_Click(sender, new EventArgs());
		}

		private void _parametersTree_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Treat return like doubleclick
			if (e.KeyChar == '\r')
			{
				_btEdit_Click(sender, new EventArgs());
				// Marking the key as handled keeps the tree from also processing the Enter key
				// itself.
				e.Handled = true;
			}
		}

		#region IEditorPage Members

		public string PageIdentifier { get { return "EthercatSDOEditorPage"; } }

		#endregion

		/// <summary>
		/// Writes the current list, flattened as for Save, to an InitCmds XML file; any exception
		/// while writing is shown in a message box.
		/// </summary>
		private void exportXmlListToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveFileDialog sfd = new SaveFileDialog();

			sfd.DefaultExt = ".xml";
			sfd.Filter = "xml files (*.xml)|*.xml";

			// The file name defaults to the device object's meta name when both are available.
			IDeviceObject connector = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
			if ( connector!= null && connector.MetaObject!=null)
				sfd.FileName = connector.MetaObject.Name;

			if (sfd.ShowDialog() == DialogResult.OK)
			{
				try
				{
					Stream fileStream = null;

					fileStream = File.Open(sfd.FileName, FileMode.Create);

					if (fileStream != null)
					{
						// The writer uses ISO-8859-1, so text in names and comments is stored in
						// that encoding.
						System.Text.Encoding enc = System.Text.Encoding.GetEncoding("ISO8859-1");
						XmlTextWriter xtw = new XmlTextWriter(fileStream, enc);
						xtw.Formatting = Formatting.Indented;

						xtw.WriteStartDocument();
						xtw.WriteStartElement("InitCmds");

						ArrayList m_SDOList = new ArrayList();
						// _helper is set by Reload, so exporting before any Reload has run throws
						// and ends in the message box.
						Boolean bSercos = _helper.HasSercos();
						SaveSDOList(m_SDOList);

						foreach (SDOITEM item in m_SDOList)
						{
							xtw.WriteStartElement("InitCmd");
							// Transition Value
							xtw.WriteStartElement("Transition");
							xtw.WriteString(item.sTransition);
							xtw.WriteEndElement();
							// Comment
							if (!String.IsNullOrEmpty(item.sComment))
							{
								xtw.WriteStartElement("Comment");
								xtw.WriteString(item.sComment);
								xtw.WriteEndElement();
							}
							else if (!String.IsNullOrEmpty(item.sName))
							{
								xtw.WriteStartElement("Comment");
								xtw.WriteString(item.sName);
								xtw.WriteEndElement();
							}
							
							// Timeout and OpCode are fixed values written for every entry.
							xtw.WriteStartElement("Timeout");
							xtw.WriteString("0");
							xtw.WriteEndElement();

							// OpCode
							xtw.WriteStartElement("OpCode");
							xtw.WriteString("3"); // Schreiben
							xtw.WriteEndElement();

							if (bSercos)
							{
								// DriveNo
								xtw.WriteStartElement("DriveNo");
								xtw.WriteString(item.iSercosChannel.ToString());
								xtw.WriteEndElement();

								// IDN
								xtw.WriteStartElement("IDN");
								xtw.WriteString(item.uiIndex.ToString());
								xtw.WriteEndElement();

								// Elements
								xtw.WriteStartElement("Elements");
								xtw.WriteString("64");
								xtw.WriteEndElement();
							}
							else
							{
								// Ccs
								xtw.WriteStartElement("Ccs");
								xtw.WriteString("1");
								xtw.WriteEndElement();

								// Index
								xtw.WriteStartElement("Index");
								xtw.WriteString(item.uiIndex.ToString());
								xtw.WriteEndElement();

								// SubIndex
								xtw.WriteStartElement("SubIndex");
								xtw.WriteString(item.usSubIndex.ToString());
								xtw.WriteEndElement();
							}

							// uiSize is in bits and is turned into whole bytes, e.g. 16 bits gives
							// 2 bytes and 12 bits gives 1.
							int iLen = (int)(item.uiSize / 8);

							byte[] bValues = new byte[iLen];
							
							if (item.sValue.Contains(","))
							{
								// convert complete access
								
								IConverterFromIEC converter =AP.Deps.LanguageModelMgr.GetConverterFromIEC();
								
								char[] SplitSequence = new char[1];
								SplitSequence[0] = ',';
								
								// Each comma-separated part fills one byte in order; more parts
								// than iLen bytes would index past bValues and end the export in
								// the catch below.
								String[] strArr = item.sValue.Split(SplitSequence);
								for (int i = 0; i < strArr.Length; ++i)
									ConvertHelper.ConvertToByte(converter, strArr[i], out bValues[i]);
							}
							else
							{
								// A value that does not parse as ulong leaves val at 0, so all
								// bytes are zero; above 8 bytes the extra bytes are 0 because val
								// is shifted empty.
								ulong val = 0;
								ulong.TryParse(item.sValue, out val);
								// Least significant byte first, e.g. value 4660 with 2 bytes gives
								// 0x34, 0x12, which WriteBinHex writes as 3412.
								for (int j = 0; j < iLen; j++)
								{
									bValues[j] = (byte)(val & 0xff);
									val = (val >> 8);
								}
							}
							
							xtw.WriteStartElement("Data");
							xtw.WriteBinHex(bValues, 0, bValues.Length);
							xtw.WriteEndElement();

							// Finish element InitCmd
							xtw.WriteEndElement();
						}
						// write etEndElement InitCmds
						xtw.WriteEndElement();
						// write etEndDocument
						xtw.WriteEndDocument();;
						xtw.Close();
						fileStream.Close();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, PageName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		#region IEditorPageAppearance Members

		public String GetOnlineHelpKeyword()
		{
			return null;
		}

		#endregion

		/// <summary>
		/// Reads a list written by the export (InitCmds/InitCmd) and appends its entries to the list.
		/// </summary>
		private void importXmlListToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Nothing happens if the dialog is cancelled.
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.DefaultExt = ".xml";
			ofd.Filter = "xml files (*.xml)|*.xml";
			if (ofd.ShowDialog() != DialogResult.OK)
				return;

			// Load and the Parse calls below throw on a missing file, bad XML or non-numeric text,
			// and nothing here catches that, so the import stops at that point.
			XmlDocument doc = new XmlDocument();
			doc.Load(ofd.FileName);
			foreach (XmlNode cmd in doc.SelectNodes("InitCmds/InitCmd"))
			{
				SDOITEM item = new SDOITEM();
				item.sTransition = cmd.SelectSingleNode("Transition")?.InnerText;
				item.sComment = cmd.SelectSingleNode("Comment")?.InnerText;
				// Index is used when present and IDN otherwise, so SDO and Sercos exports can both
				// be read; entries without either keep index 0.
				XmlNode index = cmd.SelectSingleNode("Index") ?? cmd.SelectSingleNode("IDN");
				if (index != null)
					item.uiIndex = uint.Parse(index.InnerText);
				if (cmd.SelectSingleNode("SubIndex") != null)
					item.usSubIndex = ushort.Parse(cmd.SelectSingleNode("SubIndex").InnerText);
				if (cmd.SelectSingleNode("DriveNo") != null)
					item.iSercosChannel = int.Parse(cmd.SelectSingleNode("DriveNo").InnerText);

				// Data holds the value's bytes, least significant first.
				string data = cmd.SelectSingleNode("Data")?.InnerText ?? string.Empty;
				ulong val = 0;
				// Bytes are read from the last pair back, e.g. 3412 gives 0x12 and then 0x1234,
				// which is 4660; an odd trailing character is ignored, and beyond 8 bytes the high
				// bytes are shifted out.
				for (int i = data.Length / 2 - 1; i >= 0; i--)
					val = (val << 8) | Convert.ToByte(data.Substring(i * 2, 2), 16);
				// The size is restored in bits from the byte count, so 3412 gives 16.
				item.uiSize = (uint)(data.Length / 2 * 8);
				item.sValue = val.ToString();

				// Every imported entry is appended at the end of the top-level list, after the
				// rows already present.
				item.uiLine = (uint)GetNodeCount() + 1;
				_model.AddSDONode(item);
			}
			// Renumbering restores consecutive lines before the page is marked dirty.
			ChangeLineNumbers();
			SetProjectChange(sender, e);
		}
	}
}
