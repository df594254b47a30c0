/*
 * Reaches the slave editor's internal classes by reflection. Part loads the assembly, Create
 * builds a type by name with a non-public constructor allowed, and Call invokes an instance method
 * of any visibility. The tests load a slave's connector into a DPSlaveDeviceConfig, change
 * properties and save them back. They also check the view model's baudrates and its address
 * validation through IDataErrorInfo, and the XML program that ErrorLanguageModel builds from
 * compile errors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using _3S.ElreVia.DeviceObject;
using Xunit;

namespace Tests.Parts
{
    // 019's classes are internal; the tests reach them by name.
    public class ProfibusSlaveTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// Loaded once for the class by the assembly's display name; every type lookup below goes
        /// through it.
        /// </summary>
        private static readonly Assembly Part = Assembly.Load("019_3SElreViaDeviceEditorProfibusSla");

        /// <summary>
        /// The true argument lets Activator use a non-public parameterless constructor; GetType
        /// returns null for an unknown name, and CreateInstance then throws.
        /// </summary>
        private static object Create(string name) => Activator.CreateInstance(Part.GetType("_3S.ElreVia.DeviceEditorProfibusSlave." + name), true);

        /// <summary>
        /// GetMethod matches by name only, so an overloaded method would make the lookup ambiguous.
        /// </summary>
        private static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

        [Fact]
        public void SavingSmallerLengthsDropsTheChannelsPastThem()
        {
            ProfibusDevices.Install();
            TestProject project = CorePlatform.CreateProject();
            IConnector slave = ProfibusDevices.Connector(project, ProfibusDevices.Add(project, project.Plc, ProfibusDevices.Slave, "PB 0003", "S1"), 34);
            object config = Create("DPSlaveDeviceConfig");
            // LoadData fills the view model from the connector before any property is set;
            // SaveData later writes it back to the same connector.
            Call(config, "LoadData", slave);

            // The length properties are ushort, so the boxed value must be exactly that type for
            // SetValue to accept it.
            config.GetType().GetProperty("MaxInputLen").SetValue(config, (ushort)1);
            config.GetType().GetProperty("MaxOutputLen").SetValue(config, (ushort)0);
            Call(config, "SaveData", slave);

            // With a maximum input of 1 and output of 0, only IB0 stays, all output channels go,
            // and host parameter 102 then reads 1.
            Assert.Equal(new[] { "IB0" }, ProfibusDevices.Channels(slave, ChannelType.Read));
            Assert.Empty(ProfibusDevices.Channels(slave, ChannelType.Write));
            Assert.Equal("1", slave.HostParameterSet.GetParameter(102).Value);
        }

        [Fact]
        public void TheViewModelOfAnAddedSlaveReadsItsBaudratesAndChecksItsAddress()
        {
            ProfibusDevices.Install();
            TestProject project = CorePlatform.CreateProject();
            Guid slave = ProfibusDevices.Add(project, project.Plc, ProfibusDevices.Slave, "PB 0003", "S1");
            var config = (IDataErrorInfo)Create("DPSlaveDeviceConfig");
            Call(config, "LoadData", ProfibusDevices.Connector(project, slave, 34));

            var baudrates = (System.Collections.IList)config.GetType().GetProperty("SupportedBaudrates").GetValue(config);
            // A freshly added slave offers two baudrates, selects 1500, and has the address 3 the
            // add command gave it.
            Assert.Equal(2, baudrates.Count);
            Assert.Equal(1500u, config.GetType().GetProperty("Baudrate").GetValue(config));
            Assert.Equal(3, config.GetType().GetProperty("Address").GetValue(config));
            // The indexer returns an empty string while Address is valid and an error text
            // otherwise; 127 gets a text.
            Assert.Equal(string.Empty, config["Address"]);
            config.GetType().GetProperty("Address").SetValue(config, 127);
            Assert.NotEqual(string.Empty, config["Address"]);
        }

        [Fact]
        public void CompileErrorsBecomeTheProfibusErrorsProgram()
        {
            Type error = Part.GetType("_3S.ElreVia.DeviceEditorProfibusSlave.CompileError");
            var errors = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(error));
            Guid device = Guid.NewGuid();
            // CompileError's non-public constructor takes the device GUID and the message text.
            errors.Add(Activator.CreateInstance(error, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { device, "too many inputs" }, null));
            Guid application = Guid.NewGuid();

            // Create is a non-public static method that takes the application GUID and the error
            // list and returns the XML as a string.
            var xml = (string)Part.GetType("_3S.ElreVia.DeviceEditorProfibusSlave.ErrorLanguageModel")
                .GetMethod("Create", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { application, errors });

            var doc = System.Xml.Linq.XElement.Parse(xml);
            Assert.Equal(application.ToString(), doc.Attribute("application-id").Value);
            // The POU id stays the same although both GUIDs are new on every run, so it does not
            // derive from them.
            Assert.Equal("eb279b2e-88c7-49f5-97b4-dc546faf4eb9", doc.Element("pou").Attribute("id").Value);
            Assert.Contains("PROGRAM Profibus_Errors", doc.Element("pou").Element("interface").Value);
            Assert.Contains("{messageguid '" + device + "'}", doc.Element("pou").Element("body").Value);
            Assert.Contains("{error 'too many inputs' show_compile}", doc.Element("pou").Element("body").Value);
        }
    }
}
