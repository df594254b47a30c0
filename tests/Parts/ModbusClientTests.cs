/*
 * Tests the Modbus device bindings against projects built in memory. Each test makes a project
 * through CorePlatform and adds Modbus devices whose connectors carry the parameters and the
 * mapping or request lists the bindings read. It then loads them back through a DeviceAdapter for
 * the binding type under test and checks the verifier results, the computed addresses or what
 * saving writes. ModbusProject builds the common case: a global variable list with counter, flags
 * and level, and a slave below the controller whose mapping entries name those variables. Dispose
 * calls CorePlatform.CloseAll after each test.
 */
using System;
using System.Linq;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.VarDeclObject;
using CodeBase.DeviceBinding;
using CodeBase.Mappings.Verifiers;
using Modbus.Client;
using Modbus.Client.Bindings;
using Modbus.Client.Bindings.Verifiers;
using Xunit;

namespace Tests.Parts
{
    public class ModbusClientTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so CloseAll runs
        /// once after every test.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// counter is declared INT but mapped with the Boolean data type. The binding reports the
        /// variable's type as "INT", and the DataType verifier marks the mapping as an error. Once
        /// the type becomes HoldingRegister, Verifier returns null for that property.
        /// </summary>
        [Fact]
        public void AMappingOfAnIntegerToCoilsIsRejectedByTheDataTypeVerifier()
        {
            var project = CorePlatform.CreateProject();
            var slave = ModbusProject.AddMasterSlave(project, ("counter", ModbusDataType.Boolean, 0));
            // Given only the mapping binding type, LoadDevices yields one mapping binding here,
            // for the slave's single entry, so Single succeeds.
            var adapter = new DeviceAdapter(new[] { typeof(ModbusMasterDeviceMappingBinding) });
            var mapping = (BaseMappingBinding)adapter.LoadDevices(project.Handle, slave).Single();

            Assert.Equal("INT", mapping.VariableType);
            var verifier = adapter.Verifier(mapping, nameof(BaseMappingBinding.DataType));
            Assert.IsType<DataTypeVerifierAttribute>(verifier);
            Assert.Equal(Severity.Error, verifier.Severity);

            mapping.DataType = ModbusDataType.HoldingRegister;
            Assert.Null(adapter.Verifier(mapping, nameof(BaseMappingBinding.DataType)));
        }

        /// <summary>
        /// level is a REAL and takes two registers, so a start of 65535 covers 65535..65536. That
        /// passes the upper limit of 65535 that AddList sets on each StartAddress, and the message
        /// carries both ranges.
        /// </summary>
        [Fact]
        public void AMappingPastTheLastAddressIsRejectedByTheRangeVerifier()
        {
            var project = CorePlatform.CreateProject();
            var slave = ModbusProject.AddMasterSlave(project, ("level", ModbusDataType.HoldingRegister, 65535));
            var adapter = new DeviceAdapter(new[] { typeof(ModbusMasterDeviceMappingBinding) });
            var mapping = (BaseMappingBinding)adapter.LoadDevices(project.Handle, slave).Single();

            var verifier = adapter.Verifier(mapping, nameof(BaseMappingBinding.DataStartAddress));
            Assert.Equal("The range 65535..65536 is outside the limits 0..65535.", verifier.FullMessage);
        }

        /// <summary>
        /// counter (INT, one register) at 10 covers 10..10, and level (REAL, two registers) at 9
        /// covers 9..10, so they share register 10. The overlap verifier is read from the
        /// attributes on ModbusMasterDeviceBinding. Its Position 10003 is the id of the second list
        /// entry (10002 + 1), and MoveNext returning false shows that no second overlap is
        /// reported.
        /// </summary>
        [Fact]
        public void OverlappingMappingRangesOfASlaveAreReported()
        {
            var project = CorePlatform.CreateProject();
            var slave = ModbusProject.AddMasterSlave(project, ("counter", ModbusDataType.HoldingRegister, 10), ("level", ModbusDataType.HoldingRegister, 9));
            var adapter = new DeviceAdapter(new[] { typeof(ModbusMasterDeviceBinding) });
            var device = adapter.LoadDevices(project.Handle, slave).Single();
            var overlap = typeof(ModbusMasterDeviceBinding).GetCustomAttributes(typeof(OverlapIndexVerifierAttribute), true).Cast<OverlapIndexVerifierAttribute>().Single();

            Assert.False(overlap.Verifier(device));
            Assert.Equal("The range 9..10 overlaps the range 10..10.", overlap.FullMessage);
            Assert.Equal(10003, overlap.Position);
            Assert.False(overlap.MoveNext());
        }

        /// <summary>
        /// A discrete input at 5 gets the absolute address 100005, the start plus an offset of
        /// 100000. Switching the same mapping to WriteBits drops the offset and gives 5.
        /// </summary>
        [Fact]
        public void DiscreteInputsTakeTheAbsoluteOffset100000AndCoilWritesNone()
        {
            var project = CorePlatform.CreateProject();
            var slave = ModbusProject.AddMasterSlave(project, ("flags", ModbusDataType.DiscreteInput, 5));
            var adapter = new DeviceAdapter(new[] { typeof(ModbusMasterDeviceMappingBinding) });
            var mapping = (BaseMappingBinding)adapter.LoadDevices(project.Handle, slave).Single();

            Assert.Equal(100005, mapping.AbsoluteAddress);
            mapping.DataType = ModbusDataType.WriteBits;
            Assert.Equal(5, mapping.AbsoluteAddress);
        }

        [Fact]
        public void TwoRequestsReadingTheSameMappedVariableAreReported()
        {
            var project = CorePlatform.CreateProject();
            var slave = ModbusProject.AddMasterSlave(project, ("counter", ModbusDataType.HoldingRegister, 10));
            var connector = (Connector)((DeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, slave).Object).Connectors[0];
            // A request list built like the mapping list: header 40000 points at the first request
            // 40002 and allows at most 32 entries.
            var header = new Parameter { Id = 40000 };
            header.AddSubElement("FirstParameterId", "DWORD", "40002");
            header.AddSubElement("MaxCount", "DWORD", "32");
            connector.Add(header);
            // Two identical requests, ids 40002 and 40003, each read one register starting at 10,
            // where counter is mapped. The verifier flags the second one, so Position is 40003.
            for (int i = 0; i < 2; i++)
            {
                var request = new Parameter { Id = 40002 + i };
                foreach (var (name, value) in new[] { ("ModbusFunction", "3"), ("Polling", "100"), ("ReadDataStart", "10"), ("ReadDataSize", "1"), ("WriteDataStart", "0"), ("WriteDataSize", "0"), ("Diagnostic", ""), ("DisableVariableName", "") })
                {
                    request.AddSubElement(name, "INT", value);
                }

                connector.Add(request);
            }

            var device = new DeviceAdapter(new[] { typeof(ModbusMasterDeviceBinding) }).LoadDevices(project.Handle, slave).Single();
            // The requests verifier is constructed directly rather than read from the binding's
            // attributes.
            var verifier = new RequestsVerifierAttribute();

            Assert.False(verifier.Verifier(device));
            Assert.Equal("The variable counter is already read or written by another request", verifier.FullMessage);
            Assert.Equal(40003, verifier.Position);
        }

        [Fact]
        public void AWrongIpAddressOfAClientDeviceIsRejectedAndNotSaved()
        {
            var project = CorePlatform.CreateProject();
            // Parameter 3 holds an IP address whose last octet, 300, is above 255; parameter 4
            // holds the TCP port as "502".
            var connector = new Connector { Interface = "Pelrito.MB_CLIENT" }.Add(0, "1").Add(3, "192.168.17.300").Add(4, "502").Add(5, "4").Add(1, "1000").Add(7, "0").Add(6, "60");
            var device = new DeviceObject { DeviceIdentification = new ModuleIdentification { Id = "1026 F012", ModuleId = "0" } };
            device.Connectors.Add(connector);
            var guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, "Client device", -1);
            var adapter = new DeviceAdapter(new[] { typeof(ModbusClientDeviceBinding) });
            var client = (ModbusClientDeviceBinding)adapter.LoadDevices(project.Handle, guid).Single();

            // The IP address verifier denies saving, so SaveDevice writes nothing back: the port
            // changed to 503 on the binding stays "502" in the connector.
            var verifier = adapter.Verifier(client, nameof(ModbusClientDeviceBinding.IPAddress));
            Assert.IsType<CodeBase.Verifiers.IPAddressVerifierAttribute>(verifier);
            Assert.True(verifier.IsDeniedSave);

            client.TcpPort = 503;
            adapter.SaveDevice(client);
            Assert.Equal("502", connector.GetParameter(4).Value);
        }

        [Fact]
        public void AddingASlaveRecomputesTheMastersTaskCycleFromItsPolling()
        {
            var project = CorePlatform.CreateProject();
            // The master's parameter 1 starts at 50 with the limits 5..100. The slave's only
            // request polls every 100, so the expected cycle is 100 / 5 = 20, inside those limits.
            var rootConnector = new Connector { Interface = "Pelrito.MB_MASTER" }
                .Add(new Parameter { Id = 1, Value = "50", DefaultValue = "50", MinValue = "5", MaxValue = "100" })
                .Add(2147483670L, string.Empty).Add(4, "0").Add(5, "3.5");
            var root = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "1026 F014" } };
            root.Connectors.Add(rootConnector);
            var rootGuid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), root, "Master", -1);

            var slaveConnector = new Connector { Interface = "Pelrito.MB_MASTER" }.Add(0, "1").Add(1, "1000").Add(3, "2");
            var header = new Parameter { Id = 40000 };
            header.AddSubElement("FirstParameterId", "DWORD", "40002");
            header.AddSubElement("MaxCount", "DWORD", "32");
            slaveConnector.Add(header);
            var request = new Parameter { Id = 40002 };
            foreach (var (name, value) in new[] { ("ModbusFunction", "3"), ("Polling", "100"), ("ReadDataStart", "0"), ("ReadDataSize", "4"), ("WriteDataStart", "0"), ("WriteDataSize", "0"), ("Diagnostic", ""), ("DisableVariableName", "") })
            {
                request.AddSubElement(name, "INT", value);
            }

            slaveConnector.Add(request);
            var slave = new DeviceObject { DeviceIdentification = new ModuleIdentification { Id = "1026 F014", ModuleId = "0" } };
            slave.Connectors.Add(slaveConnector);
            // The slave is added below the master's guid, and parameter 1 is read straight after
            // AddObject, with no save in between.
            CorePlatform.ObjectMgr.AddObject(project.Handle, rootGuid, Guid.NewGuid(), slave, "Slave", -1);

            // A master's task cycle is its slaves' lowest polling divided by five.
            Assert.Equal("20", rootConnector.GetParameter(1).Value);
        }

        [Fact]
        public void SavingGivesTheMasterItsDiagnosticVariable()
        {
            var plc = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4096, Id = "TEST 0DIA", Version = "1.0.0.0" } };
            var project = CorePlatform.CreateProject(plc);
            // TestDiagnosticSettings is pointed at this project's handle before the master is
            // added; the controller here carries its own identification.
            TestDiagnosticSettings.ProjectHandle = project.Handle;
            var connector = new Connector { Interface = "Pelrito.MB_MASTER" }.Add(1, "50").Add(2147483670L, string.Empty).Add(4, "0").Add(5, "3.5");
            ((CustomItemList)connector.CustomItems).Add("<DiagnosticVarType>T_DIAG_MODBUS_RTU_MASTER</DiagnosticVarType>", -1);
            var master = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "1026 F014" } };
            master.Connectors.Add(connector);
            // Saving declares a variable of the custom item's DiagnosticVarType, named DG_ plus
            // the device name "Master", in the Diagnostics list. It also writes the qualified name
            // into the parameter that was added with an empty value.
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), master, "Master", -1);

            CorePlatform.ObjectMgr.SaveProject(project.Handle);

            var gvl = CodeObject.Finder.GetGvlFrom(project.Stub(project.ActiveApplication), "Diagnostics");
            string text = ((ITextVarDeclObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, gvl.ObjectGuid).Object).TextDocument.Text;
            Assert.Contains("DG_Master : T_DIAG_MODBUS_RTU_MASTER;", text);
            Assert.Equal("Diagnostics.DG_Master", connector.GetParameter(2147483670L).Value);
        }
    }

    /// <summary>
    /// Modbus devices of the tests' projects, with the parameters the device descriptions give
    /// them, and a global variable list declaring the variables they map.
    /// </summary>
    internal static class ModbusProject
    {
        /// <summary>
        /// counter takes one register and level, a REAL, takes two; the address ranges in the tests
        /// follow from these types.
        /// </summary>
        public const string Declarations = "VAR_GLOBAL\n    counter : INT;\n    flags : ARRAY[0..7] OF BOOL;\n    level : REAL;\nEND_VAR\n";

        /// <summary>
        /// Each call adds the declaration list and one slave below the controller, with one mapping
        /// entry per tuple: the variable name, the data type as its enum number and the start
        /// address. The returned guid is what DeviceAdapter.LoadDevices is given.
        /// </summary>
        public static Guid AddMasterSlave(TestProject project, params (string Variable, ModbusDataType Type, int Start)[] mappings)
        {
            AddDeclarations(project);
            var connector = new Connector { Interface = "Pelrito.MB_MASTER" }.Add(0, "1").Add(1, "1000").Add(3, "2");
            AddList(connector, mappings.Select(m => (m.Variable, ((int)m.Type).ToString(), m.Start)).ToArray());
            var device = new DeviceObject { DeviceIdentification = new ModuleIdentification { Id = "1026 F014", ModuleId = "0" } };
            device.Connectors.Add(connector);
            return CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, "Slave", -1);
        }

        public static void AddDeclarations(TestProject project)
        {
            var gvl = new GVLObject();
            gvl.TextDocument.Text = Declarations;
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), gvl, "GVL", -1);
        }

        /// <summary>
        /// The mapping list: header 10000, entries from 10002 on.
        /// </summary>
        public static void AddList(Connector connector, params (string Variable, string Type, int Start)[] mappings)
        {
            // FirstParameterId tells where the entries start and MaxCount bounds them at 32. Entry
            // i gets id 10002 + i, which is the Position the verifiers report.
            var header = new Parameter { Id = 10000 };
            header.AddSubElement("FirstParameterId", "DWORD", "10002");
            header.AddSubElement("MaxCount", "DWORD", "32");
            connector.Add(header);
            for (int i = 0; i < mappings.Length; i++)
            {
                var entry = new Parameter { Id = 10002 + i };
                entry.AddSubElement("VariableName", "STRING", mappings[i].Variable);
                entry.AddSubElement("DataType", "INT", mappings[i].Type);
                // The limits 0..65535 set here are the ones the range verifier compares a
                // mapping's span with.
                var start = entry.AddSubElement("StartAddress", "INT", mappings[i].Start.ToString());
                start.MinValue = "0";
                start.MaxValue = "65535";
                // Size stays 0 in every entry.
                entry.AddSubElement("Size", "INT", "0");
                entry.AddSubElement("QualityVariableName", "STRING", string.Empty);
                connector.Add(entry);
            }
        }
    }
}
