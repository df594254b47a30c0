/*
 * A wizard page that lists the slave device types a fieldbus master may host and lets the user
 * pick how many of each to add. When the chosen master's type changes, UpdateControlsState
 * rebuilds the grid from the device repository. It keeps only the devices the constraint service
 * accepts under the PLC and master, and caps each row by its include filter's MaxCount, which
 * defaults to 99. Editing a quantity updates the total label and sets an error when the total
 * exceeds the parent's MaxChildrenCount; HasError reports that error to the wizard.
 * AddFieldbusSlaves then turns the grid into named NewDeviceData entries, advancing a
 * per-base-name counter shared by the caller, and files them under the master's interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using CodeObject;
using DeviceService;
using NetExtensions;
using Evsatro.DiagramEditor;
using Evsatro.Devices;
using Evsatro.Devices.Wizard;
using Evsatro.Forms.BaseForms.Wizard;
using Evsatro.Resources;
using static Evsatro.Forms.AP;
using IDeviceRepository = _3S.ElreVia.DeviceObject.IDeviceRepository;

namespace Evsatro.Forms.Wizard
{
    public class FieldbusSlavesConfigurationControl : UserControl, IWizardPage, IWizardPageRequiresModel, IWizardPageRequiresFieldbusMaster, IFieldbusSlavesConfig
    {
        public FieldbusSlavesConfigurationControl()
        {
            InitializeComponent();

            // Returning here at design time leaves includeCountSuffixCache null, so
            // AddFieldbusSlaves and IncludeCountSuffix cannot run on a designer instance.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }

            type.HeaderText = Strings.WizardForm_FieldbusDeviceType;
            quantity.HeaderText = Strings.WizardForm_FieldbusDeviceQuantity;
            slavesGrid.Height = 350;

            // Lookups use the supplied comparer's equality rather than reference identity of the
            // identification objects.
            includeCountSuffixCache = new Dictionary<IDeviceIdentification, bool>(new DeviceIdentificationEqualityComparer());
        }

        public FieldbusSlavesConfigurationControl(Guid pageGuid)
            : this()
        {
            // _guid is static, so each construction with a page guid overwrites WizardPageId for
            // every instance; the last one constructed wins.
            _guid = pageGuid;
        }

        private static Guid _guid = Guid.Empty;
        private readonly Dictionary<IDeviceIdentification, bool> includeCountSuffixCache;

        public static Guid WizardPageId { get { return _guid; } }

        public bool IsHiddenPage
        {
            get { return _isHiddenPage; }
            set { _isHiddenPage = value; }
        }

        public bool HasError
        {
            // A hidden page reports no error, whatever _hasError holds.
            get
            {
                if (IsHiddenPage)
                {
                    return false;
                }

                return _hasError;
            }
        }

        public bool IsPageEmpty
        {
            get
            {
                // The page is empty for a Nexto PLC, for master type None, or for a ModbusTCPSlave
                // master; any other master on a non-Nexto PLC makes it non-empty. With no master
                // set on a non-Nexto PLC, the null type differs from None, so the second test
                // returns false.
                if (!CoDeSysDeviceHelper.IsNextoPlcDevice(WizardModel?.PlcIdentification) &&
                    WizardFieldbusMaster?.Master.Type != FieldbusType.None)
                {
                    return WizardFieldbusMaster?.Master.Type == FieldbusType.ModbusTCPSlave;
                }

                return true;
            }
        }

        public IWizardModel WizardModel { get; set; }

        public IWizardFieldbusMaster WizardFieldbusMaster { get; set; }

        public void UpdateControlsState(string profileName, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
        {
            // The grid is rebuilt only when the master type differs from the last one seen, so
            // repeated calls keep the user's quantities. A rebuild resets every quantity to 0.
            // Because the stored type starts as None, a first call with a None master does
            // nothing.
            if (oldFieldbusMasterType != WizardFieldbusMaster?.Master.Type)
            {
                if (WizardFieldbusMaster.Master.Type != FieldbusType.None)
                {
                    lblInfoFieldbusConfig.Text =
                        string.Format(System.Globalization.CultureInfo.InvariantCulture,
                            Strings.WizardForm_FieldbusSlaveInfo, WizardFieldbusMaster.InterfaceName,
                            WizardFieldbusMaster.Master);

                    // The last entry of the master's DeviceData is the parent against which
                    // children are checked.
                    FillSlavesGrid(WizardModel.PlcIdentification,
                        WizardFieldbusMaster.Master.DeviceData.Last().DeviceIdentification,
                        WizardFieldbusMaster.Master.Type);
                }

                oldFieldbusMasterType = WizardFieldbusMaster.Master.Type;
            }
        }

        public void AddFieldbusSlaves(List<WizardFieldbusDevices> newSlaves, Dictionary<string, int> countCache)
        {
            // Each call appends exactly one level, even when no rows yield devices.
            var newLevel = new WizardFieldbusDevices();

            var lastAddedChildren = new List<NewDeviceData>();

            foreach (DataGridViewRow row in slavesGrid.Rows)
            {
                var deviceIdentification = (row.Cells[0].Value as SlaveData).DeviceIdentification;

                // Rows whose device the repository no longer finds are skipped and leave the
                // counter for their base name untouched.
                var device = Deps.DeviceRepository.GetDevice(deviceIdentification);

                if (device == null)
                {
                    continue;
                }

                var includeCountSuffix = IncludeCountSuffix(deviceIdentification);

                var deviceBaseName = Deps.GetDeviceBaseName.Execute(device.DeviceInfo);
                // countCache carries the number already used per base name across calls. Example:
                // with countCache["Dev"] = 2 and a quantity of 3, the names are Dev_3, Dev_4 and
                // Dev_5, and the cache becomes 5. Without a suffix, all three are named Dev.
                var filterCount = countCache.GetValueOrDefault(deviceBaseName);

                var countToAdd = Convert.ToInt32((row.Cells[1] as DataGridViewNumericUpDownCell).Value,
                    System.Globalization.CultureInfo.InvariantCulture);
                for (var i = 1; i <= countToAdd; i++)
                {
                    var filterCountValue = filterCount + i;
                    var deviceName = includeCountSuffix ? $"{deviceBaseName}_{filterCountValue}" : deviceBaseName;
                    var newDeviceData = new NewDeviceData(deviceIdentification, deviceName);
                    lastAddedChildren.Add(newDeviceData);
                }

                // This runs even for a quantity of 0, which stores the current count, or 0 if the
                // name was absent.
                countCache[deviceBaseName] = filterCount + countToAdd;
            }

            // The interface name selects the target list; for any other name the collected
            // children are dropped and an empty level is still added.
            switch (WizardFieldbusMaster.InterfaceName)
            {
                case "COM 2":
                    newLevel.COM2.AddRange(lastAddedChildren);
                    break;
                case "COM 3":
                    newLevel.COM3.AddRange(lastAddedChildren);
                    break;
                case "LAN A":
                    newLevel.LANA.AddRange(lastAddedChildren);
                    break;
                case "LAN B":
                    newLevel.LANB.AddRange(lastAddedChildren);
                    break;
                case "CAN":
                    newLevel.CANBus.AddRange(lastAddedChildren);
                    break;
            }

            newSlaves.Add(newLevel);
        }

        private static bool IsEthercaType(FieldbusType type)
        {
            return type == FieldbusType.EtherCATSoftmotion ||
                   type == FieldbusType.EtherCAT;
        }

        private static bool IsCanOpenType(FieldbusType type)
        {
            return type == FieldbusType.CANOpenSoftmotion ||
                   type == FieldbusType.CANOpen;
        }

        /// <summary>
        /// EtherCAT parents accept only child type 65 and CANopen parents only type 18; every other
        /// parent type accepts any child type.
        /// </summary>
        private static bool IsChildAllowed(FieldbusType parentType, int childDeviceType)
        {
            return (!IsEthercaType(parentType) || childDeviceType == 65) &&
                   (!IsCanOpenType(parentType) || childDeviceType == 18);
        }

        /// <summary>
        /// The value stored in a grid row's first cell. ToString supplies the displayed device
        /// name, and Maximum caps the row's quantity.
        /// </summary>
        class SlaveData
        {
            public SlaveData(IDeviceIdentification plcDeviceIdent, IDeviceIdentification parentDeviceIdent,
                IDeviceDescription device)
            {
                _deviceDescription = device;

                _maximum = 99;

                var deviceRelationship =
                    Deps.DeviceConstraintsService.GetDeviceRelationship(plcDeviceIdent, parentDeviceIdent);
                var parentFilterIncludes = deviceRelationship
                    .Filter.Includes;

                // The first include that matches the device decides: its MaxCount becomes the cap,
                // or, if it has none, the default 99 stays; later includes are ignored.
                foreach (var include in parentFilterIncludes)
                {
                    if (!include.MatchDevice(device.DeviceIdentification))
                    {
                        continue;
                    }

                    if (!include.MaxCount.HasValue)
                    {
                        break;
                    }

                    _maximum = include.MaxCount.Value;
                    break;
                }
            }

            public override string ToString()
            {
                return _deviceDescription.DeviceInfo.Name;
            }

            public IDeviceIdentification DeviceIdentification => _deviceDescription.DeviceIdentification;

            public int Maximum => _maximum;

            private IDeviceDescription _deviceDescription;
            private int _maximum;
        }

        /// <summary>
        /// Memoised per device identification. The result is true when any registered name provider
        /// asks for a suffix, and false when there are no providers.
        /// </summary>
        private bool IncludeCountSuffix(IDeviceIdentification deviceIdentification)
        {
            bool includeCountSuffix;
            if (includeCountSuffixCache.TryGetValue(deviceIdentification, out includeCountSuffix))
            {
                return includeCountSuffix;
            }

            includeCountSuffix =
                Deps.WizardDeviceNameProviders.Any(p => p.IncludeCountSufix(deviceIdentification));

            includeCountSuffixCache[deviceIdentification] = includeCountSuffix;
            return includeCountSuffix;
        }

        private void FillSlavesGrid(IDeviceIdentification plcDeviceIdent, IDeviceIdentification parentDeviceIdent,
            FieldbusType parentType = FieldbusType.None)
        {
            var devices = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>()
                .GetAllDevices().Cast<IDeviceDescription>();

            // The lambda shares this one captured variable. It is assigned by the out argument on
            // each evaluation and read straight after, so each device is judged on its own result.
            var acceptable = false;

            // The query is lazy and runs only in the foreach below, after the rows are cleared.
            // Each surviving device builds a SlaveData, which queries the relationship again for
            // its own cap.
            var slaveDatas = devices.Where(device => IsChildAllowed(parentType, device.DeviceIdentification.Type)).Where(
                    device =>
                        Deps.DeviceConstraintsService.VerifyParentChildRelationshipForPlc(plcDeviceIdent,
                            parentDeviceIdent, device.DeviceIdentification, out acceptable) && acceptable)
                .OrderBy(device => device.DeviceInfo.Name)
                .Select(device => new SlaveData(plcDeviceIdent, parentDeviceIdent, device));

            var parentRelationship =
                Deps.DeviceConstraintsService.GetDeviceRelationship(plcDeviceIdent, parentDeviceIdent);

            // A null here means no relationship or filter was found, and no total limit is
            // enforced.
            maxChildrenCount = parentRelationship?.Filter?.MaxChildrenCount;

            slavesGrid.Rows?.Clear();

            foreach (var slave in slaveDatas)
            {
                var rowIdx = slavesGrid.Rows.Add();
                slavesGrid.Rows[rowIdx].Cells[0].Value = slave;
                var cellCount = slavesGrid.Rows[rowIdx].Cells[1] as DataGridViewNumericUpDownCell;
                cellCount.Maximum = slave.Maximum;
                cellCount.Value = 0;
            }
        }

        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != 1)
            {
                return;
            }

            var totalCount = CalculateTotalSlaves(e.ColumnIndex);

            // Convert.ToDecimal turns a null count into 0, which is why the comparison below also
            // tests maxChildrenCount for null. Example: limit 10 and quantities 7 and 5 give a
            // total of 12, which sets the error.
            decimal? maxChildCount =
                Convert.ToDecimal(maxChildrenCount, System.Globalization.CultureInfo.InvariantCulture);

            labelTotalSlaves.Text =
                string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    Strings.WizardForm_FieldbusSlaveQuantity, totalCount);

            if (maxChildrenCount != null && totalCount > maxChildCount)
            {
                UpdatePrevNextButtons(true, Strings.WizardForm_FieldbusSlavesError, maxChildCount);
            }
            else
            {
                UpdatePrevNextButtons(false);
            }

            // Rows above their own maximum are clamped with a warning. Assigning the clamped value
            // raises this handler again, which recomputes the total from the clamped figures.
            foreach (DataGridViewRow row in slavesGrid.Rows)
            {
                var cellQuantity = row.Cells[e.ColumnIndex] as DataGridViewNumericUpDownCell;
                var cellMaximumValue = cellQuantity.Maximum;
                if (Convert.ToInt32(cellQuantity.Value, System.Globalization.CultureInfo.InvariantCulture) <=
                    cellMaximumValue)
                {
                    continue;
                }

                var deviceName = row.Cells[0].Value.ToString();
                var message = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    Strings.WizardForm_FieldbusSlaveQuantityError, deviceName, cellMaximumValue);
                AP.MessageService.Warning(message);
                cellQuantity.Value = cellMaximumValue;

                // If the re-entered handler left an error in place, it is kept; otherwise the
                // error state is cleared.
                if (_hasError)
                {
                    return;
                }

                UpdatePrevNextButtons(false);
            }
        }

        private decimal CalculateTotalSlaves(int columnQuantity)
        {
            // Sums the given column over all rows; a null cell value converts to 0.
            return slavesGrid.Rows.Cast<DataGridViewRow>().Sum(row =>
                Convert.ToDecimal((row.Cells[columnQuantity] as DataGridViewNumericUpDownCell).Value,
                    System.Globalization.CultureInfo.InvariantCulture));
        }

        private void UpdatePrevNextButtons(bool hasError, string msg = null,
            decimal? max = null)
        {
            // Any earlier error icon is removed on every call, so only the latest message shows,
            // next to the total label.
            errorProvider.Clear();
            if (msg != null)
            {
                var message = string.Format(System.Globalization.CultureInfo.InvariantCulture, msg, max);
                errorProvider.SetError(labelTotalSlaves, message);
            }

            // _hasError is set before the refresh, so HasError already returns the new value when
            // the wizard updates its buttons.
            _hasError = hasError;

            this.GetWizardControl(this)?.UpdatePrevNextButtons();
        }

        private bool IsQuantityCell(int quantityColumn, int quantityRow)
        {
            // Row index -1 is the header row, so header clicks and painting are excluded.
            return quantityColumn == 1 && quantityRow != -1;
        }

        private void SlavesGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (IsQuantityCell(e.ColumnIndex, e.RowIndex))
            {
                // The grid's EditMode is EditProgrammatically, so this call is the only way a
                // quantity editor opens; a single click starts it.
                slavesGrid.BeginEdit(true);
            }
        }

        private void SlavesGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (IsQuantityCell(e.ColumnIndex, e.RowIndex))
            {
                // Setting the selection colours equal to the background hides selection
                // highlighting: quantity cells stay white, and other cells stay grey.
                e.CellStyle.BackColor = Color.White;
                e.CellStyle.SelectionBackColor = e.CellStyle.BackColor;
                e.CellStyle.SelectionForeColor = Color.Black;
            }
            else
            {
                e.CellStyle.BackColor = Color.FromArgb(225, 225, 225);
                e.CellStyle.SelectionBackColor = e.CellStyle.BackColor;
                e.CellStyle.SelectionForeColor = Color.Black;
            }
        }

        #region Designer

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(FieldbusSlavesConfigurationControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 =
                new System.Windows.Forms.DataGridViewCellStyle();
            this.lblInfoFieldbusConfig = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.slavesGrid = new System.Windows.Forms.DataGridView();
            this.type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.quantity = new Evsatro.Forms.DataGridViewNumericUpDownColumn();
            this.labelTotalSlaves = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewNumericUpDownColumn1 = new Evsatro.Forms.DataGridViewNumericUpDownColumn();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.slavesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblInfoFieldbusConfig
            // 
            resources.ApplyResources(this.lblInfoFieldbusConfig, "lblInfoFieldbusConfig");
            this.lblInfoFieldbusConfig.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.SetColumnSpan(this.lblInfoFieldbusConfig, 2);
            this.lblInfoFieldbusConfig.Name = "lblInfoFieldbusConfig";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblInfoFieldbusConfig, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.slavesGrid, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelTotalSlaves, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // slavesGrid
            // 
            this.slavesGrid.AllowUserToAddRows = false;
            this.slavesGrid.AllowUserToDeleteRows = false;
            this.slavesGrid.AllowUserToResizeColumns = false;
            this.slavesGrid.AllowUserToResizeRows = false;
            this.slavesGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.slavesGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.slavesGrid.BackgroundColor = System.Drawing.SystemColors.Control;
            this.slavesGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.slavesGrid, "slavesGrid");
            this.slavesGrid.ColumnHeadersHeightSizeMode =
                System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.slavesGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[]
            {
                this.type,
                this.quantity
            });
            this.tableLayoutPanel1.SetColumnSpan(this.slavesGrid, 2);
            this.slavesGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.slavesGrid.EnableHeadersVisualStyles = false;
            this.slavesGrid.GridColor = System.Drawing.Color.LightGray;
            this.slavesGrid.Name = "slavesGrid";
            this.slavesGrid.RowHeadersVisible = false;
            this.slavesGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.slavesGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SlavesGrid_CellClick);
            this.slavesGrid.CellPainting +=
                new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.SlavesGrid_CellPainting);
            this.slavesGrid.CellValueChanged +=
                new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellValueChanged);
            // 
            // type
            // 
            resources.ApplyResources(this.type, "type");
            this.type.Name = "type";
            this.type.ReadOnly = true;
            this.type.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.type.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // quantity
            // 
            resources.ApplyResources(this.quantity, "quantity");
            this.quantity.Name = "quantity";
            this.quantity.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // labelTotalSlaves
            // 
            resources.ApplyResources(this.labelTotalSlaves, "labelTotalSlaves");
            this.labelTotalSlaves.Name = "labelTotalSlaves";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewNumericUpDownColumn1
            // 
            resources.ApplyResources(this.dataGridViewNumericUpDownColumn1, "dataGridViewNumericUpDownColumn1");
            this.dataGridViewNumericUpDownColumn1.Name = "dataGridViewNumericUpDownColumn1";
            this.dataGridViewNumericUpDownColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // FieldbusSlavesConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FieldbusSlavesConfigurationControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.slavesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label lblInfoFieldbusConfig;
        private TableLayoutPanel tableLayoutPanel1;
        private DataGridView slavesGrid;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewNumericUpDownColumn dataGridViewNumericUpDownColumn1;
        /// <summary>
        /// The type column at index 0 holds SlaveData values, and the quantity column at index 1 is
        /// the one the handlers address by that index.
        /// </summary>
        private DataGridViewTextBoxColumn type;
        private DataGridViewNumericUpDownColumn quantity;
        private Label labelTotalSlaves;

        #endregion

        private bool _isHiddenPage = false;
        private bool _hasError = false;
        /// <summary>
        /// Starts as None, which UpdateControlsState compares against to decide whether to rebuild.
        /// </summary>
        private FieldbusType oldFieldbusMasterType = FieldbusType.None;
        /// <summary>
        /// The limit on the sum of all quantities; null means unlimited.
        /// </summary>
        private int? maxChildrenCount;
        private IContainer components;
        private ErrorProvider errorProvider;
    }
}
