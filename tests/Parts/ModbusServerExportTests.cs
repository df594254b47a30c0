/*
 * Checks that a Modbus server added to a project shows up in the batch export. The test puts a
 * server connector on a device under the project's PLC, runs the export command into a temporary
 * file, and then searches the text for the device element and the port set on the connector.
 */
using System;
using System.IO;
using _3S.ElreVia.DeviceObject;
using ImportExport.Commands;
using Xunit;

namespace Tests.Parts
{
    public class ModbusServerExportTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test and disposes it afterwards, so every project
        /// is closed before the next test starts.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void TheServerRegisteredAtStartIsWrittenByTheDeviceExport()
        {
            var project = CorePlatform.CreateProject();
            var connector = new Connector { Interface = "Nexto.MB_SERVER" }.Add(0, "1502").Add(4, "0").Add(2, "50").Add(3, "10")
                .Add(5, "0.0.0.0").Add(6, "0.0.0.0").Add(7, "0.0.0.0").Add(8, "0.0.0.0").Add(2147483670L, string.Empty);
            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "1026 G001" } };
            device.Connectors.Add(connector);
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, "Server", -1);
            string file = Path.GetTempFileName();

            new ExportMainMenuCommand().ExecuteBatch(new[] { file });

            string export = File.ReadAllText(file);
            File.Delete(file);
            Assert.Contains("<Device Type=\"ModbusServer\" Name=\"Server\">", export);
            Assert.Contains("<Property Name=\"TcpPort\">1502</Property>", export);
        }
    }
}
