/*
 * Shows an EtherCAT slave's RX and TX PDOs in two lists and lets the user assign or unassign each
 * PDO by ticking its header row. Reload reads the sync managers and PDO items from the connector.
 * ShowOutputs and ShowInputs lay out one bold header row plus one row per entry for each PDO, and
 * the Actualize methods grey out mandatory PDOs and PDOs excluded by an assigned one. A tick goes
 * through MultiCheckedListView.OnMouseClick and OnItemCheck into the page's ItemCheck handlers,
 * which set the PDO's sync manager, write it to the connector and save the primary project.
 * Loading is lazy: a parameter change only sets _bReload, and the next Paint runs Reload.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// Editor page holding two MultiCheckedListView lists. Every row index in them comes from the
    /// same walk over _PDOItems, so the row layout and the item order must stay in step in all the
    /// show, actualize and check methods.
    /// </summary>
    public class EthercatProcessDataSimplePage : UserControl, IEditorPage, IEditorPageAppearance
    {
        /// <summary>
        /// Frame that supplies the connector and raises ParameterChanged; it is set through
        /// ConnectorEditorFrame.
        /// </summary>
        private IConnectorEditorFrame _ParentFrame;
        /// <summary>
        /// Passed to GetConnector on every read and write of the connector.
        /// </summary>
        private int _ConnectorId;
        private SplitContainer splitContainer1;
        private MultiCheckedListView _lvOutputs;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Label label2;
        private Label label1;
        private MultiCheckedListView _lvInputs;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private Container components;
        private EthercatSlaveConnectorEditor _editor;
        /// <summary>
        /// Sync managers read in Reload. Their positions in this array are the numbers stored in
        /// _iOutputSync, _iInputSync and PDOITEM.iSm.
        /// </summary>
        private ETCStructSyncChannel[] _syncs;
        /// <summary>
        /// PDOITEM objects loaded from the connector. RX ones fill the output list and TX ones the
        /// input list, in this order.
        /// </summary>
        private ArrayList _PDOItems;
        /// <summary>
        /// True only while Reload runs, so the ItemCheck handlers return early while Checked values
        /// are assigned during the rebuild and nothing is written back to the connector.
        /// </summary>
        private bool _bReloadActive;
        /// <summary>
        /// Save writes only while this is set, and clears it before writing.
        /// </summary>
        private bool _bChange;
        /// <summary>
        /// Indices into _syncs of sync managers whose byType is 1. An RX PDO counts as assigned
        /// when its iSm is one of them.
        /// </summary>
        private ArrayList _iOutputSync = new ArrayList();
        /// <summary>
        /// Indices into _syncs of sync managers whose byType is 0. A TX PDO counts as assigned when
        /// its iSm is one of them.
        /// </summary>
        private ArrayList _iInputSync = new ArrayList();
        /// <summary>
        /// Reads PDO items from the connector and writes the sync manager assignment and mapping
        /// back. Reload, Save and both check handlers share this one instance.
        /// </summary>
        private LoadSavePDOData _loadsave = new LoadSavePDOData();
        /// <summary>
        /// Starts true so the first Paint loads the data. A parameter change sets it again; a Paint
        /// reload or a successful write from a check handler clears it.
        /// </summary>
        private bool _bReload = true;

        public EthercatProcessDataSimplePage()
        {
            InitializeComponent();
        }

        public Control Control
        {
            get { return this; }
        }

        public Icon Icon
        {
            get { return null; }
        }

        public string PageName
        {
            get { return Evsatro.CYTATRO.Strings.EtherCATProcessDataPageName; }
        }

        /// <summary>
        /// Assigning a frame subscribes to its ParameterChanged event, so the frame must also
        /// implement IParameterSetEditorFrame or the cast throws InvalidCastException. Assigning
        /// null while a frame is set only unsubscribes and returns, leaving _ParentFrame as it was.
        /// </summary>
        public IConnectorEditorFrame ConnectorEditorFrame
        {
            get
            {
                return _ParentFrame;
            }
            set
            {
                if (value == null && _ParentFrame != null)
                {
                    ((IParameterSetEditorFrame)_ParentFrame).ParameterChanged -= new ParameterChangedEventHandler(_ehParameterChanged);
                    return;
                }
                _ParentFrame = value;
                ((IParameterSetEditorFrame)_ParentFrame).ParameterChanged += new ParameterChangedEventHandler(_ehParameterChanged);
            }
        }

        public int ConnectorId
        {
            get { return _ConnectorId; }
            set { _ConnectorId = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Panel1 holds the output list with its label and Panel2 the input list. Both lists have
        /// CheckOnClick, so one click on a header row toggles it, and their ItemCheck events lead
        /// to the page's handlers. Paint is wired to the lazy reload.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EthercatProcessDataSimplePage));
            this.splitContainer1 = new SplitContainer();
            this._lvOutputs = new MultiCheckedListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.label2 = new Label();
            this.label1 = new Label();
            this._lvInputs = new MultiCheckedListView();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BorderStyle = BorderStyle.Fixed3D;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this._lvOutputs);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            this.splitContainer1.Panel2.Controls.Add(this._lvInputs);
            // 
            // _lvOutputs
            // 
            resources.ApplyResources(this._lvOutputs, "_lvOutputs");
            this._lvOutputs.CheckOnClick = true;
            this._lvOutputs.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2 });
            this._lvOutputs.ForeColor = SystemColors.WindowText;
            this._lvOutputs.FullRowSelect = true;
            this._lvOutputs.GridLines = true;
            this._lvOutputs.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this._lvOutputs.Name = "_lvOutputs";
            this._lvOutputs.OwnerDraw = true;
            this._lvOutputs.UseCompatibleStateImageBehavior = false;
            this._lvOutputs.View = View.Details;
            this._lvOutputs.ItemCheck += new ItemCheckEventHandler(this._lvOutputs_ItemCheck);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _lvInputs
            // 
            resources.ApplyResources(this._lvInputs, "_lvInputs");
            this._lvInputs.CheckOnClick = true;
            this._lvInputs.Columns.AddRange(new ColumnHeader[] { this.columnHeader4, this.columnHeader5 });
            this._lvInputs.FullRowSelect = true;
            this._lvInputs.GridLines = true;
            this._lvInputs.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this._lvInputs.Name = "_lvInputs";
            this._lvInputs.OwnerDraw = true;
            this._lvInputs.UseCompatibleStateImageBehavior = false;
            this._lvInputs.View = View.Details;
            this._lvInputs.ItemCheck += new ItemCheckEventHandler(this._lvInputs_ItemCheck);
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // EthercatProcessDataSimplePage
            // 
            this.Controls.Add(this.splitContainer1);
            this.Name = "EthercatProcessDataSimplePage";
            resources.ApplyResources(this, "$this");
            this.Paint += new PaintEventHandler(this.EthercatProcessDataSimplePage_Paint);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Marks the data stale instead of reloading at once; the reload happens on the next Paint.
        /// </summary>
        private void _ehParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            _bReload = true;
        }

        /// <summary>
        /// ShowOutputs and ShowInputs call XmlHelper.HasSercos on it only when it is not null.
        /// </summary>
        internal EthercatSlaveConnectorEditor Editor
        {
            get { return _editor; }
            set { _editor = value; }
        }

        /// <summary>
        /// Rebuilds all page state from the connector: first the sync manager lists, then the PDO
        /// items with their expected sync managers, then both lists. A new _PDOItems list is made
        /// each time, so items from an earlier load are not reused.
        /// </summary>
        public void Reload()
        {
            // Set before any row is touched and reset only after both lists are filled.
            _bReloadActive = true;
            _PDOItems = new ArrayList();
            _syncs = SyncManager.GetSyncManagersFromDevice(ConnectorEditorFrame.GetConnector(ConnectorId, false));

            // Example: byType values 1, 0, 1 give _iOutputSync {0, 2} and _iInputSync {1}. Values
            // other than 0 and 1 go into neither list.
            int iSyncIndex = 0;
            _iOutputSync.Clear();
            _iInputSync.Clear();
            foreach (ETCStructSyncChannel sync in _syncs)
            {
                if (sync.byType == 1)
                    _iOutputSync.Add(iSyncIndex);
                if (sync.byType == 0)
                    _iInputSync.Add(iSyncIndex);
                iSyncIndex++;
            }

            // The sync lists must be filled first, because SetExcpectedSyncMan receives them here.
            // The ItemCheck handlers later copy each item's iExpectedSm into iSm when its PDO is
            // ticked.
            _loadsave.LoadDataFromConfig(_PDOItems, ConnectorEditorFrame.GetConnector(ConnectorId, false));
            _loadsave.SetExcpectedSyncMan(_PDOItems, PDOTYPE.RX, _iOutputSync);
            _loadsave.SetExcpectedSyncMan(_PDOItems, PDOTYPE.TX, _iInputSync);

            ShowInputs();
            ShowOutputs();
            _bReloadActive = false;
        }

        /// <summary>
        /// Writes nothing unless bCommit is true and _bChange is set, and nothing when GetConnector
        /// returns null. For each PDO the sync manager assignment is written before its mapping.
        /// </summary>
        public void Save(bool bCommit)
        {
            if (bCommit && _bChange)
            {
                _bChange = false;
                IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
                if (connector != null)
                {
                    foreach (PDOITEM item in _PDOItems)
                    {
                        _loadsave.SaveSMToConfig(item, connector);
                        _loadsave.SaveMappingToConfig(_PDOItems, item, connector);
                    }
                }
            }
        }

        /// <summary>
        /// Finds whether ActPdo is excluded by an assigned PDO. Each RX PDO whose iSm is an output
        /// sync manager, and each TX PDO whose iSm is an input one, is searched for ActPdo.uiIndex
        /// in its Exclude list. The first match in _PDOItems order wins, and its uiIndex goes to
        /// uiExcluded. With no match, uiExcluded is 0 and the result is false. Example: if assigned
        /// PDO 5 lists 7 in Exclude, a call for PDO 7 returns true with uiExcluded 5.
        /// </summary>
        private bool PDODisableState(PDOITEM ActPdo, out uint uiExcluded)
        {
            foreach (PDOITEM item in _PDOItems)
            {
                if ((_iOutputSync.Contains(item.iSm) && item.Type == PDOTYPE.RX) || (_iInputSync.Contains(item.iSm) && item.Type == PDOTYPE.TX))
                {
                    foreach (uint uiExclude in item.Exclude)
                    {
                        if (ActPdo.uiIndex == uiExclude)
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
        /// Each RX PDO takes one header row (one subitem, its name) followed by iPdoEntryCount
        /// entry rows, so the next header is at iRow + iPdoEntryCount + 1. Example: entry counts 2
        /// and 3 put the headers at rows 0 and 3 and the entries at rows 1–2 and 4–6. Every row is
        /// first marked enabled, and ActualizeOutputs then disables what it must.
        /// </summary>
        private void ShowOutputs()
        {
            int iRow = 0;
            if (_editor != null)
                _editor.XmlHelper.HasSercos();

            this.SuspendLayout();
            _lvOutputs.Items.Clear();
            foreach (PDOITEM item in _PDOItems)
            {
                if (item.Type == PDOTYPE.RX)
                {
                    Evsatro.CYTATRO.AP.Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadecimal);
                    _lvOutputs.Items.Add(new ListViewItem(item.sName));
                    for (int i = 0; i < item.iPdoEntryCount; i++)
                    {
                        // Entries missing from Entry are shown as placeholder rows, so the row
                        // count always matches the stride.
                        if (i < item.Entry.Count)
                        {
                            PDOITEMENTRY entry = item.Entry[i];
                            string[] columns;
                            // An entry with uiIndex 0 is shown as "---" instead of its name and
                            // type.
                            if (entry.uiIndex != 0)
                            {
                                // The "localtypes:" prefix is matched case-insensitively and its
                                // 11 characters are cut off, so "LocalTypes:MyStruct" shows as
                                // "MyStruct". Other types show unchanged.
                                string dataType = entry.sDataType.ToLower().StartsWith("localtypes:") ? entry.sDataType.Substring(11) : entry.sDataType;
                                columns = new string[] { entry.sName, dataType };
                            }
                            else
                            {
                                columns = new string[] { "---", "", "" };
                            }
                            _lvOutputs.Items.Add(new ListViewItem(columns));
                            _lvOutputs.SetIndexDisabledState(iRow + i + 1, false);
                        }
                        else
                        {
                            _lvOutputs.Items.Add(new ListViewItem(new string[] { "---", "" }));
                            _lvOutputs.SetIndexDisabledState(iRow + i + 1, false);
                        }
                    }
                    _lvOutputs.SetIndexDisabledState(iRow, false);
                    // The header is ticked when the PDO's iSm is one of the output sync managers,
                    // so the -1 left by an untick shows as unticked.
                    if (_iOutputSync.Contains(item.iSm))
                        _lvOutputs.Items[iRow].Checked = true;
                    else
                        _lvOutputs.Items[iRow].Checked = false;

                    iRow += item.iPdoEntryCount + 1;
                }
            }
            // Must run after every row exists, because it writes into rows by index.
            ActualizeOutputs();
            this.ResumeLayout();
        }

        /// <summary>
        /// For each RX PDO not assigned to an output sync manager, rebuilds the header text and
        /// sets the disabled state of the header and all its entry rows from PDODisableState. The
        /// loop to i &lt;= iPdoEntryCount covers those iPdoEntryCount + 1 rows. Assigned PDOs keep
        /// their state, except that mandatory PDOs are disabled afterwards, so they can't be ticked
        /// or unticked.
        /// </summary>
        private void ActualizeOutputs()
        {
            this.SuspendLayout();
            int iRow = 0;
            foreach (PDOITEM item in _PDOItems)
            {
                if (item.Type == PDOTYPE.RX)
                {
                    if (!_iOutputSync.Contains(item.iSm))
                    {
                        bool bDisabled;
                        uint uiExcluded;
                        IConverterToIEC converter = Evsatro.CYTATRO.AP.Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadecimal);
                        bDisabled = PDODisableState(item, out uiExcluded);
                        try
                        {
                            string sName = item.sName;
                            if (bDisabled)
                            {
                                // uiExcluded is formatted by the converter obtained with
                                // DisplayMode.Hexadecimal and then appended as " (excluded by
                                // ...)".
                                string sExcluded = converter.GetInteger(uiExcluded, TypeClass.Int);
                                sName = sName + " (excluded by " + sExcluded + ")";
                            }
                            // Replacing the header item drops any earlier suffix, so an exclusion
                            // label disappears once the excluding PDO is unassigned. The new item
                            // is unchecked, which matches an unassigned PDO. Any exception here
                            // silently ends the update of this PDO.
                            _lvOutputs.Items[iRow] = new ListViewItem(sName);
                            for (int i = 0; i <= item.iPdoEntryCount; i++)
                                _lvOutputs.SetIndexDisabledState(iRow + i, bDisabled);
                        }
                        catch
                        {
                        }
                    }
                    // Applied after the exclusion pass, so it overrides that pass.
                    if (item.bMandatory)
                    {
                        for (int i = 0; i <= item.iPdoEntryCount; i++)
                            _lvOutputs.SetIndexDisabledState(iRow + i, true);
                    }
                    iRow += item.iPdoEntryCount + 1;
                }
            }
            this.ResumeLayout();
        }

        /// <summary>
        /// Reached through MultiCheckedListView.OnItemCheck for enabled rows only. Finds the RX PDO
        /// whose header row equals e.Index, using the same stride as ShowOutputs; entry rows match
        /// no PDO and change nothing. Ticking sets iSm to iExpectedSm and unticking sets it to -1,
        /// and the result is written to the connector at once.
        /// </summary>
        private void _lvOutputs_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_bReloadActive)
                return;

            if (e.NewValue != e.CurrentValue)
            {
                int iRow = 0;
                foreach (PDOITEM item in _PDOItems)
                {
                    if (item.Type == PDOTYPE.RX)
                    {
                        if (e.Index == iRow)
                        {
                            if (e.NewValue == CheckState.Checked)
                                item.iSm = item.iExpectedSm;
                            else
                                item.iSm = -1;

                            IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
                            if (connector != null)
                            {
                                _loadsave.SaveSMToConfig(item, connector);
                                _loadsave.SaveMappingToConfig(_PDOItems, item, connector);
                                // Clearing the flag keeps the next Paint from reloading over the
                                // state just written.
                                _bReload = false;
                            }
                        }
                        iRow += item.iPdoEntryCount + 1;
                    }
                }
                // Refreshes the exclusion labels and disabled rows for the new assignment, then
                // saves the primary project.
                ActualizeOutputs();
                ((IEngine)Evsatro.CYTATRO.AP.Deps.Engine).Projects.PrimaryProject.Save();
            }
        }

        /// <summary>
        /// Mirror of ShowOutputs for TX PDOs and the input sync managers, with the same row stride
        /// of iPdoEntryCount + 1.
        /// </summary>
        private void ShowInputs()
        {
            int iRow = 0;
            if (_editor != null)
                _editor.XmlHelper.HasSercos();

            this.SuspendLayout();
            _lvInputs.Items.Clear();
            foreach (PDOITEM item in _PDOItems)
            {
                if (item.Type == PDOTYPE.TX)
                {
                    _lvInputs.Items.Add(new ListViewItem(item.sName));
                    for (int i = 0; i < item.iPdoEntryCount; i++)
                    {
                        // A missing entry gets a placeholder row, so the row count always matches
                        // the stride.
                        string[] columns;
                        if (i < item.Entry.Count)
                        {
                            PDOITEMENTRY entry = item.Entry[i];
                            if (entry.uiIndex != 0)
                            {
                                // Same prefix stripping as in ShowOutputs: "LocalTypes:MyStruct"
                                // becomes "MyStruct".
                                string dataType = entry.sDataType.ToLower().StartsWith("localtypes:") ? entry.sDataType.Substring(11) : entry.sDataType;
                                columns = new string[] { entry.sName, dataType };
                            }
                            else
                            {
                                columns = new string[] { "---", "", "" };
                            }
                        }
                        else
                        {
                            columns = new string[] { "---", "" };
                        }
                        _lvInputs.Items.Add(new ListViewItem(columns));
                        _lvInputs.SetIndexDisabledState(iRow + i + 1, false);
                    }
                    _lvInputs.SetIndexDisabledState(iRow, false);
                    // The header is ticked when the PDO's iSm is one of the input sync managers.
                    if (_iInputSync.Contains(item.iSm))
                        _lvInputs.Items[iRow].Checked = true;
                    else
                        _lvInputs.Items[iRow].Checked = false;

                    iRow += item.iPdoEntryCount + 1;
                }
            }
            ActualizeInputs();
            this.ResumeLayout();
        }

        /// <summary>
        /// Same as ActualizeOutputs, but for unassigned TX PDOs checked against _iInputSync.
        /// PDODisableState looks for an excluding PDO among the assigned PDOs of both directions.
        /// </summary>
        private void ActualizeInputs()
        {
            this.SuspendLayout();
            int iRow = 0;
            foreach (PDOITEM item in _PDOItems)
            {
                if (item.Type == PDOTYPE.TX)
                {
                    if (!_iInputSync.Contains(item.iSm))
                    {
                        bool bDisabled;
                        uint uiExcluded;
                        IConverterToIEC converter = Evsatro.CYTATRO.AP.Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadecimal);
                        bDisabled = PDODisableState(item, out uiExcluded);
                        try
                        {
                            string sName = item.sName;
                            if (bDisabled)
                            {
                                string sExcluded = converter.GetInteger(uiExcluded, TypeClass.Int);
                                sName = sName + " (excluded by " + sExcluded + ")";
                            }
                            _lvInputs.Items[iRow] = new ListViewItem(sName);
                            for (int i = 0; i <= item.iPdoEntryCount; i++)
                                _lvInputs.SetIndexDisabledState(iRow + i, bDisabled);
                        }
                        catch
                        {
                        }
                    }
                    if (item.bMandatory)
                    {
                        for (int i = 0; i <= item.iPdoEntryCount; i++)
                            _lvInputs.SetIndexDisabledState(iRow + i, true);
                    }
                    iRow += item.iPdoEntryCount + 1;
                }
            }
            this.ResumeLayout();
        }

        /// <summary>
        /// Counterpart of the output handler for the input list. It finds the TX header at e.Index,
        /// sets iSm to iExpectedSm or -1, writes it to the connector, then runs ActualizeInputs and
        /// saves the project. _bReloadActive keeps it silent during Reload.
        /// </summary>
        private void _lvInputs_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_bReloadActive)
                return;

            if (e.NewValue != e.CurrentValue)
            {
                int iRow = 0;
                foreach (PDOITEM item in _PDOItems)
                {
                    if (item.Type == PDOTYPE.TX)
                    {
                        if (e.Index == iRow)
                        {
                            if (e.NewValue == CheckState.Checked)
                                item.iSm = item.iExpectedSm;
                            else
                                item.iSm = -1;

                            IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
                            if (connector != null)
                            {
                                _loadsave.SaveSMToConfig(item, connector);
                                _loadsave.SaveMappingToConfig(_PDOItems, item, connector);
                                _bReload = false;
                            }
                        }
                        iRow += item.iPdoEntryCount + 1;
                    }
                }
                ActualizeInputs();
                ((IEngine)Evsatro.CYTATRO.AP.Deps.Engine).Projects.PrimaryProject.Save();
            }
        }

        /// <summary>
        /// Lazy reload: runs Reload on the first paint and after any parameter change, then clears
        /// the flag.
        /// </summary>
        private void EthercatProcessDataSimplePage_Paint(object sender, PaintEventArgs e)
        {
            if (_bReload)
            {
                Reload();
                _bReload = false;
            }
        }

        /// <summary>
        /// Fixed identifier of this page; the page offers no icon and no help keyword.
        /// </summary>
        public string PageIdentifier
        {
            get { return "EthercatProcessDataSimpleEditorPage"; }
        }

        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        #region public class MultiCheckedListView : ListView

        /// <summary>
        /// ListView that paints its own rows. Header rows (one subitem) get a bold name and a check
        /// box, entry rows get columns of text, and alternating PDO groups get alternating
        /// backgrounds. Rows listed in _disabledIndices draw with darker text and can't change
        /// their check state.
        /// </summary>
        public class MultiCheckedListView : ListView
        {
            public MultiCheckedListView()
            {
                // The page's InitializeComponent later sets OwnerDraw to true on both lists.
                // UserPaint makes OnPaint do the row drawing, while DrawColumnHeader falls back to
                // default header drawing.
                this.OwnerDraw = false;
                this.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(this_DrawColumnHeader);

                this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                this.SetStyle(ControlStyles.DoubleBuffer, true);
                this.SetStyle(ControlStyles.UserPaint, true);
            }

            private void this_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
            {
                e.DrawDefault = true;
            }

            /// <summary>
            /// Return acts as a left click on the current selection, so it toggles a selected
            /// header row through OnMouseClick. Up invalidates the whole client area so the rows
            /// repaint.
            /// </summary>
            protected override void OnKeyDown(KeyEventArgs e)
            {
                if (e.KeyValue == 13) // Return-Key
                {
                    MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
                    this.OnMouseClick(args);
                }

                if (e.KeyValue == 38) // up Key
                {
                    this.Invalidate(this.ClientRectangle);
                }

                base.OnKeyDown(e);
            }
            /// <summary>
            /// With this false, a row toggles only when it is clicked while already selected, which
            /// _prevSelectedIndex tracks.
            /// </summary>
            private bool _checkOnClick;
            /// <summary>
            /// Holds row indices, not items, so a disabled mark stays on its index after the rows
            /// are rebuilt until SetIndexDisabledState clears it.
            /// </summary>
            private ArrayList _disabledIndices = new ArrayList();

            private int _prevSelectedIndex = -1;
            public int[] GetDisabledIndices()
            {
                return (int[])this._disabledIndices.ToArray(typeof(int));
            }

            public bool GetIndexDisabledState(int index)
            {
                return this._disabledIndices.Contains(index);
            }

            /// <summary>
            /// Adds an index at most once and removes it on false. Each call invalidates the whole
            /// client area.
            /// </summary>
            public void SetIndexDisabledState(int index, bool isDisabled)
            {
                if (isDisabled)
                {
                    if (!this._disabledIndices.Contains(index))
                    {
                        this._disabledIndices.Add(index);
                    }

                }
                else
                {
                    this._disabledIndices.Remove(index);
                }

                this.Invalidate(this.ClientRectangle);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Int32 iLoopCnt = 0;

                if(this.TopItem != null)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Window, e.ClipRectangle);
                    // Only rows near the clip region are drawn. The start row is the clip top
                    // divided by the row height, plus the top item index, minus 2 as a margin, and
                    // it is clamped at 0. Example: row height 17, clip Y 34 and top item 10 give
                    // iStart 2 + 10 − 2 = 10.
                    int iStart = (e.ClipRectangle.Y / this.TopItem.Bounds.Height) + this.TopItem.Index - 2;
                    if (iStart < 0) iStart = 0;

                    // iLoopCnt + 1 rows are drawn, capped at Items.Count. Example: a clip height
                    // of 170 with row height 17 gives iLoopCnt 11, so rows 10 to 21 are drawn.
                    iLoopCnt = (e.ClipRectangle.Height / this.TopItem.Bounds.Height) + 1;
                    for (int j = 0; j <= iLoopCnt && (iStart + j) < Items.Count; j++)
                    {
                        ListViewItem item = Items[iStart + j];
                        ListViewItemStates states = 0;
                        if (item.Selected)
                            states |= ListViewItemStates.Selected;
                        if (item.Checked)
                            states |= ListViewItemStates.Checked;
                        // Draw item
                        DrawListViewItemEventArgs args = new DrawListViewItemEventArgs(
                            e.Graphics, item, item.Bounds, item.Index, states);

                        RedrawItem(item, args);
                    }
                }
                base.OnPaint(e);

                if (this.GridLines && this.Columns.Count > 0)
                {
                    int x = 0;
                    for (int i = 0; i < this.Columns.Count; i++)
                    {
                        int wt = this.Columns[i].Width;
                        Rectangle r = new Rectangle(x, e.ClipRectangle.Y, wt - 2, e.ClipRectangle.Height);
                        Pen p = new Pen(SystemBrushes.Control);
                        e.Graphics.DrawLine(p, r.Right, r.Top, r.Right, r.Bottom);
                        x += wt;
                    }
                }
            }

            /// <summary>
            /// The background alternates per PDO group. bOdd flips at each single-subitem row from
            /// 0 up to this index, so a header and its entries share a colour. Example: headers at
            /// rows 0 and 3 give Window for rows 0–2 and Control for rows 3 onward.
            /// </summary>
            private void RedrawItem(object sender, DrawListViewItemEventArgs e)
            {
                ListViewItem lvItem = e.Item;
                bool bOdd = false;
                for (int i = 0; i <= lvItem.Index; i++)
                {
                    if (this.Items[i].SubItems.Count == 1)
                        bOdd = !bOdd;
                }

                Rectangle rect = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);

                if (bOdd)
                    e.Graphics.FillRectangle(SystemBrushes.Window, rect);
                else
                    e.Graphics.FillRectangle(SystemBrushes.Control, rect);

                // The check box is 15x15 inflated by −1, which gives 13x13 at Left+1, Top+1. The
                // text area starts at its right edge, Left+14.
                Rectangle box = new Rectangle(e.Bounds.Left, e.Bounds.Top, 15, 15);
                box.Inflate(-1, -1);


                Rectangle rectBounds = new Rectangle(box.Right, e.Bounds.Top, e.Bounds.Width - box.Width - 1, e.Bounds.Height);

                Brush textbrush = SystemBrushes.ControlText;

                // Draw the background of the item.
                if ((e.State & ListViewItemStates.Selected) != 0)
                {
                    // Selected rows get a Control fill and a ControlDark outline over the text
                    // area only, not over the check box.
                    e.Graphics.FillRectangle(SystemBrushes.Control, rectBounds);
                    Pen selectPen = new Pen(SystemBrushes.ControlDark);
                    e.Graphics.DrawRectangle(selectPen, rectBounds.X, rectBounds.Y, rectBounds.Width - 1, rectBounds.Height - 1);
                }

                // Disabled rows draw their text in ControlDarkDark.
                if (this._disabledIndices.Contains(e.Item.Index))
                {
                    textbrush = new SolidBrush(SystemColors.ControlDarkDark);
                }
                // Draw the text of Subitems.
                int x = rectBounds.X;
                int y = rectBounds.Y;
                for (int i = 0; i < lvItem.SubItems.Count; i++)
                {
                    Font font;
                    // Header rows, the only rows with one subitem, use a bold font.
                    if (lvItem.SubItems.Count == 1)
                        font = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Bold);
                    else
                        font = this.Font;

                    int iColWidth;
                    try
                    {
                        // The first column is 16 pixels narrower to leave room for the check box.
                        // When a row has more subitems than columns, Columns[i] throws and a width
                        // of 100 is used.
                        iColWidth = this.Columns[i].Width;
                        if (i == 0)
                            iColWidth -= 16;
                    }
                    catch
                    {
                        iColWidth = 100;
                    }

                    Rectangle namebox = new Rectangle(x + 1, y, iColWidth - 1, this.Font.Height);

                    String colWidth = lvItem.SubItems[i].Text;

                    e.Graphics.DrawString(colWidth, font, textbrush, namebox);

                    x += iColWidth;
                }
                // Draw CheckBox.
                ButtonState state = ButtonState.Flat;

                if (lvItem.Checked)
                    state |= ButtonState.Checked;

                // Only header rows get a check box; entry rows show no check state.
                if (lvItem.SubItems.Count == 1)
                    ControlPaint.DrawCheckBox(e.Graphics, box, state);

                // Draw the focus rectangle
                if ((e.State & ListViewItemStates.Focused) != 0)
                    ControlPaint.DrawFocusRectangle(e.Graphics, rectBounds);
            }

            public bool CheckOnClick
            {
                get
                {
                    return this._checkOnClick;
                }
                set
                {
                    this._checkOnClick = value;
                }
            }

            /// <summary>
            /// For a disabled row, the requested value is replaced by the current one and
            /// base.OnItemCheck is skipped. The ItemCheck event is therefore not raised, and the
            /// page handlers never see the attempt. For other rows the base raises ItemCheck with
            /// the proposed value.
            /// </summary>
            protected override void OnItemCheck(ItemCheckEventArgs ice)
            {
                if (this._disabledIndices.Contains(ice.Index))
                {
                    ice.NewValue = ice.CurrentValue;
                }
                else
                {
                    base.OnItemCheck(ice);
                }

                this.Invalidate(this.ClientRectangle);
            }

            /// <summary>
            /// Toggles only single-subitem rows, on a left click, and only when CheckOnClick is set
            /// or the same row was clicked last time. The new state passes through OnItemCheck
            /// first, and Checked is then set from ice.NewValue, so a disabled row keeps its state.
            /// </summary>
            protected override void OnMouseClick(MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left && this.SelectedIndices.Count > 0)
                {
                    int index = this.SelectedIndices[0];
                    if (this._checkOnClick || _prevSelectedIndex == index)
                    {
                        if (this.Items[index].SubItems.Count <= 1)
                        {
                            CheckState next;
                            CheckState lvIcurCheckState = this.Items[index].Checked ? CheckState.Checked : CheckState.Unchecked;
                            next = lvIcurCheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
                            ItemCheckEventArgs ice = new ItemCheckEventArgs(index, next, lvIcurCheckState);
                            this.OnItemCheck(ice);
                            this.Items[index].Checked = (ice.NewValue == CheckState.Checked);
                        }
                    }
                    // Updated on every left click that has a selection, whether or not a toggle
                    // happened.
                    this._prevSelectedIndex = index;
                }
            }
        }
        #endregion


        #region public class MultiCheckedListBox : ListBox
        /// <summary>
        /// ListBox that keeps its check states in _CheckItems, keyed by item index. Items may be
        /// strings, string arrays or ArrayLists; OnMeasureItem and OnDrawItem size and draw them,
        /// and these overrides take effect only when DrawMode is set to an owner-draw mode.
        /// </summary>
        public class MultiCheckedListBox : ListBox
        {
            private bool _checkOnClick;
            private bool _threeDCheckBoxes;

            public event ItemCheckEventHandler ItemCheck;

            private ArrayList _CheckItems = new ArrayList();

            private int _prevSelectedIndex = -1;

            private ArrayList _Columns = new ArrayList();

            /// <summary>
            /// Holds ColumnHeader objects used only for their widths: by CalcHorizontalExtent and
            /// for column positions in OnDrawItem.
            /// </summary>
            public ArrayList Columns
            {
                get { return _Columns; }
            }

            /// <summary>
            /// Sums the column widths into HorizontalExtent; widths 120 and 80 give 200.
            /// </summary>
            public void CalcHorizontalExtent()
            {
                int wt = 0;
                for (int i = 0; i < _Columns.Count; i++)
                {
                    ColumnHeader ch = (ColumnHeader)_Columns[i];
                    wt += ch.Width;
                }

                this.HorizontalExtent = wt;

                this.Invalidate();
            }

            private ArrayList _disabledIndices = new ArrayList();
            public int[] GetDisabledIndices()
            {
                return (int[])this._disabledIndices.ToArray(typeof(int));
            }

            public bool GetIndexDisabledState(int index)
            {
                return this._disabledIndices.Contains(index);
            }

            public void SetIndexDisabledState(int index, bool isDisabled)
            {
                if (isDisabled)
                {
                    if (!this._disabledIndices.Contains(index))
                    {
                        this._disabledIndices.Add(index);
                    }

                }
                else
                {
                    this._disabledIndices.Remove(index);
                }

                this.Invalidate(this.ClientRectangle);
            }


            public MultiCheckedListBox()
            {
            }

            /// <summary>
            /// Only One and None are accepted; the multi-select modes throw ArgumentException, so
            /// SelectedIndices[0] in OnClick is the only selection.
            /// </summary>
            public override SelectionMode SelectionMode
            {
                set
                {
                    if (value != SelectionMode.One && value != SelectionMode.None)
                        throw new ArgumentException();

                    base.SelectionMode = value;
                }
            }
            public bool CheckOnClick
            {
                get
                {
                    return this._checkOnClick;
                }
                set
                {
                    this._checkOnClick = value;
                }
            }

            public bool ThreeDCheckBoxes
            {
                get
                {
                    return this._threeDCheckBoxes;
                }
                set
                {
                    if (this._threeDCheckBoxes != value)
                    {
                        this._threeDCheckBoxes = value;
                        this.Invalidate();
                    }
                }
            }

            public void SetItemChecked(int index, bool value)
            {
                SetItemCheckState(index, value ? CheckState.Checked : CheckState.Unchecked);
            }

            /// <summary>
            /// Disabled indices are ignored without error. ItemCheck is raised with the new and old
            /// state before _CheckItems changes, and the stored state is always the passed value.
            /// Checked adds the index once; any other value, Indeterminate included, removes it.
            /// </summary>
            public void SetItemCheckState(int index, CheckState value)
            {
                if (index < 0 || index > this.Items.Count)
                    throw new ArgumentException();

                if (this._disabledIndices.Contains(index))
                {
                    return;
                }

                CheckState curValue = this.GetItemCheckState(index);
                ItemCheckEventArgs e = new ItemCheckEventArgs(index, value, curValue);

                if (this.ItemCheck != null)
                    ItemCheck(this, e);

                if (value == CheckState.Checked)
                {
                    if (!this._CheckItems.Contains(index))
                        this._CheckItems.Add(index);
                }
                else
                {
                    this._CheckItems.Remove(index);
                }

                this.Invalidate(this.ClientRectangle);
            }

            public bool GetItemChecked(int index)
            {
                return this._CheckItems.Contains(index);
            }

            /// <summary>
            /// Only Checked or Unchecked is ever returned.
            /// </summary>
            public CheckState GetItemCheckState(int index)
            {
                if (!this._CheckItems.Contains(index))
                    return CheckState.Unchecked;
                return CheckState.Checked;
            }


            /// <summary>
            /// Draws in this order: window background, selection highlight, text, check box, focus
            /// rectangle, then an overlay over the whole item if it is disabled.
            /// </summary>
            protected override void OnDrawItem(DrawItemEventArgs e)
            {
                bool bFirst = true;

                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);

                Rectangle box = new Rectangle(e.Bounds.Left, e.Bounds.Top, 15, 15);
                box.Inflate(-1, -1);

                Rectangle rectBounds = new Rectangle(box.Right, e.Bounds.Top, e.Bounds.Width - box.Width - 1, e.Bounds.Height);

                Brush textbrush = SystemBrushes.HighlightText;

                // Draw the background of the item.
                if ((e.State & DrawItemState.Selected) != 0)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, rectBounds);
                }
                else
                {
                    textbrush = SystemBrushes.ControlText;
                }

                // Draw the text of Subitems.
                int y = rectBounds.Y;


                // An ArrayList item draws each nested ArrayList as one line of columns, with
                // widths from _Columns and 50 when an index has no column. Each string element is
                // drawn as one line, the first string in bold.
                if (Items[e.Index].GetType() == typeof(ArrayList))
                {
                    ArrayList itemImport = (ArrayList)Items[e.Index];

                    for (int i = 0; i < itemImport.Count; i++)
                    {
                        if (itemImport[i].GetType() == typeof(ArrayList))
                        {
                            ArrayList subitemImport = ((ArrayList)itemImport[i]);
                            int iXPos = rectBounds.X;

                            for (int j = 0; j < subitemImport.Count; j++)
                            {
                                int colWidth;
                                try
                                {
                                    colWidth = ((ColumnHeader)this._Columns[j]).Width;
                                }
                                catch
                                {
                                    colWidth = 50;
                                }
                                Rectangle namebox = new Rectangle(iXPos, y, colWidth, this.Font.Height);

                                string s = (string)subitemImport[j];

                                e.Graphics.DrawString(s, this.Font, textbrush, namebox);

                                iXPos += colWidth;
                            }

                            y += this.Font.Height;
                        }
                        if (itemImport[i].GetType() == typeof(string))
                        {
                            Font f;
                            if (bFirst)
                            {
                                f = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Bold);
                                bFirst = false;
                            }
                            else
                            {
                                f = this.Font;
                            }
                            string s = ((string)itemImport[i]);
                            e.Graphics.DrawString(s, f, textbrush, rectBounds.X, y);
                            y += this.Font.Height;
                        }
                    }
                }

                // A plain string item is drawn as one line in the normal font.
                if (Items[e.Index].GetType() == typeof(string))
                {
                    string s = ((string)Items[e.Index]);
                    e.Graphics.DrawString(s, this.Font, textbrush, rectBounds.X, y);
                    y += this.Font.Height;
                }


                // A string[] item draws one line per element, the first in bold.
                if (Items[e.Index].GetType() == typeof(string[]))
                {
                    foreach (string s in (string[])Items[e.Index])
                    {
                        Font f;
                        if (bFirst)
                        {
                            f = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Bold);
                            bFirst = false;
                        }
                        else
                        {
                            f = this.Font;
                        }
                        e.Graphics.DrawString(s, f, textbrush, rectBounds.X, y);
                        y += this.Font.Height;
                    }
                }

                // Draw CheckBox.
                ButtonState state = ButtonState.Normal;

                if (!this._threeDCheckBoxes)
                    state |= ButtonState.Flat;

                if (this._CheckItems.Contains(e.Index))
                    state |= ButtonState.Checked;

                ControlPaint.DrawCheckBox(e.Graphics, box, state);

                // Draw the focus rectangle
                if ((e.State & DrawItemState.Focus) != 0)
                    ControlPaint.DrawFocusRectangle(e.Graphics, rectBounds);

                // BackColor at alpha 160, so disabled items show faded rather than hidden.
                if (this._disabledIndices.Contains(e.Index))
                {
                    // overlay disabled items with semi-transparent BackColor
                    using (Brush brush = new SolidBrush(Color.FromArgb(160, this.BackColor)))
                        e.Graphics.FillRectangle(brush, e.Bounds);
                }
            }

            /// <summary>
            /// The height is Font.Height times the element count for ArrayList and string[] items,
            /// and one Font.Height for a string. Example: a 3-element string[] with a 13-pixel font
            /// gives 39.
            /// </summary>
            protected override void OnMeasureItem(MeasureItemEventArgs e)
            {
                base.OnMeasureItem(e);

                if (Items[e.Index].GetType() == typeof(ArrayList))
                {
                    ArrayList itemImport = (ArrayList)Items[e.Index];
                    e.ItemHeight = this.Font.Height * itemImport.Count;
                }
                if (Items[e.Index].GetType() == typeof(string))
                {
                    e.ItemHeight = this.Font.Height;
                }
                if (Items[e.Index].GetType() == typeof(string[]))
                {
                    string[] text = (string[])Items[e.Index];
                    e.ItemHeight = this.Font.Height * text.Length;
                }
            }

            /// <summary>
            /// Toggles the selected item when CheckOnClick is set or the item is clicked while
            /// already selected. The virtual OnItemCheck runs first; then SetItemChecked flips the
            /// stored state and raises ItemCheck.
            /// </summary>
            protected override void OnClick(EventArgs e)
            {
                if (this.SelectedIndices.Count > 0)
                {
                    int index = this.SelectedIndices[0];
                    if (this._checkOnClick || this._prevSelectedIndex == index)
                    {
                        CheckState next;
                        CheckState curValue = this.GetItemCheckState(index);

                        next = curValue == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
                        ItemCheckEventArgs ice = new ItemCheckEventArgs(index, curValue, next);

                        this.OnItemCheck(ice);

                        this.SetItemChecked(index, !this._CheckItems.Contains(index));
                    }
                    this._prevSelectedIndex = index;
                }
            }

            /// <summary>
            /// Empty hook for derived classes; the ItemCheck event is raised from
            /// SetItemCheckState, not here.
            /// </summary>
            protected virtual void OnItemCheck(ItemCheckEventArgs ice)
            {
            }
        }

        #endregion

        /// <summary>
        /// The end of the Modbus address area: the address allocation keeps an address below it
        /// (051's ModbusHelper holds the same value).
        /// </summary>
        internal static decimal ModbusEndAddress
        {
            get { return 81920; }
        }
    }
}
