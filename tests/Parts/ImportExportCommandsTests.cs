using System;
using System.IO;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using ImportExport;
using Xunit;

namespace Tests.Parts
{
    public class ImportExportCommandsTests
    {
        private static readonly Guid ExportCommand = new Guid("{9ecea188-cfc9-4df2-848c-5650593715a9}");
        private static readonly Guid ImportCommand = new Guid("{89ff3723-f506-45f3-832b-ec13d57e20c3}");

        [Fact]
        public void ExportThenImportGivesBackTheValues()
        {
            var commands = (ICommandManager2)CorePlatform.Get<IEngine>().CommandManager;
            ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreExportableDeviceBinding>().Add(typeof(TestServerBinding));
            var project = CorePlatform.CreateProject();
            var first = TestServerBinding.AddDevice(project, "Server A", "502", "8", "1");
            var second = TestServerBinding.AddDevice(project, "Server B", "1502", "0", "2");
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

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
        public void AFileWithAValueAVerifierRejectsStopsTheImport()
        {
            var commands = (ICommandManager2)CorePlatform.Get<IEngine>().CommandManager;
            ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreExportableDeviceBinding>().Add(typeof(TestServerBinding));
            var project = CorePlatform.CreateProject();
            var first = AddServer(project, "Server A");
            var second = AddServer(project, "Server B");
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            Write(folder, "a.txt", "Server A", 1502);
            Write(folder, "b.txt", "Server B", 0);
            Write(folder, "c.txt", "Server A", 2502);

            // The files go in by name: a is imported, b is rejected and stops the import before c.
            commands.ExecuteCommand(ImportCommand, new[] { string.Join(";", new[] { "c.txt", "a.txt", "b.txt" }.Select(file => Path.Combine(folder, file))) });
            Directory.Delete(folder, true);

            Assert.Equal("1502", TestServerBinding.Parameter(project, first, 1).Value);
            Assert.Equal("502", TestServerBinding.Parameter(project, second, 1).Value);
        }

        private static void Write(string folder, string file, string device, int port) =>
            File.WriteAllText(Path.Combine(folder, file), "<Devices><Device Type='TestServer' Name='" + device + "'><Property Name='Port'>" + port + "</Property></Device></Devices>");

        /// <summary>
        /// A device of the tests' server binding from an installed description (its connector named
        /// by interface), added with the device-add command.
        /// </summary>
        private static Guid AddServer(TestProject project, string name)
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(ImportExportCommandsTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "testserver.xml"), "<DeviceDescription><DeviceIdentification><Type>4098</Type><Id>TEST 0001</Id><Version>1.0.0.0</Version></DeviceIdentification>"
                + "<Name>Test Server</Name><Connector ModuleType='40' Role='Child' Interface='Test.Server'>"
                + "<Parameter ParameterId='1' Type='std:UINT'><Default>502</Default></Parameter><Parameter ParameterId='2' Type='std:BYTE'><Default>0</Default></Parameter>"
                + "<Parameter ParameterId='3' Type='std:INT'><Default>0</Default></Parameter></Connector></DeviceDescription>");
            return ProfibusDevices.Add(project, project.Plc, 4098, "TEST 0001", name);
        }
    }
}
