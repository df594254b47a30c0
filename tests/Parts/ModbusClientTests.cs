using System;
using System.Linq;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.GVLObject;
using CodeBase.DeviceBinding;
using Modbus.Client;
using Modbus.Client.Bindings;
using Modbus.Client.Bindings.Verifiers;
using Xunit;

namespace Tests.Parts
{
    public class ModbusClientTests
    {
        [Fact]
        public void AMappingOfAnIntegerToCoilsIsRejectedByTheDataTypeVerifier()
        {
            var project = CorePlatform.CreateProject();
            var slave = ModbusProject.AddMasterSlave(project, ("counter", ModbusDataType.Boolean, 0));
            var adapter = new DeviceAdapter(new[] { typeof(ModbusMasterDeviceMappingBinding) });
            var mapping = (BaseMappingBinding)adapter.LoadDevices(project.Handle, slave).Single();

            Assert.Equal("INT", mapping.VariableType);
            var verifier = adapter.Verifier(mapping, nameof(BaseMappingBinding.DataType));
            Assert.IsType<DataTypeVerifierAttribute>(verifier);
            Assert.Equal(Severity.Error, verifier.Severity);

            mapping.DataType = ModbusDataType.HoldingRegister;
            Assert.Null(adapter.Verifier(mapping, nameof(BaseMappingBinding.DataType)));
        }
    }

    /// <summary>
    /// Modbus devices of the tests' projects, with the parameters the device descriptions give
    /// them, and a global variable list declaring the variables they map.
    /// </summary>
    internal static class ModbusProject
    {
        public const string Declarations = "VAR_GLOBAL\n    counter : INT;\n    flags : ARRAY[0..7] OF BOOL;\n    level : REAL;\nEND_VAR\n";

        public static Guid AddMasterSlave(TestProject project, params (string Variable, ModbusDataType Type, int Start)[] mappings)
        {
            AddDeclarations(project);
            var connector = new Connector { Interface = "Pelrito.MB_MASTER" };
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
            var header = new Parameter { Id = 10000 };
            header.AddSubElement("FirstParameterId", "DWORD", "10002");
            header.AddSubElement("MaxCount", "DWORD", "32");
            connector.Add(header);
            for (int i = 0; i < mappings.Length; i++)
            {
                var entry = new Parameter { Id = 10002 + i };
                entry.AddSubElement("VariableName", "STRING", mappings[i].Variable);
                entry.AddSubElement("DataType", "INT", mappings[i].Type);
                entry.AddSubElement("StartAddress", "INT", mappings[i].Start.ToString());
                entry.AddSubElement("Size", "INT", "0");
                entry.AddSubElement("QualityVariableName", "STRING", string.Empty);
                connector.Add(entry);
            }
        }
    }
}
