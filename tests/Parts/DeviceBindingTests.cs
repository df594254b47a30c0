/*
 * Checks how DeviceAdapter maps binding classes onto a device's connector parameters. The tests
 * load a binding from a device built in the object manager, verify it through verifier attributes,
 * save it back, write a single bit of a parameter and list indexed entries in a DeviceDataGrid.
 * TestServerBinding and TestMappingBinding are matched to a device by the id and connector
 * interface in their attributes, and their AddDevice helpers build devices with those same values.
 * Parameter reads a stored value back from the saved device. PortVerifierAttribute is the property
 * check that supplies the rejection text, severity and save refusal the first test expects.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using CodeBase.Grid;
using ImportExport.Attributes;
using Xunit;

namespace Tests.Parts
{
    public class DeviceBindingTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test and disposes it afterwards, so every test
        /// ends with all projects closed.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void ARejectedValueIsReportedOnTheDeviceAndNotSaved()
        {
            var project = CorePlatform.CreateProject();
            var device = TestServerBinding.AddDevice(project, "Server", "502", "0", "0");
            var adapter = new DeviceAdapter(new[] { typeof(TestServerBinding) });
            // LoadDevices returns the bindings found for this device, and Single fails the test if
            // there is none or more than one.
            var binding = (TestServerBinding)adapter.LoadDevices(project.Handle, device, false).Single();

            binding.Port = 0;
            // Port 0 fails PortVerifier, which also marks the binding as denied for saving.
            Assert.False(adapter.Verifier(binding, true));
            // The save is still called, so the test shows that the refused value does not reach
            // the stored parameter.
            adapter.SaveDevice(binding);

            var storage = CorePlatform.Get<IMessageStorage>();
            Assert.Contains(storage.Categories.SelectMany(storage.GetMessages), m => m.Text == "Port 0 is out of range" && m.Severity == Severity.Error);
            // Parameter 1 keeps the 502 that AddDevice stored, because the save was denied.
            Assert.Equal("502", TestServerBinding.Parameter(project, device, 1).Value);
        }

        [Fact]
        public void ANoVerifyBindingPassesAsAWholeButItsPropertyCheckStillRuns()
        {
            var project = CorePlatform.CreateProject();
            var device = TestServerBinding.AddDevice(project, "Server", "502", "0", "0");
            var adapter = new DeviceAdapter(new[] { typeof(TestUncheckedServerBinding) });
            var binding = (TestUncheckedServerBinding)adapter.LoadDevices(project.Handle, device, false).Single();

            binding.Port = 0;

            // The NoVerify attribute on the subclass makes the whole-binding check pass. Asking
            // for the Port property alone still runs PortVerifier and gives a non-null result.
            Assert.True(adapter.Verifier(binding, true));
            Assert.NotNull(adapter.Verifier(binding, nameof(TestServerBinding.Port)));
        }

        [Fact]
        public void ABitPathWritesOnlyItsBit()
        {
            var project = CorePlatform.CreateProject();
            var device = TestServerBinding.AddDevice(project, "Server", "502", "5", "0");
            var adapter = new DeviceAdapter(new[] { typeof(TestServerBinding) });
            var binding = (TestServerBinding)adapter.LoadDevices(project.Handle, device, false).Single();

            binding.Enabled = true;
            adapter.SaveDevice(binding);

            // The flags start at 5 (binary 0101). Setting bit 3 adds 8, which gives 13 (binary
            // 1101) and leaves bits 0 and 2 as they were.
            Assert.Equal("13", TestServerBinding.Parameter(project, device, 2).Value);
        }

        [Fact]
        public void TheGridShowsOneRowPerListEntry()
        {
            var project = CorePlatform.CreateProject();
            // Two entries are stored as parameters 102 and 103, below the list header 100.
            var device = TestMappingBinding.AddDevice(project, ("Counter", "10"), ("Alarm", "12"));
            var adapter = new DeviceAdapter(new[] { typeof(TestMappingBinding) });

            using (var form = new Form())
            using (var grid = new DeviceDataGrid())
            {
                form.Controls.Add(grid);
                grid.Setup(adapter, project.Handle, device);
                grid.Load();

                // The row the grid keeps for adding is skipped, and each remaining row is read as
                // its first cell, @, and its second cell.
                var rows = grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).Select(row => row.Cells[0].Value + "@" + row.Cells[1].Value);
                Assert.Equal(new[] { "Counter@10", "Alarm@12" }, rows);
                Assert.True(grid.AllowUserToAddRows);
            }
        }
    }

    /// <summary>
    /// With no explicit values the members are 0, 1 and 2, so the '0' that AddDevice stores for the
    /// mode reads as Rtu.
    /// </summary>
    public enum TestMode
    {
        Rtu,
        Tcp,
        RtuOverTcp,
    }

    /// <summary>
    /// A binding of the tests' own device type: a connector "Test.Server" with the port (1), flags
    /// (2, bit 3 is Enabled) and mode (3).
    /// </summary>
    [DeviceBind("TEST 0001")]
    [ConnectorBind("Test.Server")]
    [DeviceExportable("TestServer")]
    public class TestServerBinding : IDeviceBinding
    {
        /// <summary>
        /// Set through SetDeviceBinding when the adapter loads the binding.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        [ParameterBind(1)]
        [PortVerifier]
        [Exportable]
        public int Port { get; set; }

        /// <summary>
        /// Only bit 3 of parameter 2's value is bound, so a save leaves the other bits of the flags
        /// untouched.
        /// </summary>
        [ParameterBind(2, "Value/Bit3")]
        [Exportable]
        public bool Enabled { get; set; }

        [ParameterBind(3)]
        [Exportable]
        public TestMode Mode { get; set; }

        public void SetDeviceBinding(IMetaObject metaObject) => MetaObject = metaObject;

        internal static Guid AddDevice(TestProject project, string name, string port, string flags, string mode)
        {
            // The id and connector interface match the DeviceBind and ConnectorBind attributes,
            // which lets LoadDevices find this binding for the device.
            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "TEST 0001" } };
            device.Connectors.Add(new Connector { Interface = "Test.Server" }.Add(1, port).Add(2, flags).Add(3, mode));
            // The device is added below the project's PLC at position -1, and its new Guid is
            // returned so tests can load it and read it back.
            return CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, name, -1);
        }

        internal static IParameter Parameter(TestProject project, Guid device, long id)
        {
            // Reads the stored device object rather than the binding, so it shows what was
            // actually saved. Only the first connector is looked at.
            var deviceObject = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, device).Object;
            return deviceObject.Connectors[0].HostParameterSet.GetParameter(id);
        }
    }

    [DeviceBinding.Verifiers.NoVerify]
    public class TestUncheckedServerBinding : TestServerBinding
    {
    }

    /// <summary>
    /// Accepts ports from 1 to 65535. On a failure it sets both messages, an Error severity and the
    /// save refusal; these members are assigned only when a check fails.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PortVerifierAttribute : Attribute, IDeviceVerifier
    {
        public string FullMessage { get; private set; }
        public string ShortMessage { get; private set; }
        public Severity Severity { get; private set; }
        public bool IsDeniedSave { get; private set; }

        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // The cast holds for TestServerBinding and its subclasses, and any other binding type
            // throws InvalidCastException.
            int port = ((TestServerBinding)deviceBinding).Port;
            if (port > 0 && port < 65536)
            {
                return true;
            }

            // For port 0 this gives 'Port 0 is out of range', the text the first test looks for.
            FullMessage = ShortMessage = "Port " + port + " is out of range";
            Severity = Severity.Error;
            IsDeniedSave = true;
            return false;
        }
    }

    /// <summary>
    /// An entry of the tests' own parameter list: header 100 on the connector "Test.Server", the
    /// entries from 102 on with the sub-elements VariableName and Address.
    /// </summary>
    [DeviceBind("TEST 0001")]
    [ConnectorBind("Test.Server")]
    [ParametersListHeader(100)]
    public class TestMappingBinding : IDeviceBinding, IDeviceIndexed
    {
        public IMetaObject MetaObject { get; private set; }

        public int Index { get; set; }

        /// <summary>
        /// Bound to a sub-element by name instead of a parameter id, since each list entry is a
        /// parameter of its own.
        /// </summary>
        [ParameterBind("VariableName")]
        [VisibleInGrid]
        public string Variable { get; set; }

        [ParameterBind("Address")]
        [VisibleInGrid]
        public int Address { get; set; }

        public void SetDeviceBinding(IMetaObject metaObject) => MetaObject = metaObject;

        internal static Guid AddDevice(TestProject project, params (string Variable, string Address)[] entries)
        {
            var connector = new Connector { Interface = "Test.Server" };
            var header = new Parameter { Id = 100 };
            // Entries begin at id 102 and the list holds at most 4; the loop below uses the same
            // 102.
            header.AddSubElement("FirstParameterId", "DWORD", "102");
            header.AddSubElement("MaxCount", "DWORD", "4");
            connector.Add(header);
            for (int i = 0; i < entries.Length; i++)
            {
                // Entry i gets the id 102 + i, so the first two entries are 102 and 103.
                var entry = new Parameter { Id = 102 + i };
                entry.AddSubElement("VariableName", "STRING", entries[i].Variable);
                entry.AddSubElement("Address", "INT", entries[i].Address);
                connector.Add(entry);
            }

            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "TEST 0001" } };
            device.Connectors.Add(connector);
            return CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, "Mappings", -1);
        }
    }
}
