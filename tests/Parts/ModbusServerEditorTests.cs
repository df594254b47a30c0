/*
 * Opens Modbus server and slave device editors through the device editor frame, changes their
 * controls as a user would, saves, and checks the connector parameters that result. Before any
 * editor opens, each project's PLC gets a given CPU connector and a diagram configuration stored
 * as an auxiliary file, and the engine gets a frame if it has none. The filter and
 * advanced-settings dialogs are built on the open editor and saved while alive. Each dialog is
 * disposed by its using block before the parameters are read.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Modbus.Server.ModulePages;
using Xunit;

namespace Tests.Parts
{
    public class ModbusServerEditorTests : IDisposable
    {
        /// <summary>
        /// The project's controller is a CPU that no Nexto set knows, for which the diagram editor's
        /// idle-time cable connection finds no editor to open: the projects are closed after each
        /// test, and the program idles with none open.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void TheServerEditorSavesItsPortFiltersAndAdvancedSettings()
        {
            // The controller gets an empty CPU connector, unlike the second test's.
            var project = CreateProject(new Connector());
            // Ids 0 and 2 carry limits (1..65535 and 5..100), and the edited values 1502 and 20
            // must fall inside them.
            var connector = new Connector { Interface = "Nexto.MB_SERVER" }.Add(new Parameter { Id = 0, Value = "502", MinValue = "1", MaxValue = "65535" }).Add(4, "0")
                .Add(new Parameter { Id = 2, Value = "50", MinValue = "5", MaxValue = "100" }).Add(3, "10")
                .Add(5, "0.0.0.0").Add(6, "0.0.0.0").Add(7, "0.0.0.0").Add(8, "0.0.0.0").Add(2147483670L, string.Empty)
                .Add(10, "FALSE").Add(11, "FALSE").Add(12, "FALSE");
            // Only the mapping list header is added, with no entries, since no mapping is edited.
            ModbusProject.AddList(connector);
            IDeviceEditor editor = Open(project, "1026 G001", connector);
            Assert.IsType<ModbusServerDeviceEditor>(editor);

            Find<NumericUpDown>(editor.Pages[0].Control, "tcpPortNud").Value = 1502;
            // Save(true) writes the main page to the connector before the dialogs are built on the
            // same editor.
            editor.Save(true);
            using (var filters = new ModbusServerFilters(editor.DeviceEditorFrame.Editor))
            {
                Find<TextBox>(filters, "writeFilterIPControl").Text = "192.168.17.0";
                Find<TextBox>(filters, "writeFilterMaskControl").Text = "255.255.255.0";
                filters.Save();
            }

            using (var advanced = new ModbusServerAdvancedSettings(editor.DeviceEditorFrame.Editor))
            {
                Find<NumericUpDown>(advanced, "taskCycleNud").Value = 20;
                Find<CheckBox>(advanced, "keepRunningOnCpuStop").Checked = true;
                advanced.Save();
            }

            // The ids match the expected values in order: port, write filter IP, write filter
            // mask, task cycle, and the keep-running flag set by the checked box.
            Assert.Equal(new[] { "1502", "192.168.17.0", "255.255.255.0", "20", "TRUE" }, new long[] { 0, 5, 6, 2, 11 }.Select(id => connector.GetParameter(id).Value));
        }

        [Fact]
        public void ASlaveHasNoFiltersAndUnderAClusterCannotKeepRunningOnCpuStop()
        {
            // Unlike the first test, the CPU connector carries a parameter set to TRUE, and with
            // it the keep-running check box is expected to be disabled.
            var project = CreateProject(new Connector().Add(2231369733L, "TRUE"));
            // The slave address limits 1..247 contain the edited value 17.
            var connector = new Connector { Interface = "Nexto.MB_SLAVE" }.Add(new Parameter { Id = 7, Value = "1", MinValue = "1", MaxValue = "247" })
                .Add(2, "20").Add(4, "0").Add(5, "4").Add(2147483670L, string.Empty).Add(10, "FALSE").Add(11, "FALSE").Add(12, "FALSE");
            ModbusProject.AddList(connector);
            IDeviceEditor editor = Open(project, "1026 G003", connector);

            // A slave's page hides the filters button, so no filters dialog is opened here.
            Assert.False(Find<Button>(editor.Pages[0].Control, "filtersBtn").Visible);
            Find<NumericUpDown>(editor.Pages[0].Control, "slaveAddressNud").Value = 17;
            editor.Save(true);
            Assert.Equal("17", connector.GetParameter(7).Value);
            using (var advanced = new ModbusServerAdvancedSettings(editor.DeviceEditorFrame.Editor))
            {
                Assert.False(Find<CheckBox>(advanced, "keepRunningOnCpuStop").Enabled);
            }
        }

        /// <summary>
        /// A project whose controller (a CPU, with the connector given) is in the diagram editor's
        /// configuration, as the project keeps it.
        /// </summary>
        private static TestProject CreateProject(Connector cpuConnector)
        {
            var plc = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4096, Id = "TEST 0MBS", Version = "1.0.0.0" }, DeviceInfo = new DeviceInfo { Categories = new[] { 43000 } } };
            plc.Connectors.Add(cpuConnector);
            var project = CorePlatform.CreateProject(plc);
            var engine = CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // An existing frame is kept, and one is created only when the engine has none.
            engine.Frame = engine.Frame ?? new _3S.ElreVia.Frame.Frame();
            // The setup's base folder is two directory levels above the test assembly's file.
            CodeBase.ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(typeof(ModbusServerEditorTests).Assembly.Location)));
            // The diagram lists only the PLC as a TargetDevice, keyed by its guid, and is stored
            // under an auxiliary entry whose name ends with the same guid.
            string diagram = "<DiagramEditor><Devices><Device xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:type='TargetDevice' Id='" + project.Plc + "' /></Devices></DiagramEditor>";
            CorePlatform.ObjectMgr.PutAuxiliaryFileEntry(project.Handle, "veltebex.config." + project.Plc, new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(diagram)));
            return project;
        }

        private static IDeviceEditor Open(TestProject project, string id, Connector connector)
        {
            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = id } };
            device.Connectors.Add(connector);
            // The device is added below the PLC, and the frame opens its editor by the returned
            // guid.
            return DeviceEditorFrame.OpenDeviceEditor(project.Handle, CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, "Modbus", -1));
        }

        /// <summary>
        /// Searches the whole subtree by name, and Single fails the test when the name is missing
        /// or appears more than once.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();
    }
}
