/*
 * Tests for the EtherCAT parts: ESI import through the description converter and the device
 * repository, the device-update merge, IEC address ranges, the XML export batch command, the
 * compile of a master's task, and the connector editors' pages. Each test gets the platform from
 * CorePlatform, and Dispose closes every project afterwards. AddNetwork builds the master with two
 * slaves that several tests start from, and InstallEsi puts a patched copy of Esi into the
 * repository. Tests that may show messages swap the engine's message service for Errors and put
 * the old one back in finally. Files written to the temp folder or the repository folder are
 * deleted in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Ethercat;
using Evsatro.CYTATRO;
using Xunit;

namespace Tests.Parts
{
    public class EthercatTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test and disposes it after that test,
        /// so every test starts with no projects left open by the one before it.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// One device with two sync managers and one fixed RxPdo and TxPdo of one 8-bit entry each.
        /// Other code patches this text with string replaces, so the product code "#x00001001"
        /// (once, on the Type element) and "&lt;Name&gt;Digital IO 8&lt;/Name&gt;" must stay
        /// literally as written. The export test reads these numbers back in decimal: start
        /// addresses #x1000 = 4096 and #x1100 = 4352, PDO indexes #x1600 = 5632 and #x1A00 = 6656.
        /// </summary>
        internal const string Esi =
            "<EtherCATInfo><Vendor><Id>#x00000A1B</Id><Name>Test Vendor</Name></Vendor>" +
            "<Descriptions><Groups><Group><Type>IO</Type><Name>IO</Name></Group></Groups><Devices>" +
            "<Device Physics=\"YY\"><Type ProductCode=\"#x00001001\" RevisionNo=\"#x00000002\">DIO8</Type>" +
            "<Name>Digital IO 8</Name><GroupType>IO</GroupType>" +
            "<Sm StartAddress=\"#x1000\" ControlByte=\"#x24\" Enable=\"1\">Outputs</Sm>" +
            "<Sm StartAddress=\"#x1100\" ControlByte=\"#x20\" Enable=\"1\">Inputs</Sm>" +
            "<RxPdo Fixed=\"1\" Sm=\"0\"><Index>#x1600</Index><Name>Outputs</Name>" +
            "<Entry><Index>#x7000</Index><SubIndex>1</SubIndex><BitLen>8</BitLen><Name>Out</Name><DataType>USINT</DataType></Entry></RxPdo>" +
            "<TxPdo Fixed=\"1\" Sm=\"1\"><Index>#x1A00</Index><Name>Inputs</Name>" +
            "<Entry><Index>#x6000</Index><SubIndex>1</SubIndex><BitLen>8</BitLen><Name>In</Name><DataType>USINT</DataType></Entry></TxPdo>" +
            "</Device></Devices></Descriptions></EtherCATInfo>";

        [Fact]
        public void AnInstalledDescriptionFileGivesItsSlaveInTheRepository()
        {
            // Getting the engine brings the platform up before the repository system instance is
            // fetched.
            CorePlatform.Get<IEngine>();
            var repository = (_3S.ElreVia.Core.Device.DeviceRepository)ComponentManager.Singleton.InstanceFactory.GetSystemInstance<_3S.ElreVia.Core.Device.IDeviceRepository>();
            string file = Path.Combine(Path.GetTempPath(), "DIO8.xml");
            File.WriteAllText(file, Esi);

            // InstallFile gives the identifications of what it installed; the test expects exactly
            // one and finds the slave in the full device list by that id.
            var installed = repository.InstallFile(file);
            try
            {
                var device = repository.GetAllDevices().Single(d => d.DeviceIdentification.Id == installed.Single().Id);
                Assert.Equal(ETCConstants.SLAVE_TYPE, device.DeviceIdentification.Type);
                Assert.Equal("Digital IO 8", ((_3S.ElreVia.Core.Device.DeviceDescription)device).Name);
            }
            finally
            {
                // The repository keeps its own copy of the installed file under the name with "_0"
                // added, so both that copy and the temp file are removed, also when an assert
                // fails.
                File.Delete(Path.Combine(repository.Folder, "DIO8_0.xml"));
                File.Delete(file);
            }
        }

        [Fact]
        public void HiddenRevisionOfADeviceComesAsAHiddenDescriptionBeforeIt()
        {
            var converter = new EthercatDeviceDescriptionConverterFactory().Create();
            // The HideType element names revision 1 of the same product code as hidden, so the
            // converter gives two descriptions: the hidden revision at index 0, ahead of the
            // device itself.
            string esi = Esi.Replace("<Name>Digital IO 8</Name>", "<HideType ProductCode=\"#x00001001\" RevisionNo=\"#x00000001\" /><Name>Digital IO 8</Name>");
            CorePlatform.Get<IEngine>();

            converter.Import(new MemoryStream(Encoding.UTF8.GetBytes(esi)), "DIO8.xml");
            var hidden = new MemoryStream();
            // GetDeviceDescription writes into the stream and leaves its position at the end, so
            // it is set back to 0 before XDocument reads it.
            converter.GetDeviceDescription(0, hidden);
            hidden.Position = 0;

            Assert.Equal(2, converter.DeviceDescriptionCount);
            Assert.Equal("true", XDocument.Load(hidden).Root.Element("Device").Attribute("hideInCatalogue").Value);
        }

        [Fact]
        public void AFileThatIsNoDeviceDescriptionIsReportedAndGivesNone()
        {
            var engine = (IEngine2)CorePlatform.Get<IEngine>();
            // The shown service is kept so finally can restore it; without that, later tests would
            // report into this test's Errors.
            IMessageService shown = engine.MessageService;
            var errors = new Errors();
            engine.SetMessageService(errors);
            try
            {
                var converter = new EthercatDeviceDescriptionConverterFactory().Create();

                // A root other than EtherCATInfo: the import gives no description and shows
                // exactly one message.
                converter.Import(new MemoryStream(Encoding.UTF8.GetBytes("<EtherCATConfig />")), "Config.xml");

                Assert.Equal(0, converter.DeviceDescriptionCount);
                Assert.Single(errors.Shown);
            }
            finally
            {
                engine.SetMessageService(shown);
            }
        }

        [Fact]
        public void DeviceUpdateKeepsThePdoAndSyncManagerSettingsOfASlave()
        {
            CorePlatform.Get<IEngine>();
            // The factory registered under that guid; GetMatch accepts the slave module type even
            // with a null first argument.
            var factory = ComponentManager.Singleton.CreateInstance<IUpdateDeviceParametersFactory2>(new Guid("{99d149e6-839d-4b7f-811d-fb1430289fd3}"));
            var slave = new Connector { ModuleType = ETCConstants.SLAVE_TYPE }
                .Add(ETCConstants.ETC_SYNCMANPARAADR, "16#1000")
                .Add(ETCConstants.ETC_PRODUCTCODESLAVE, "16#1001");

            Assert.True(factory.GetMatch(null, slave));
            // MergeParameter returns false for the sync manager address, so the slave keeps its
            // own value, and true for the product code, which is taken over.
            Assert.False(factory.MergeParameter(slave, slave.GetParameter(ETCConstants.ETC_SYNCMANPARAADR), null));
            Assert.True(factory.MergeParameter(slave, slave.GetParameter(ETCConstants.ETC_PRODUCTCODESLAVE), null));
        }

        [Fact]
        public void BatchSavingIsTheSystemInstanceOfItsInterface()
        {
            var manager = CorePlatform.Get<IObjectsModifyingManager>();

            Assert.IsType<ObjectsModifyingManager>(manager);
            // With no project open, ActiveManager and then SaveAllObjectsInCache pass as long as
            // neither throws.
            manager.ActiveManager();
            manager.SaveAllObjectsInCache();
        }

        [Fact]
        public void NextFreeAddressFollowsTheRangeOfAChannel()
        {
            // The range starts at %QB10 and spans 4 bytes, %QB10 to %QB13, so End + 1 is %QB14.
            var range = new IecVariableRange(new IecVariable("%QB10"), 4);

            Assert.Equal("%QB14", (range.End + 1).ToString());
        }

        [Fact]
        public void AnAddedSlavesAutomaticInputMovesToTheNextFreeAddressAfterTheFixedOnes()
        {
            var project = CorePlatform.CreateProject();
            var om = CorePlatform.ObjectMgr;
            Guid masterGuid = AddNetwork(project);
            // SubObjectGuids[0] is DIO8_1; its new 16-bit input is fixed at %IB10 and so takes
            // %IB10 and %IB11.
            var fixedSlave = (DeviceObject)om.GetObjectToRead(project.Handle, om.GetMetaObjectStub(project.Handle, masterGuid).SubObjectGuids[0]).Object;
            ((Connector)fixedSlave.Connectors[0]).Add(new Parameter { Id = ETCConstants.ETC_INP + 1L, ChannelType = ChannelType.Input, BitSize = 16, IoMapping = new IoMapping { IecAddress = "%IB10", AutomaticIecAddress = false } });
            // The Devices folder beside the test assembly; the description written there gives the
            // slave one input with the same parameter id, at default %IB0.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(typeof(EthercatTests).Assembly.Location), "Devices")).FullName;
            File.WriteAllText(Path.Combine(folder, "etcslave.xml"), "<DeviceDescription><DeviceIdentification><Type>40065</Type>" +
                "<Id>0A1B 1002</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>DIO8</Name><Connector ModuleType='40065' Role='Child'>" +
                "<Parameter ParameterId='" + (ETCConstants.ETC_INP + 1L) + "' Type='std:USINT' Channel='Input' IecAddress='%IB0'><Name>In</Name></Parameter></Connector></DeviceDescription>");

            // ProfibusDevices.Add creates the third slave from that description below the master;
            // the single host parameter of its slave connector is the input.
            var input = ProfibusDevices.Connector(project, ProfibusDevices.Add(project, masterGuid, ETCConstants.SLAVE_TYPE, "0A1B 1002", "DIO8_3"), ETCConstants.SLAVE_TYPE).HostParameterSet.Cast<IParameter>().Single();

            // %IB10 plus the two bytes of the fixed 16-bit input gives %IB12, and the address is
            // then kept as a fixed one, not an automatic one.
            Assert.Equal("%IB12", input.IoMapping.IecAddress);
            Assert.False(input.IoMapping.AutomaticIecAddress);
        }

        [Fact]
        public void ScannedSlaveIsNamedAfterTheInstalledDescriptionOfItsId()
        {
            CorePlatform.Get<IEngine>();
            var repository = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>();
            string folder = ((_3S.ElreVia.Core.Device.DeviceRepository)repository).Folder;
            string file = Path.Combine(folder, "ScanTestDIO8.xml");
            // the scan matches a slave of the vendor's type by the product number after the vendor id, so the number is one no other description has (1001 is the NX1001's)
            Directory.CreateDirectory(folder);
            File.WriteAllText(file, "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>0A1B 7D01</Id>" +
                "<Version>2</Version></DeviceIdentification><Name>Digital IO 8</Name></DeviceDescription>");
            try
            {
                // The scanner tree registered under that guid; ScanDevicesToTree gets one found
                // slave and returns a tree holding that same object, not a copy.
                var scanner = ComponentManager.Singleton.CreateInstance<_3S.ElreVia.DeviceScan.IDeviceScannerTree>(new Guid("{71fecf42-365a-4cab-a32d-f344341ed56c}"));
                var found = new _3S.ElreVia.DeviceScan.ScannedDevice { DeviceType = ETCConstants.SLAVE_TYPE, DeviceTypeName = "0A1B 7D01" };

                var tree = scanner.ScanDevicesToTree(new List<_3S.ElreVia.DeviceScan.IScannedDevice> { found });

                Assert.Same(found, tree.Single());
                // The description's name "Digital IO 8" with each space turned into an underscore.
                Assert.Equal("Digital_IO_8", found.DeviceName);
                Assert.False(found.DeviceError);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void MasterConnectorGetsTheMasterEditorPage()
        {
            var project = CorePlatform.CreateProject();
            var master = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = ETCConstants.MASTER_TYPE, Id = "Master" } };
            // The master parameters the editor page reads when it reloads; the network name is the
            // IEC empty string literal ''.
            var connector = new Connector { ConnectorId = 1, ModuleType = ETCConstants.MASTER_TYPE, Device = master }
                .Add(ETCConstants.ETC_PIMAGEINADR, "0").Add(ETCConstants.ETC_PIMAGEOUTADR, "0")
                .Add(ETCConstants.ETC_AUTOCONFIG, "1").Add(ETCConstants.ETC_MASTER_CYCLETIME, "4000")
                .Add(ETCConstants.ETC_MASTER_ENABLETASKMESSAGE, "0").Add(ETCConstants.ETC_MASTER_SLAVEAUTORESTART, "0")
                .Add(ETCConstants.ETC_MASTER_USELRW, "0").Add(ETCConstants.ETC_MASTER_SELECTNETWORKBYNAME, "0")
                .Add(ETCConstants.ETC_MASTER_NETWORKNAME, "''");
            master.Connectors.Add(connector);
            Guid guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), master, "EtherCAT_Master", -1);
            var factory = ComponentManager.Singleton.CreateInstance<_3S.ElreVia.DeviceEditor.IConnectorEditorFactory>(new Guid("{6886aefa-d93a-4694-9062-e3b0360b2998}"));
            var engine = (IEngine2)CorePlatform.Get<IEngine>();
            IMessageService shown = engine.MessageService;
            var errors = new Errors();
            engine.SetMessageService(errors);
            try
            {
                // The order is needed: the editor is created, given its frame and connector id,
                // and only then reloaded, which builds its pages.
                var editor = factory.Create(master, connector, null);
                editor.ConnectorEditorFrame = new _3S.ElreVia.DeviceEditor.DeviceEditorFrame(project.Handle, guid);
                editor.ConnectorId = 1;
                editor.Reload();

            Assert.Empty(errors.Shown);
                Assert.IsType<EthercatMasterEditorPage>(editor.Pages.Single());
            }
            finally
            {
                engine.SetMessageService(shown);
            }
        }

        /// <summary>Installs the ESI file of <see cref="Esi"/> under the name, its slave with the product number; gives the repository and the slave's identification.</summary>
        internal static (_3S.ElreVia.Core.Device.DeviceRepository, _3S.ElreVia.Core.Device.IDeviceIdentification) InstallEsi(string name, int productCode)
        {
            CorePlatform.Get<IEngine>();
            var repository = (_3S.ElreVia.Core.Device.DeviceRepository)ComponentManager.Singleton.InstanceFactory.GetSystemInstance<_3S.ElreVia.Core.Device.IDeviceRepository>();
            string file = Path.Combine(Path.GetTempPath(), name + ".xml");
            // ToString("X8") writes eight upper-case hex digits, so 0x4901 becomes "#x00004901",
            // the same form as the text it replaces.
            File.WriteAllText(file, Esi.Replace("#x00001001", "#x" + productCode.ToString("X8")));
            try
            {
                // The return value is taken before finally deletes the temp file; the repository's
                // copy, named with "_0" added, stays and the caller deletes it.
                return (repository, repository.InstallFile(file).Single());
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>A master below the PLC with two slaves below it; gives the master's guid.</summary>
        private static Guid AddNetwork(TestProject project)
        {
            var om = CorePlatform.ObjectMgr;
            // The DeviceInfo name "EtherCAT Master" is the prefix the adapter error message starts
            // with in AChangedMasterThatSelectsNoAdapterIsReported.
            var master = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = ETCConstants.MASTER_TYPE, Id = "Master" }, DeviceInfo = new DeviceInfo { Name = "EtherCAT Master" } };
            master.Connectors.Add(new Connector { ConnectorId = 1, ModuleType = ETCConstants.MASTER_TYPE, ConnectorRole = ConnectorRole.Parent, Device = master }
                .Add(ETCConstants.ETC_AUTOCONFIG, "1").Add(ETCConstants.ETC_MASTER_CYCLETIME, "4000").Add(ETCConstants.ETC_MASTER_USELRW, "false"));
            Guid masterGuid = om.AddObject(project.Handle, project.Plc, Guid.NewGuid(), master, "EtherCAT_Master", -1);
            foreach (string name in new[] { "DIO8_1", "DIO8_2" })
            {
                // Both slaves share id "0A1B 1001"; vendor "16#A1B" is 2587 and product code
                // "4097" is 0x1001, the vendor and product code of Esi.
                var slave = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = ETCConstants.SLAVE_TYPE, Id = "0A1B 1001" } };
                slave.Connectors.Add(new Connector { ConnectorId = 1, ModuleType = ETCConstants.SLAVE_TYPE, ConnectorRole = ConnectorRole.Child, Device = slave }
                    .Add(ETCConstants.ETC_VENDORIDSLAVE, "16#A1B").Add(ETCConstants.ETC_PRODUCTCODESLAVE, "4097"));
                // Added in this order, so DIO8_1 is the first sub-object other tests take with
                // SubObjectGuids[0].
                om.AddObject(project.Handle, masterGuid, Guid.NewGuid(), slave, name, -1);
            }
            return masterGuid;
        }

        [Fact]
        public void TheSelectedMastersNetworkIsExportedByTheBatchCommandAndReadBack()
        {
            var project = CorePlatform.CreateProject();
            Guid masterGuid = AddNetwork(project);
            // The export command works on the selected structured-view nodes, so the master is
            // selected before the command is fetched and its Enabled is checked.
            project.SelectedSVNodes = new[] { CorePlatform.ObjectMgr.GetStructuredView(project.Handle, Guid.Empty).GetNode(masterGuid) };
            var command = ((CommandManager)CorePlatform.Get<IEngine>().CommandManager).GetBatchCommand(new[] { "export", "xml" });
            string file = Path.Combine(Path.GetTempPath(), "EtherCAT_Master.xml");

            Assert.True(command.Enabled);
            command.ExecuteBatch(new[] { file });

            var config = XDocument.Load(file).Root.Element("Config");
            File.Delete(file);
            Assert.Equal("EtherCAT_Master", config.Element("Master").Element("Info").Element("Name").Value);
            // Each slave as name, physical address and vendor id; the addresses run 1001, 1002 in
            // the order the slaves were added, and 2587 is 16#A1B.
            Assert.Equal(new[] { "DIO8_1:1001:2587", "DIO8_2:1002:2587" }, config.Elements("Slave").Select(
                s => s.Element("Info").Element("Name").Value + ":" + s.Element("Info").Element("PhysAddr").Value + ":" + s.Element("Info").Element("VendorId").Value));
        }

        [Fact]
        public void TheExportedNetworkHoldsAnEsiSlaveWithItsSyncManagers()
        {
            var project = CorePlatform.CreateProject();
            Guid masterGuid = AddNetwork(project);
            // a product number that no other test's description has
            var (repository, installed) = InstallEsi("ExportDIO8", 0x4901);
            string file = Path.Combine(Path.GetTempPath(), "EtherCAT_Master.xml");
            var engine = (IEngine2)CorePlatform.Get<IEngine>();
            IMessageService shown = engine.MessageService;
            var errors = new Errors();
            engine.SetMessageService(errors);
            try
            {
                ((CommandManager)engine.CommandManager).GetBatchCommand(new[] { "device", "add" }).ExecuteBatch(new[] { project.Handle.ToString(), masterGuid.ToString(), "-1", installed.Type.ToString(), installed.Id, installed.Version, "DIO8_3" });
                project.SelectedSVNodes = new[] { CorePlatform.ObjectMgr.GetStructuredView(project.Handle, Guid.Empty).GetNode(masterGuid) };

                ((CommandManager)engine.CommandManager).GetBatchCommand(new[] { "export", "xml" }).ExecuteBatch(new[] { file });

                Assert.Empty(errors.Shown);
                // slaves[2] is DIO8_3, the slave added from the ESI file; its sync managers carry
                // the decimal forms of the ESI start addresses and PDO indexes.
                var slaves = XDocument.Load(file).Root.Element("Config").Elements("Slave").ToArray();
                Assert.Equal(new[] { "DIO8_1", "DIO8_2", "DIO8_3" }, slaves.Select(s => s.Element("Info").Element("Name").Value));
                // the ESI file's sync managers (start address, PDO index)
                Assert.Equal(new[] { "Outputs:4096:5632", "Inputs:4352:6656" }, new[] { "Sm0", "Sm1" }.Select(n => slaves[2].Element("ProcessData").Element(n))
                    .Select(sm => sm.Element("Type").Value + ":" + sm.Element("StartAddress").Value + ":" + sm.Element("Pdo").Value));
            }
            finally
            {
                engine.SetMessageService(shown);
                ((_3S.ElreVia.Core.ProjectManager)engine.Projects).Close(project);
                File.Delete(file);
                // The repository's copy of the file InstallEsi installed.
                File.Delete(Path.Combine(repository.Folder, "ExportDIO8_0.xml"));
            }
        }

        [Fact]
        public void AnAddedMasterGetsItsCyclicTaskAndACompilePublishesTheBusConstants()
        {
            var project = CorePlatform.CreateProject();
            var om = CorePlatform.ObjectMgr;
            // The tree Plc, Plc Logic, Application, Task Configuration, MainTask and a library
            // manager with the EtherCAT IO driver is built before the master is added and the
            // application compiled.
            Guid logic = om.AddObject(project.Handle, project.Plc, Guid.NewGuid(), new FolderObject(), "Plc Logic", -1);
            Guid application = om.AddObject(project.Handle, logic, Guid.NewGuid(), new _3S.ElreVia.ApplicationObject.ApplicationObject(), "Application", -1);
            Guid taskConfig = om.AddObject(project.Handle, application, Guid.NewGuid(), new _3S.ElreVia.TaskConfig.TaskConfigObject(), "Task Configuration", -1);
            om.AddObject(project.Handle, taskConfig, Guid.NewGuid(), new _3S.ElreVia.TaskConfig.TaskObject(), "MainTask", -1);
            project.ActiveApplication = application;
            var libMan = new _3S.ElreVia.LibManObject.LibManObject();
            libMan.Add(libMan.CreateManagedLibManItem("IoDrvEtherCAT, 4.0.0.0 (3S)"));
            om.AddObject(project.Handle, application, Guid.NewGuid(), libMan, "Library Manager", -1);

            AddNetwork(project);
            var languageModels = (_3S.ElreVia.Core.LanguageModel.LanguageModelManager)CorePlatform.Get<_3S.ElreVia.Core.LanguageModel.ILanguageModelManager>();
            languageModels.Compile(application);

            var task = CorePlatform.ObjectMgr.GetAllObjects(project.Handle).Select(g => CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, g).Object)
                .OfType<_3S.ElreVia.TaskConfig.ITaskObject>().Single(t => t.Name == "EtherCAT_Master");
            Assert.Equal("EtherCAT_Master.EtherCAT_Task", task.POUs.Single().Name);
            // The constant counts the two slaves of AddNetwork; the language model is looked up
            // under the guid shown.
            Assert.Contains("_ETC_NUMBER_OF_SLAVES : INT := 2;", languageModels.LanguageModels[new Guid("{1D193657-FB10-4b01-99B9-7709D11D06F7}")]);
        }

        [Fact]
        public void AChangedMasterThatSelectsNoAdapterIsReported()
        {
            var project = CorePlatform.CreateProject();
            Guid masterGuid = AddNetwork(project);
            var om = CorePlatform.ObjectMgr;

            // The master is written back unchanged; that store alone makes exactly one error
            // appear in the EtherCAT message category.
            om.SetObject(om.GetObjectToModify(project.Handle, masterGuid), true, null);

            var message = Assert.Single(CorePlatform.Get<_3S.ElreVia.Core.Messages.IMessageStorage>().GetMessages(EtherCATMessageCategory.Instance));
            Assert.Equal(_3S.ElreVia.Core.Messages.Severity.Error, message.Severity);
            Assert.StartsWith("EtherCAT Master : ", message.Text);
        }

        [Fact]
        public void ASlaveThatFindsNoAutoConfiguringMasterGetsItsGeneralSyncManagerAndStartupPages()
        {
            var project = CorePlatform.CreateProject();
            Guid slaveGuid = CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, AddNetwork(project)).SubObjectGuids[0];
            var slave = (DeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, slaveGuid).Object;
            var factory = ComponentManager.Singleton.CreateInstance<_3S.ElreVia.DeviceEditor.IConnectorEditorFactory>(new Guid("{6886aefa-d93a-4694-9062-e3b0360b2998}"));
            var engine = (IEngine2)CorePlatform.Get<IEngine>();
            IMessageService shown = engine.MessageService;
            var errors = new Errors();
            engine.SetMessageService(errors);
            try
            {
                // The editor of the first slave's connector, reloaded in the same order as for the
                // master; the three pages must come in the order asserted.
                var editor = factory.Create(slave, slave.Connectors[0], null);
                editor.ConnectorEditorFrame = new _3S.ElreVia.DeviceEditor.DeviceEditorFrame(project.Handle, slaveGuid);
                editor.ConnectorId = 1;
                editor.Reload();

                Assert.Empty(errors.Shown);
                Assert.Equal(new[] { typeof(EthercatSlaveEditorPage), typeof(EthercatFmmuSyncEditorPage), typeof(EtherCATSDOPage) }, editor.Pages.Select(p => p.GetType()));
            }
            finally
            {
                engine.SetMessageService(shown);
            }
        }

        [Fact]
        public void LeavingALimitBoxThatWasNotEditedKeepsTheFailSafeValue()
        {
            var project = CorePlatform.CreateProject();
            using (var page = new AnalogOutSDOPage { ConnectorEditorFrame = new _3S.ElreVia.DeviceEditor.DeviceEditorFrame(project.Handle, project.Plc) })
            {
                // The page's controls are private fields, so they are reached by reflection on the
                // instance.
                T Field<T>(string name) => (T)typeof(AnalogOutSDOPage).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
                var format = Field<System.Windows.Forms.ComboBox>("cmbDataFormat");
                format.Items.Add("WORD");
                format.SelectedIndex = 0;
                Field<System.Windows.Forms.TextBox>("txtMinVal").Text = "0";
                Field<System.Windows.Forms.TextBox>("txtFailSafe").Text = "5";

                // Calling the validating handler of the minimum box acts as leaving it; the
                // fail-safe value "5" stays as it was.
                typeof(AnalogOutSDOPage).GetMethod("txtMinVal_Validating", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(page, new object[] { page, new System.ComponentModel.CancelEventArgs() });

                Assert.Equal("5", Field<System.Windows.Forms.TextBox>("txtFailSafe").Text);
            }
        }

        /// <summary>
        /// Records the text of every error, warning and information call in Shown, and Prompt
        /// answers with the given default so nothing waits for a user.
        /// </summary>
        private sealed class Errors : IMessageService
        {
            public readonly List<string> Shown = new List<string>();

            public void Error(string stMessage) => Shown.Add(stMessage);
            public void Error(string stMessage, string stMessageKey, params object[] messageArguments) => Shown.Add(stMessage);
            public void ErrorWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs) => Shown.Add(stMessage);
            public void Warning(string stMessage) => Shown.Add(stMessage);
            public void Warning(string stMessage, string stMessageKey, params object[] messageArguments) => Shown.Add(stMessage);
            public void Information(string stMessage) => Shown.Add(stMessage);
            public void Information(string stMessage, string stMessageKey, params object[] messageArguments) => Shown.Add(stMessage);
            public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult) => defaultResult;
            public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stMessageKey, params object[] messageArguments) => defaultResult;
        }
    }
}
