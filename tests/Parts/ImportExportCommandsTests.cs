/*
 * Round-trip tests for the export and import commands over device bindings registered in the
 * IStoreExportableDeviceBinding system instance. Each test adds devices from a description it
 * writes into the Devices folder and runs the commands through the command manager with a file
 * path argument. It then checks parameter values: export captures the current values, later
 * changes are overwritten on import, and an import stopped by a rejected value leaves later files
 * unapplied. Where a test must see errors, message output is swapped for a recording service and
 * restored in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using ImportExport;
using Modbus.Server.Bindings;
using Xunit;

namespace Tests.Parts
{
    public class ImportExportCommandsTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// Each command takes one string argument. Export gets a file path, and import gets one
        /// path or several joined by ';'.
        /// </summary>
        private static readonly Guid ExportCommand = new Guid("{9ecea188-cfc9-4df2-848c-5650593715a9}");
        private static readonly Guid ImportCommand = new Guid("{89ff3723-f506-45f3-832b-ec13d57e20c3}");

        [Fact]
        public void ExportThenImportGivesBackTheValues()
        {
            var commands = (ICommandManager2)CorePlatform.Get<IEngine>().CommandManager;
            // Registering the binding type in the system instance ties the test server devices
            // into export and import.
            ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreExportableDeviceBinding>().Add(typeof(TestServerBinding));
            var project = CorePlatform.CreateProject();
            var first = TestServerBinding.AddDevice(project, "Server A", "502", "8", "1");
            var second = TestServerBinding.AddDevice(project, "Server B", "1502", "0", "2");
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

            // Export captures "502" and "8" in parameters 1 and 2 of the first device and "2" in
            // parameter 3 of the second. The assignments that follow change all three, so only the
            // import can bring them back.
            commands.ExecuteCommand(ExportCommand, new[] { file });
            TestServerBinding.Parameter(project, first, 1).Value = "1";
            TestServerBinding.Parameter(project, first, 2).Value = "0";
            TestServerBinding.Parameter(project, second, 3).Value = "0";
            commands.ExecuteCommand(ImportCommand, new[] { file });
            File.Delete(file);

            Assert.Equal("502", TestServerBinding.Parameter(project, first, 1).Value);
            Assert.Equal("8", TestServerBinding.Parameter(project, first, 2).Value);
            Assert.Equal("2", TestServerBinding.Parameter(project, second, 3).Value);
        }

        [Fact]
        public void TheEntriesOfAParameterListComeBackByIndex()
        {
            var commands = (ICommandManager2)CorePlatform.Get<IEngine>().CommandManager;
            var store = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreExportableDeviceBinding>();
            // Both the server binding and its mapping binding are registered, so the mapping list
            // entries are exported and imported with the device.
            store.Add(typeof(ModbusServerBinding));
            store.Add(typeof(ModbusServerMappingBinding));
            var project = CorePlatform.CreateProject();
            var first = AddModbusServer(project, "Server A");
            var second = AddModbusServer(project, "Server B");
            // Only entry 1 of each server's list gets a value. Entry 0 keeps its default of 0,
            // which lets the result show that entries come back by index.
            StartAddress(project, first, 1).Value = "10";
            StartAddress(project, second, 1).Value = "20";
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

            commands.ExecuteCommand(ExportCommand, new[] { file });
            StartAddress(project, first, 1).Value = "1";
            StartAddress(project, second, 1).Value = "2";
            commands.ExecuteCommand(ImportCommand, new[] { file });
            File.Delete(file);

            // Worked through: export holds 10 and 20 in entry 1, the values are then set to 1 and
            // 2, and import restores them. Reading entry 0 and entry 1 of each server gives 0, 10,
            // 0, 20.
            Assert.Equal(new[] { "0", "10", "0", "20" }, new[] { first, second }.SelectMany(device => new[] { StartAddress(project, device, 0).Value, StartAddress(project, device, 1).Value }));
        }

        /// <summary>
        /// A Modbus server from an installed description, its mapping list with two entries whose
        /// start address lies in 0..65535.
        /// </summary>
        private static Guid AddModbusServer(TestProject project, string name)
        {
            // Each mapping entry is a struct of four components. StartAddress is bounded to
            // 0..65535, so values such as 10 and 20 are accepted.
            string entry = "<Component Identifier='VariableName' Type='std:STRING' /><Component Identifier='DataType' Type='std:INT'><Default>3</Default></Component>"
                + "<Component Identifier='StartAddress' Type='std:INT'><Default>0</Default><Min>0</Min><Max>65535</Max></Component><Component Identifier='Size' Type='std:INT'><Default>0</Default></Component>";
            // The header parameter 10000 starts its list at parameter 10002 with MaxCount 4, but
            // only 10002 and 10003 are declared.
            Install("mbserver", "1026 G001", "<Connector ModuleType='40' Role='Child' Interface='Nexto.MB_SERVER'>"
                + string.Concat(new long[] { 0, 2, 3, 4, 5, 6, 7, 8, 2147483670L }.Select(id => "<Parameter ParameterId='" + id + "' Type='std:STRING'><Default>0</Default></Parameter>"))
                + "<Parameter ParameterId='10000' Type='THeader'><Component Identifier='FirstParameterId' Type='std:DWORD'><Default>10002</Default></Component>"
                + "<Component Identifier='MaxCount' Type='std:DWORD'><Default>4</Default></Component></Parameter>"
                + "<Parameter ParameterId='10002' Type='TMapping'>" + entry + "</Parameter><Parameter ParameterId='10003' Type='TMapping'>" + entry + "</Parameter></Connector>");
            // ProfibusDevices.Add is given type 4098 and the Id that Install wrote, so the device
            // is created from that description.
            return ProfibusDevices.Add(project, project.Plc, 4098, "1026 G001", name);
        }

        /// <summary>
        /// Entries count from 0, so entry 0 is parameter 10002 and entry 1 is parameter 10003. The
        /// StartAddress sub-element is returned so callers can read or set its Value directly.
        /// </summary>
        private static IDataElement StartAddress(TestProject project, Guid device, int entry) =>
            TestServerBinding.Parameter(project, device, 10002 + entry).SubElements["StartAddress"];

        private static void Install(string file, string id, string connector)
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(ImportExportCommandsTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, file + ".xml"), "<DeviceDescription><DeviceIdentification><Type>4098</Type><Id>" + id + "</Id><Version>1.0.0.0</Version></DeviceIdentification>"
                + "<Name>" + file + "</Name>" + connector + "</DeviceDescription>");
        }

        [Fact]
        public void AFileWithAValueAVerifierRejectsStopsTheImport()
        {
            var commands = (ICommandManager2)CorePlatform.Get<IEngine>().CommandManager;
            ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreExportableDeviceBinding>().Add(typeof(TestServerBinding));
            var project = CorePlatform.CreateProject();
            var first = AddServer(project, "Server A");
            var second = AddServer(project, "Server B");
            // Each test uses a fresh temp folder, which is deleted afterwards together with its
            // files.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            // The ports are 1502 in a.txt, 0 in b.txt and 2502 in c.txt, while the description
            // default is 502.
            Write(folder, "a.txt", "Server A", 1502);
            Write(folder, "b.txt", "Server B", 0);
            Write(folder, "c.txt", "Server A", 2502);

            var engine = (IEngine2)CorePlatform.Get<IEngine>();
            var shown = engine.MessageService;
            var recorded = new RecordingMessageService();
            // The recorder collects errors instead of showing them. The finally block puts the
            // previous service back even if the import throws, so no later test keeps the
            // recorder.
            engine.SetMessageService(recorded);
            try
            {
                // The files go in by name: a is imported, b is rejected and stops the import before c.
                commands.ExecuteCommand(ImportCommand, new[] { string.Join(";", new[] { "c.txt", "a.txt", "b.txt" }.Select(file => Path.Combine(folder, file))) });
            }
            finally
            {
                engine.SetMessageService(shown);
            }
            Directory.Delete(folder, true);

            // Worked through: a.txt sets Server A's port to 1502. b.txt gives Server B port 0,
            // which is rejected, so Server B keeps 502. The 2502 in c.txt never reaches Server A,
            // even though c.txt is listed first.
            Assert.Equal("1502", TestServerBinding.Parameter(project, first, 1).Value);
            Assert.Equal("502", TestServerBinding.Parameter(project, second, 1).Value);
            // the rejection is told to the user
            Assert.Single(recorded.Errors);
        }

        [Fact]
        public void AFileWhoseNameHoldsASemicolonIsImported()
        {
            var commands = (ICommandManager2)CorePlatform.Get<IEngine>().CommandManager;
            ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreExportableDeviceBinding>().Add(typeof(TestServerBinding));
            var project = CorePlatform.CreateProject();
            var first = AddServer(project, "Server A");
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            Write(folder, "a;1.txt", "Server A", 1502);

            // Only one path is passed, and the test expects the ';' in the file name not to be
            // split as a separator, as it is when several paths are joined in the test above.
            commands.ExecuteCommand(ImportCommand, new[] { Path.Combine(folder, "a;1.txt") });
            Directory.Delete(folder, true);

            Assert.Equal("1502", TestServerBinding.Parameter(project, first, 1).Value);
        }

        /// <summary>
        /// Writes an import file holding one device of type TestServer, named after the device,
        /// with its Port property.
        /// </summary>
        private static void Write(string folder, string file, string device, int port) =>
            File.WriteAllText(Path.Combine(folder, file), "<Devices><Device Type='TestServer' Name='" + device + "'><Property Name='Port'>" + port + "</Property></Device></Devices>");

        /// <summary>
        /// A device of the tests' server binding from an installed description (its connector named
        /// by interface), added with the device-add command.
        /// </summary>
        private static Guid AddServer(TestProject project, string name)
        {
            // Write's Port property sets parameter 1, which defaults to 502. Parameters 2 and 3
            // are the other values the round-trip test checks.
            Install("testserver", "TEST 0001", "<Connector ModuleType='40' Role='Child' Interface='Test.Server'>"
                + "<Parameter ParameterId='1' Type='std:UINT'><Default>502</Default></Parameter><Parameter ParameterId='2' Type='std:BYTE'><Default>0</Default></Parameter>"
                + "<Parameter ParameterId='3' Type='std:INT'><Default>0</Default></Parameter></Connector>");
            return ProfibusDevices.Add(project, project.Plc, 4098, "TEST 0001", name);
        }
    }
}
