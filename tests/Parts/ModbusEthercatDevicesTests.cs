/*
 * Checks that Modbus requests and mappings are verified on save and build, and that EtherCAT
 * devices are handled through the device editor and the device commands. Tests drive the engine's
 * CommandManager by command guid or by batch command path, then read the results back from the
 * object manager, the message storage or the created WinForms controls. ESI and hand-made device
 * description files are written to disk before a command runs. They are deleted in finally blocks,
 * so a failing assertion leaves no description installed for later tests. AddMaster gives each
 * EtherCAT test a master below the PLC, and All flattens a control tree for the UI checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Ethercat;
using CodeBase.DeviceBinding;
using Evsatro.CYTATRO;
using Modbus.Client;
using Modbus.Client.Bindings;
using Modbus.Client.Bindings.Verifiers;
using Xunit;

namespace Tests.Parts
{
    public class ModbusEthercatDevicesTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// This is the engine's command manager, cast to its concrete type, and it runs both the
        /// guid commands and the batch commands below.
        /// </summary>
        private static CommandManager Commands => (CommandManager)CorePlatform.Get<IEngine>().CommandManager;

        [Fact]
        public void ASlaveWithMappingsIsSavedAndItsUnmappedWriteRequestReported()
        {
            var project = CorePlatform.CreateProject();
            // Maps counter as a holding register at 0, which the read request added below covers.
            Guid slave = ModbusProject.AddMasterSlave(project, ("counter", ModbusDataType.HoldingRegister, 0));
            // The slave object is read back so that the request list is added to the same
            // connector that holds the mapping list.
            var connector = (Connector)((DeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, slave).Object).Connectors[0];
            var header = new Parameter { Id = 40000 };
            header.AddSubElement("FirstParameterId", "DWORD", "40002");
            header.AddSubElement("MaxCount", "DWORD", "32");
            connector.Add(header);
            // FC03 reads the mapped register 0, FC16 writes registers 10 and 11 that no mapping covers.
            foreach (var (id, function, readSize, writeStart, writeSize) in new[] { (40002, "3", "1", "0", "0"), (40003, "16", "0", "10", "2") })
            {
                var request = new Parameter { Id = id };
                // Each request gets the same eight sub-elements in the same order, and only
                // function, read size, write start and write size differ between the two.
                foreach (var (name, value) in new[] { ("ModbusFunction", function), ("Polling", "100"), ("ReadDataStart", "0"), ("ReadDataSize", readSize), ("WriteDataStart", writeStart), ("WriteDataSize", writeSize), ("Diagnostic", ""), ("DisableVariableName", "") })
                    request.AddSubElement(name, "INT", value);
                connector.Add(request);
            }
            var adapter = new DeviceAdapter(new[] { typeof(ModbusMasterDeviceBinding) });
            var device = adapter.LoadDevices(project.Handle, slave).Single();

            // The save runs before the check, so the verifier sees the device as it was saved.
            adapter.SaveDevice(device);

            // The requests check is a class attribute read by reflection and run on the loaded
            // device, like the overlap verifier.
            var verifier = typeof(ModbusMasterDeviceBinding).GetCustomAttributes(typeof(RequestsVerifierAttribute), true).Cast<RequestsVerifierAttribute>().Single();
            Assert.False(verifier.Verifier(device));
            // Only the fixed opening of the message is asserted; 'Write holding registers' is the
            // name the message gives function 16.
            Assert.StartsWith("Request 'Write holding registers' is not mapped: its addresses need a ", verifier.FullMessage);
            // The FC03 request reads mapped register 0, so MoveNext finding nothing shows that it
            // causes no report.
            Assert.False(verifier.MoveNext());
        }

        [Fact]
        public void BuildReportsTheMappingChecksOfTheProjectsModbusDevices()
        {
            var project = CorePlatform.CreateProject();
            // Both entries map level (REAL): as coils it breaks the data type rule, and at 65535
            // it breaks the range rule, so the build should give one message of each kind.
            ModbusProject.AddMasterSlave(project, ("level", ModbusDataType.Coils, 0), ("level", ModbusDataType.HoldingRegister, 65535));
            // The build's messages are stored under the compile message category, and this is the
            // instance the messages are read from afterwards.
            var category = ComponentManager.Singleton.InstanceFactory.SystemInstances.OfType<CompileMessageCategory>().First();

            // The build alone runs the mapping verifiers over the project's Modbus devices, and
            // the test creates no adapter.
            Commands.ExecuteCommand(_3S.ElreVia.Core.LanguageModel.BuildCommand.Guid, new string[0]);

            string[] texts = CorePlatform.Get<IMessageStorage>().GetMessages(category).Select(m => m.Text).ToArray();
            Assert.Contains("Coils and input status take BIT or BOOL variables only", texts);
            Assert.Contains("The range 65535..65536 is outside the limits 0..65535.", texts);
        }

        [Fact]
        public void ASlaveAddedFromAnEsiFileOpensInTheEtherCATEditorWithItsSyncManagersAndProcessData()
        {
            var project = CorePlatform.CreateProject();
            var repository = (_3S.ElreVia.Core.Device.DeviceRepository)ComponentManager.Singleton.InstanceFactory.GetSystemInstance<_3S.ElreVia.Core.Device.IDeviceRepository>();
            // The ESI text is written to a temporary file and installed into the device
            // repository, which keeps its own copy; the finally block deletes both files.
            string file = Path.Combine(Path.GetTempPath(), "DIO8.xml");
            File.WriteAllText(file, EthercatTests.Esi);
            // Single requires the file to describe exactly one device, whose type, id and version
            // the add command then receives.
            var installed = repository.InstallFile(file).Single();
            Guid master = AddMaster(project);
            try
            {
                // The arguments are the project handle, the parent guid, -1, the installed
                // device's type, id and version, and the new object's name; numbers are formatted
                // with the invariant culture so the text does not depend on the locale.
                Commands.GetBatchCommand(new[] { "device", "add" }).ExecuteBatch(new[] { project.Handle.ToString(CultureInfo.InvariantCulture), master.ToString(), "-1", installed.Type.ToString(CultureInfo.InvariantCulture), installed.Id, installed.Version, "DIO8" });
                // The master had no children before, so its only sub-object is the slave just
                // added.
                Guid slave = CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, master).SubObjectGuids.Single();
                var device = (DeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, slave).Object;
                // The same factory guid is used in the next test, so both tests check one editor
                // factory.
                var factory = ComponentManager.Singleton.CreateInstance<_3S.ElreVia.DeviceEditor.IConnectorEditorFactory>(new Guid("{6886aefa-d93a-4694-9062-e3b0360b2998}"));

                Assert.Equal(1000, factory.GetMatch(device, device.Connectors[0]));
                // the frame's device editor: the pages of the best-fitting connector editor, reloaded
                var editor = _3S.ElreVia.Frame.MainForm.CreateConnectorEditors(project.Handle, slave, device).Single();
                // Reload runs before the pages are collected, so they show the slave's sync
                // managers and process data.
                editor.Reload();
                var pages = _3S.ElreVia.DeviceEditor.DeviceEditorFrame.VisiblePages(project.Handle, slave, editor).ToArray();

                Assert.Equal("EthercatSlaveConnectorEditor", editor.GetType().Name);
                // Four pages are visible for the slave, in this order.
                Assert.Equal(new[] { "Slave", "FMMU / Sync Manager", "Process Data", "Startup SDOs" }, pages.Select(p => p.PageName));
                // Skip(1).Take(2) keeps the second and third pages; each ListView found in their
                // control trees becomes one string of its item texts, and the four expected
                // strings include one empty list.
                Assert.Equal(new[] { "16#1000 16#1100", "", "Inputs In", "Outputs Out" }, pages.Skip(1).Take(2).SelectMany(p => All(p.Control).OfType<ListView>())
                    .Select(list => string.Join(" ", list.Items.Cast<ListViewItem>().Select(i => i.Text))));
            }
            finally
            {
                ((_3S.ElreVia.Core.ProjectManager)CorePlatform.Get<IEngine>().Projects).Close(project);
                // The repository's copy carries the file name with _0 appended, so this line
                // removes the installed copy and the next removes the temporary file.
                File.Delete(Path.Combine(repository.Folder, "DIO8_0.xml"));
                File.Delete(file);
            }
        }

        [Fact]
        public void TheMasterAndSlavePagesPlaceAndNameTheirControls()
        {
            var project = CorePlatform.CreateProject();
            Guid master = AddMaster(project);
            // This slave is built by hand, not from a description, and its child connector carries
            // only vendor id and product code.
            var slave = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = ETCConstants.SLAVE_TYPE, Id = "0A1B 1001" } };
            slave.Connectors.Add(new Connector { ConnectorId = 1, ModuleType = ETCConstants.SLAVE_TYPE, ConnectorRole = ConnectorRole.Child, Device = slave }
                .Add(ETCConstants.ETC_VENDORIDSLAVE, "16#A1B").Add(ETCConstants.ETC_PRODUCTCODESLAVE, "4097"));
            Guid slaveGuid = CorePlatform.ObjectMgr.AddObject(project.Handle, master, Guid.NewGuid(), slave, "DIO8", -1);
            var factory = ComponentManager.Singleton.CreateInstance<_3S.ElreVia.DeviceEditor.IConnectorEditorFactory>(new Guid("{6886aefa-d93a-4694-9062-e3b0360b2998}"));
            var pages = new List<Control>();
            foreach (var (guid, device) in new[] { (master, (DeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, master).Object), (slaveGuid, slave) })
            {
                // The editor comes straight from the factory, so the test sets the frame and
                // connector id and calls Reload itself before reading the pages.
                var editor = factory.Create(device, device.Connectors[0], null);
                editor.ConnectorEditorFrame = new _3S.ElreVia.DeviceEditor.DeviceEditorFrame(project.Handle, guid);
                editor.ConnectorId = 1;
                editor.Reload();
                // Only master, slave and SDO pages are kept, and any other pages the editors add
                // are ignored.
                pages.AddRange(editor.Pages.OfType<Control>().Where(p => p is EthercatMasterEditorPage || p is EthercatSlaveEditorPage || p is EtherCATSDOPage));
            }

            // Both editors together must give exactly three such pages.
            Assert.Equal(3, pages.Count);
            foreach (Control control in pages.SelectMany(All))
            {
                // Fails when a container has several children that all sit at the first child's
                // location with no docking, which means they are stacked and never placed; the
                // control's name is the failure message.
                Assert.False(control.Controls.Count > 1 && control.Controls.Cast<Control>().All(c => c.Location == control.Controls[0].Location && c.Dock == DockStyle.None), control.Name);
                // Labels, buttons and group boxes must show text, and other control types are
                // exempt.
                Assert.True(!(control is Label || control is ButtonBase || control is GroupBox) || control.Text.Length > 0, control.Name);
            }
        }

        [Fact]
        public void ScanOfAMasterAddsTheSlavesItsDeviceFindsBelowIt()
        {
            var project = CorePlatform.CreateProject();
            var repository = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<_3S.ElreVia.Core.Device.IDeviceRepository>();
            string file = Path.Combine(((_3S.ElreVia.Core.Device.DeviceRepository)repository).Folder, "ScanDIO8.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // The hand-made description is written straight into the repository folder with the
            // same id and version as the slave added below.
            File.WriteAllText(file, "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>0A1B 7D01</Id>" +
                "<Version>2</Version></DeviceIdentification><Name>Digital IO 8</Name></DeviceDescription>");
            Guid master = AddMaster(project);
            var slave = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = ETCConstants.SLAVE_TYPE, Id = "0A1B 7D01", Version = "2" } };
            CorePlatform.ObjectMgr.AddObject(project.Handle, master, Guid.NewGuid(), slave, "DIO8_1", -1);
            // The master's structured-view node is selected, so the scan command is checked with
            // the master as its selection.
            project.SelectedSVNodes = new[] { CorePlatform.ObjectMgr.GetStructuredView(project.Handle, Guid.Empty).GetNode(master) };
            try
            {
                Assert.True(Commands.GetCommand(CodeBase.Guids.CommandGuids.ScanForDevicesCommandGuid).Enabled);
                Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.ScanForDevicesCommandGuid, new[] { project.Handle.ToString(CultureInfo.InvariantCulture), master.ToString() });

                var below = CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, master).SubObjectGuids.Select(g => CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, g).Name);
                // The existing DIO8_1 stays first and the scanned slave follows it, named from the
                // description's Name with spaces replaced by underscores.
                Assert.Equal(new[] { "DIO8_1", "Digital_IO_8" }, below);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ScanWithAnEsiDescriptionInstalledAddsTheEsiAndTheHandMadeSlaves()
        {
            var project = CorePlatform.CreateProject();
            // product numbers that no other test's description has
            var (repository, installed) = EthercatTests.InstallEsi("ScanEsiDIO8", 0x4902);
            // A second, hand-made description with its own id sits beside the installed ESI, so
            // the scan can find a slave of each kind.
            string file = Path.Combine(repository.Folder, "ScanHandMadeDIO8.xml");
            File.WriteAllText(file, "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>0A1B 7D49</Id>" +
                "<Version>2</Version></DeviceIdentification><Name>Hand IO</Name></DeviceDescription>");
            Guid master = AddMaster(project);
            try
            {
                // Hand_1 is added directly with the hand-made id, while DIO8_1 comes from the ESI
                // through the add command.
                CorePlatform.ObjectMgr.AddObject(project.Handle, master, Guid.NewGuid(), new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = ETCConstants.SLAVE_TYPE, Id = "0A1B 7D49", Version = "2" } }, "Hand_1", -1);
                Commands.GetBatchCommand(new[] { "device", "add" }).ExecuteBatch(new[] { project.Handle.ToString(CultureInfo.InvariantCulture), master.ToString(), "-1", installed.Type.ToString(CultureInfo.InvariantCulture), installed.Id, installed.Version, "DIO8_1" });

                // The batch scan takes the project and the master from its arguments instead of a
                // selection.
                Commands.GetBatchCommand(new[] { "device", "scan" }).ExecuteBatch(new[] { project.Handle.ToString(CultureInfo.InvariantCulture), master.ToString() });

                var below = CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, master).SubObjectGuids.Select(g => CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, g))
                    .Select(o => o.Name + ":" + ((DeviceObject)o.Object).DeviceIdentification.Id);
                // Existing slaves keep their order, and the scanned ones follow with the hand-made
                // one first, each named from its description's Name.
                Assert.Equal(new[] { "Hand_1:0A1B 7D49", "DIO8_1:" + installed.Id, "Hand_IO:0A1B 7D49", "Digital_IO_8:" + installed.Id }, below);
            }
            finally
            {
                ((_3S.ElreVia.Core.ProjectManager)CorePlatform.Get<IEngine>().Projects).Close(project);
                File.Delete(file);
                // InstallEsi's repository copy is named with _0 appended, like DIO8_0.xml in the
                // first ESI test.
                File.Delete(Path.Combine(repository.Folder, "ScanEsiDIO8_0.xml"));
            }
        }

        /// <summary>
        /// Yields the control and then all its descendants depth first, each parent before its
        /// children.
        /// </summary>
        private static IEnumerable<Control> All(Control control) => new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));

        /// <summary>An EtherCAT master below the PLC, with the parameters its page reads.</summary>
        private static Guid AddMaster(TestProject project)
        {
            var master = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = ETCConstants.MASTER_TYPE, Id = "Master" } };
            // The connector role is Parent, the side that slaves are added below in the tests
            // above.
            master.Connectors.Add(new Connector { ConnectorId = 1, ModuleType = ETCConstants.MASTER_TYPE, ConnectorRole = ConnectorRole.Parent, Device = master }
                .Add(ETCConstants.ETC_PIMAGEINADR, "0").Add(ETCConstants.ETC_PIMAGEOUTADR, "0")
                .Add(ETCConstants.ETC_AUTOCONFIG, "1").Add(ETCConstants.ETC_MASTER_CYCLETIME, "4000")
                .Add(ETCConstants.ETC_MASTER_USELRW, "0").Add(ETCConstants.ETC_MASTER_SELECTNETWORKBYNAME, "0"));
            return CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), master, "EtherCAT_Master", -1);
        }
    }
}
