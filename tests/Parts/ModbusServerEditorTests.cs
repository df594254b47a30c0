using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Modbus.Server.ModulePages;
using Xunit;

namespace Tests.Parts
{
    public class ModbusServerEditorTests
    {
        [Fact]
        public void TheServerEditorSavesItsPortFiltersAndAdvancedSettings()
        {
            var project = CorePlatform.CreateProject(new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4096, Id = "TEST 0MBS", Version = "1.0.0.0" }, DeviceInfo = new DeviceInfo { Categories = new[] { 43000 } } });
            // The diagram editor's configuration of the controller, as the project keeps it.
            var engine = CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            engine.Frame = engine.Frame ?? new _3S.ElreVia.Frame.Frame();
            CodeBase.ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(typeof(ModbusServerEditorTests).Assembly.Location)));
            string diagram = "<DiagramEditor><Devices><Device xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:type='TargetDevice' Id='" + project.Plc + "' /></Devices></DiagramEditor>";
            CorePlatform.ObjectMgr.PutAuxiliaryFileEntry(project.Handle, "veltebex.config." + project.Plc, new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(diagram)));
            var connector = new Connector { Interface = "Nexto.MB_SERVER" }.Add(new Parameter { Id = 0, Value = "502", MinValue = "1", MaxValue = "65535" }).Add(4, "0")
                .Add(new Parameter { Id = 2, Value = "50", MinValue = "5", MaxValue = "100" }).Add(3, "10")
                .Add(5, "0.0.0.0").Add(6, "0.0.0.0").Add(7, "0.0.0.0").Add(8, "0.0.0.0").Add(2147483670L, string.Empty)
                .Add(10, "FALSE").Add(11, "FALSE").Add(12, "FALSE");
            ModbusProject.AddList(connector);
            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "1026 G001" } };
            device.Connectors.Add(connector);
            var server = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, "Server", -1);

            IDeviceEditor editor = DeviceEditorFrame.OpenDeviceEditor(project.Handle, server);
            Assert.IsType<ModbusServerDeviceEditor>(editor);
            Find<NumericUpDown>(editor.Pages[0].Control, "tcpPortNud").Value = 1502;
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

            Assert.Equal(new[] { "1502", "192.168.17.0", "255.255.255.0", "20", "TRUE" }, new long[] { 0, 5, 6, 2, 11 }.Select(id => connector.GetParameter(id).Value));
        }

        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();
    }
}
