/*
 * Exercises the Modbus slave and server bindings: the property verifiers on a slave mapping, the
 * overlap check across a slave's mapping list, the server service that adds and reads mappings,
 * and what saving does for a server's diagnostic variable. Each test fills a connector with
 * parameters, adds the device to a fresh project through the object manager, and reads it back.
 * The reader is a device adapter, a verifier attribute or a registered service. AddSlave writes
 * the list layout the slave bindings read: a header that points at the first entry, then one entry
 * per mapping.
 */
using System;
using System.Linq;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using CodeBase.Mappings.Verifiers;
using Modbus.Server;
using Modbus.Server.Bindings;
using Modbus.Server.Bindings.Verifiers;
using Xunit;

namespace Tests.Parts
{
    public class ModbusServerTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void AMappingOfARealToCoilsIsReportedAsNotFittingItsTable()
        {
            var project = CorePlatform.CreateProject();
            var slave = AddSlave(project, ("level", ModbusServerDataType.Coil, 0));
            var adapter = new DeviceAdapter(new[] { typeof(ModbusSlaveMappingBinding) });
            // The adapter loads only the mapping bindings of the slave, and Single holds because
            // AddSlave was given exactly one mapping.
            var mapping = (BaseMappingBinding)adapter.LoadDevices(project.Handle, slave).Single();

            // Verifier returns the attribute that rejects the named property, or null when none
            // does, as the check after the switch to Holding shows.
            var verifier = adapter.Verifier(mapping, nameof(BaseMappingBinding.DataType));
            Assert.IsType<DataTypeVerifierAttribute>(verifier);
            Assert.Equal(Severity.Warning, verifier.Severity);

            // 048 names the holding registers "Holding": the same table, which takes a REAL.
            mapping.DataType = ModbusServerDataType.Holding;
            Assert.Null(adapter.Verifier(mapping, nameof(BaseMappingBinding.DataType)));
            // In this table, start address 0 comes out as absolute address 400000.
            Assert.Equal(400000, mapping.AbsoluteAddress);
        }

        [Fact]
        public void OverlappingRangesInOneTableAreReported()
        {
            var project = CorePlatform.CreateProject();
            // Going by the expected message, level at 4 covers 4..5 and counter at 5 covers 5..5,
            // so the two overlap. Flags also starts at 5, but in the coil table, so it is not
            // reported.
            var slave = AddSlave(project, ("level", ModbusServerDataType.HoldingRegister, 4), ("counter", ModbusServerDataType.HoldingRegister, 5), ("flags", ModbusServerDataType.Coil, 5));
            var device = new DeviceAdapter(new[] { typeof(ModbusSlaveBinding) }).LoadDevices(project.Handle, slave).Single();
            // The overlap check is an attribute on the binding type itself, so it is read by
            // reflection. Single fails if the type carries none or several of them.
            var overlap = typeof(ModbusSlaveBinding).GetCustomAttributes(typeof(OverlapIndexVerifierAttribute), true).Cast<OverlapIndexVerifierAttribute>().Single();

            // Verifier returns false when it finds an overlap and leaves the text in FullMessage.
            Assert.False(overlap.Verifier(device));
            Assert.Equal("The range 5..5 overlaps the range 4..5.", overlap.FullMessage);
            // MoveNext returning false means no second overlap is pending, so the coil at 5 was
            // never paired with a holding range.
            Assert.False(overlap.MoveNext());
        }

        [Fact]
        public void MappingsAreAddedReadAndClearedThroughTheService()
        {
            var project = CorePlatform.CreateProject();
            ModbusProject.AddDeclarations(project);
            var connector = new Connector { Interface = "Nexto.MB_SERVER" }.Add(0, "502").Add(4, "0").Add(2, "50").Add(3, "10")
                .Add(5, "0.0.0.0").Add(6, "0.0.0.0").Add(7, "0.0.0.0").Add(8, "0.0.0.0").Add(2147483670L, string.Empty);
            // The mappings are written onto the server connector before the device is added. Each
            // data type goes in as the enum's integer value in text, the form the connector
            // parameters hold.
            ModbusProject.AddList(connector, ("counter", ((int)ModbusServerDataType.HoldingRegister).ToString(), 0), ("flags", ((int)ModbusServerDataType.Coil).ToString(), 0));
            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "1026 G001" } };
            device.Connectors.Add(connector);
            var server = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, "Server", -1);
            var service = CorePlatform.Get<IModbusServerService>();
            Assert.Equal(new[] { "counter", "flags" }, service.GetMappings(server).Select(m => m.VarName));

            service.AddMappings(server, new[] { new ModbusMapping { Index = 1, VarName = "level", ModbusDataType = ModbusServerDataType.HoldingRegister, StartAddress = 4, Size = 2 } });
            // The new mapping reads back last, with the type, start and size it was given.
            var added = service.GetMappings(server).Last();
            Assert.Equal(("level", ModbusServerDataType.HoldingRegister, 4, 2), (added.VarName, added.ModbusDataType, added.StartAddress, added.Size));

            // With no mapping left the service reads no binding of the server, and says so with a null.
            service.AddMappings(server, new ModbusMapping[0]);
            Assert.Null(service.GetMappings(server).Single());
        }

        [Fact]
        public void SavingPutsTheServersDiagnosticVariableInTheListAndRegisteredTheMappingsAtStart()
        {
            var project = CorePlatform.CreateProject(new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4096, Id = "TEST 0MBD", Version = "1.0.0.0" } });
            // ProjectHandle is set on a type rather than an instance, so it points the diagnostic
            // settings at this project and has to be set again by any test that relies on it.
            TestDiagnosticSettings.ProjectHandle = project.Handle;
            // This connector also gets a custom item naming T_DIAG_MODBUS_ETH_SERVER as its
            // diagnostic variable type, and the saved list declares DG_Server with exactly that
            // type.
            var connector = new Connector { Interface = "Nexto.MB_SERVER" }.Add(0, "502").Add(4, "0").Add(2, "50").Add(3, "10")
                .Add(5, "0.0.0.0").Add(6, "0.0.0.0").Add(7, "0.0.0.0").Add(8, "0.0.0.0").Add(2147483670L, string.Empty);
            ((ICustomItemList2)connector.CustomItems).Add("<DiagnosticVarType>T_DIAG_MODBUS_ETH_SERVER</DiagnosticVarType>", -1);
            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "1026 G001" } };
            device.Connectors.Add(connector);
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, "Server", -1);

            // Saving is the step that writes the Diagnostics list, fills the connector parameter
            // and registers the binding type. Nothing is checked before it.
            CorePlatform.ObjectMgr.SaveProject(project.Handle);

            var gvl = CodeObject.Finder.GetGvlFrom(project.Stub(project.ActiveApplication), "Diagnostics");
            Assert.Contains("DG_Server : T_DIAG_MODBUS_ETH_SERVER;", ((_3S.ElreVia.VarDeclObject.ITextVarDeclObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, gvl.ObjectGuid).Object).TextDocument.Text);
            // The parameter that was blank when the connector was built now holds the qualified
            // path of the new variable: the list name, then the variable name.
            Assert.Equal("Diagnostics.DG_Server", connector.GetParameter(2147483670L).Value);
            Assert.Contains(typeof(ModbusServerMappingBinding), CorePlatform.Get<Protocols.Verifiers.IStoreMappingDeviceBinding>().GetTypes());
        }

        /// <summary>
        /// A serial Modbus slave with its mappings (list header 10000, entries from 10002 on) and
        /// the project's variable list.
        /// </summary>
        private static Guid AddSlave(TestProject project, params (string Variable, ModbusServerDataType Type, int Start)[] mappings)
        {
            ModbusProject.AddDeclarations(project);
            var connector = new Connector { Interface = "Nexto.MB_SLAVE" }.Add(7, "1").Add(2, "20").Add(4, "0").Add(5, "3.5").Add(2147483670L, string.Empty);
            var header = new Parameter { Id = 10000 };
            // FirstParameterId tells the reader where the entries start, so it must match the
            // 10002 used for the first entry below.
            header.AddSubElement("FirstParameterId", "DWORD", "10002");
            header.AddSubElement("MaxCount", "DWORD", "32");
            connector.Add(header);
            for (int i = 0; i < mappings.Length; i++)
            {
                // Ids run without gaps from 10002, so mapping i sits at 10002 + i; three mappings
                // give 10002, 10003 and 10004.
                var entry = new Parameter { Id = 10002 + i };
                entry.AddSubElement("VariableName", "STRING", mappings[i].Variable);
                entry.AddSubElement("DataType", "INT", ((int)mappings[i].Type).ToString());
                var start = entry.AddSubElement("StartAddress", "INT", mappings[i].Start.ToString());
                start.MinValue = "0";
                start.MaxValue = "65535";
                // Size stays 0 for every entry. The 4..5 range in the overlap test therefore does
                // not come from this value.
                entry.AddSubElement("Size", "INT", "0");
                connector.Add(entry);
            }

            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "1026 G003" } };
            device.Connectors.Add(connector);
            return CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, "Slave", -1);
        }
    }
}
