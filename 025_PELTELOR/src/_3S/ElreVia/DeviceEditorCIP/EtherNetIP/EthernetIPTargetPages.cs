/*
 * Three editor pages of an EtherNet/IP target, each a UserControl that reads and changes the
 * editor's shared EthernetIPTargetModel. Every page subscribes to the model's PropertyChanged and
 * rebuilds itself in Fill, so a model change refreshes all pages. The connections page applies its
 * button and IP address edits through Commit, which changes the model and then saves the device.
 * The assemblies page saves whenever its parameter nodes change. The parameters page only lists
 * the EDS parameters that carry a CIP path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using _3S.ElreVia.Controls.Controls;
using _3S.ElreVia.DeviceEditor;

namespace _3S.ElreVia.DeviceEditorCIP.EtherNetIP
{
    /// <summary>
    /// The connections page of the EtherNet/IP target editor: the IP address, the connections with
    /// their RPI and sizes, the connections of the EDS to add, and the configuration parameters of
    /// the connections.
    /// </summary>
    public class EthernetIPConnectionsPage : UserControl, IEditorPage
    {
        private readonly EthernetIPTargetEditor _editor;
        private readonly TextBox _ipAddress = new TextBox { Dock = DockStyle.Top };
        private readonly ListView _connections = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
        private readonly ComboBox _edsConnections = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        /// <summary>
        /// The RPI used both for a new connection and for Set RPI; it is limited to 1..MAXRPI and
        /// starts at 10.
        /// </summary>
        private readonly NumericUpDown _rpi = new NumericUpDown { Minimum = 1, Maximum = EthernetIPConnection.MAXRPI, Value = 10, Width = 80 };
        private readonly TreeTableView _configParameters = new TreeTableView { Dock = DockStyle.Bottom, Height = 160 };

        public EthernetIPConnectionsPage(EthernetIPTargetEditor editor)
        {
            _editor = editor;
            _connections.Columns.Add("Connection", 200);
            _connections.Columns.Add("RPI (ms)", 80);
            _connections.Columns.Add("O -> T", 80);
            _connections.Columns.Add("T -> O", 80);
            var add = new Button { Text = "Add" };
            var remove = new Button { Text = "Remove" };
            var setRpi = new Button { Text = "Set RPI" };
            // With no EDS connection in the combo box, the name passed is null. Remove and Set RPI
            // pass null when no row is selected.
            add.Click += (s, e) => Commit(() => Model.AddConnection((string)_edsConnections.SelectedItem, (uint)_rpi.Value));
            remove.Click += (s, e) => Commit(() => Model.RemoveConnection(SelectedConnection));
            setRpi.Click += (s, e) => Commit(() => Model.SetRPI(SelectedConnection, (uint)_rpi.Value));
            // The address reaches the model only when the box loses focus, not on each keystroke.
            // Fill setting the text does not trigger this.
            _ipAddress.Leave += (s, e) => Commit(() => Model.IPAddress = _ipAddress.Text);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { _edsConnections, _rpi, add, setRpi, remove });
            // Docked controls lay out starting from the last one added. The address box takes the
            // top, the buttons sit under it, the config tree takes the bottom, and the connection
            // list fills what is left.
            Controls.Add(_connections);
            Controls.Add(_configParameters);
            Controls.Add(buttons);
            Controls.Add(_ipAddress);
            // Any model change rebuilds the page, which also drops the list selection.
            Model.PropertyChanged += (s, e) => Fill();
        }

        private EthernetIPTargetModel Model
        {
            get { return _editor.TargetModel; }
        }

        private EthernetIPConnection SelectedConnection
        {
            get { return _connections.SelectedItems.Count > 0 ? (EthernetIPConnection)_connections.SelectedItems[0].Tag : null; }
        }

        public string PageName
        {
            get { return "Connections"; }
        }

        public Icon Icon
        {
            get { return null; }
        }

        public Control Control
        {
            get { return this; }
        }

        /// <summary>The model's data in the controls.</summary>
        public void Fill()
        {
            // Rebuilds every control from scratch. Each row keeps its connection in Tag for
            // SelectedConnection, and the first EDS connection is preselected.
            _ipAddress.Text = Model.IPAddress;
            _connections.Items.Clear();
            foreach (EthernetIPConnection connection in Model.Connections)
            {
                _connections.Items.Add(new ListViewItem(new[] { connection.stConnectionName, connection.uiRPI.ToString(CultureInfo.InvariantCulture),
                    connection.uiOTSize.ToString(CultureInfo.InvariantCulture), connection.uiTOSize.ToString(CultureInfo.InvariantCulture) }) { Tag = connection });
            }
            _edsConnections.Items.Clear();
            foreach (EthernetIPConnection connection in Model.EdsConnections)
                _edsConnections.Items.Add(connection.stConnectionName);
            if (_edsConnections.Items.Count > 0)
                _edsConnections.SelectedIndex = 0;
            // The data images are keyed by each connection's position in Model.Connections, so key
            // i holds the configuration and default bytes of connection i. For example, two
            // connections give keys 0 and 1.
            var configModel = new ConfigParameterUsrPrmTreeModel(_editor, Model.Connections, true);
            var dataImage = new Dictionary<int, byte[]>();
            var defDataImage = new Dictionary<int, byte[]>();
            for (int i = 0; i < Model.Connections.Count; i++)
            {
                dataImage[i] = Model.Connections[i].byConfigData;
                defDataImage[i] = Model.Connections[i].byDefData;
            }
            configModel.UsrPrm = new UsrPrmContainer(dataImage, defDataImage, true);
            _configParameters.Model = configModel;
        }

        /// <summary>Runs the change on the model and saves it to the device.</summary>
        private void Commit(Action change)
        {
            // Every edit is applied to the model first and then saved to the device at once.
            change();
            _editor.Save(true);
        }
    }

    /// <summary>
    /// The assemblies page of the EtherNet/IP target editor: the parameters of the consuming and
    /// producing assembly of a connection, whose names, types and sizes can be changed.
    /// </summary>
    public class EthernetIPAssembliesPage : UserControl, IEditorPage
    {
        private readonly EthernetIPTargetEditor _editor;
        private readonly ComboBox _connections = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TreeTableView _parameters = new TreeTableView { Dock = DockStyle.Fill };
        private readonly ParamNModel _parameterModel;

        public EthernetIPAssembliesPage(EthernetIPTargetEditor editor)
        {
            _editor = editor;
            _parameterModel = new ParamNModel(_parameters);
            _parameters.Model = _parameterModel;
            // Edits in the parameter tree are saved to the device as soon as nodes change.
            _parameterModel.NodesChanged += (s, e) => _editor.Save(true);
            // The combo box lists connections in Model.Connections order, so its index picks the
            // same connection.
            _connections.SelectedIndexChanged += (s, e) => ShowConnection((EthernetIPConnection)_editor.TargetModel.Connections[_connections.SelectedIndex]);
            Controls.Add(_parameters);
            Controls.Add(_connections);
            _editor.TargetModel.PropertyChanged += (s, e) => Fill();
        }

        public string PageName
        {
            get { return "Assemblies"; }
        }

        public Icon Icon
        {
            get { return null; }
        }

        public Control Control
        {
            get { return this; }
        }

        public ParamNModel ParameterModel
        {
            get { return _parameterModel; }
        }

        public void Fill()
        {
            _connections.Items.Clear();
            foreach (EthernetIPConnection connection in _editor.TargetModel.Connections)
                _connections.Items.Add(connection.stConnectionName);
            // Selecting index 0 after the clear raises SelectedIndexChanged, which shows the first
            // connection's assemblies.
            if (_connections.Items.Count > 0)
                _connections.SelectedIndex = 0;
        }

        /// <summary>The parameters of the connection's consuming (O -> T) and producing (T -> O) assembly.</summary>
        public void ShowConnection(EthernetIPConnection connection)
        {
            // Clears the previous connection's nodes first so that switching connections does not
            // pile them up. The consuming assembly's parameters come before the producing ones,
            // and a missing assembly is skipped.
            _parameterModel.UnderlyingModel.ClearRootNodes();
            foreach (CIPAssembly assembly in new[] { connection.ConsumingAssembly, connection.ProducingAssembly })
            {
                if (assembly == null)
                    continue;
                foreach (CIPParameter parameter in assembly.AssemblyParameters)
                    _parameterModel.AddParameterNode(parameter);
            }
        }
    }

    /// <summary>
    /// The parameters page of the EtherNet/IP target editor: the parameters of the device's EDS that
    /// a path addresses (class, instance, attribute), by their groups.
    /// </summary>
    public class EthernetIPParametersPage : UserControl, IEditorPage
    {
        private readonly EthernetIPTargetEditor _editor;
        private readonly TreeTableView _parameters = new TreeTableView { Dock = DockStyle.Fill };
        private readonly ParamSelectModel _parameterModel;

        public EthernetIPParametersPage(EthernetIPTargetEditor editor)
        {
            _editor = editor;
            _parameterModel = new ParamSelectModel(_parameters);
            _parameters.Model = _parameterModel;
            Controls.Add(_parameters);
            _editor.TargetModel.PropertyChanged += (s, e) => Fill();
        }

        public string PageName
        {
            get { return "Parameters"; }
        }

        public Icon Icon
        {
            get { return null; }
        }

        public Control Control
        {
            get { return this; }
        }

        /// <summary>The number of rows at the top level (groups and parameters in no group).</summary>
        public int RowCount
        {
            // Counts the children of the model's sentinel root, which after Fill are the groups
            // plus the ungrouped parameters.
            get { return _parameterModel.Sentinel.ChildCount; }
        }

        public void Fill()
        {
            // Starts empty each time; with no EDS, or no parameter table, the page stays empty.
            _parameterModel.UnderlyingModel.ClearRootNodes();
            CIPEDSFile eds = _editor.TargetModel.EDSFile;
            if (eds == null || eds.Parameters == null)
                return;
            var grouped = new List<CIPParameter>();
            if (eds.ParamGroups != null)
            {
                foreach (CIPParameterGroup group in eds.ParamGroups)
                {
                    // Only members with a path are shown and remembered, and a group is added even
                    // when none of its members qualifies.
                    List<CIPParameter> members = eds.GetParameterOfGroup(group).FindAll(HasPath);
                    grouped.AddRange(members);
                    _parameterModel.AddParameterGroup(group, members);
                }
            }
            // Adds the parameters with a path that no group took, so a parameter already shown in
            // a group is not listed again at the top level.
            foreach (CIPParameter parameter in eds.Parameters.Values)
            {
                if (HasPath(parameter) && !grouped.Contains(parameter))
                    _parameterModel.AddParameterNode(parameter);
            }
        }

        private static bool HasPath(CIPParameter parameter)
        {
            // A path counts only if it addresses at least one CIP object.
            return parameter.LinkPath != null && parameter.LinkPath.GetCIPObjects().Length > 0;
        }
    }
}
