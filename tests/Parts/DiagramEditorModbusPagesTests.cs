using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.ModulePages;
using Evsatro.Forms.ModulePages.Modbus;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's Modbus connector editor, opened by the frame's device editor for a Modbus TCP server below
    /// a controller (made by the device-add command from descriptions in the program folder); its
    /// mappings are added through the page's grid and the mapping dialog.
    /// </summary>
    public class DiagramEditorModbusPagesTests : IDisposable
    {
        private EventHandler _dialogs;

        public void Dispose()
        {
            Application.Idle -= _dialogs;
            var projects = (_3S.ElreVia.Core.ProjectManager)CorePlatform.Get<_3S.ElreVia.Core.IEngine>().Projects;
            foreach (var project in projects.Projects)
                projects.Close(project);
            Application.RaiseIdle(EventArgs.Empty);
        }

        [Fact]
        public void AModbusServerOpensInItsConnectorEditorWhoseGridShowsAMappingAddedThroughTheDialog()
        {
            var (project, server) = AddServer();
            var device = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, server).Object;

            var editor = _3S.ElreVia.Frame.MainForm.CreateConnectorEditors(project.Handle, server, device).OfType<ModbusConnectorEditor>().Single();
            editor.Reload();
            var page = Assert.IsType<ModbusServerPage>(editor.Pages.Single());

            // The kind chosen in the add dialog, then the data of the mapping in the mapping dialog.
            OnDialogs(form =>
            {
                if (form is AddMappingForm add)
                {
                    Find<ListBox>(add).SelectedIndex = Find<ListBox>(add).Items.Cast<System.Collections.Generic.KeyValuePair<string, string>>().ToList().FindIndex(i => i.Value == "Holding Register");
                }
                else if (form is EditMappingForm edit)
                {
                    edit.DataStartAddress.Value = 100;
                    edit.DataSize.Value = 10;
                }
            });
            Click(page.Control.Controls.Find("mappingGrid", true).Single(), "addButton");

            var mapping = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, server).SubObjectGuids.Single()).Object;
            Assert.Equal(new[] { "100", "10" }, new long[] { 2, 3 }.Select(id => mapping.Connectors[0].HostParameterSet.GetParameter(id).Value));
            var grid = Find<DataGridView>(page.Control.Controls.Find("mappingGrid", true).Single());
            Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => r.Cells.Cast<DataGridViewCell>().Any(c => "100".Equals(c.Value?.ToString())));
        }

        [Fact]
        public void AMappingBlockPastTheLastDataAddressIsMovedBackToEndThere()
        {
            var (project, server) = AddServer();
            var device = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, server).Object;
            var page = _3S.ElreVia.Frame.MainForm.CreateConnectorEditors(project.Handle, server, device).OfType<ModbusConnectorEditor>().Single();
            page.Reload();

            OnDialogs(form =>
            {
                if (form is EditMappingForm edit)
                {
                    edit.DataSize.Value = 10;
                    edit.DataStartAddress.Value = 65535;
                }
            });
            Click(page.Pages.Single().Control.Controls.Find("mappingGrid", true).Single(), "addButton");

            var mapping = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, server).SubObjectGuids.Single()).Object;
            Assert.Equal("65526", mapping.Connectors[0].HostParameterSet.GetParameter(2).Value);
        }

        private void OnDialogs(Action<Form> fill)
        {
            _dialogs = (s, e) =>
            {
                foreach (var form in Application.OpenForms.OfType<Evsatro.Forms.DialogBaseForm>().Where(f => f.Modal && f.Visible && f.Tag == null).ToList())
                {
                    form.Tag = this;
                    fill(form);
                    ((Button)form.Controls.Find("btnOk", true).Single()).PerformClick();
                }
            };
            Application.Idle += _dialogs;
        }

        private static (TestProject, Guid) AddServer()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorModbusPagesTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            // The server on a controller's Ethernet port: its start address, disabling mappings (a %QD
            // output), protocol, port and the number of mappings it holds.
            Write(folder, "mbserver", null, "<Category>43111</Category><Connector ModuleType='43111' Role='Child'>"
                + Param(2, "UINT", "0", "0", "65535") + "<Parameter ParameterId='3' Type='std:UDINT' Channel='Output' IecAddress='%QD0'><Name>DisablingMappings</Name><Default>0</Default></Parameter>"
                + Param(4, "DINT", "0", "0", "1") + Param(5, "UINT", "502", "1", "65535") + Param(8, "UINT", "32", "0", "32") + Param(10, "UINT", "0", "0", "65535") + "</Connector>");
            // Its mappings: index, data start address, data size, IEC start, the four IP filters and read-only.
            string mapping = Param(1, "UINT", "0", "0", "64") + Param(2, "UINT", "0", "0", "65535") + Param(3, "UINT", "1", "1", "125") + Param(4, "UDINT", "0", "0", "65535")
                + string.Concat(new[] { 5, 6, 7, 8 }.Select(id => "<Parameter ParameterId='" + id + "' Type='std:STRING'><Name>Filter" + id + "</Name><Default>[0, 0, 0, 0]</Default></Parameter>"))
                + "<Parameter ParameterId='11' Type='std:BOOL'><Name>ReadOnly</Name><Default>FALSE</Default></Parameter>";
            Write(folder, "mbserver_coil", "0", "<Connector ModuleType='43111' Role='Child'>" + mapping + "</Connector>", "Coil");
            Write(folder, "mbserver_holding", "1", "<Connector ModuleType='43111' Role='Child'>" + mapping + "</Connector>", "Holding Register");

            var plc = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4096, Id = Evsatro.Devices.ShapeControllers.Modules.NX3003.TargetIdentificationId, Version = "1.0.0.0" }, DeviceInfo = new DeviceInfo() };
            var project = CorePlatform.CreateProject(plc);
            var engine = CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            engine.Frame = engine.Frame ?? new _3S.ElreVia.Frame.Frame();
            string diagram = "<DiagramEditor><Devices><Device xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:type='TargetDevice' Id='" + project.Plc + "' /></Devices><Positions /></DiagramEditor>";
            CorePlatform.ObjectMgr.PutAuxiliaryFileEntry(project.Handle, "veltebex.config." + project.Plc, new MemoryStream(System.Text.Encoding.UTF8.GetBytes(diagram)));
            return (project, ProfibusDevices.Add(project, project.Plc, 43111, "1026 F001", "MODBUS_Server"));
        }

        private static string Param(long id, string type, string value, string min, string max) =>
            "<Parameter ParameterId='" + id + "' Type='std:" + type + "'><Name>P" + id + "</Name><Default>" + value + "</Default><Min>" + min + "</Min><Max>" + max + "</Max></Parameter>";

        private static void Write(string folder, string file, string moduleId, string content, string name = "Modbus Server") =>
            File.WriteAllText(Path.Combine(folder, file + ".xml"), "<DeviceDescription><DeviceIdentification><Type>43111</Type><Id>1026 F001</Id><Version>1.0.0.0</Version>"
                + (moduleId == null ? string.Empty : "<ModuleId>" + moduleId + "</ModuleId>") + "</DeviceIdentification><Name>" + name + "</Name>" + content + "</DeviceDescription>");

        private static void Click(Control parent, string name) => ((Button)parent.Controls.Find(name, true).First()).PerformClick();

        private static T Find<T>(Control parent) where T : Control => All(parent).OfType<T>().First();

        private static System.Collections.Generic.IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }
}
