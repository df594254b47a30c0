using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.DiagramEditor.ModulePages.Eth0Connector;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's editor of the Ethernet ports of the first Ethernet version: the port of a CPU, double-clicked in
    /// the frame's project tree, opens in the connector editor its factory makes.
    /// </summary>
    public class DiagramEditorEthernetPageTests : IDisposable
    {
        private readonly TestProject project;
        private readonly _3S.ElreVia.Frame.Frame frame;
        private readonly Guid cpu;

        public DiagramEditorEthernetPageTests()
        {
            // An NX3003 of a version before the second Ethernet version, with its NET 1.
            string folder = Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorEthernetPageTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "eth0cpu.xml"), "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>" + Evsatro.Devices.ShapeControllers.Modules.NX3003.DeviceIdentificationId
                + "</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>eth0cpu</Name><Connector ModuleType='60000' Role='Child' Explicit='true' Interface='Nexto.ETH' InterfaceName='NET 1'>"
                + Parameter(0, "std:DINT", "0") + Parameter(1, "std:STRING", "[192, 168, 15, 1]") + Parameter(2, "std:STRING", "[255, 255, 255, 0]") + Parameter(3, "std:STRING", "[192, 168, 15, 253]")
                + Parameter(ParameterHelper.ParameterRedundancyPeriodTest, "std:UDINT", "100") + Parameter(ParameterHelper.ParameterEnableRedundancyComm, "std:BOOL", "FALSE") + "</Connector></DeviceDescription>");
            frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;
            project = CorePlatform.CreateProject();
            cpu = ProfibusDevices.Add(project, project.Plc, 40065, Evsatro.Devices.ShapeControllers.Modules.NX3003.DeviceIdentificationId, "CPU");
        }

        private static string Parameter(long id, string type, string value) =>
            "<Parameter ParameterId='" + id + "' Type='" + type + "'><Name>P" + id + "</Name><Default>" + value + "</Default><Min>1</Min><Max>1000</Max></Parameter>";

        public void Dispose()
        {
            foreach (var view in frame.GetEditorViews().Where(v => v.Editor?.ProjectHandle == project.Handle).ToList())
                frame.CloseView(view);
            ((ProjectManager)CorePlatform.Get<IEngine>().Projects).Close(project);
            Application.RaiseIdle(EventArgs.Empty);
        }

        /// <summary>The port's node in the frame's project tree, double-clicked; the editor view it opened.</summary>
        private DeviceEditorFrame DoubleClickNet1()
        {
            var form = frame.Form;
            form.RefreshProjectTree();
            var tree = (TreeView)typeof(_3S.ElreVia.Frame.MainForm).GetField("_projectTree", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
            var node = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Parent.Index == CorePlatform.Get<IEngine>().Projects.Projects.ToList().IndexOf(project) && n.Text == "NET 1");
            typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0) });
            return frame.GetEditorViews().OfType<DeviceEditorFrame>().Single(v => v.ProjectHandle == project.Handle);
        }

        private IParameter Net1Parameter(long id) => ProfibusDevices.Connector(project, cpu, 60000).HostParameterSet.GetParameter(id);

        private static T Find<T>(Control control, string name) where T : Control => (T)control.Controls.Find(name, true).Single();

        [Fact]
        public void TheNet1OfAnNx3003DoubleClickedOpensInTheEth0PageWhichSavesAChangedAddress()
        {
            var view = DoubleClickNet1();
            Assert.IsType<Eth0ConnectorEditor>(view.ConnectorEditors.Single());
            Assert.Equal("192.168.15.1", Find<TextBox>(view.Control, "ipAddress").Text);

            Find<TextBox>(view.Control, "ipAddress").Text = "192.168.15.20";
            Find<TextBox>(view.Control, "subnetMask").Text = "255.255.0.0";
            Find<TextBox>(view.Control, "gateway").Text = "192.168.0.1";
            CorePlatform.Get<IEngine>().EditorManager.SaveAllEditors(true);

            Assert.Equal(new[] { "[192, 168, 15, 20]", "[255, 255, 0, 0]", "[192, 168, 0, 1]" }, new long[] { 1, 2, 3 }.Select(id => Net1Parameter(id).Value));
        }

        [Fact]
        public void AnAddressOutsideTheGatewaysSubnetIsRefusedAndNothingIsSaved()
        {
            var view = DoubleClickNet1();

            Find<TextBox>(view.Control, "ipAddress").Text = "192.168.16.20";
            Find<TextBox>(view.Control, "subnetMask").Text = "255.255.255.0";
            CorePlatform.Get<IEngine>().EditorManager.SaveAllEditors(true);

            Assert.Equal("[192, 168, 15, 1]", Net1Parameter(1).Value);
        }

        [Fact]
        public void AMaskWhoseOnesAreNotContiguousIsRefused()
        {
            var view = DoubleClickNet1();

            Find<TextBox>(view.Control, "subnetMask").Text = "255.0.255.0";
            CorePlatform.Get<IEngine>().EditorManager.SaveAllEditors(true);

            Assert.Equal("[255, 255, 255, 0]", Net1Parameter(2).Value);
        }

        [Fact]
        public void TheAdvancedSettingsDialogOfThePageStoresItsValues()
        {
            var view = DoubleClickNet1();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (var dialog in Application.OpenForms.OfType<Evsatro.Forms.ModulePages.Eth0Connector.Eth0AdvancedSettingsForm>().Where(d => d.Modal && d.Visible).ToList())
                {
                    Find<NumericUpDown>(dialog, "periodTestNud").Value = 250;
                    Find<Button>(dialog, "okButton").PerformClick();
                }
            };
            timer.Start();
            try
            {
                Find<Button>(view.Control, "advancedButton").PerformClick();
            }
            finally
            {
                timer.Dispose();
            }

            Assert.Equal("250", Net1Parameter(ParameterHelper.ParameterRedundancyPeriodTest).Value);
        }
    }
}
