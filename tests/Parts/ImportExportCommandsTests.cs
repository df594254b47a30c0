using System;
using System.IO;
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
    }
}
