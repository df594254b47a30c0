/*
 * Checks how the command manager joins the product's customizations to the host's commands, and
 * runs the device add command on head descriptions that the tests write themselves. The first test
 * creates every plug-in type that implements ICustomizedCommand and checks that the manager hands
 * out that same type for its original guid. The other two write a device description XML into a
 * Devices folder beside the test assembly, add the device through AddDeviceCommandGuid, and check
 * that the mapped GVL is declared under the active application. Parameter and Component build the
 * XML pieces, and each description file is deleted in a finally block.
 */
using System;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using Xunit;

namespace Tests.Parts
{
    /// <summary>048's customizations of the host's commands, older generation and newer, as the command manager joins them.</summary>
    public class DiagramEditorCustomizedCommandsTests : IDisposable
    {
        /// <summary>
        /// Closes every project so no test sees another's.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void EachCustomizationIsTheOneTheCommandManagerHandsOutForItsOriginal()
        {
            var commands = (CommandManager)CorePlatform.Get<IEngine>().CommandManager;
            var components = ComponentManager.Singleton;
            // Creates one instance of every plug-in type registered under the interface's full
            // name, older and newer generations alike.
            var customizations = components.PlugInCache.GetTypesFast(typeof(ICustomizedCommand).FullName)
                .Select(guid => (ICustomizedCommand)components.CreateInstance(guid)).ToList();

            // the older generation's are among them; no two name the same original (the manager holds one a command)
            Assert.Contains(customizations, c => c.GetType().Name == "CustomizedDeleteCommand");
            foreach (ICustomizedCommand customization in customizations)
                Assert.Equal(customization.GetType(), commands.GetCustomizedCommand(customization.OriginalCommandGuid).GetType());
        }

        [Fact]
        public void AddingAModbusTcpHeadThroughTheDeviceAddCommandDeclaresItsMappedGvl()
        {
            // an NX5100 head installed: its head connector, its diagnostics range (1 register) and the client's one mapping
            string folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(DiagramEditorCustomizedCommandsTests).Assembly.Location), "Devices")).FullName;
            string description = System.IO.Path.Combine(folder, "nx5100head.xml");
            // Parameter 10000 points at 10002 as its first entry and allows up to 32; the mapping
            // in 10002 covers one register from start address 20001.
            string client = string.Concat(new[] { 0, 1, 3, 4, 5, 6, 7, 8, 9 }.Select(id => Parameter(id, "std:INT", "0")))
                + Parameter(10000, "THeader", Component("FirstParameterId", "10002") + Component("MaxCount", "32"))
                + Parameter(10002, "TMapping", Component("VariableName", "SLOT00_NX5100_Diagnostic") + Component("DataType", "4") + Component("StartAddress", "20001") + Component("Size", "1") + Component("QualityVariableName", string.Empty));
            System.IO.File.WriteAllText(description, "<DeviceDescription><DeviceIdentification><Type>43112</Type><Id>1026 F012</Id><Version>1.0.0.0</Version><ModuleId>1</ModuleId></DeviceIdentification>"
                + "<Name>NX5100</Name><Category>43112</Category><Connector ModuleType='43112' Role='Child' Interface='Nexto.NX5100_DEVICE'><Slot /></Connector>"
                + "<Connector ModuleType='43113' Role='Parent' Interface='Nexto.MB_CLIENT'>" + Parameter(2147488055, "std:INT", "1") + "</Connector>"
                + "<Connector ModuleType='43114' Role='Parent' Interface='Pelrito.MB_CLIENT'>" + client + "</Connector></DeviceDescription>");
            try
            {
                var project = CorePlatform.CreateProject();
                ((ICommandManager2)CorePlatform.Get<IEngine>().CommandManager).ExecuteCommand(CodeBase.Guids.CommandGuids.AddDeviceCommandGuid,
                    new[] { project.Handle.ToString(), project.Plc.ToString(), "-1", "43112", "1026 F012", "1.0.0.0", "1", "NX5100_Head" });

                var gvl = CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, Evsatro.DiagramEditor.Specials.ModbusTcpHeads.UpdateClientIoMappings.MappedGvlGuid);
                Assert.Equal("IoModbusMapped", gvl.Name);
                // The GVL has to sit directly under the active application, not just exist.
                Assert.Equal(project.ActiveApplication, gvl.ParentObjectGuid);
            }
            finally
            {
                System.IO.File.Delete(description);
            }
        }

        [Fact]
        public void AModbusTcpHeadWithoutDiagnosticsIsAddedThroughTheDeviceAddCommand()
        {
            // an NX5100 head with no diagnostics range: it maps no variable, so there is no mapping group to bind
            string description = System.IO.Path.Combine(System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(DiagramEditorCustomizedCommandsTests).Assembly.Location), "Devices")).FullName, "nx5100headnodiag.xml");
            System.IO.File.WriteAllText(description, "<DeviceDescription><DeviceIdentification><Type>43112</Type><Id>1026 F012</Id><Version>1.0.0.1</Version><ModuleId>1</ModuleId></DeviceIdentification>"
                + "<Name>NX5100</Name><Category>43112</Category><Connector ModuleType='43112' Role='Child' Interface='Nexto.NX5100_DEVICE'><Slot /></Connector></DeviceDescription>");
            try
            {
                var project = CorePlatform.CreateProject();
                ((ICommandManager2)CorePlatform.Get<IEngine>().CommandManager).ExecuteCommand(CodeBase.Guids.CommandGuids.AddDeviceCommandGuid,
                    new[] { project.Handle.ToString(), project.Plc.ToString(), "-1", "43112", "1026 F012", "1.0.0.1", "1", "NX5100_Head" });

                Assert.Equal("IoModbusMapped", CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, Evsatro.DiagramEditor.Specials.ModbusTcpHeads.UpdateClientIoMappings.MappedGvlGuid).Name);
            }
            finally
            {
                System.IO.File.Delete(description);
            }
        }

        private static string Parameter(long id, string type, string content) =>
            "<Parameter ParameterId='" + id + "' Type='" + type + "'><Name>P" + id + "</Name>" + (type.StartsWith("std:") ? "<Default>" + content + "</Default>" : content) + "</Parameter>";

        private static string Component(string name, string value) =>
            "<Component Identifier='" + name + "' Type='std:INT'><Default>" + value + "</Default>" + (name == "StartAddress" ? "<Min>0</Min><Max>65535</Max>" : string.Empty) + "</Component>";
    }
}
