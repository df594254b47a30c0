/*
 * Checks the connector editor of a CPU's integrated I/O connector through the frame's user
 * interface. AddXp315 builds a device description from the ParameterBind attributes of five
 * binding classes plus a list of two mapping entries, writes it beside the test assembly and adds
 * a CPU of that description to a new project. Each test opens the connector by a simulated
 * double-click, changes a control on one of the editor's pages and checks the connector parameter
 * it lands in. Dispose closes all projects and deletes the description file.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.DiagramEditor.ModulePages.IOsConnector;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's integrated I/O connector editor: an XP315 whose integrated I/O connector (an object of
    /// its own below the CPU) is double-clicked in the frame's project tree.
    /// </summary>
    public class DiagramEditorIoPagesTests : IDisposable
    {
        public void Dispose()
        {
            CorePlatform.CloseAll();
            // the wizard's projects would take this XP315 for theirs
            File.Delete(Description);
        }

        /// <summary>
        /// One path for every test: AddXp315 overwrites the file and Dispose deletes it.
        /// </summary>
        private static string Description => Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorIoPagesTests).Assembly.Location), "Devices", "xp315io.xml");

        /// <summary>
        /// The XP315 as its description gives it: the integrated I/O connector (explicit, 60005) holds
        /// the parameters its I/O bindings name (enumerations with their values) and a list of two
        /// digital input mappings.
        /// </summary>
        private static (TestProject, Guid) AddXp315()
        {
            string id = Evsatro.Devices.ShapeControllers.CompactPlcs.XP315.DeviceIdentificationId;
            // Parameter ids come from every property's ParameterBind attributes; grouping by id
            // keeps the first property per id, whose type decides the rest. Every parameter is
            // std:DINT; a bool gets default FALSE, an enum the integer of its first value plus one
            // Enum entry per value, anything else 0.
            string parameters = string.Concat(new[] { typeof(XP315IoDigitalInputsOutputsBinding), typeof(XP315IoFastInputsBinding), typeof(XP315IoFastOutputsBinding), typeof(XP315IoAnalogInputsBinding), typeof(XP315IoRtdInputsBinding) }
                .SelectMany(type => type.GetProperties())
                .SelectMany(property => property.GetCustomAttributes(typeof(ParameterBindAttribute), true).Cast<ParameterBindAttribute>().Select(bind => (bind.Id, property.PropertyType)))
                .GroupBy(bind => bind.Id).Select(bind => bind.First())
                .Select(bind => "<Parameter ParameterId='" + bind.Id + "' Type='std:DINT'><Name>P" + bind.Id + "</Name><Default>" + (bind.PropertyType == typeof(bool) ? "FALSE" : bind.PropertyType.IsEnum ? Convert.ToInt32(Enum.GetValues(bind.PropertyType).GetValue(0)).ToString() : "0") + "</Default>"
                    + (bind.PropertyType.IsEnum ? string.Concat(Enum.GetValues(bind.PropertyType).Cast<object>().Select(value => "<Enum Value='" + Convert.ToInt32(value) + "' Identifier='" + value + "'>" + value + "</Enum>")) : string.Empty) + "</Parameter>"));
            // One string component with the given identifier and default.
            string Component(string name, string value) => "<Component Identifier='" + name + "' Type='std:STRING'><Default>" + value + "</Default></Component>";
            // The header 2147485440 names 2147485442 as first entry and allows 2 entries; entry i
            // takes id 2147485442 + i, so I00 is 2147485442 and I01 is 2147485443, mapped to the
            // BOOL variables Input0 and Input1.
            string mappings = "<Parameter ParameterId='2147485440' Type='T_HEADER'>" + Component("FirstParameterId", "2147485442") + Component("MaxCount", "2") + "</Parameter>"
                + string.Concat(new[] { "I00", "I01" }.Select((channel, index) => "<Parameter ParameterId='" + (2147485442 + index) + "' Type='T_MAPPING'>" + Component("Index", index.ToString())
                    + Component("VariableName", "Input" + index) + Component("DataType", "BOOL") + Component("ChannelName", channel) + Component("Description", string.Empty) + "</Parameter>"));
            // The Devices folder may not exist yet; CreateDirectory does nothing when it does.
            Directory.CreateDirectory(Path.GetDirectoryName(Description));
            // Type 4098, and connector module type 60005, the one IoConnector reads.
            File.WriteAllText(Description, "<DeviceDescription><DeviceIdentification><Type>4098</Type><Id>" + id + "</Id><Version>1.0.0.0</Version></DeviceIdentification>"
                + "<Name>XP315</Name><Connector ModuleType='60005' Role='Child' Interface='Nexto.IO' Explicit='true'>" + parameters + mappings + "</Connector></DeviceDescription>");
            var project = CorePlatform.CreateProject();
            // The CPU is added with the same type and identification as the description, named
            // "CPU".
            return (project, ProfibusDevices.Add(project, project.Plc, 4098, id, "CPU"));
        }

        /// <summary>The frame's project tree double-clicked on the object of the name; the device editor view it opened.</summary>
        private static DeviceEditorFrame DoubleClick(TestProject project, string name)
        {
            var frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;
            frame.Form.RefreshProjectTree();
            // A breadth-first walk over the main form's controls; the loop stops at the first
            // control that is a TreeView.
            TreeView tree = null;
            var controls = new System.Collections.Generic.Queue<Control>(new Control[] { frame.Form });
            while (tree == null && controls.Count > 0)
            {
                Control control = controls.Dequeue();
                tree = control as TreeView;
                foreach (Control child in control.Controls)
                    controls.Enqueue(child);
            }
            // The project's node is the top-level node whose text is the project file name without
            // extension; its child with the given name is the object to open.
            TreeNode node = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == Path.GetFileNameWithoutExtension(project.Path)).Nodes.Cast<TreeNode>().Single(n => n.Text == name);
            typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0) });
            // Single requires this to be the only device editor view open in the frame.
            return frame.GetEditorViews().OfType<DeviceEditorFrame>().Single();
        }

        private static IConnector IoConnector(TestProject project, Guid cpu) => ProfibusDevices.Connector(project, cpu, 60005);

        [Fact]
        public void TheIntegratedIoConnectorOfAnXp315OpensInTheConnectorEditorAndSavesAChangedAnalogInputType()
        {
            var (project, cpu) = AddXp315();

            // The connector's node is opened by the name shown for it in the tree.
            var view = DoubleClick(project, "Nexto.IO");

            var editor = view.ConnectorEditors.OfType<IOsConnectorEditor>().Single();
            // Exactly these six pages must be shown, in this order, compared by type name.
            Assert.Equal(new[] { "DigitalInputsPage", "FastInputsPage", "FastOutputsPage", "AnalogInputsPage", "RtdInputsPage", "MappingsPage" }, editor.Pages.Select(page => page.GetType().Name));
            var analog = (TableLayoutPanel)view.Control.Controls.Find("analogInputLayout", true).Single();
            // Column 1, row 1 of the analog input table is the type selector; index 1 is expected
            // to be saved as "1" in the first analog input parameter.
            var type = (ComboBox)analog.GetControlFromPosition(1, 1);
            type.SelectedIndex = 1;
            CorePlatform.Get<IEngine>().EditorManager.SaveAllEditors(true);

            Assert.Equal("1", IoConnector(project, cpu).HostParameterSet.GetParameter(IoConnectorCommon.AnalogInputFirstParameterId).Value);
        }

        [Fact]
        public void AFastInputModeChosenOnItsPageIsSavedIntoTheConnector()
        {
            var (project, cpu) = AddXp315();
            var view = DoubleClick(project, "Nexto.IO");

            var mode = (ComboBox)view.Control.Controls.Find("fastInputConfig00Control", true).Single();
            // The last item is chosen, and its SelectedValue is read before saving as the value
            // expected in the connector.
            mode.SelectedIndex = mode.Items.Count - 1;
            string chosen = Convert.ToString(mode.SelectedValue);
            // Keeps the check from passing on a value that is still "0".
            Assert.NotEqual("0", chosen);
            CorePlatform.Get<IEngine>().EditorManager.SaveAllEditors(true);

            Assert.Equal(chosen, IoConnector(project, cpu).HostParameterSet.GetParameter(IoConnectorCommon.FastInputConfigurationFirstParameterId).Value);
        }

        [Fact]
        public void AFastOutputReloadedInPtoModeLeavesItsPairedOutputOnlyTheDigitalMode()
        {
            var (project, cpu) = AddXp315();
            var view = DoubleClick(project, "Nexto.IO");
            var paired = (ComboBox)view.Control.Controls.Find("fastOutputConfig01Control", true).Single();
            // With the description's defaults the paired output offers two items.
            Assert.Equal(2, paired.Items.Count);

            // Written straight into the connector, bypassing the page, so only Reload brings it
            // into the editor.
            IoConnector(project, cpu).HostParameterSet.GetParameter(IoConnectorCommon.FastOutputConfigurationFirstParameterId).Value = "2";
            view.ConnectorEditors.OfType<IOsConnectorEditor>().Single().Reload();

            // The same combo box instance is checked after Reload; with the first fast output's
            // configuration at 2, its pair keeps one item.
            Assert.Equal(1, paired.Items.Count);
        }

        [Fact]
        public void AVariableNamedInTheDigitalInputMappingsIsSavedIntoItsListEntry()
        {
            var (project, cpu) = AddXp315();
            var view = DoubleClick(project, "Nexto.IO");
            var grid = (CodeBase.Grid.DeviceDataGrid)view.Control.Controls.Find("deviceDataGrid1", true).Single();
            var window = view.Control.FindForm();
            // The editor's window is shown before the grid is edited.
            window.Show();

            // Row 0 is the first mapping entry, I00, with id 2147485442; column 0 takes the
            // variable name.
            grid.CurrentCell = grid[0, 0];
            grid.BeginEdit(true);
            grid.EditingControl.Text = "Pump";
            grid.EndEdit();
            // Moving to the next row after EndEdit leaves row 0 before its entry is read back.
            grid.CurrentCell = grid[0, 1];

            var entry = IoConnector(project, cpu).HostParameterSet.GetParameter(2147485442);
            Assert.Equal("Pump", entry.SubElements["VariableName"].Value);
        }
    }
}
