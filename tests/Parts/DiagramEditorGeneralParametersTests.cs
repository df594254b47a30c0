/*
 * Checks the all-parameters page that opens for a device whose description allows it. The
 * constructor writes two descriptions into the Devices folder beside the test assembly and adds
 * the first device, named "General", to a fresh project. Tests open a device's window by a
 * simulated double-click in the frame's project tree, edit cells of the window's tree table and
 * read the connector's parameters back. The last test runs the diagram editor's properties command
 * on a selected module and answers its modal dialog from a timer.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using _3S.ElreVia.Controls.Controls;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's all-parameters page (053's general parameters control): a device whose description allows it,
    /// double-clicked in the frame's project tree, opens in it.
    /// </summary>
    public class DiagramEditorGeneralParametersTests : IDisposable
    {
        private readonly TestProject project;
        private readonly _3S.ElreVia.Frame.Frame frame;
        private readonly Guid device;

        public DiagramEditorGeneralParametersTests()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorGeneralParametersTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            // Timeout (100) and Retries (3) are the two rows the first test expects, in that
            // order.
            File.WriteAllText(Path.Combine(folder, "generalparams.xml"), "<DeviceDescription><DeviceIdentification><Type>40</Type><Id>PG 0007</Id><Version>1.0.0.0</Version>"
                + "</DeviceIdentification><Name>generalparams</Name><Connector ModuleType='40' Role='Child'><AllowedPage>AllParametersPage</AllowedPage>"
                + "<Parameter ParameterId='1' Type='std:UINT'><Name>Timeout</Name><Default>100</Default></Parameter>"
                + "<Parameter ParameterId='2' Type='std:UINT'><Name>Retries</Name><Default>3</Default></Parameter></Connector></DeviceDescription>");
            // A module of the Nexto set with the description parameter on its connector.
            File.WriteAllText(Path.Combine(folder, "nextomoduledesc.xml"), "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>PG 4065</Id><Version>1.0.0.0</Version>"
                + "</DeviceIdentification><Name>nextomoduledesc</Name><Connector ModuleType='40' Role='Child'>"
                + "<Parameter ParameterId='2231369732' Type='std:STRING'><Name>Description</Name><Default>'Pump'</Default></Parameter></Connector></DeviceDescription>");
            frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;
            project = CorePlatform.CreateProject();
            // Only this device is added here; the drive and the module are added by the tests that
            // use them.
            device = ProfibusDevices.Add(project, project.Plc, 40, "PG 0007", "General");
        }

        public void Dispose()
        {
            // Windows opened by the double-clicks carry the device name as their title; ToList
            // takes a snapshot because closing a form changes Application.OpenForms.
            foreach (Form window in Application.OpenForms.Cast<Form>().Where(f => f.Text == "General" || f.Text == "Drive").ToList())
                window.Close();
            CorePlatform.CloseAll();
        }

        /// <summary>The device's node in the frame's project tree, double-clicked; the tree table of the window it opened.</summary>
        private TreeTableView DoubleClickDevice(string name = "General")
        {
            var form = frame.Form;
            form.RefreshProjectTree();
            var tree = (TreeView)typeof(_3S.ElreVia.Frame.MainForm).GetField("_projectTree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // Matched among second-level nodes by this project's index among the open projects and
            // by the device name; exactly one must match.
            var node = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Parent.Index == CorePlatform.Get<IEngine>().Projects.Projects.ToList().IndexOf(project) && n.Text == name);
            typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0) });
            // The opened window is found by its title, which must equal the device name, and
            // exactly one such form may be open.
            Form window = Application.OpenForms.Cast<Form>().Single(f => f.Text == name);
            return (TreeTableView)window.Controls.Find("treeTableView1", true).Single();
        }

        /// <summary>
        /// Always reads connector 40 of the device added in the constructor, whichever device a
        /// test opened.
        /// </summary>
        private IParameter Parameter(long id) => ProfibusDevices.Connector(project, device, 40).HostParameterSet.GetParameter(id);

        [Fact]
        public void ADoubleClickedDeviceShowsItsParametersInTheTreeTableAndSavesAChangedValue()
        {
            TreeTableView table = DoubleClickDevice();
            // Each row's first cell is the parameter name and its second the value, joined here as
            // "Timeout:100".
            Assert.Equal(new[] { "Timeout:100", "Retries:3" }, table.Nodes.Select(n => n.CellValues[0] + ":" + n.CellValues[1]));

            // The value cell of the first row, double-clicked, opens its editor; a new value, entered.
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(table, new object[] { new MouseEventArgs(MouseButtons.Left, 2, table.ClientSize.Width / 2, table.RowHeight / 2, 0) });
            // The in-place editor must be the table's only TextBox child; the double-click was
            // sent at half the width and half a row height down, which the test takes to hit the
            // first row's value cell.
            var editor = table.Controls.OfType<TextBox>().Single();
            editor.Text = "250";
            // Enter, sent through the protected OnKeyDown, commits the entry; no save command is
            // run before reading back.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { new KeyEventArgs(Keys.Enter) });

            Assert.Equal("250", Parameter(1).Value);
            // Retries keeps its default, so only the edited row was written.
            Assert.Equal("3", Parameter(2).Value);
        }

        [Fact]
        public void AParameterOfTheSdosSectionShowsInOneRow()
        {
            // a drive whose SDO (of the description's SDOs section) holds its value's components
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorGeneralParametersTests).Assembly.Location), "Devices", "generalsdos.xml"),
                "<DeviceDescription><DeviceIdentification><Type>40</Type><Id>PG 0008</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>generalsdos</Name>"
                + "<Connector ModuleType='40' Role='Child'><AllowedPage>AllParametersPage</AllowedPage><ParameterSection><Name>SDOs</Name>"
                + "<Parameter ParameterId='3' Type='TSdo'><Name>Acceleration</Name><Component Identifier='Value' Type='TSdoValue'>"
                + "<Component Identifier='Index' Type='std:UINT'><Default>24707</Default></Component><Component Identifier='Data' Type='std:UDINT'><Default>500</Default></Component>"
                + "</Component></Parameter></ParameterSection></Connector></DeviceDescription>");
            // Added only in this test, after its description is written, under the name "Drive"
            // that Dispose closes.
            ProfibusDevices.Add(project, project.Plc, 40, "PG 0008", "Drive");

            TreeTableView table = DoubleClickDevice("Drive");

            // Exactly one row must be named Acceleration, though its value holds nested Index and
            // Data components.
            Assert.Single(table.Nodes, n => n.CellValues[0] as string == "Acceleration");
        }

        [Fact]
        public void TheDiagramEditorsPropertiesCommandShowsAndSavesTheDescriptionOfTheSelectedNextoModule()
        {
            // Type 40065 with identification "PG 4065", the module description written in the
            // constructor.
            Guid module = ProfibusDevices.Add(project, project.Plc, 40065, "PG 4065", "Module");
            // The module selected, as the diagram editor or the frame's tree selects it.
            project.SelectedSVNodes = new[] { CorePlatform.ObjectMgr.GetStructuredView(project.Handle, Guid.Empty).GetNode(module) };
            // Set by the timer's handler to what the dialog showed; stays null if no dialog
            // appears.
            string shown = null;
            // The properties dialog is modal, so it is answered from timer ticks raised inside its
            // message loop.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Only a modal, visible form titled "Module", the module's name, is answered;
                // ToList takes a snapshot because OK closes it.
                foreach (var dialog in Application.OpenForms.OfType<Form>().Where(d => d.Modal && d.Visible && d.Text == "Module").ToList())
                {
                    var description = (TextBox)dialog.Controls.Find("descriptionTextBox", true).Single();
                    shown = description.Text;
                    description.Text = "Pump A";
                    ((Button)dialog.Controls.Find("okButton", true).Single()).PerformClick();
                }
            };
            timer.Start();
            try
            {
                // The dialog it opens is modal, so this call does not return until the timer's
                // handler clicks OK.
                Evsatro.DiagramEditor.DiagramEditorWrapper.ExecutePropertiesCommandForCurrentSelectedObject();
            }
            finally
            {
                // Disposed in finally so no tick reaches later tests.
                timer.Dispose();
            }

            Assert.Equal("Pump", shown);
            // Worked: the stored 'Pump' was shown as Pump, and the entered Pump A comes back
            // stored as 'Pump A'.
            Assert.Equal("'Pump A'", ProfibusDevices.Connector(project, module, 40).HostParameterSet.GetParameter(2231369732).Value);
        }
    }
}
