/*
 * Tests of the EtherNet/IP device parts, built on an EDS description embedded in the test
 * assembly. Write copies that resource into a new temporary file per call and records the path, so
 * a test can edit its own copy; Dispose deletes every recorded file and closes the platform after
 * each test. Connector, Adapter, Target and AddRemoteDevice build device objects whose connectors
 * point at such a file or carry parameters 256 and 257. The tests then load and parse the
 * description directly, run the build or export commands through the engine's command manager, or
 * drive the target editor's pages, and check what comes back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceEditorCIP;
using _3S.ElreVia.DeviceEditorCIP.EtherNetIP;
using _3S.ElreVia.DeviceEditorCIP.LocalAdapter;
using _3S.ElreVia.DeviceObject;
using Xunit;

namespace Tests.Parts
{
    public class CipTests : IDisposable
    {
        /// <summary>The EDS files a test wrote into the temporary folder, deleted after it.</summary>
        private static readonly List<string> s_written = new List<string>();

        /// <summary>
        /// xUnit calls this after each test on a fresh instance, but the list is static, so
        /// clearing it keeps a later Dispose from deleting the same paths again.
        /// </summary>
        public void Dispose()
        {
            s_written.ForEach(File.Delete);
            s_written.Clear();
            CorePlatform.CloseAll();
        }

        /// <summary>
        /// Connector files the description's reference under this key in the device info;
        /// EDSHelper.LoadEDSFile is given only the connector and still finds the file.
        /// </summary>
        private const string EdsKey = "Common.File.EDS.NativeDescription";

        [Fact]
        public void AdapterDescriptionGivesItsConnectionsAssembliesAndParameters()
        {
            CIPEDSFile eds = EDSHelper.LoadEDSFile(Connector(Write("Adapter.eds")));

            Assert.Equal("Test Adapter", eds.Device.ProductName);
            // Defaults come back as text in the form the file gives them: decimal, 16# hex and
            // TRUE.
            Assert.Equal("10000", eds.GetParam("Param1").stDefault);
            Assert.Equal("16#1F", eds.GetParam("Param2").stDefault);
            Assert.Equal("TRUE", eds.GetParam("Param3").stDefault);
            CIPAssembly inputs = eds.GetAssembly("Assem100");
            Assert.Equal("Inputs", inputs.stName);
            Assert.Equal(2, inputs.AssemblyParameters.Count);
            // Assert.Single both checks there is exactly one connection and returns it.
            var connection = Assert.Single(eds.ConnectionManager.Connections);
            Assert.Equal("Exclusive Owner", connection.stConnectionName);
            Assert.Same(eds.GetAssembly("Assem150"), connection.ConsumingAssembly);
            Assert.Same(inputs, connection.ProducingAssembly);
            // The description sets an interval of 10 for the originator-to-target direction, read
            // here as uiOTRPI.
            Assert.Equal(10u, connection.uiOTRPI);
            Assert.Equal(ChannelType.Output, eds.GetAssemblyChannelType(inputs));
        }

        [Fact]
        public void ParsedDescriptionIsKeptUntilTheRepositoryChanges()
        {
            IConnector connector = Connector(Write("Adapter.eds"));
            CIPEDSFile first = EDSHelper.LoadEDSFile(connector);

            // A second load through the same connector returns the instance already parsed.
            Assert.Same(first, EDSHelper.LoadEDSFile(connector));
            ((_3S.ElreVia.Core.Device.DeviceRepository)CorePlatform.Get<IDeviceRepository3>()).Install(new DeviceIdentification());
            // Installing any device into the repository discards the cached parse, so the same
            // connector now yields a new instance.
            Assert.NotSame(first, EDSHelper.LoadEDSFile(connector));
        }

        [Fact]
        public void DeviceNetClassificationReadsTheIoInfoInsteadOfConnections()
        {
            string path = Write("Adapter.eds");
            // Switches the device class to DeviceNet and appends an IO_Info section whose Input1
            // line declares a size of 2.
            File.WriteAllText(path, File.ReadAllText(path).Replace("Class1 = EtherNetIP;", "Class1 = DeviceNet;")
                + "\n[IO_Info]\n        Default = 0x0001;\n        PollInfo = 0x0001, 1, 1;\n        Input1 = 2, 0, 0x0001, \"Inputs\", 6, \"20 04 24 64 30 03\", \"\";\n");
            var eds = new CIPEDSFile(path);

            // A DeviceNet description has no connection manager; its default connection comes from
            // IO_Info instead.
            Assert.Null(eds.ConnectionManager);
            var connection = Assert.Single(eds.IOInfo.aDefaultConnections);
            Assert.Equal(2u, connection.DefaultInput.uiSize);
        }

        [Fact]
        public void DeviceUpdateKeepsTheValuesTheUserCanSet()
        {
            DeviceObject old = Target("10.0.0.9", "2");
            TestProject project = CorePlatform.CreateProject(old);
            DeviceObject updated = Target("0.0.0.0", "3");

            ((DeviceManager)CorePlatform.Get<IDeviceManager>()).UpdateDevice(project.Handle, project.Plc, updated);

            IParameterSet parameters = updated.Connectors[0].HostParameterSet;
            // Only parameter 256 was made ReadWrite|Settable in Target, so the update carries over
            // the old address for it, while 257 keeps the new device's 3.
            Assert.Equal("10.0.0.9", parameters.GetParameter(256).Value);
            Assert.Equal("3", parameters.GetParameter(257).Value);
            // The updated object replaces the old one at the PLC's place in the project.
            Assert.Same(updated, CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.Plc).Object);
        }

        private static DeviceObject Target(string ip, string version)
        {
            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = CIPConstants.ETHERNETIPTARGET_TYPE } };
            var connector = new Connector { Device = device };
            // Add returns the connector, which allows the chained call; both parameters start with
            // the given values.
            connector.Add(256, ip).Add(257, version);
            ((Parameter)connector.GetParameter(256)).OfflineAccess = AccessRight.ReadWrite | AccessRight.Settable;
            device.Connectors.Add(connector);
            return device;
        }

        [Fact]
        public void CompileReportsTwoRemoteDevicesWithOneAddressInTheEnipCategory()
        {
            var plc = new DeviceObject();
            TestProject project = CorePlatform.CreateProject(plc);
            ((DriverInfo)plc.DriverInfo).IoApplication = project.ActiveApplication;
            var scanner = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = CIPConstants.ETHERNETIPSCANNER_TYPE } };
            scanner.Connectors.Add(new Connector { Device = scanner, ModuleType = CIPConstants.ETHERNETIPSCANNER_TYPE, ConnectorRole = ConnectorRole.Parent });
            Guid scannerGuid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), scanner, "Scanner", -1);
            // Two devices share one address and a third has its own, so only the first two should
            // be reported.
            Guid first = AddRemoteDevice(project, scannerGuid, "[192,168,0,10]");
            Guid second = AddRemoteDevice(project, scannerGuid, "[192,168,0,10]");
            AddRemoteDevice(project, scannerGuid, "[192,168,0,11]");

            CorePlatform.Get<IEngine>().CommandManager.GetCommand(BuildCommand.Guid).ExecuteBatch(new string[0]);

            IMessage[] messages = CorePlatform.Get<IMessageStorage>().GetMessages(ENIPMessageCategory.Instance);
            // Assert.Equal compares sequences in order, so the warnings must name the devices in
            // the order they were added.
            Assert.Equal(new[] { first, second }, messages.Cast<ENIPMessage>().Select(m => m.ObjectGuid));
            Assert.All(messages, m => Assert.Equal(Severity.Warning, m.Severity));
        }

        private static Guid AddRemoteDevice(TestProject project, Guid scanner, string ip)
        {
            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = CIPConstants.ETHERNETIPTARGET_TYPE } };
            var connector = new Connector { Device = device, ModuleType = CIPConstants.ETHERNETIPTARGET_TYPE, ConnectorRole = ConnectorRole.Child };
            // The remote device's address is held in parameter 256 as a bracketed byte list.
            device.Connectors.Add(connector.Add(256, ip));
            return CorePlatform.ObjectMgr.AddObject(project.Handle, scanner, Guid.NewGuid(), device, "Device", -1);
        }

        [Fact]
        public void LocalAdapterExportsItsDescriptionThatReadsBack()
        {
            TestProject project = CorePlatform.CreateProject();
            Guid adapter = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), Adapter(), "Adapter", -1);
            string exported = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".eds");
            // The path is recorded before the export runs, so Dispose deletes the file even when
            // an assert fails.
            s_written.Add(exported);

            // The export command takes three arguments: the project handle, the adapter's object
            // GUID and the target file.
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{8C2B6E1F-3D47-4A95-B0E2-6F1D9C7A4B83}"))
                .ExecuteBatch(new[] { project.Handle.ToString(), adapter.ToString(), exported });

            // Reading the exported file back with the same parser checks that the export produces
            // a description the parser accepts.
            var eds = new CIPEDSFile(exported);
            Assert.Equal("Test Adapter", eds.Device.ProductName);
            var connection = Assert.Single(eds.ConnectionManager.Connections);
            Assert.Equal("Exclusive Owner", connection.stConnectionName);
            Assert.Same(eds.GetAssembly("Assem100"), connection.ProducingAssembly);
            Assert.Equal(2, eds.GetAssembly("Assem100").AssemblyParameters.Count);
        }

        [Fact]
        public void AnAddedAdapterGetsTheParametersOfItsDescription()
        {
            TestProject project = CorePlatform.CreateProject();
            DeviceObject adapter = Adapter();
            IConnector connector = adapter.Connectors[0];

            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), adapter, "Adapter", -1);

            // The parameters are filled from the description when the adapter is added to the
            // project, with no other call.
            Assert.Equal("3", connector.HostParameterSet.GetParameter(11).Value);
            // Spaces are removed before comparing, so only the listed bytes matter and not how the
            // value is spaced.
            Assert.Equal("[16#20,16#04,16#24,16#01,16#2C,16#96,16#2C,16#64]", connector.HostParameterSet.GetParameter(2000).Value.Replace(" ", ""));
        }

        private static DeviceObject Adapter()
        {
            var adapter = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = CIPConstants.ETHERNETIPADAPTER_TYPE }, DeviceInfo = new DeviceInfo() };
            // Each Write makes its own temporary copy, so chassis and module refer to separate
            // files with the same content.
            adapter.DeviceInfo.AdditionalFiles["Common.File.EDS.Adapter.Chassis"] = new RepositoryFileReference(Write("Adapter.eds"));
            adapter.DeviceInfo.AdditionalFiles["Common.File.EDS.Adapter.Module"] = new RepositoryFileReference(Write("Adapter.eds"));
            adapter.Connectors.Add(new Connector { Device = adapter, ModuleType = CIPConstants.ETHERNETIPADAPTER_TYPE, ConnectorRole = ConnectorRole.Parent });
            return adapter;
        }

        [Fact]
        public void AParameterInAConnectionPathStandsForItsDefault()
        {
            string path = Write("Adapter.eds");
            // Replaces one byte of the connection path with a reference to Param2.
            File.WriteAllText(path, File.ReadAllText(path).Replace("\"20 04 24 01 2C 96 2C 64\"", "\"20 04 24 [Param2] 2C 96 2C 64\""));

            var connection = new CIPEDSFile(path).ConnectionManager.Connections.Single();

            // The reference is resolved to Param2's default, 16#1F (asserted in the first test),
            // and printed as 1F.
            Assert.Equal("20 04 24 1F 2C 96 2C 64", connection.ConnectionPath.ToString());
        }

        [Fact]
        public void AConnectionPointOfTwoBytesInThePathNamesItsAssembly()
        {
            string path = Write("Adapter.eds");
            // Adds Assem300, empties the assembly field of the connection line and changes its
            // path, so the consuming assembly can only come from the path.
            File.WriteAllText(path, File.ReadAllText(path)
                .Replace("Assem150 = \"Outputs\"", "Assem300 = \"Outputs 300\", \"\", 1, 0x0000,,, 8,Param2;\n        Assem150 = \"Outputs\"")
                .Replace("Param1,1,Assem150,", "Param1,1,,")
                .Replace("\"20 04 24 01 2C 96 2C 64\"", "\"20 04 24 01 2D 2C 01 2C 64\""));

            var eds = new CIPEDSFile(path);

            Assert.Same(eds.GetAssembly("Assem300"), eds.ConnectionManager.Connections.Single().ConsumingAssembly);
        }

        [Fact]
        public void AnAssemblyThatNamesAnotherTakesItsParametersAfterThePreviousMember()
        {
            string path = Write("Adapter.eds");
            // Assem101 lists Param2 with a size of 8, followed by the assembly Assem100 with a
            // size of 16.
            File.WriteAllText(path, File.ReadAllText(path).Replace("Assem150 = \"Outputs\"",
                "Assem101 = \"Both\", \"\", 3, 0x0000,,, 8,Param2, 16,Assem100;\n        Assem150 = \"Outputs\""));

            CIPAssembly both = new CIPEDSFile(path).GetAssembly("Assem101");

            // Param2 sits at offset 0. Assem100's two parameters follow at 8, after the 8 bits
            // Param2 takes, and at 16.
            Assert.Equal(new uint[] { 0, 8, 16 }, both.AssemblyParameters.Select(p => p.uiOffset).ToArray());
        }

        [Fact]
        public void TheExportedDescriptionKeepsTheConnectionsInterval()
        {
            TestProject project = CorePlatform.CreateProject();
            Guid adapter = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), Adapter(), "Adapter", -1);
            string exported = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".eds");
            s_written.Add(exported);

            CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{8C2B6E1F-3D47-4A95-B0E2-6F1D9C7A4B83}"))
                .ExecuteBatch(new[] { project.Handle.ToString(), adapter.ToString(), exported });

            var connection = new CIPEDSFile(exported).ConnectionManager.Connections.Single();
            // The interval of 10 read from the description (see the first test) is written out for
            // both directions.
            Assert.Equal(10u, connection.uiOTRPI);
            Assert.Equal(10u, connection.uiTORPI);
        }

        [Fact]
        public void TargetEditorPagesAddAConnectionAndChangeItsAssembly()
        {
            TestProject project = CorePlatform.CreateProject();
            var connector = (Connector)Connector(Write("Adapter.eds"));
            connector.ModuleType = CIPConstants.ETHERNETIPTARGET_TYPE;
            connector.Add(256, "[0,0,0,0]").Add(268435456L, "0").Add(CIPConstants.ETHERNETIP_CONFIG_VERSION, "'1.0.0.0'");
            var device = (DeviceObject)connector.Device;
            // The test supplies the device's local type definitions by name: the parameter types
            // empty, the connection type as a full structure.
            device.TypeDefinitions.Types["localTypes:CIPParamN"] = device.TypeDefinitions.Types["localTypes:CIPBaseParamN"] = string.Empty;
            device.TypeDefinitions.Types["localTypes:StructEthernetIPConnection"] = "STRUCT ConnectionNumber : UINT; RPI : UDINT; TimeoutMultiplier : USINT; OTConnectionParams : UINT; TOConnectionParams : UINT; TransportType : USINT; TransmissionInhibitTimeScanner : UDINT; TransmissionInhibitTimeTarget : USINT; ConnectionFlags : UINT; ConnectionPathSize : UDINT; Config1Size : UDINT; Config2Size : UDINT; END_STRUCT";
            Guid guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, "Target", -1);
            var editor = (EthernetIPTargetEditor)_3S.ElreVia.Frame.MainForm.CreateConnectorEditors(project.Handle, guid, device).Single();
            // Reload fills the editor's model from the device before the model is changed.
            editor.Reload();

            editor.TargetModel.AddConnection("Exclusive Owner", 20);
            editor.TargetModel.IPAddress = "192.168.0.20";
            // Save writes the added connection and the address back to the device.
            editor.Save(true);
            var assemblies = (EthernetIPAssembliesPage)editor.Pages[1];
            // Fill populates the assemblies page so its parameter table has nodes to edit.
            assemblies.Fill();
            assemblies.ParameterModel.GetNode(0).SetValue((int)ParamNColumnIndex.Name, "Setpoint");
            // The second Reload rereads the device, so the asserts below see what was stored and
            // not the model's own edits.
            editor.Reload();

            var connection = Assert.Single(editor.TargetModel.Connections);
            Assert.Equal(20u, connection.uiRPI);
            Assert.Equal("192.168.0.20", editor.TargetModel.IPAddress);
            Assert.Equal(1, ((EthernetIPParametersPage)editor.Pages[2]).RowCount);
            // The renamed parameter appears in the host parameter set as an I/O channel under its
            // new name.
            Assert.Contains(connector.HostParameterSet.Cast<IParameter>(), p => p.ChannelType != ChannelType.None && p.VisibleName == "Setpoint");
        }

        /// <summary>An edited cell of the assemblies page's parameter table reports the row of its parameter, whatever its column.</summary>
        [Fact]
        public void EditedParameterCellReportsTheRowOfItsParameter()
        {
            var model = new ParamNModel(new _3S.ElreVia.Controls.Controls.TreeTableView());
            model.AddParameterNode(new CIPParameter());
            ParamNNode second = model.AddParameterNode(new CIPParameter());
            var rows = new List<int>();
            // Records the row index each change event reports.
            model.NodesChanged += (sender, e) => rows.Add(e.Index);

            second.SetValue((int)ParamNColumnIndex.Name, "Setpoint");
            second.SetValue((int)ParamNColumnIndex.Description, "Speed");

            // Both edits hit different columns of the second node, and both report row 1.
            Assert.Equal(new[] { 1, 1 }, rows);
        }

        [Fact]
        public void AnExportThatCannotWriteItsFileFails()
        {
            TestProject project = CorePlatform.CreateProject();
            DeviceObject adapter = Adapter();
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), adapter, "Adapter", -1);

            // The random folder in the path does not exist, so the file cannot be created; Export
            // returns false and does not throw.
            Assert.False(new EdsExport(adapter.Connectors[0]).Export(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Adapter.eds")));
        }

        [Fact]
        public void AProxyParameterIsWrittenUnderItsOwnKey()
        {
            var parameter = new CIPParameter();
            // The line is parsed under the key ProxyParam2, not a ParamN key.
            parameter.ParseParamLine("ProxyParam2", "0,,,0x0000,0xC6,1,\"Input Byte\",\"\",\"\",0,255,0,,,,,,,,,;");
            var builder = new System.Text.StringBuilder();

            parameter.GetEDSContent(builder);

            Assert.StartsWith("ProxyParam2 = ", builder.ToString());
        }

        private static string Write(string name)
        {
            // The engine is fetched only for the side effect of the call; its result is not used.
            CorePlatform.Get<IEngine>();
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".eds");
            // A name that is not embedded gives a null stream, and the copy then throws.
            using (Stream resource = typeof(CipTests).Assembly.GetManifestResourceStream("Tests.Parts.Cip." + name))
            using (Stream file = File.Create(path))
            {
                resource.CopyTo(file);
            }
            // Every call creates a new random file, so a test that edits its copy affects no other
            // test.
            s_written.Add(path);
            return path;
        }

        private static IConnector Connector(string edsPath)
        {
            // The connector reaches the description only through its device, whose device info
            // refers to the file under EdsKey.
            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = CIPConstants.ETHERNETIPTARGET_TYPE }, DeviceInfo = new DeviceInfo() };
            device.DeviceInfo.AdditionalFiles[EdsKey] = new RepositoryFileReference(edsPath);
            var connector = new Connector { Device = device };
            device.Connectors.Add(connector);
            return connector;
        }
    }
}
