/*
 * Provides an editor page that shows and edits the process data of one connector: its sync
 * managers, the PDOs assignable to the selected sync manager as a checked list, all PDOs with
 * their sizes, and the entries of the selected PDO. Reload reads sync managers through SyncManager
 * and PDO items through LoadSavePDOData into the shared _PDOItems list, then rebuilds the views
 * and recomputes sync manager lengths. User edits change _PDOItems in place and are written back
 * through _loadsave to the connector fetched for writing. A ParameterChanged event only sets
 * _bReload, and the next Paint performs the reload. The _bReloadActive and _bRedraw flags keep
 * events raised while lists are being rebuilt from being handled as user edits.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.LanguageModel;
using Evsatro.CYTATRO;
using static Evsatro.CYTATRO.AP.Deps;

#endregion

namespace _3S.ElreVia.Ethercat
{
	/// <summary>
	/// Manages Process-Data
	/// </summary>
    public class EthercatProcessDataPage : System.Windows.Forms.UserControl, IEditorPage, IEditorPageAppearance
    {
        /// <summary>
        /// Builds the controls only; no data is shown until the first Paint runs Reload, because
        /// _bReload starts true.
        /// </summary>
        public EthercatProcessDataPage()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
		}

		public Control Control
		{
			get
			{
				return this;
			}
		}

		public Icon Icon
		{
			get
			{
				return null;
			}
		}

		public string PageName
		{
			get
			{
				return Strings.EtherCATExpertProcessDataPageName;
			}
		}

		/// <summary>
		/// Frame that supplies the connector and device object; its ParameterChanged event marks
		/// this page for reload.
		/// </summary>
		private IConnectorEditorFrame _ParentFrame;
		public IConnectorEditorFrame ConnectorEditorFrame
		{
			get
			{
				return _ParentFrame;
			}
			set
			{
				// A null value with a frame present only unsubscribes the handler; otherwise the
				// value is stored and the handler is subscribed to it.
				if (value == null && _ParentFrame != null)
				{
					// Unregister
					_ParentFrame.ParameterChanged -= new ParameterChangedEventHandler(_ehParameterChanged);
				}
				else
				{
					_ParentFrame = value;

					// Register
					_ParentFrame.ParameterChanged += new _3S.ElreVia.DeviceObject.ParameterChangedEventHandler(_ehParameterChanged);
				}
			}
		}
		
		/// <summary>
		/// Selects which connector of the frame this page reads and writes; every GetConnector call
		/// passes it.
		/// </summary>
		private int _ConnectorId;
		public int ConnectorId
		{
			get
			{
				return _ConnectorId;
			}
			set
			{
				_ConnectorId = value;
			}
		}

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out splitContainer1 with splitContainer2 (sync list and PDO list) in its first
        /// panel and splitContainer3 (checked assignment list and PDO content) in its second, plus
        /// a Download group with the two check boxes; texts and geometry come from resources.
        /// contextMenu1 belongs to the PDO list and contextMenu2 to the content list. _lvPDOList
        /// sorts its rows ascending, so a row's position need not match the item's position in
        /// _PDOItems.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EthercatProcessDataPage));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.PDOListheader1 = new System.Windows.Forms.ColumnHeader();
            this.PDOListheader2 = new System.Windows.Forms.ColumnHeader();
            this.PDOListheader3 = new System.Windows.Forms.ColumnHeader();
            this.PDIcontentHeader1 = new System.Windows.Forms.ColumnHeader();
            this.PDIcontentHeader2 = new System.Windows.Forms.ColumnHeader();
            this.PDIcontentHeader3 = new System.Windows.Forms.ColumnHeader();
            this.PDIcontentHeader4 = new System.Windows.Forms.ColumnHeader();
            this.PDIcontentHeader5 = new System.Windows.Forms.ColumnHeader();
            this.SyncHeader1 = new System.Windows.Forms.ColumnHeader();
            this.SyncHeader2 = new System.Windows.Forms.ColumnHeader();
            this.SyncHeader3 = new System.Windows.Forms.ColumnHeader();
            this.PDOcontentHeader1 = new System.Windows.Forms.ColumnHeader();
            this.PDOcontentHeader2 = new System.Windows.Forms.ColumnHeader();
            this.PDOcontentHeader3 = new System.Windows.Forms.ColumnHeader();
            this.PDOcontentHeader4 = new System.Windows.Forms.ColumnHeader();
            this.PDOcontentHeader5 = new System.Windows.Forms.ColumnHeader();
            this.PDOListheader4 = new System.Windows.Forms.ColumnHeader();
            this.PDOListheader5 = new System.Windows.Forms.ColumnHeader();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItemInsert = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItemEdit = new System.Windows.Forms.MenuItem();
            this.contextMenu2 = new System.Windows.Forms.ContextMenu();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItemInsertPDO = new System.Windows.Forms.MenuItem();
            this.menuItemDeletePDO = new System.Windows.Forms.MenuItem();
            this.menuItemEditPDO = new System.Windows.Forms.MenuItem();
            this._clbPDO = new EthercatProcessDataPage.EnabledCheckedListBox();
            this._lvPDOList = new System.Windows.Forms.ListView();
            this._lvPDOContent = new System.Windows.Forms.ListView();
            this._lvSync = new System.Windows.Forms.ListView();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.Download = new System.Windows.Forms.GroupBox();
            this._ckbPDOAssign = new System.Windows.Forms.CheckBox();
            this._ckbPDOConfig = new System.Windows.Forms.CheckBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.Download.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer3);
            // 
            // splitContainer2
            // 
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.label4);
            this.splitContainer2.Panel1.Controls.Add(this._lvSync);
            this.splitContainer2.Panel2.Controls.Add(this.label2);
            this.splitContainer2.Panel2.Controls.Add(this._lvPDOList);
            // 
            // splitContainer3
            // 
            this.splitContainer3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitContainer3, "splitContainer3");
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Panel1.Controls.Add(this.label1);
            this.splitContainer3.Panel1.Controls.Add(this._clbPDO);
            this.splitContainer3.Panel2.Controls.Add(this.label3);
            this.splitContainer3.Panel2.Controls.Add(this._lvPDOContent);
            // 
            // Download
            // 
            resources.ApplyResources(this.Download, "Download");
            this.Download.Controls.Add(this._ckbPDOConfig);
            this.Download.Controls.Add(this._ckbPDOAssign);
            this.Download.Name = "Download";
            this.Download.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // _clbPDO
            // 
            this._clbPDO.CheckOnClick = true;
            resources.ApplyResources(this._clbPDO, "_clbPDO");
            this._clbPDO.Name = "_clbPDO";
            this._clbPDO.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this._clbPDO_ItemCheck);
            this._clbPDO.SelectedIndexChanged += new System.EventHandler(this._clbPDO_SelectedIndexChanged);
            // 
            // PDOListheader1
            // 
            resources.ApplyResources(this.PDOListheader1, "PDOListheader1");
            // 
            // PDOListheader2
            // 
            resources.ApplyResources(this.PDOListheader2, "PDOListheader2");
            // 
            // PDOListheader3
            // 
            resources.ApplyResources(this.PDOListheader3, "PDOListheader3");
            // 
            // PDOListheader4
            // 
            resources.ApplyResources(this.PDOListheader4, "PDOListheader4");
            // 
            // PDOListheader5
            // 
            resources.ApplyResources(this.PDOListheader5, "PDOListheader5");
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemInsert,
            this.menuItemDelete,
            this.menuItem3,
            this.menuItemEdit});
            // 
            // menuItemInsert
            // 
            this.menuItemInsert.Index = 0;
            resources.ApplyResources(this.menuItemInsert, "menuItemInsert");
            this.menuItemInsert.Click += new System.EventHandler(this.menuItemInsert_Click);
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Index = 1;
            resources.ApplyResources(this.menuItemDelete, "menuItemDelete");
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            resources.ApplyResources(this.menuItem3, "menuItem3");
            // 
            // menuItemEdit
            // 
            this.menuItemEdit.Index = 3;
            resources.ApplyResources(this.menuItemEdit, "menuItemEdit");
            this.menuItemEdit.Click += new System.EventHandler(this.menuItemEdit_Click);
            // 
            // contextMenu2
            // 
            this.contextMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemInsertPDO,
            this.menuItemDeletePDO,
            this.menuItem4,
            this.menuItemEditPDO});
            // 
            // menuItemInsertPDO
            // 
            this.menuItemInsertPDO.Index = 0;
            resources.ApplyResources(this.menuItemInsertPDO, "menuItemInsertPDO");
            this.menuItemInsertPDO.Click += new System.EventHandler(this.menuItemInsertPDO_Click);
            // 
            // menuItemDeletePDO
            // 
            this.menuItemDeletePDO.Index = 1;
            resources.ApplyResources(this.menuItemDeletePDO, "menuItemDeletePDO");
            this.menuItemDeletePDO.Click += new System.EventHandler(this.menuItemDeletePDO_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 2;
            resources.ApplyResources(this.menuItem4, "menuItem4");
            // 
            // menuItemEditPDO
            // 
            this.menuItemEditPDO.Index = 3;
            resources.ApplyResources(this.menuItemEditPDO, "menuItemEditPDO");
            this.menuItemEditPDO.Click += new System.EventHandler(this.menuItemEditPDO_Click);
            // 
            // _lvPDOList
            // 
            this._lvPDOList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.PDOListheader1,
            this.PDOListheader2,
            this.PDOListheader3,
            this.PDOListheader4,
            this.PDOListheader5});
            this._lvPDOList.ContextMenu = this.contextMenu1;
            resources.ApplyResources(this._lvPDOList, "_lvPDOList");
            this._lvPDOList.FullRowSelect = true;
            this._lvPDOList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this._lvPDOList.HideSelection = false;
            this._lvPDOList.Name = "_lvPDOList";
            this._lvPDOList.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this._lvPDOList.UseCompatibleStateImageBehavior = false;
            this._lvPDOList.View = System.Windows.Forms.View.Details;
            this._lvPDOList.SelectedIndexChanged += new System.EventHandler(this._lvPDOList_SelectedIndexChanged);
            this._lvPDOList.DoubleClick += new System.EventHandler(this._lvPDOList_DoubleClick);
            // 
            // _lvPDOContent
            // 
            this._lvPDOContent.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.PDOcontentHeader1,
            this.PDOcontentHeader2,
            this.PDOcontentHeader3,
            this.PDOcontentHeader4,
            this.PDOcontentHeader5});
            this._lvPDOContent.ContextMenu = this.contextMenu2;
            resources.ApplyResources(this._lvPDOContent, "_lvPDOContent");
            this._lvPDOContent.FullRowSelect = true;
            this._lvPDOContent.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this._lvPDOContent.Name = "_lvPDOContent";
            this._lvPDOContent.UseCompatibleStateImageBehavior = false;
            this._lvPDOContent.View = System.Windows.Forms.View.Details;
            this._lvPDOContent.SelectedIndexChanged += new System.EventHandler(this._lvPDOContent_SelectedIndexChanged);
            this._lvPDOContent.DoubleClick += new System.EventHandler(this._lvPDOContent_DoubleClick);
            // 
            // PDOcontentHeader1
            // 
            resources.ApplyResources(this.PDOcontentHeader1, "PDOcontentHeader1");
            // 
            // PDOcontentHeader2
            // 
            resources.ApplyResources(this.PDOcontentHeader2, "PDOcontentHeader2");
            // 
            // PDOcontentHeader3
            // 
            resources.ApplyResources(this.PDOcontentHeader3, "PDOcontentHeader3");
            // 
            // PDOcontentHeader4
            // 
            resources.ApplyResources(this.PDOcontentHeader4, "PDOcontentHeader4");
            // 
            // PDOcontentHeader5
            // 
            resources.ApplyResources(this.PDOcontentHeader5, "PDOcontentHeader5");
            // 
            // _lvSync
            // 
            this._lvSync.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.SyncHeader1,
            this.SyncHeader2,
            this.SyncHeader3});
            resources.ApplyResources(this._lvSync, "_lvSync");
            this._lvSync.FullRowSelect = true;
            this._lvSync.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this._lvSync.HideSelection = false;
            this._lvSync.Name = "_lvSync";
            this._lvSync.UseCompatibleStateImageBehavior = false;
            this._lvSync.View = System.Windows.Forms.View.Details;
            this._lvSync.SelectedIndexChanged += new System.EventHandler(this._lvSync_SelectedIndexChanged);
            // 
            // PDIcontentHeader1
            // 
            resources.ApplyResources(this.PDIcontentHeader1, "PDIcontentHeader1");
            // 
            // PDIcontentHeader2
            // 
            resources.ApplyResources(this.PDIcontentHeader2, "PDIcontentHeader2");
            // 
            // PDIcontentHeader3
            // 
            resources.ApplyResources(this.PDIcontentHeader3, "PDIcontentHeader3");
            // 
            // PDIcontentHeader4
            // 
            resources.ApplyResources(this.PDIcontentHeader4, "PDIcontentHeader4");
            // 
            // PDIcontentHeader5
            // 
            resources.ApplyResources(this.PDIcontentHeader5, "PDIcontentHeader5");
            // 
            // SyncHeader1
            // 
            resources.ApplyResources(this.SyncHeader1, "SyncHeader1");
            // 
            // SyncHeader2
            // 
            resources.ApplyResources(this.SyncHeader2, "SyncHeader2");
            // 
            // SyncHeader3
            // 
            resources.ApplyResources(this.SyncHeader3, "SyncHeader3");
            // 
            // _ckbPDOAssign
            // 
            resources.ApplyResources(this._ckbPDOAssign, "_ckbPDOAssign");
            this._ckbPDOAssign.Name = "_ckbPDOAssign";
            this._ckbPDOAssign.UseVisualStyleBackColor = true;
            this._ckbPDOAssign.CheckedChanged += new System.EventHandler(this._ckbPDOAssign_CheckedChanged);
            // 
            // _ckbPDOConfig
            // 
            resources.ApplyResources(this._ckbPDOConfig, "_ckbPDOConfig");
            this._ckbPDOConfig.Name = "_ckbPDOConfig";
            this._ckbPDOConfig.UseVisualStyleBackColor = true;
            this._ckbPDOConfig.CheckedChanged += new System.EventHandler(this._ckbPDOConfig_CheckedChanged);
            // 
            // EthercatProcessDataPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.Download);
            this.Controls.Add(this.splitContainer1);
            this.Name = "EthercatProcessDataPage";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.EthercatProcessDataPage_Paint);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.Download.ResumeLayout(false);
            this.Download.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion		
		

		
		/// <summary>
		/// Only flags a reload; the work is deferred to the next Paint of this page.
		/// </summary>
		private void _ehParameterChanged(object sender, ParameterChangedEventArgs e)
		{
			_bReload = true;
		}

		/// <summary>
		/// Supplies XmlHelper for the Sercos check in Reload and for the entry dialogs; it must be
		/// set before entries are edited or inserted, because those handlers read _editor.XmlHelper
		/// directly.
		/// </summary>
		internal EthercatSlaveConnectorEditor Editor
		{
			get
			{
				return _editor;
			}
			set
			{
				_editor = value;
			}
		}

		#region Process Data
		// Sync manager types
		private const int SM_TYPE_INPUTS = 0;
		/// <summary>
		/// Compared with byType of each sync channel; SyncListName maps them to display names, and
		/// only the input and output types take PDOs.
		/// </summary>
		private const int SM_TYPE_OUTPUTS = 1;
		private const int SM_TYPE_MBX_IN = 2;
		private const int SM_TYPE_MBX_OUT = 3;
		private const int SM_TYPE_UNKNOWN = 4;

		/// <summary>
		/// Sync managers of the connector; the array position is the sync number used in iSm and
		/// iExpectedSm and is also the row index in _lvSync.
		/// </summary>
		private ETCStructSyncChannel[] _syncs;
		/// <summary>
		/// All PDO items of the connector; the sixth sub-item of each _lvPDOList row stores a
		/// position in this list.
		/// </summary>
		private ArrayList _PDOItems;
		/// <summary>
		/// Row of _lvSync whose PDOs the assignment list shows; -1 means none.
		/// </summary>
		private int _iSelectedSync = -1;
		/// <summary>
		/// Row index in the sorted _lvPDOList, not a position in _PDOItems.
		/// </summary>
		private int _iSelectedPDO = -1;
		/// <summary>
		/// Sync numbers of the output syncs, and below of the input syncs, filled in Reload; an
		/// item counts as assigned only when its iSm is in one of them.
		/// </summary>
		private ArrayList _iOutputSync = new ArrayList();
		private ArrayList _iInputSync = new ArrayList();
		/// <summary>
		/// True while ShowPDOAssignment refills the checked list, so the ItemCheck events its
		/// SetItemCheckState calls raise are ignored.
		/// </summary>
		private bool _bRedraw = false;
		/// <summary>
		/// Starts true so the first Paint loads data; set by parameter changes and cleared by each
		/// handler after it writes to the connector, which cancels any reload flagged during that
		/// write.
		/// </summary>
		private bool _bReload = true;
		/// <summary>
		/// Items behind the rows of _clbPDO in the same order, so a check index maps back to its
		/// PDOITEM.
		/// </summary>
		private List<PDOITEM> liDisplayedPDO = new List<PDOITEM>();
		/// <summary>
		/// Created in Reload only when the connector exists; every later write goes through it.
		/// </summary>
		private LoadSavePDOData _loadsave;

		private EthercatSlaveConnectorEditor _editor;
		/// <summary>
		/// Set for the whole of Reload; the edit handlers and check-box handlers do nothing while
		/// it is set.
		/// </summary>
		private bool _bReloadActive = false;
		/// <summary>
		/// Chooses IDN names over hex index names and disables the PDO assign check box.
		/// </summary>
		private bool _bIsSercos = false;

		/// <summary>
		/// Rebuilds all state from the connector in this order: sync managers, the Sercos flag,
		/// sync rows and selection, PDO items with their expected sync managers, the two download
		/// check boxes, then the views and the computed lengths.
		/// </summary>
		public void Reload()
		{
			ConnectorEditorFrame.GetAssociatedDeviceObject(false);
			
			_bReloadActive = true;

			// Set_up Data
			_PDOItems = new ArrayList();
			// Starts at the first PDO row; ShowPDOList clamps it when the list is shorter.
			_iSelectedPDO = 0;

			// GetSyncChannelfromConnector
			_syncs = SyncManager.GetSyncManagersFromDevice(ConnectorEditorFrame.GetConnector(ConnectorId, false));

			// The sync rows and both sync number lists are emptied before refilling, so repeated
			// reloads do not accumulate entries.
			_lvSync.Items.Clear();
			_iOutputSync.Clear();
			_iInputSync.Clear();

			if (_editor != null)
			{
				_bIsSercos = _editor.XmlHelper.HasSercos();
			}

			// Sync Manager
			_ckbPDOAssign.Enabled = !_bIsSercos;

			// Each sync's row is added at the current item count, so its row index equals its
			// position in _syncs. Every output sync moves the selection, leaving the last one
			// selected; e.g. types 2, 3, 1, 0 record output 2 and input 3 and select row 2.
			foreach (ETCStructSyncChannel sync in _syncs)
			{
				if (sync.byType == SM_TYPE_OUTPUTS)
				{
					_iOutputSync.Add(_lvSync.Items.Count);
					_iSelectedSync = _lvSync.Items.Count;
				}
				if (sync.byType == SM_TYPE_INPUTS)
				{
					_iInputSync.Add(_lvSync.Items.Count);
				}
				AddSynctoList(sync);
			}

			// With no output sync the first input sync is selected; with neither, the selection
			// stays as it was.
			if (_iSelectedSync == -1 &&  _iInputSync.Count > 0)
			{
				_iSelectedSync = (int) _iInputSync[0];
			}
			if (_iSelectedSync >= 0)
			{
				_lvSync.Items[_iSelectedSync].Selected = true;
			}

			// With no connector all loading is skipped, leaving _PDOItems empty and _loadsave as
			// an earlier reload left it.
			IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, false);
			if (connector != null)
			{
				// Load the Items
				_loadsave = new LoadSavePDOData();
				_loadsave.LoadDataFromConfig(_PDOItems, connector);

				// Check if we have something useful
				_loadsave.SetExcpectedSyncMan(_PDOItems, PDOTYPE.RX, _iOutputSync);
				// RX items get the output sync numbers and TX items the input sync numbers as
				// expected sync managers, which decides in which assignment list each appears.
				_loadsave.SetExcpectedSyncMan(_PDOItems, PDOTYPE.TX, _iInputSync);

				// Each box follows its host parameter only when that parameter exists; a value
				// that does not parse gives false, and any exception leaves the boxes unchanged.
				// _bReloadActive keeps these changes from being written back.
				try
				{
					bool checked1;
					if (connector.HostParameterSet.Contains((long)ETCConstants.ETC_PDOASSIGN))
					{
						bool.TryParse(connector.HostParameterSet.GetParameter((long)ETCConstants.ETC_PDOASSIGN).Value, out checked1);
						_ckbPDOAssign.Checked = checked1;
					}
					if (connector.HostParameterSet.Contains((long)ETCConstants.ETC_PDOCONFIG))
					{
						bool.TryParse(connector.HostParameterSet.GetParameter((long)ETCConstants.ETC_PDOCONFIG).Value, out checked1);
						_ckbPDOConfig.Checked = checked1;
					}
				}
				catch 
				{ }
			}

			// Show all
			ShowPDOAssignment();
			// The views come after loading because each reads _PDOItems, and ShowPDOContent
			// indexes the rows that ShowPDOList has just built.
			ShowPDOList();
			ShowPDOContent();

			// Runs while _bReloadActive is still set and rewrites every sync row with its computed
			// length.
			UpdateSize();
			_bReloadActive = false;
		}

		/// <summary>
		/// Sets each sync's length to the bytes needed by the PDOs assigned to it: bits of every
		/// item whose iSm equals the sync's position are summed and rounded up. E.g. PDOs of 16 and
		/// 5 bits give 21 bits and (21 + 7) / 8 = 3 bytes; a sync with no assigned PDO, mailbox
		/// syncs included, gets 0.
		/// </summary>
		private void UpdateSize()
		{
			for (int iSyncIndex = 0; iSyncIndex < _syncs.Length; iSyncIndex++)
			{
				ETCStructSyncChannel sync = _syncs[iSyncIndex];

				// Size for each SyncUnit
				uint uiSize = 0;
				for (int iPdoIndex = 0; iPdoIndex < _PDOItems.Count; iPdoIndex++)
				{
					if (((PDOITEM)_PDOItems[iPdoIndex]).iSm == iSyncIndex)
					{
						uiSize += PDOSize(iPdoIndex);
					}
				}
				// RoundUp
				sync.uiLength = (uiSize + 7) / 8;
				ChangeSynctoList(sync, iSyncIndex);
			}
		}

		/// <summary>
		/// Any type other than the five constants yields an empty name.
		/// </summary>
		private string SyncListName(ETCStructSyncChannel sync)
		{
			string name = "";
			switch (sync.byType)
			{
				case SM_TYPE_UNKNOWN:
					name = Strings.Unknown_Name; // "Unknown";
					break;
				case SM_TYPE_MBX_OUT:
					name = Strings.MbxOut_Name; // "Mailbox Out";
					break;
				case SM_TYPE_MBX_IN:
					name = Strings.MbxIn_Name; // "Mailbox In";
					break;
				case SM_TYPE_OUTPUTS:
					name = Strings.Output_Name; // "Output";
					break;
				case SM_TYPE_INPUTS:
					name = Strings.Input_Name; // "Input";
					break;
				default:
					break;
			}
			return name;
		}

		/// <summary>
		/// Columns are the row number (equal to the sync's position while rows are added in order),
		/// the length and the type name.
		/// </summary>
		private void AddSynctoList(ETCStructSyncChannel sync)
		{
			string[] args = new string[] {
     										_lvSync.Items.Count.ToString(),
											sync.uiLength.ToString(),
											SyncListName(sync)};
			_lvSync.Items.Add(new ListViewItem(args));
		}

		/// <summary>
		/// Replaces the whole row; the new item is not selected, so the stored selection is applied
		/// again afterwards.
		/// </summary>
		private void ChangeSynctoList(ETCStructSyncChannel sync, int iIndex)
		{
			string[] args = new string[] {
										    iIndex.ToString(),
											sync.uiLength.ToString(),
											SyncListName(sync)};
			_lvSync.Items.RemoveAt(iIndex);
			_lvSync.Items.Insert(iIndex, new ListViewItem(args));

			if (_iSelectedSync >= 0)
			{
				_lvSync.Items[_iSelectedSync].Selected = true;
			}
		}

		/// <summary>
		/// Takes the selected row (the last one if several) and refills the assignment list only
		/// when it differs from the stored sync; an emptied selection keeps the previous sync.
		/// </summary>
		private void _lvSync_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool bRefreshAssigned = false;
			foreach (ListViewItem item in _lvSync.SelectedItems)
			{
				if (_iSelectedSync != item.Index)
				{
					bRefreshAssigned = true;
					_iSelectedSync = item.Index;
				}
			}
			if (bRefreshAssigned)
			{
				ShowPDOAssignment();
			}
		}

		/// <summary>
		/// Lists, for the selected sync, each PDO whose expected sync manager is that sync and
		/// whose direction fits it (RX for outputs, TX for inputs), keeping liDisplayedPDO in step
		/// with the rows. A row is checked when the item is assigned to this sync, and greyed when
		/// an assigned item excludes it or when it is mandatory.
		/// </summary>
		private void ShowPDOAssignment()
		{
			int iCount = 0;
			// Set before any row is changed so ItemCheck events from SetItemCheckState below are
			// ignored.
			_bRedraw = true;

			if (_iSelectedSync >= 0)
			{
				// The label names the sync; in the non-Sercos form sync 2 gives 16#1C12.
				if (_bIsSercos)
				{
					label1.Text = "PDO Assignment (SM " + _iSelectedSync.ToString() + "):";
				}
				else
				{
					label1.Text = "PDO Assignment (16#1C1" + _iSelectedSync.ToString() + "):";
				}
			}

			_clbPDO.Items.Clear();
			liDisplayedPDO.Clear();

			IConverterToIEC converter = LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hex);
			
			foreach (PDOITEM item in _PDOItems)
			{
				if (_iSelectedSync >= 0 && item.iExpectedSm == _iSelectedSync)
				{
					// Only outputs with rx
					if ((_syncs[_iSelectedSync].byType == SM_TYPE_OUTPUTS && item.Type == PDOTYPE.RX)
						||
						(_syncs[_iSelectedSync].byType == SM_TYPE_INPUTS && item.Type == PDOTYPE.TX))
					{
						string name;
						if (_bIsSercos)
						{
							// Sercos names are built from the low 16 bits of the index as an IDN.
							IDN id = new IDN();
							id.Bin = (ushort)item.uiIndex;
							name = id.ToString();
						}
						else
						{
							name = converter.GetInteger(item.uiIndex, TypeClass.Int);
						}

						/* These might be disabled */
						uint uiExcluded;
						string drawString;
						// A disabled row's text also names the PDO that excludes it.
						bool bDisabled = PDODisableState(item,out uiExcluded);
						if (bDisabled)
						{
							string excIndex = converter.GetInteger(uiExcluded, TypeClass.Int);
							drawString = name + " (" + Strings.ProcessDataExcluded + " " + excIndex + ")";
						}
						else
						{
							drawString = name;
						}
						// Insert
						_clbPDO.Items.Add(drawString);
						liDisplayedPDO.Add(item);
						// Set for every row, true or false, because the list box keeps disabled
						// indexes from its previous fill.
						_clbPDO.SetIndexDisabledState(iCount,bDisabled);

						// Checked only when the item's sync is a known input or output sync and
						// equals the selected one; -1 or another sync leaves it unchecked.
						if ((_iOutputSync.Contains(item.iSm))||_iInputSync.Contains(item.iSm))
						{
							if (item.iSm == _iSelectedSync)
							{
								_clbPDO.SetItemCheckState(iCount,CheckState.Checked);
							}
							else
							{
								_clbPDO.SetItemCheckState(iCount,CheckState.Unchecked);
							}
						}
						else
						{
							_clbPDO.SetItemCheckState(iCount,CheckState.Unchecked);
						}
						// Mandatory items stay greyed, so clicking cannot change their assignment.
						if (item.bMandatory || item.iSm != _iSelectedSync && _iSelectedSync != item.iExpectedSm)
						{
							_clbPDO.SetIndexDisabledState(iCount, true);
						}

						iCount++;
					}
				}
			}
            _bRedraw = false;
		}

		/// <summary>
		/// Checks each item assigned to an input or output sync; the first one whose Exclude set
		/// lists ActPdo's index makes it return true with that item's index in uiExcluded,
		/// otherwise false with 0.
		/// </summary>
		private bool PDODisableState(PDOITEM ActPdo, out uint uiExcluded)
		{
			// alle Items schauen, die irgend eine SM haben
			foreach (PDOITEM item in _PDOItems)
			{
				if ((_iOutputSync.Contains(item.iSm))||_iInputSync.Contains(item.iSm))
				{
					// Schauen ob Aktuelle im Exlude steht
					foreach (uint excluded in item.Exclude)
					{
						if (ActPdo.uiIndex == excluded)
						{
							uiExcluded = item.uiIndex;
							return true;
						}
					}

				}
			}
			uiExcluded = 0;
			return false;
		}

		/// <summary>
		/// Checked list that refuses check changes on rows marked disabled.
		/// </summary>
		private EnabledCheckedListBox _clbPDO;

		/// <summary>
		/// Turns a user check change into an assignment: checking sets iSm to the expected sync,
		/// unchecking sets -1, then the mapping is saved and the views redrawn. ItemCheck fires
		/// before the new state is applied, which is why e.NewValue is used.
		/// </summary>
		private void _clbPDO_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if (_bReloadActive)
			{
				return;
			}

			if (_bRedraw)
			{
				return;
			}

			if (e.NewValue != e.CurrentValue)
			{
				// Guards an index past the displayed items; the refresh below still runs in that
				// case.
				if (liDisplayedPDO.Count > e.Index)
				{
					// BugFix SM dar einen andern Enthalten, TX dann aber auf andere geschrieben wird...
					PDOITEM item = liDisplayedPDO[e.Index];

					if (e.NewValue == CheckState.Checked)
					{
						item.iSm = item.iExpectedSm;
					}
					else
					{
						item.iSm = -1;
					}

					// Write paths request the connector with true, while Reload reads it with
					// false.
					IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
					if (connector != null)
					{
						_loadsave.SaveMappingToConfig(_PDOItems, item, connector);
                        _bReload = false;
					}
				}

				// Order matters: the assignment list is rebuilt from the new iSm, UpdateSize
				// recomputes the sync lengths, then the PDO list shows the new sync column.
				ShowPDOAssignment();
				UpdateSize();
				ShowPDOList();
			}
		}

		private void _clbPDO_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Stores the selected row (the last one if several) and refreshes the content view only
		/// when it changed.
		/// </summary>
		private void _lvPDOList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool bRefresh = false;
			foreach (ListViewItem item in _lvPDOList.SelectedItems)
			{
				if (_iSelectedPDO != item.Index)
				{
					bRefresh = true;
					_iSelectedPDO = item.Index;
				}
			}
			if (bRefresh)
			{
				ShowPDOContent();
			}
		}

		/// <summary>
		/// Sums entry sizes in bits over the first iPdoEntryCount entries, skipping counts past the
		/// end of Entry; e.g. a count of 3 with two 8-bit entries gives 16.
		/// </summary>
		private uint PDOSize(int iIndex)
		{
			uint uiBits = 0;
			PDOITEM item = (PDOITEM)_PDOItems[iIndex];
			for (int iPdoEntryIndex=0;iPdoEntryIndex<item.iPdoEntryCount;iPdoEntryIndex++)
			{
				if (iPdoEntryIndex < item.Entry.Count)
				{
					PDOITEMENTRY entry = item.Entry[iPdoEntryIndex];
					uiBits += entry.uiSize;
				}
			}
			return uiBits;
		}

		/// <summary>
		/// Rebuilds the PDO rows: index name, size, name, flags, assigned sync, and the item's
		/// position in _PDOItems as a sixth sub-item that no column shows. Because the list sorts
		/// its rows, handlers use that sixth value rather than the row index to reach the item.
		/// </summary>
		private void ShowPDOList()
		{
			_lvPDOList.Items.Clear();
			int iIndex = 0;
			foreach (PDOITEM item in _PDOItems)
			{
				uint uiBits = PDOSize(iIndex);
				// Size shown as bytes.bits, e.g. 21 bits give 2.5.
				string value = (uiBits/8).ToString() + "." + (uiBits%8).ToString();


				IConverterToIEC converter = LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hex);
				string name;
				if (_bIsSercos)
				{
					IDN id = new IDN();
					id.Bin = (ushort)item.uiIndex;
					name = id.ToString();
				}
				else
				{
					name = converter.GetInteger(item.uiIndex, TypeClass.Int);
				}
				
				// Flags join in the order F, M, V, e.g. a fixed virtual item shows FV.
				string flags = "";
				if (item.bFixed)
				{
					flags = "F";
				}
				if (item.bMandatory)
				{
					flags+= "M";
				}
				if (item.bVirtual)
				{
					flags+= "V";
				}

				// The sync column stays empty unless iSm is a known input or output sync, so -1
				// shows nothing.
				string sm = "";
				if ((_iOutputSync.Contains(item.iSm))||_iInputSync.Contains(item.iSm))
				{
					sm = item.iSm.ToString();
				}

				string[] args = new string[] {
												 name,
												 value,
												 item.sName,
												 flags,
												 sm,
												 iIndex.ToString()
											 };
				_lvPDOList.Items.Add(new ListViewItem(args));
				iIndex++;
			}
			// Clamps the selected row to the last row, and to 0 for an empty list, before
			// selecting it again.
			if (_iSelectedPDO > _PDOItems.Count - 1)
			{
				_iSelectedPDO = _PDOItems.Count - 1;
				if (_iSelectedPDO < 0)
				{
					_iSelectedPDO = 0;
				}
			}
			if (_PDOItems.Count > 0)
			{
				// _iSelectedPDO already holds this row, so the SelectedIndexChanged it raises does
				// not refresh the content; callers call ShowPDOContent themselves.
				_lvPDOList.Items[_iSelectedPDO].Selected = true;
			}
		}

		/// <summary>
		/// Opens FormPDOList for each selected row using the item's stored position; on OK the item
		/// is replaced by the dialog's result and written back. A change of direction is saved as a
		/// delete of the old item plus an add of the new one, otherwise as an edit.
		/// </summary>
		private void _lvPDOList_DoubleClick(object sender, System.EventArgs e)
		{
			if (_bReloadActive)
			{
				return;
			}
			foreach (ListViewItem item in _lvPDOList.SelectedItems)
			{
				_iSelectedPDO = item.Index;
				
				FormPDOList form = new FormPDOList();
				int index;
				int.TryParse(_lvPDOList.Items[_iSelectedPDO].SubItems[5].Text,out index);
				form.SetPDOForm(index,_PDOItems, _bIsSercos);

				if (form.ShowDialog(this) == DialogResult.OK)
				{
					// Edit Data
					PDOITEM old = new PDOITEM();
					old.Type = ((PDOITEM)_PDOItems[index]).Type;
					old.iConfigIndex = ((PDOITEM)_PDOItems[index]).iConfigIndex;
					old.iSyncUnit = ((PDOITEM)_PDOItems[index]).iSyncUnit;					
					old.iSm = ((PDOITEM)_PDOItems[index]).iSm;

					PDOITEM temp = new PDOITEM();
					temp = form.getPDOForm();
					_PDOItems[index] = temp;

					// Autocreate SM for lib > 8
					if (temp.bMandatory && temp.iSm == -1)
					{
						// A mandatory item without a sync gets the output (RX) or input (TX) sync
						// at position iSyncUnit of the matching list, or the first one when
						// iSyncUnit is past its end; e.g. outputs 2 and 4 with iSyncUnit 1 give 4,
						// with 5 give 2. Nothing is set when no such sync exists.
						if (temp.Type == PDOTYPE.RX)
						{
							// Find Output Synctask
							if (_iOutputSync.Count > 0)
							{
								if (_iOutputSync.Count > temp.iSyncUnit)
								{
									temp.iSm = (int) _iOutputSync[temp.iSyncUnit];
								}
								else
								{
									temp.iSm = (int) _iOutputSync[0];
								}
							}
						}
						else
						{
							// Find Input Synctask
							if (_iInputSync.Count > 0)
							{
								if (_iInputSync.Count > temp.iSyncUnit)
								{
									temp.iSm = (int) _iInputSync[temp.iSyncUnit];
								}
								else
								{
									temp.iSm = (int) _iInputSync[0];
								}
							}
						}
					}

					if (temp.Type != old.Type)
					{
						IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
						if (connector != null)
						{
							_loadsave.DeletePDOItem(_PDOItems,old, connector);
							_loadsave.AddPDOItem(_PDOItems,temp,connector);
                            _bReload = false;
						}
					}
					else
					{
						IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
						if (connector != null)
						{
							_loadsave.EditPDOItem(_PDOItems,temp,connector);
                            _bReload = false;
						}
					}

					ShowPDOList();
					ShowPDOAssignment();
				}
			}
		}

		/// <summary>
		/// Appends an empty item so the dialog edits it at the last position; on OK a mandatory
		/// item is given a sync, the views are refreshed and the item is added to the connector,
		/// and on cancel it is removed again.
		/// </summary>
		private void menuItemInsert_Click(object sender, System.EventArgs e)
		{
			if (_bReloadActive)
			{
				return;
			}
			PDOITEM temp = new PDOITEM();
			_PDOItems.Add(temp);

			FormPDOList form = new FormPDOList();
			int index = _PDOItems.Count-1;
			form.SetPDOForm(index,_PDOItems, _bIsSercos);

			if (form.ShowDialog(this) == DialogResult.OK)
			{
				// Edit Data
				form.getPDOForm();

				// Autocreate SM for lib > 8
				if (temp.bMandatory)
				{
					// Same sync choice as in the edit path, but applied to any mandatory item
					// whatever its current iSm.
					if (temp.Type == PDOTYPE.RX)
					{
						// Find Output Synctask
						if (_iOutputSync.Count > 0)
						{
							if (_iOutputSync.Count > temp.iSyncUnit)
							{
								temp.iSm = (int) _iOutputSync[temp.iSyncUnit];
							}
							else
							{
								temp.iSm = (int) _iOutputSync[0];
							}
						}
					}
					else
					{
						// Find Input Synctask
						if (_iInputSync.Count > 0)
						{
							if (_iInputSync.Count > temp.iSyncUnit)
							{
								temp.iSm = (int) _iInputSync[temp.iSyncUnit];
							}
							else
							{
								temp.iSm = (int) _iInputSync[0];
							}
						}
					}
				}

				// Here the views are refreshed before the connector write, the reverse of the edit
				// path.
				ShowPDOList();
				ShowPDOAssignment();

				IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
				if (connector != null)
				{
					_loadsave.AddPDOItem(_PDOItems,temp,connector);
				}
                _bReload = false;
			}
			else
			{
				_PDOItems.Remove(temp);
			}
		}

		/// <summary>
		/// After a Yes answer, deletes every selected PDO from the connector and from _PDOItems.
		/// </summary>
		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			if (_bReloadActive)
			{
				return;
			}
			if (_lvPDOList.SelectedItems.Count > 0 && Evsatro.CYTATRO.AP.Deps.Engine.MessageService.Prompt(Strings.Delete_Query, PromptChoice.YesNo, PromptResult.Yes) == PromptResult.Yes)
			{
				// Any exception ends the deletion silently; the views are still refreshed
				// afterwards and show whatever was removed up to that point.
				try
				{
					IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
					List<int> indices = new List<int>();
					foreach (ListViewItem item in _lvPDOList.SelectedItems)
					{
						int index;
						// Column 5 of each selected row gives the position to remove; positions
						// are removed from the highest down so the others stay valid.
						int.TryParse(item.SubItems[5].Text,out index);
						indices.Add(index);
					}
					indices.Sort();
					indices.Reverse();
					foreach (int index in indices)
					{
						if (connector != null)
						{
							_loadsave.DeletePDOItem(_PDOItems,(PDOITEM)_PDOItems[index],connector);
						}
						_bReload = false;

						_PDOItems.RemoveAt(index);
					}
				}
				catch
				{
					// brauche ich auch nicht zu wissen
				}

				ShowPDOList();
				ShowPDOAssignment();
				ShowPDOContent();
			}
		}

		/// <summary>
		/// Same as double-clicking a PDO row.
		/// </summary>
		private void menuItemEdit_Click(object sender, System.EventArgs e)
		{
			_lvPDOList_DoubleClick(sender, e);
		}
		#endregion

		#region PDO Content
		/// <summary>
		/// Shows the entries of the PDO at the selected row, read through its sixth sub-item, with
		/// size and running bit offset, then a final row holding the total. ShowPDOList must have
		/// built the rows first, since _lvPDOList is indexed by _iSelectedPDO.
		/// </summary>
		private void ShowPDOContent()
		{
			_lvPDOContent.Items.Clear();

			if (_PDOItems.Count > 0)
			{
				int index;
				int.TryParse(_lvPDOList.Items[_iSelectedPDO].SubItems[5].Text,out index);
				IConverterToIEC converter = LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hex);

				PDOITEM item = (PDOITEM)_PDOItems[index];
				string name;
				if (_bIsSercos)
				{
					IDN id = new IDN();
					id.Bin = (ushort)item.uiIndex;
					name = id.ToString();
					label3.Text = "PDO Content (" + id.ToString() + "):";
				}
				else
				{
					name = converter.GetInteger((uint)item.uiIndex, TypeClass.Int);
					label3.Text = "PDO Content (" + name + "):";
				}

				/* New Values */
				uint uiOffset = 0;
				// Offsets accumulate entry sizes; e.g. entries of 8, 1 and 7 bits show offsets
				// 0.0, 1.0 and 1.1 and end at 2.0.
				for (int iPdoEntryIndex=0;iPdoEntryIndex<item.iPdoEntryCount;iPdoEntryIndex++)
				{
					if (iPdoEntryIndex < item.Entry.Count)
					{
						PDOITEMENTRY entry = item.Entry[iPdoEntryIndex];
						uint uiCurrentIndex = entry.uiIndex;
						name = converter.GetInteger((uint)uiCurrentIndex, TypeClass.Int);

						/* Special Case Fillbits */
						if (uiCurrentIndex == 0)
						{
							// An index of 0 marks fill bits: the row shows --- and the entry's own
							// name and data type are overwritten in the item.
							name = "---";
							entry.sName = "---";
							entry.sDataType = "";
						}
						else if (_bIsSercos)
						{
							IDN id = new IDN();
							id.Bin = (ushort)entry.uiIndex;
							name = id.ToString();
						}
						else
						{
							string subIndex = entry.usSubIndex.ToString();
							subIndex = subIndex.PadLeft(2,'0');
							// Non-Sercos names append the subindex as two digits, e.g. subindex 3
							// gives :03.
							name = name + ":" + subIndex;
						}

						/* First Size */
						uint uiSize = entry.uiSize;
						string firstSize = (uiSize/8).ToString() + "." + (uiSize%8).ToString();
						/* then offset */
						string OffsetSize = (uiOffset/8).ToString() + "." + (uiOffset%8).ToString();

						string[] args = new string[] {
														 name,
														 firstSize,
														 OffsetSize,
														 entry.sName,
														 entry.sDataType
													 };
						_lvPDOContent.Items.Add(new ListViewItem(args));
						uiOffset += uiSize;
					}
				}

				string lastOffset = (uiOffset/8).ToString() + "." + (uiOffset%8).ToString();

				string[] args2 = new string[] {
												 "",
												 "",
												 lastOffset
											 };
				// This trailing row is only a total; the edit and delete handlers skip the last
				// row.
				_lvPDOContent.Items.Add(new ListViewItem(args2));
			}
		}

		private void _lvPDOContent_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}


		/// <summary>
		/// Edits the selected entry of each selected PDO in an IDN or SDO selection dialog,
		/// depending on the Sercos flag. Fixed PDOs are refused with an error, and the trailing
		/// total row is skipped; with several content rows selected, only the last one is edited.
		/// </summary>
		private void _lvPDOContent_DoubleClick(object sender, System.EventArgs e)
		{
			if (_bReloadActive)
			{
				return;
			}
			foreach (ListViewItem item in _lvPDOList.SelectedItems)
			{
				_iSelectedPDO = item.Index;

				int iIndex;
				int.TryParse(_lvPDOList.Items[item.Index].SubItems[5].Text,out iIndex);
				PDOITEM pdoItem = (PDOITEM)_PDOItems[iIndex];

				if (pdoItem.bFixed)
				{
					Evsatro.CYTATRO.AP.Deps.Engine.MessageService.Error(Strings.PDO_Fixed);
					return;
				}

				int iIndexContent = 0;
				bool bHasEntry = false;
				foreach (ListViewItem itemPdo in _lvPDOContent.SelectedItems)
				{
					iIndexContent = itemPdo.Index;
					bHasEntry = true;
				}
				if (bHasEntry)
				{
					// Fillbits?
					if (iIndexContent == _lvPDOContent.Items.Count - 1)
					{
						continue;
					}

					bool bEdited = false;

					if (_bIsSercos)
					{
						EthercatIDNSelect form = new EthercatIDNSelect();
						PDOITEMENTRY entry = pdoItem.Entry[iIndexContent];
						form.SetFormData(entry, pdoItem.Type == PDOTYPE.RX);
						if (_editor.XmlHelper != null)
						{
							form.LoadXMLFile(_editor.XmlHelper, true);
						}
						if (form.ShowDialog(this) == DialogResult.OK)
						{
							form.GetFormData(pdoItem.Entry[iIndexContent]);
							bEdited = true;
						}
					}
					else
					{
						EthercatSDOSelect form = new EthercatSDOSelect();
						PDOITEMENTRY entry = pdoItem.Entry[iIndexContent];
						form.SetFormData(entry, pdoItem.Type == PDOTYPE.RX);
						if (_editor.XmlHelper != null)
						{
							form.LoadXMLFile(_editor.XmlHelper, true);
						}
						if (form.ShowDialog(this) == DialogResult.OK)
						{
							form.GetFormData(pdoItem.Entry[iIndexContent]);
							bEdited = true;
						}
					}

					// After OK the entry has been changed in place; it is saved through
					// AddAndUpdateEntries and all three views are rebuilt.
					if (bEdited)
					{
						IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
						if (connector != null)
						{
							_loadsave.AddAndUpdateEntries(_PDOItems,pdoItem,connector);
						}
						_bReload = false;
						ShowPDOList();
						ShowPDOAssignment();
						ShowPDOContent();
					}
				}
			}
		}
		
		/// <summary>
		/// Same as double-clicking a content row.
		/// </summary>
		private void menuItemEditPDO_Click(object sender, System.EventArgs e)
		{
			_lvPDOContent_DoubleClick(sender, e);
		}

		/// <summary>
		/// Inserts entries chosen in an IDN or SDO selection dialog into the selected PDO, before
		/// the selected content row, or at position 0 when none is selected; choosing the trailing
		/// total row appends after the shown entries. Each inserted entry raises iPdoEntryCount,
		/// then the item is saved with EditPDOItem.
		/// </summary>
		private void menuItemInsertPDO_Click(object sender, System.EventArgs e)
		{
			if (_bReloadActive)
			{
				return;
			}
			foreach (ListViewItem item in _lvPDOList.SelectedItems)
			{
				_iSelectedPDO = item.Index;

				int iIndex;
				int.TryParse(_lvPDOList.Items[item.Index].SubItems[5].Text, out iIndex);
				PDOITEM pdoItem = (PDOITEM)_PDOItems[iIndex];

				if (pdoItem.bFixed)
				{
					Evsatro.CYTATRO.AP.Deps.Engine.MessageService.Error(Strings.PDO_Fixed);
					return;
				}

				int iIndexContent = 0;
				bool bHasEntry = false;
				foreach (ListViewItem itemPdo in _lvPDOContent.SelectedItems)
				{
					iIndexContent = itemPdo.Index;
					bHasEntry = true;
				}
				if (!bHasEntry)
				{
					// Wenn es keine Einträge gibt, dann rein mit
					bHasEntry = true;
				}
				if (bHasEntry)
				{
					PDOITEMENTRY[] entry = null;

					if (_bIsSercos)
					{
						EthercatIDNSelect form = new EthercatIDNSelect();
						PDOITEMENTRY _entry = new PDOITEMENTRY();
						form.SetFormData(_entry, pdoItem.Type == PDOTYPE.RX);
						if (_editor.XmlHelper != null)
						{
							form.LoadXMLFile(_editor.XmlHelper, true);
						}
						if (form.ShowDialog(this) == DialogResult.OK)
						{
							// The selection count decides between filling an array of that many
							// entries and a single new entry.
							int iNum = form.GetNumberSelected();
							if (iNum > 1)
							{
								entry = new PDOITEMENTRY[iNum];
								form.GetFormData(entry);
							}
							else
							{
								entry = new PDOITEMENTRY[1];
								entry[0] = new PDOITEMENTRY();
								form.GetFormData(entry[0]);
							}
						}
					}
					else
					{
						EthercatSDOSelect form = new EthercatSDOSelect();
						PDOITEMENTRY _entry = new PDOITEMENTRY();
						form.SetFormData(_entry, pdoItem.Type == PDOTYPE.RX);
						if (_editor.XmlHelper != null)
						{
							form.LoadXMLFile(_editor.XmlHelper, true);
						}
						if (form.ShowDialog(this) == DialogResult.OK)
						{
							int iNum = form.GetNumberSelected();
							if (iNum > 1)
							{
								entry = new PDOITEMENTRY[iNum];
								form.GetFormData(entry);
							}
							else
							{
								entry = new PDOITEMENTRY[1];
								entry[0] = new PDOITEMENTRY();
								form.GetFormData(entry[0]);
							}
						}
					}

					if (entry != null)
					{
						if (entry.Length > 1)
						{
							// Inserted entries keep their order, e.g. three entries at row 2 land
							// at 2, 3 and 4.
							for (int iFormCount=0;iFormCount<entry.Length;iFormCount++)
							{
								pdoItem.iPdoEntryCount++;
								pdoItem.Entry.Insert(iIndexContent + iFormCount,entry[iFormCount]);
							}

							IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
							if (connector != null)
							{
								_loadsave.EditPDOItem(_PDOItems,pdoItem,connector);
							}
						}
						else
						{
							pdoItem.iPdoEntryCount++;
							pdoItem.Entry.Insert(iIndexContent,entry[0]);
							IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
							if (connector != null)
							{
								_loadsave.EditPDOItem(_PDOItems,pdoItem,connector);
							}
						}
                        _bReload = false;
						ShowPDOList();
						ShowPDOAssignment();
						ShowPDOContent();
					}
				}
			}
		}

		/// <summary>
		/// After a Yes answer, removes the selected content rows from the selected PDO, skipping
		/// the trailing total row and saving after each removal. An empty content selection or a
		/// fixed PDO returns without changes.
		/// </summary>
		private void menuItemDeletePDO_Click(object sender, System.EventArgs e)
		{
			if (_bReloadActive)
			{
				return;
			}
			foreach (ListViewItem item in _lvPDOList.SelectedItems)
			{
				_iSelectedPDO = item.Index;

				int iIndex;
				int.TryParse(_lvPDOList.Items[item.Index].SubItems[5].Text,out iIndex);
				PDOITEM pdoItem = (PDOITEM)_PDOItems[iIndex];

				if (pdoItem.bFixed)
				{
					Evsatro.CYTATRO.AP.Deps.Engine.MessageService.Error(Strings.PDO_Fixed);
					return;
				}

				int iIndexContent = 0;
				if (_lvPDOContent.SelectedItems.Count == 0)
				{
					return;
				}

				if (Evsatro.CYTATRO.AP.Deps.Engine.MessageService.Prompt(Strings.Delete_Query, PromptChoice.YesNo, PromptResult.Yes) == PromptResult.No)
				{
					return; // NO
				}

                int iCount = 0;
				foreach (ListViewItem itemPdo in _lvPDOContent.SelectedItems)
				{
					// Fillbits?
					if (itemPdo.Index == _lvPDOContent.Items.Count - 1)
					{
						continue;
					}

					// Each removal shifts later entries down one place, so the row index is
					// reduced by the number already removed; e.g. rows 1 and 3 remove entry 1,
					// then entry 2.
					iIndexContent = itemPdo.Index-iCount;

					pdoItem.Entry.RemoveAt(iIndexContent);
					pdoItem.iPdoEntryCount--;

					IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
					if (connector != null)
					{
						_loadsave.EditPDOItem(_PDOItems, pdoItem, connector);
					}
					_bReload = false;
                    iCount++;
				}
				ShowPDOList();
				ShowPDOAssignment();
				ShowPDOContent();
			}
		}
		#endregion

		/// <summary>
		/// Performs the reload deferred by _bReload; clearing the flag afterwards also drops any
		/// request raised during Reload itself.
		/// </summary>
		private void EthercatProcessDataPage_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (_bReload)
			{
				Reload();
				_bReload = false;
			}
		}

		/// <summary>
		/// Writes the box state to its host parameter as TRUE or FALSE, only when that parameter
		/// exists and not while Reload is setting the box; the config box below works the same way.
		/// </summary>
		private void _ckbPDOAssign_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_bReloadActive)
			{
				IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
				if (connector != null)
				{
					if (connector.HostParameterSet.Contains((long)ETCConstants.ETC_PDOASSIGN))
					{
						connector.HostParameterSet.GetParameter((long)ETCConstants.ETC_PDOASSIGN).Value = _ckbPDOAssign.Checked.ToString().ToUpperInvariant();
					}
				}
			}
		}

		private void _ckbPDOConfig_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_bReloadActive)
			{
				IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
				if (connector != null)
				{
					if (connector.HostParameterSet.Contains((long)ETCConstants.ETC_PDOCONFIG))
					{
						connector.HostParameterSet.GetParameter((long)ETCConstants.ETC_PDOCONFIG).Value = _ckbPDOConfig.Checked.ToString().ToUpperInvariant();
					}
				}
			}
		}

		/// <summary>
		/// Fixed identifier for the page, independent of the localized PageName.
		/// </summary>
		public string PageIdentifier
		{
			get
			{
				return "EthercatProcessDataEditorPage";
			}
		}

        #region Member-Variablen
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private ColumnHeader PDOListheader1;
        private ColumnHeader PDOListheader2;
        private ColumnHeader PDOListheader3;
        private ColumnHeader PDIcontentHeader1;
        private ColumnHeader PDIcontentHeader2;
        private ColumnHeader PDIcontentHeader3;
        private ColumnHeader PDIcontentHeader4;
        private ColumnHeader PDIcontentHeader5;
        private ColumnHeader SyncHeader1;
        private ColumnHeader SyncHeader2;
        private ColumnHeader SyncHeader3;
        private ColumnHeader PDOcontentHeader1;
        private ColumnHeader PDOcontentHeader2;
        private ColumnHeader PDOcontentHeader3;
        private ColumnHeader PDOcontentHeader4;
        private ColumnHeader PDOcontentHeader5;
        private ColumnHeader PDOListheader4;
        private ColumnHeader PDOListheader5;
        private ContextMenu contextMenu1;
        private MenuItem menuItem3;
        private MenuItem menuItemInsert;
        private MenuItem menuItemDelete;
        private MenuItem menuItemEdit;
        private ContextMenu contextMenu2;
        private MenuItem menuItem4;
        private MenuItem menuItemInsertPDO;
        private MenuItem menuItemDeletePDO;
        private MenuItem menuItemEditPDO;
        private ListView _lvPDOList;
        private ListView _lvPDOContent;
        private ListView _lvSync;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private SplitContainer splitContainer3;
        private GroupBox Download;
	    private CheckBox _ckbPDOAssign;
        private CheckBox _ckbPDOConfig;
        #endregion

	    /// <summary>
	    /// Stays null, so Dispose has nothing of its own to release.
	    /// </summary>
	    private System.ComponentModel.Container components = null;

	    /// <summary>
	    /// CheckedListBox whose rows can be marked disabled by index: their check state cannot
	    /// change and they are drawn under a translucent layer of the background colour. Marks are
	    /// kept by index, not by item, so they survive Items.Clear.
	    /// </summary>
	    public class EnabledCheckedListBox : CheckedListBox
	    {
	        /// <summary>
	        /// Holds each disabled index once.
	        /// </summary>
	        private ArrayList _disabledIndices = new ArrayList();

	        public int[] GetDisabledIndices()
	        {
	            return ((int[]) (_disabledIndices.ToArray(typeof (int))));
	        }

	        public bool GetIndexDisabledState(int index)
	        {
	            return _disabledIndices.Contains(index);
	        }

	        public void SetIndexDisabledState(int index, bool isDisabled)
	        {
	            if (isDisabled)
	            {
	                if (!(_disabledIndices.Contains(index)))
	                {
	                    // We dont want to overlap the same item, or we need to count them
	                    _disabledIndices.Add(index);
	                }
	            }
	            else
	            {
	                _disabledIndices.Remove(index);
	            }

	            // Repaints the whole client area so the overlay follows the new state.
	            Invalidate(ClientRectangle);
	        }

	        /// <summary>
	        /// Restoring NewValue and skipping the base call means no ItemCheck handler runs for a
	        /// disabled row.
	        /// </summary>
	        protected override void OnItemCheck(ItemCheckEventArgs ice)
	        {
	            if (_disabledIndices.Contains(ice.Index))
	            {
	                ice.NewValue = ice.CurrentValue;
	                return;
	            }

	            base.OnItemCheck(ice);
	        }

	        /// <summary>
	        /// Draws the row normally, then paints the background colour at alpha 160 of 255 over
	        /// disabled rows to grey them.
	        /// </summary>
	        protected override void OnDrawItem(DrawItemEventArgs e)
	        {
	            base.OnDrawItem(e);
                if (_disabledIndices.Contains(e.Index))
                {
                    using (Brush brush = new SolidBrush(Color.FromArgb(160, BackColor)))
                    {
                        e.Graphics.FillRectangle(brush, e.Bounds);
                    }
                }
	        }
	    }
	}
}
