/*
 * Tests the Modbus client's slave editor, advanced settings dialog, compile check and request page
 * against a client and TCP slaves built in memory. AddClient puts a client device under the PLC,
 * and AddSlave puts a slave under that client and returns the slave's connector. The tests open
 * the editor, change a control found by name, save, and then read the parameter from the
 * connector. The compile test sums the simultaneous requests of all slaves under one client.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Modbus.Client.ModulePages;
using Xunit;

namespace Tests.Parts
{
    public class ModbusClientEditorTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void TheSlaveEditorOfAClientShowsItsPagesAndSavesAChangedPort()
        {
            var project = CorePlatform.CreateProject();
            var client = AddClient(project);
            var (slave, connector) = AddSlave(project, client, 4);

            IDeviceEditor editor = DeviceEditorFrame.OpenDeviceEditor(project.Handle, slave);
            Assert.IsType<ModbusDeviceDeviceEditor>(editor);
            // Pages come in this order, so Pages[2] below is the general parameters page and
            // Pages[1] is the requests page.
            Assert.Equal(new[] { "ModbusDeviceMappings", "ModbusDeviceRequests", "ModbusDeviceGeneralParameters" }, editor.Pages.Select(p => ((IEditorPageAppearance)p).PageIdentifier));

            Find<NumericUpDown>(editor.Pages[2].Control, "tcpPortNud").Value = 503;
            editor.Save(true);
            // Parameter 4 is the port, with a range of 1..65535, so 503 is saved as the string
            // "503".
            Assert.Equal("503", connector.GetParameter(4).Value);
        }

        [Fact]
        public void TheAdvancedSettingsOfATcpSlaveSaveItsSimultaneousRequests()
        {
            var project = CorePlatform.CreateProject();
            var (slave, connector) = AddSlave(project, AddClient(project), 4);
            IDeviceEditor editor = DeviceEditorFrame.OpenDeviceEditor(project.Handle, slave);

            // Save is called inside the using block, before the dialog is disposed, and writes
            // parameter 5 of the slave's connector.
            using (var dialog = new ModbusClientDeviceAdvancedSettings(editor.DeviceEditorFrame.Editor, false))
            {
                Find<NumericUpDown>(dialog, "maximumSimultaneousRequestNud").Value = 8;
                dialog.Save();
            }

            Assert.Equal("8", connector.GetParameter(5).Value);
        }

        [Fact]
        public void MoreThan128SimultaneousRequestsUnderOneClientAreReportedAtCompile()
        {
            var project = CorePlatform.CreateProject();
            var client = AddClient(project);
            // Each slave is within its own limit of 128, but together they give 100 + 100 = 200.
            // The compile check reports this as one error against the client named Client.
            AddSlave(project, client, 100);
            AddSlave(project, client, 100);

            ((LanguageModelManager)CorePlatform.Get<ILanguageModelManager>()).Compile(project.ActiveApplication);

            var storage = CorePlatform.Get<IMessageStorage>();
            Assert.Contains(storage.Categories.SelectMany(storage.GetMessages), m => m.Text == "Client: its devices have 200 simultaneous requests, at most 128 are allowed" && m.Severity == Severity.Error);
        }

        [Fact]
        public void TheRequestsPageDeclaresADisableVariableForARequestWithoutOne()
        {
            var project = CorePlatform.CreateProject();
            var (slave, connector) = AddSlave(project, AddClient(project), 4);
            // The header starts the request list at parameter 40002 with room for 32 entries, and
            // only one request is added.
            var header = new Parameter { Id = 40000 };
            header.AddSubElement("FirstParameterId", "DWORD", "40002");
            header.AddSubElement("MaxCount", "DWORD", "32");
            var request = new Parameter { Id = 40002 };
            // DisableVariableName starts empty, which is the case the button fills in. Every
            // sub-element is an INT bounded to 0..125.
            foreach (var (name, value) in new[] { ("ModbusFunction", "3"), ("Polling", "100"), ("ReadDataStart", "0"), ("ReadDataSize", "4"), ("WriteDataStart", "0"), ("WriteDataSize", "0"), ("Diagnostic", ""), ("DisableVariableName", "") })
            {
                var element = request.AddSubElement(name, "INT", value);
                element.MinValue = "0";
                element.MaxValue = "125";
            }

            connector.Add(header).Add(request);
            IDeviceEditor editor = DeviceEditorFrame.OpenDeviceEditor(project.Handle, slave);

            Find<Button>(editor.Pages[1].Control, "btnGenDisableVar").PerformClick();

            // The request receives the qualified name, the Disables list followed by
            // DISABLE_Slave_0.
            Assert.Equal("Disables.DISABLE_Slave_0", request.SubElements["DisableVariableName"].Value);
            var gvl = CodeObject.Finder.GetGvlFrom(project.Stub(project.ActiveApplication), "Disables");
            Assert.Contains("DISABLE_Slave_0 : BOOL;", ((_3S.ElreVia.VarDeclObject.ITextVarDeclObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, gvl.ObjectGuid).Object).TextDocument.Text);
        }

        private static Guid AddClient(TestProject project)
        {
            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "1026 F012" } };
            // The client connector has parameter 1 set to 50 within 5..100, parameter 4 set to 0
            // and parameter 2147483670 left empty.
            device.Connectors.Add(new Connector { Interface = "Pelrito.MB_CLIENT" }.Add(new Parameter { Id = 1, Value = "50", MinValue = "5", MaxValue = "100" }).Add(4, "0").Add(2147483670L, string.Empty));
            return CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, "Client", -1);
        }

        /// <summary>A TCP slave of the client: slave address, timeout, IP, port, simultaneous requests, mode, inactive time.</summary>
        private static (Guid, Connector) AddSlave(TestProject project, Guid client, int requests)
        {
            // Parameter ids map to the summary's list: 0 slave address, 1 timeout, 3 IP, 4 port, 5
            // simultaneous requests bounded to 1..128, 7 mode and 6 inactive time.
            var connector = new Connector { Interface = "Pelrito.MB_CLIENT" }.Add(0, "1").Add(1, "1000").Add(3, "192.168.17.3")
                .Add(new Parameter { Id = 4, Value = "502", MinValue = "1", MaxValue = "65535" })
                .Add(new Parameter { Id = 5, Value = requests.ToString(), MinValue = "1", MaxValue = "128" })
                .Add(7, "0").Add(6, "60");
            // The slave gets a ModuleIdentification with ModuleId "0" and the client's Id, and it
            // is added with the client as its parent.
            var device = new DeviceObject { DeviceIdentification = new ModuleIdentification { Id = "1026 F012", ModuleId = "0" } };
            device.Connectors.Add(connector);
            return (CorePlatform.ObjectMgr.AddObject(project.Handle, client, Guid.NewGuid(), device, "Slave", -1), connector);
        }

        /// <summary>
        /// Searches all nested controls. Single throws if the name is missing or appears more than
        /// once.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();
    }
}
