/*
 * Drives the connector editor of a CPU's first Ethernet port through the frame's user interface
 * and checks what reaches the port's connector parameters. The constructor writes a device
 * description into the Devices folder beside the test assembly and adds a CPU of that type to a
 * fresh project. Each test then opens the port's editor by a simulated double-click in the project
 * tree, edits text boxes or a modal dialog, saves all editors and reads the stored values back
 * through Net1Parameter. xUnit disposes each test's instance, so CorePlatform.CloseAll runs after
 * every test.
 */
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
        /// <summary>
        /// Object id of the added CPU, used by Net1Parameter to reach its connector 60000.
        /// </summary>
        private readonly Guid cpu;

        public DiagramEditorEthernetPageTests()
        {
            // An NX3003 of a version before the second Ethernet version, with its NET 1.
            string folder = Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorEthernetPageTests).Assembly.Location), "Devices");
            // CreateDirectory does nothing when the folder already exists, so every test's
            // constructor can run it.
            Directory.CreateDirectory(folder);
            // Written before the CPU is added at the end of the constructor, with the same type
            // 40065 and identification and the connector 60000 that Net1Parameter reads.
            // Parameters 1 to 3 hold address, mask and gateway as bracketed lists of four numbers,
            // which the page shows in dotted form.
            File.WriteAllText(Path.Combine(folder, "eth0cpu.xml"), "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>" + Evsatro.Devices.ShapeControllers.Modules.NX3003.DeviceIdentificationId
                + "</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>eth0cpu</Name><Connector ModuleType='60000' Role='Child' Explicit='true' Interface='Nexto.ETH' InterfaceName='NET 1'>"
                + Parameter(0, "std:DINT", "0") + Parameter(1, "std:STRING", "[192, 168, 15, 1]") + Parameter(2, "std:STRING", "[255, 255, 255, 0]") + Parameter(3, "std:STRING", "[192, 168, 15, 253]")
                + Parameter(ParameterHelper.ParameterRedundancyPeriodTest, "std:UDINT", "100") + Parameter(ParameterHelper.ParameterEnableRedundancyComm, "std:BOOL", "FALSE") + "</Connector></DeviceDescription>");
            // The platform's frame, cast to the concrete type to reach its Form and its editor
            // views.
            frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;
            project = CorePlatform.CreateProject();
            // Added under the project's PLC with the name "CPU"; the returned Guid is kept for
            // reading the connector.
            cpu = ProfibusDevices.Add(project, project.Plc, 40065, Evsatro.Devices.ShapeControllers.Modules.NX3003.DeviceIdentificationId, "CPU");
        }

        /// <summary>
        /// Every parameter gets Name "P" plus its id and the same Min 1 and Max 1000, whatever its
        /// type; e.g. Parameter(1, "std:STRING", "[192, 168, 15, 1]") gives ParameterId='1', Name
        /// P1 and that default.
        /// </summary>
        private static string Parameter(long id, string type, string value) =>
            "<Parameter ParameterId='" + id + "' Type='" + type + "'><Name>P" + id + "</Name><Default>" + value + "</Default><Min>1</Min><Max>1000</Max></Parameter>";

        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>The port's node in the frame's project tree, double-clicked; the editor view it opened.</summary>
        private DeviceEditorFrame DoubleClickNet1()
        {
            var form = frame.Form;
            // Refreshed before the lookup so the tree reflects the objects the project holds now.
            form.RefreshProjectTree();
            // The tree is a private field of the main form, read by reflection; a renamed field
            // makes GetField return null and every lookup fail.
            var tree = (TreeView)typeof(_3S.ElreVia.Frame.MainForm).GetField("_projectTree", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
            // Only second-level nodes are searched: the parent's index must equal this project's
            // position among the engine's open projects and the node text must be "NET 1"; Single
            // throws if none or several match.
            var node = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Parent.Index == CorePlatform.Get<IEngine>().Projects.Projects.ToList().IndexOf(project) && n.Text == "NET 1");
            // OnNodeMouseDoubleClick is protected, so it is invoked by reflection with a
            // left-button, two-click event on the node, raising the tree's double-click handling
            // without real mouse input.
            typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0) });
            // Exactly one device editor view of this project must be open after the double-click.
            return frame.GetEditorViews().OfType<DeviceEditorFrame>().Single(v => v.ProjectHandle == project.Handle);
        }

        /// <summary>
        /// Looked up again on every call rather than cached, so each read goes through the project
        /// after a save.
        /// </summary>
        private IParameter Net1Parameter(long id) => ProfibusDevices.Connector(project, cpu, 60000).HostParameterSet.GetParameter(id);

        /// <summary>
        /// Searches all descendants (the true argument) by control name; Single requires exactly
        /// one match, so a renamed or duplicated control fails the test.
        /// </summary>
        private static T Find<T>(Control control, string name) where T : Control => (T)control.Controls.Find(name, true).Single();

        [Fact]
        public void TheNet1OfAnNx3003DoubleClickedOpensInTheEth0PageWhichSavesAChangedAddress()
        {
            var view = DoubleClickNet1();
            // The port must be served by the Ethernet connector editor alone.
            Assert.IsType<Eth0ConnectorEditor>(view.ConnectorEditors.Single());
            // The description default "[192, 168, 15, 1]" is expected in dotted form.
            Assert.Equal("192.168.15.1", Find<TextBox>(view.Control, "ipAddress").Text);

            Find<TextBox>(view.Control, "ipAddress").Text = "192.168.15.20";
            Find<TextBox>(view.Control, "subnetMask").Text = "255.255.0.0";
            Find<TextBox>(view.Control, "gateway").Text = "192.168.0.1";
            // Nothing is written to the parameters before this save of all editors.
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

            // The description's default address must still be stored after the refused save.
            Assert.Equal("[192, 168, 15, 1]", Net1Parameter(1).Value);
        }

        [Fact]
        public void AMaskWhoseOnesAreNotContiguousIsRefused()
        {
            var view = DoubleClickNet1();

            // In binary 11111111.00000000.11111111.00000000: the ones are split by a run of zeros.
            Find<TextBox>(view.Control, "subnetMask").Text = "255.0.255.0";
            CorePlatform.Get<IEngine>().EditorManager.SaveAllEditors(true);

            Assert.Equal("[255, 255, 255, 0]", Net1Parameter(2).Value);
        }

        [Fact]
        public void TheAdvancedSettingsDialogOfThePageStoresItsValues()
        {
            var view = DoubleClickNet1();
            // PerformClick below blocks while the modal dialog runs its own message loop; a
            // Windows Forms timer ticks on that loop, so its handler can answer the dialog from
            // inside it.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // ToList takes a snapshot because clicking OK closes the dialog and changes
                // Application.OpenForms during enumeration; only modal, visible dialogs of this
                // type are answered.
                foreach (var dialog in Application.OpenForms.OfType<Evsatro.Forms.ModulePages.Eth0Connector.Eth0AdvancedSettingsForm>().Where(d => d.Modal && d.Visible).ToList())
                {
                    Find<NumericUpDown>(dialog, "periodTestNud").Value = 250;
                    Find<Button>(dialog, "okButton").PerformClick();
                }
            };
            timer.Start();
            try
            {
                // Returns once the dialog has been closed by the timer's handler.
                Find<Button>(view.Control, "advancedButton").PerformClick();
            }
            finally
            {
                // Disposed in finally so the timer stops even if the click throws and never ticks
                // into later tests.
                timer.Dispose();
            }

            // The period entered in the dialog must land in the connector's redundancy period test
            // parameter.
            Assert.Equal("250", Net1Parameter(ParameterHelper.ParameterRedundancyPeriodTest).Value);
        }
    

        [Fact]
        public void TheNetInformationBatchCommandWritesTheAddressMaskAndGatewayOfNet1()
        {
            ((ICommandManager2)CorePlatform.Get<IEngine>().CommandManager).ExecuteCommand(new Guid("{95507369-b7bd-44df-88c9-b38dd0ad6ac7}"), new[] { "1", "10.0.0.5", "255.0.0.0", "10.0.0.1" });

            Assert.Equal(new[] { "[10, 0, 0, 5]", "[255, 0, 0, 0]", "[10, 0, 0, 1]" }, new long[] { 1, 2, 3 }.Select(id => Net1Parameter(id).Value));
        }
    

        [Fact]
        public void AnAddressWrittenToNet1OfAnNx3030InSwitchModeIsCopiedToNet2WhenTheFrameGoesIdle()
        {
            // An NX3030 controller with its bus, its diagram open, and its CPU (NET 1 in switch mode, NET 2 its second port).
            var nexto = CorePlatform.CreateProject(new DeviceObject
            {
                DeviceIdentification = new DeviceIdentification { Type = 4096, Id = Evsatro.Devices.ShapeControllers.Modules.NX3030.TargetIdentificationId, Version = "1.0.0.0" },
                DeviceInfo = new DeviceInfo { Name = "NX3030", Categories = new[] { Evsatro.Devices.DeviceCategories.PlcCategory } }
            });
            // A bus object under the PLC, type 40064, added with -1 as the last argument.
            CorePlatform.ObjectMgr.AddObject(nexto.Handle, nexto.Plc, Guid.NewGuid(), new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 40064, Id = Evsatro.Devices.ShapeControllers.VickieBusMaster.DeviceIdentificationId, Version = "1.0.0.0" } }, "Bus", -1);
            // The loader's handler is called directly, as if all system instances had become
            // available.
            new Evsatro.DiagramEditor.DevicesLoader().OnAllSystemInstancesAvailable();
            MasterTool.MasterToolOEMCustomization.ConfigureCustomization();
            // Default product and license are both cleared to null before the diagram editor is
            // opened.
            Key.LicenseKey.SetDefaultProduct(null);
            Key.SoftwareInformation.Instance.License = null;
            try
            {
                CorePlatform.Get<Evsatro.DiagramEditor.IDiagramEditorService>().OpenDiagramEditorIfNeeded(nexto.Handle);
                // One Ethernet connector: the channel goes into parameter 0 and the address into
                // parameter 1, both ports share mask and gateway, and mode is appended as extra
                // parameter XML, empty for NET 2.
                string Net(int channel, string name, string ip, string mode) => "<Connector ModuleType='60000' Role='Child' Explicit='true' Interface='Nexto.ETH' InterfaceName='" + name + "'>"
                    + Parameter(0, "std:DINT", channel.ToString()) + Parameter(1, "std:STRING", ip) + Parameter(2, "std:STRING", "[255, 255, 255, 0]") + Parameter(3, "std:STRING", "[192, 168, 15, 253]") + mode + "</Connector>";
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorEthernetPageTests).Assembly.Location), "Devices", "eth0nx3030.xml"),
                    "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>" + Evsatro.Devices.ShapeControllers.Modules.NX3030.DeviceIdentificationId + "</Id><Version>1.2.0.0</Version></DeviceIdentification><Name>NX3030</Name>"
                    + "<Vendor>" + DeviceHelper.VendorEvsatro + "</Vendor><Category>43000</Category><Connector ModuleType='63030' Role='Child'><Parameter ParameterId='2147483763' Type='TRacks'><Name>Racks</Name>"
                    + "<Component Identifier='NumOfRacks' Type='std:STRING'><Default>0</Default></Component>" + string.Concat(Enumerable.Range(0, 32).Select(i =>
                    "<Component Identifier='Rack_" + i + "_Type' Type='std:STRING'><Default>0</Default></Component><Component Identifier='Rack_" + i + "_ID' Type='std:STRING'><Default>0</Default></Component>")) + "</Parameter></Connector>"
                    + Net(1, "NET 1", "[192, 168, 15, 1]", Parameter(ParameterID.OperationModeNX3030, "std:BOOL", "TRUE")) + Net(2, "NET 2", "[192, 168, 15, 2]", string.Empty) + "</DeviceDescription>");
                // A batch command identified by its Guid gets the project handle, the PLC's Guid,
                // -1, and the type, identification, version and name of the CPU just described.
                CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{B3FFC7BE-394A-4e9c-8E85-2FE445849EF6}"))
                    .ExecuteBatch(new[] { nexto.Handle.ToString(), nexto.Plc.ToString(), "-1", "40065", Evsatro.Devices.ShapeControllers.Modules.NX3030.DeviceIdentificationId, "1.2.0.0", "CPU" });
                // The CPU is found by name among all the project's objects; Single fails unless
                // exactly one is named "CPU".
                var nx3030 = CorePlatform.ObjectMgr.GetAllObjects(nexto.Handle).Single(g => CorePlatform.ObjectMgr.GetMetaObjectStub(nexto.Handle, g).Name == "CPU");

                ((ICommandManager2)CorePlatform.Get<IEngine>().CommandManager).ExecuteCommand(new Guid("{95507369-b7bd-44df-88c9-b38dd0ad6ac7}"), new[] { "1", "192.168.15.30", "255.255.255.0", "192.168.15.253" });
                // Raising Application.Idle runs the idle handlers; the copy to NET 2 is checked
                // only after this pass.
                Application.RaiseIdle(EventArgs.Empty);

                var net2 = ((IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(nexto.Handle, nx3030).Object).Connectors.Cast<IConnector>().Single(c => c.VisibleInterfaceName == "NET 2");
                Assert.Equal("[192, 168, 15, 30]", net2.HostParameterSet.GetParameter(1).Value);
            }
            finally
            {
                ((ProjectManager)CorePlatform.Get<IEngine>().Projects).Close(nexto);
                Application.RaiseIdle(EventArgs.Empty);
                CorePlatform.Get<Protocols.PreventModification.IPreventObjectModification>().ResetAllProtections();
            }
        }
}
}
