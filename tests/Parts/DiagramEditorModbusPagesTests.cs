/*
 * Tests the Modbus connector editor pages of a TCP server and a TCP client placed below a
 * controller. AddServer and AddClient write device description XML files into a Devices folder
 * beside the test assembly, then add the device below the PLC of a project made by CreateProject.
 * Open asks the main form for the device's connector editors, reloads the Modbus one and records
 * its pages for Dispose. Modal dialogs the pages open are answered by OnDialogs through
 * Application.Idle, which fills each one and clicks its OK button so the click that opened it
 * returns. Results are read back from the object manager's host parameters and from the page
 * grids.
 */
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
    /// 048's Modbus connector editor, opened by the frame's device editor for a Modbus TCP server or client
    /// below a controller (made by the device-add command from descriptions in the program folder); its
    /// mappings, devices and requests are added through the page's grids and their dialogs.
    /// </summary>
    public class DiagramEditorModbusPagesTests : IDisposable
    {
        /// <summary>
        /// The Idle handler set by OnDialogs, kept so Dispose can unhook it.
        /// </summary>
        private EventHandler _dialogs;

        /// <summary>
        /// Every page opened by Open, disposed in Dispose before the projects close.
        /// </summary>
        private readonly System.Collections.Generic.List<ModbusCommonPage> _pages = new System.Collections.Generic.List<ModbusCommonPage>();

        /// <summary>The pages opened stop following the object manager and the online application before their projects close.</summary>
        public void Dispose()
        {
            // Unhooking first keeps the handler from answering a later test's dialogs; removing a
            // null handler does nothing.
            Application.Idle -= _dialogs;
            _pages.ForEach(page => page.Dispose());
            CorePlatform.CloseAll();
        }

        [Fact]
        public void AModbusServerOpensInItsConnectorEditorWhoseGridShowsAMappingAddedThroughTheDialog()
        {
            var (project, server) = AddServer();
            var editor = Open(project, server);
            // IsType fails unless the editor has exactly one page and it is the server page.
            var page = Assert.IsType<ModbusServerPage>(editor.Pages.Single());

            // The kind chosen in the add dialog, then the data of the mapping in the mapping dialog.
            OnDialogs(form =>
            {
                if (form is AddMappingForm add)
                {
                    // The list items are key/value pairs; the index of the one whose value is
                    // Holding Register is selected, or -1 if none matches.
                    Find<ListBox>(add).SelectedIndex = Find<ListBox>(add).Items.Cast<System.Collections.Generic.KeyValuePair<string, string>>().ToList().FindIndex(i => i.Value == "Holding Register");
                }
                else if (form is EditMappingForm edit)
                {
                    edit.DataStartAddress.Value = 100;
                    edit.DataSize.Value = 10;
                }
            });
            // Clicking add opens the modal dialogs in turn; PerformClick returns only after the
            // Idle handler has accepted them.
            Click(page.Control.Controls.Find("mappingGrid", true).Single(), "addButton");

            // The mapping is the server's only sub object; Single fails if the add made none or
            // more than one.
            var mapping = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, server).SubObjectGuids.Single()).Object;
            // Host parameters 2 and 3 are the data start address and data size in the mapping
            // description from AddServer, stored as text.
            Assert.Equal(new[] { "100", "10" }, new long[] { 2, 3 }.Select(id => mapping.Connectors[0].HostParameterSet.GetParameter(id).Value));
            var grid = Find<DataGridView>(page.Control.Controls.Find("mappingGrid", true).Single());
            // Any cell showing 100 will do, so the test does not depend on the grid's column
            // order.
            Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => r.Cells.Cast<DataGridViewCell>().Any(c => "100".Equals(c.Value?.ToString())));
        }

        [Fact]
        public void AMappingBlockPastTheLastDataAddressIsMovedBackToEndThere()
        {
            var (project, server) = AddServer();
            var editor = Open(project, server);

            OnDialogs(form =>
            {
                if (form is EditMappingForm edit)
                {
                    edit.DataSize.Value = 10;
                    edit.DataStartAddress.Value = 65535;
                }
            });
            Click(editor.Pages.Single().Control.Controls.Find("mappingGrid", true).Single(), "addButton");

            var mapping = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, server).SubObjectGuids.Single()).Object;
            // A 10-register block starting at 65535 would run past the last address, so its start
            // becomes 65535 - 10 + 1 = 65526 and it ends at 65535.
            Assert.Equal("65526", mapping.Connectors[0].HostParameterSet.GetParameter(2).Value);
        }

        [Fact]
        public void TheAdvancedSettingsOfAServerWhoseTargetOffersNoBindingControlKeepItsStoredBinding()
        {
            var (project, server) = AddServer();
            // its task cycle, inactivity time and binding, stored while the target offered binding control
            ((Connector)ProfibusDevices.Connector(project, server, 43111)).Add(new Parameter { Id = 1, Value = "50", VisibleName = "TaskCycle" })
                .Add(new Parameter { Id = 6, Value = "30", VisibleName = "Inactivity" }).Add(7, "True");
            var page = Open(project, server).Pages.Single().Control;

            // The advanced dialog is accepted unchanged, so any change to parameter 7 comes from
            // the page itself.
            OnDialogs(form => { }, "okButton");
            Click(page, "advancedButton");

            // Parameter 7 is read back after OK and must still hold the stored True.
            Assert.Equal("True", ProfibusDevices.Connector(project, server, 43111).HostParameterSet.GetParameter(7).Value);
        }

        [Fact]
        public void AModbusClientAddsADeviceThroughItsDialogWhichRefusesANameThatIsNoIdentifier()
        {
            var (project, client) = AddClient();
            var editor = Open(project, client);
            var page = Assert.IsType<ModbusClientPage>(editor.Pages.Single());

            // Set inside the dialog callback, since the dialog is gone when the click returns.
            bool refused = false;
            OnDialogs(form =>
            {
                var name = (TextBox)form.Controls.Find("instanceName", true).Single();
                var ok = (Button)form.Controls.Find("okButton", true).Single();
                // A name with a space must disable okButton at once; the valid name set next lets
                // the handler's click go through.
                name.Text = "bad name";
                refused = !ok.Enabled;
                name.Text = "Pump";
                ((EditModbusDeviceForm)form).Controls.Find("tcpPort", true).OfType<NumericUpDown>().Single().Value = 1502;
            }, "okButton");
            // The client's device grid is also named mappingGrid; its add button opens the device
            // dialog.
            Click(page.Control.Controls.Find("mappingGrid", true).Single(), "addButton");

            Assert.True(refused);
            var added = CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, client).SubObjectGuids.Single());
            Assert.Equal("Pump", added.Name);
            // Parameter 4 is the port in the device description, so the value typed into tcpPort
            // is stored there.
            Assert.Equal("1502", ((IDeviceObject)added.Object).Connectors[0].HostParameterSet.GetParameter(4).Value);
            var grid = Find<DataGridView>(page.Control.Controls.Find("mappingGrid", true).Single());
            // Cells 2 and 3 of the first row show the address, still the description's default,
            // and the port just entered.
            Assert.Equal(new[] { "192.168.15.1", "1502" }, grid.Rows[0].Cells.Cast<DataGridViewCell>().Skip(2).Take(2).Select(c => c.Value?.ToString()));
        }

        [Fact]
        public void EditOnAnEmptyRowOfAClientsDeviceGridAddsADeviceAndLeavesTheFirstAlone()
        {
            var (project, client) = AddClient();
            // ProfibusDevices.Add puts a device built from the written description below the
            // client before the editor opens, so the grid starts with one row.
            ProfibusDevices.Add(project, client, 43112, "1026 F002", "Pump", "4");
            var page = Open(project, client).Pages.Single().Control;

            OnDialogs(form => ((TextBox)form.Controls.Find("instanceName", true).Single()).Text = "Valve", "okButton");
            // Row 1 is the empty row after the only device; editing it must add a device instead
            // of changing Pump.
            Find<DataGridView>(page.Controls.Find("mappingGrid", true).Single()).Rows[1].Selected = true;
            Click(page.Controls.Find("mappingGrid", true).Single(), "editButton");

            // The sub objects must read Pump then Valve, so the new device is appended and the
            // first is untouched.
            Assert.Equal(new[] { "Pump", "Valve" }, CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, client).SubObjectGuids.Select(g => CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, g).Name));
        }

        [Fact]
        public void ARequestAddedToAClientsDeviceThroughTheRequestDialogIsSavedAndShownInTheDeviceGrid()
        {
            var (project, client) = AddClient();
            Guid device = ProfibusDevices.Add(project, client, 43112, "1026 F002", "Pump", "4");
            var editor = Open(project, client);
            var page = editor.Pages.Single().Control;

            // The kind dialog's OK is btnOk and the request dialog's is okButton, so both names
            // are passed.
            OnDialogs(form =>
            {
                if (form is AddMappingForm add)
                    Find<ListBox>(add).SelectedIndex = Find<ListBox>(add).Items.Cast<System.Collections.Generic.KeyValuePair<string, string>>().ToList().FindIndex(i => i.Value == "Holding Register");
                else if (form is EditRequestForm request)
                    request.ReadRequestData.DataStartAddress.Value = 200;
            }, "btnOk", "okButton");
            // The device's row chosen shows its requests.
            Find<DataGridView>(page.Controls.Find("mappingGrid", true).Single()).Rows[0].Selected = true;
            Click(page.Controls.Find("deviceMappingGrid", true).Single(), "addButton");

            var mapping = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, device).SubObjectGuids.Single()).Object;
            // Parameter 3 is the read data start address in the holding register description.
            Assert.Equal("200", mapping.Connectors[0].HostParameterSet.GetParameter(3).Value);
            var grid = Find<DataGridView>(page.Controls.Find("deviceMappingGrid", true).Single());
            Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => r.Cells.Cast<DataGridViewCell>().Any(c => "200".Equals(c.Value?.ToString())));
        }

        [Fact]
        public void TheRequestDialogRefusesAReadWriteRequestWhoseReadDataEndsPastTheLastAddress()
        {
            var (project, client) = AddClient();
            ProfibusDevices.Add(project, client, 43112, "1026 F002", "Pump", "4");
            var page = Open(project, client).Pages.Single().Control;

            bool refused = false;
            OnDialogs(form =>
            {
                if (form is AddMappingForm add)
                    Find<ListBox>(add).SelectedIndex = Find<ListBox>(add).Items.Cast<System.Collections.Generic.KeyValuePair<string, string>>().ToList().FindIndex(i => i.Value == "Holding Register");
                else if (form is EditRequestForm request)
                {
                    // Read/write, its read data starting at the last word address.
                    request.functionTypeCombo.SelectedIndex = 2;
                    // int.MaxValue puts the read data's IEC address far past the last address,
                    // which must disable OK.
                    request.ReadRequestData.IecVariableAddress.Value = int.MaxValue;
                    refused = !((Button)request.Controls.Find("okButton", true).Single()).Enabled;
                    // Reset to 0 after the check so OK is enabled again; the handler's click then
                    // closes the dialog and the add click returns.
                    request.ReadRequestData.IecVariableAddress.Value = 0;
                }
            }, "btnOk", "okButton");
            Find<DataGridView>(page.Controls.Find("mappingGrid", true).Single()).Rows[0].Selected = true;
            Click(page.Controls.Find("deviceMappingGrid", true).Single(), "addButton");

            Assert.True(refused);
        }

        [Fact]
        public void ARequestWhosePeriodIsStoredBelowItsMinimumOpensWithTheMinimumAndKeepsItOnOk()
        {
            var (project, client) = AddClient();
            Guid device = ProfibusDevices.Add(project, client, 43112, "1026 F002", "Pump", "4");
            // The request is built from the module with id 1, the holding register description,
            // and placed below the device.
            Guid request = ProfibusDevices.Add(project, device, 43112, "1026 F002", "Pump_Mapping_000", "1");
            // 5 ms, under the 10 ms the description allows at least
            ProfibusDevices.Connector(project, request, 43112).HostParameterSet.GetParameter(9).Value = "5";
            var page = Open(project, client).Pages.Single().Control;

            // The request dialog is accepted at once, so the stored period is whatever the dialog
            // loaded.
            OnDialogs(form => { }, "okButton");
            Find<DataGridView>(page.Controls.Find("mappingGrid", true).Single()).Rows[0].Selected = true;
            // Both grids need a selected row: the device first, then its request, before edit
            // opens the dialog.
            Find<DataGridView>(page.Controls.Find("deviceMappingGrid", true).Single()).Rows[0].Selected = true;
            Click(page.Controls.Find("deviceMappingGrid", true).Single(), "editButton");

            // The description gives parameter 9 a minimum of 10, so the stored 5 is raised to 10
            // and kept on OK.
            Assert.Equal("10", ProfibusDevices.Connector(project, request, 43112).HostParameterSet.GetParameter(9).Value);
        }

        [Fact]
        public void TheNextWriteAddressOfARequestLiesPastTheWriteDataOfAReadWriteRequest()
        {
            var (project, client) = AddClient();
            Guid device = ProfibusDevices.Add(project, client, 43112, "1026 F002", "Pump", "4");
            Guid request = ProfibusDevices.Add(project, device, 43112, "1026 F002", "Pump_Mapping_000", "1");
            // A read/write request whose write data, 10 holding registers, take %QB4096..%QB4115.
            var parameters = ProfibusDevices.Connector(project, request, 43112).HostParameterSet;
            // 23 is ReadWrite in the description's Function enum.
            parameters.GetParameter(2).Value = "23";
            parameters.GetParameter(7).Value = "10";
            // SubElements[1] is the address component of the write IEC value (area, address, bit).
            parameters.GetParameter(8).SubElements[1].Value = "4096";

            // Ten two-byte registers from byte 4096 fill 4096..4115, so the next free word is
            // %QW4116.
            Assert.Equal("%QW4116", new Evsatro.Devices.DeviceData.Modules.Modbus.ModbusMappingData().GetNextIECAddress(false, Evsatro.Devices.Modbus.ModbusDataType.HoldingRegister));
        }

        [Fact]
        public void TheVerificationOfAClientReportsTwoRequestsOfADeviceReadingOverlappingRegisters()
        {
            var (project, client) = AddClient();
            Guid device = ProfibusDevices.Add(project, client, 43112, "1026 F002", "Pump", "4");
            ProfibusDevices.Add(project, device, 43112, "1026 F002", "Pump_Mapping_000", "1");
            // Both requests start from the same description and name; the loop below gives them
            // their own index and start.
            ProfibusDevices.Add(project, device, 43112, "1026 F002", "Pump_Mapping_000", "1");
            // Registers 0..9 and 5..14 of the same device.
            var requests = CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, device).SubObjectGuids;
            // Index 0 starts at 0 and index 1 at 5, both ten long, so registers 5..9 overlap.
            for (int index = 0; index < 2; index++)
            {
                var parameters = ProfibusDevices.Connector(project, requests[index], 43112).HostParameterSet;
                parameters.GetParameter(1).Value = index.ToString();
                parameters.GetParameter(3).Value = (index * 5).ToString();
                parameters.GetParameter(4).Value = "10";
            }

            var data = (Evsatro.Devices.DeviceData.Modules.Modbus.ModbusTcpClientData)Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase.GetConfiguration(project.Handle, client).GetDevice(client);
            data.Verify(CorePlatform.Get<Evsatro.DiagramEditor.ProjectConstraintsVerifier>(), false);

            var storage = CorePlatform.Get<_3S.ElreVia.Core.Messages.IMessageStorage>();
            // The expected text is the resource format filled with read, holding register, indexes
            // 0 and 1 and the device name, searched among the messages of every category.
            Assert.Contains(string.Format(Evsatro.Resources.Strings.ModbusDataBase_MappingDataRangeNotValidMC, "read", "holding register", 0, 1, "Pump"), storage.Categories.SelectMany(storage.GetMessages).Select(m => m.Text));
        }

        /// <summary>The connector editor the frame's device editor opens for the device (as a double-click in its tree does), loaded.</summary>
        private ModbusConnectorEditor Open(TestProject project, Guid device)
        {
            var deviceObject = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, device).Object;
            // Single fails unless exactly one Modbus connector editor is made for the device.
            var editor = _3S.ElreVia.Frame.MainForm.CreateConnectorEditors(project.Handle, device, deviceObject).OfType<ModbusConnectorEditor>().Single();
            // Reload fills the pages from the stored parameters before the test uses them.
            editor.Reload();
            _pages.AddRange(editor.Pages.OfType<ModbusCommonPage>());
            return editor;
        }

        private void OnDialogs(Action<Form> fill, params string[] okButtons)
        {
            // With no names given, btnOk is the only button looked for.
            okButtons = okButtons.Length == 0 ? new[] { "btnOk" } : okButtons;
            _dialogs = (s, e) =>
            {
                // Only visible modal forms with no Tag are taken; the Tag set below marks a form
                // already handled so later Idle passes skip it.
                foreach (var form in Application.OpenForms.OfType<Form>().Where(f => f.Modal && f.Visible && f.Tag == null).ToList())
                {
                    // The first button matching any given name is used; a form with none is left
                    // untagged and tried again on the next Idle.
                    Button ok = okButtons.SelectMany(name => form.Controls.Find(name, true)).OfType<Button>().FirstOrDefault();
                    if (ok == null)
                        continue;
                    // Tagged before filling and clicking, so each dialog is filled and accepted
                    // once.
                    form.Tag = this;
                    fill(form);
                    // PerformClick does nothing on a disabled button, which is why callbacks that
                    // test a refusal restore a valid value before returning.
                    ok.PerformClick();
                }
            };
            // Idle is used because the dialogs are modal: it still fires inside ShowDialog's
            // message loop.
            Application.Idle += _dialogs;
        }

        private static (TestProject, Guid) AddServer()
        {
            // CreateDirectory does nothing when the folder exists, and every call rewrites the
            // description files.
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
            // each kind with its data type (coil 1, holding register 3)
            Write(folder, "mbserver_coil", "0", "<Connector ModuleType='43111' Role='Child'>" + Param(0, "USINT", "1", "1", "4") + mapping + "</Connector>", "Coil");
            // The kind files differ only in module id, the default of parameter 0 and the name the
            // add dialog lists: coil 0, holding register 1.
            Write(folder, "mbserver_holding", "1", "<Connector ModuleType='43111' Role='Child'>" + Param(0, "USINT", "3", "1", "4") + mapping + "</Connector>", "Holding Register");

            var project = CreateProject();
            // The server is added with the type and id written in the mbserver description, so the
            // description is found for it.
            return (project, ProfibusDevices.Add(project, project.Plc, 43111, "1026 F001", "MODBUS_Server"));
        }

        private static (TestProject, Guid) AddClient()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorModbusPagesTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            // The client: its task cycle, reconnection time, protocol (RTU over TCP or not) and the number of devices it reaches.
            Write(folder, "mbclient", null, "<Category>43112</Category><Connector ModuleType='43112' Role='Child'>"
                + Param(1, "UINT", "50", "5", "100") + Param(2, "UINT", "0", "0", "65535") + "<Parameter ParameterId='4' Type='std:BOOL'><Name>RtuOverTcp</Name><Default>FALSE</Default></Parameter>"
                + Param(8, "UINT", "8", "0", "8") + "</Connector>", "Modbus Client", "1026 F002", 43112);
            // A device it reaches: its index, disabling mappings (a %QD output), address, port, requests at once and number of requests.
            Write(folder, "mbclient_device", "4", "<Connector ModuleType='43112' Role='Child'>" + Param(1, "UINT", "0", "0", "64")
                + "<Parameter ParameterId='2' Type='std:UDINT' Channel='Output' IecAddress='%QD0'><Name>DisablingMappings</Name><Default>0</Default><Min>0</Min><Max>65535</Max></Parameter>"
                + "<Parameter ParameterId='3' Type='std:STRING'><Name>IpAddress</Name><Default>[192, 168, 15, 1]</Default></Parameter>"
                + Param(4, "UINT", "502", "1", "65535") + Param(5, "UINT", "1", "1", "8") + Param(8, "UINT", "32", "0", "32") + Param(10, "UINT", "0", "0", "65535")
                + "</Connector>", "MODBUS Device", "1026 F002", 43112);
            // A holding register request: its data type, index, function (read, write, read/write), read and write data
            // (start, size, IEC address: area, address, bit), period, status address and slave address.
            string iec = "<Component Identifier='area' Type='std:BYTE'><Default>2</Default></Component><Component Identifier='address' Type='std:UDINT'><Default>0</Default></Component>"
                + "<Component Identifier='bit' Type='std:BYTE'><Default>0</Default></Component>";
            // The write IEC value reuses the read components with the area default replaced from 2
            // to 3; parameter 9, the period, has a minimum of 10.
            Write(folder, "mbclient_holding", "1", "<Connector ModuleType='43112' Role='Child'>" + Param(0, "USINT", "3", "1", "4") + Param(1, "UINT", "0", "0", "64")
                + "<Parameter ParameterId='2' Type='std:DINT'><Name>Function</Name><Default>3</Default><Enum Value='3'>Read</Enum><Enum Value='16'>Write</Enum><Enum Value='23'>ReadWrite</Enum></Parameter>"
                + Param(3, "UINT", "0", "0", "65535") + Param(4, "UINT", "1", "1", "125") + "<Parameter ParameterId='5' Type='Iec'><Name>ReadIec</Name>" + iec + "</Parameter>"
                + Param(6, "UINT", "0", "0", "65535") + Param(7, "UINT", "1", "1", "123") + "<Parameter ParameterId='8' Type='Iec'><Name>WriteIec</Name>" + iec.Replace("<Default>2</Default>", "<Default>3</Default>") + "</Parameter>"
                + Param(9, "UINT", "100", "10", "3600000") + Param(10, "UINT", "0", "0", "65535") + Param(11, "UINT", "1", "0", "255") + "</Connector>", "Holding Register", "1026 F002", 43112);
            // A request of a device: its data type (coil), index, function, read and write data (start, size, IEC), period, status address and slave address.
            Write(folder, "mbclient_coil", "0", "<Connector ModuleType='43112' Role='Child'>"
                + string.Concat(Enumerable.Range(0, 12).Select(id => Param(id, "UINT", "1", "0", "65535"))) + "</Connector>", "Coil", "1026 F002", 43112);

            var project = CreateProject();
            return (project, ProfibusDevices.Add(project, project.Plc, 43112, "1026 F002", "MODBUS_Client"));
        }

        /// <summary>A project whose controller is a Nexto target, in the diagram editor's configuration as the project keeps it.</summary>
        private static TestProject CreateProject()
        {
            var plc = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4096, Id = Evsatro.Devices.ShapeControllers.Modules.NX3003.TargetIdentificationId, Version = "1.0.0.0" }, DeviceInfo = new DeviceInfo() };
            var project = CorePlatform.CreateProject(plc);
            var engine = CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // A Frame is made only when the engine has none, so later tests reuse the first one.
            engine.Frame = engine.Frame ?? new _3S.ElreVia.Frame.Frame();
            // The configuration lists the PLC as a TargetDevice by its guid and holds no
            // positions.
            string diagram = "<DiagramEditor><Devices><Device xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:type='TargetDevice' Id='" + project.Plc + "' /></Devices><Positions /></DiagramEditor>";
            // The entry name joins a fixed prefix with the PLC guid, tying the configuration to
            // this controller.
            CorePlatform.ObjectMgr.PutAuxiliaryFileEntry(project.Handle, "veltebex.config." + project.Plc, new MemoryStream(System.Text.Encoding.UTF8.GetBytes(diagram)));
            return project;
        }

        /// <summary>
        /// Every value is passed as text and the name is P followed by the id, so callers never
        /// depend on readable parameter names.
        /// </summary>
        private static string Param(long id, string type, string value, string min, string max) =>
            "<Parameter ParameterId='" + id + "' Type='std:" + type + "'><Name>P" + id + "</Name><Default>" + value + "</Default><Min>" + min + "</Min><Max>" + max + "</Max></Parameter>";

        /// <summary>
        /// ModuleId is written only when moduleId is not null; the defaults give the server's name,
        /// id and type.
        /// </summary>
        private static void Write(string folder, string file, string moduleId, string content, string name = "Modbus Server", string id = "1026 F001", int type = 43111) =>
            File.WriteAllText(Path.Combine(folder, file + ".xml"), "<DeviceDescription><DeviceIdentification><Type>" + type + "</Type><Id>" + id + "</Id><Version>1.0.0.0</Version>"
                + (moduleId == null ? string.Empty : "<ModuleId>" + moduleId + "</ModuleId>") + "</DeviceIdentification><Name>" + name + "</Name>" + content + "</DeviceDescription>");

        /// <summary>
        /// Searches nested controls too; a missing name throws from First, and a control that is
        /// not a Button throws on the cast.
        /// </summary>
        private static void Click(Control parent, string name) => ((Button)parent.Controls.Find(name, true).First()).PerformClick();

        /// <summary>
        /// Returns the first match in depth-first order: each child comes before its own
        /// descendants.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control => All(parent).OfType<T>().First();

        /// <summary>
        /// Recursive: each child followed by all its descendants; the parent itself is not
        /// included.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }
}
