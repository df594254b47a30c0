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
    public class ProfibusSlaveTests
    {
        private static readonly Assembly Part = Assembly.Load("019_3SElreViaDeviceEditorProfibusSla");

        private static object Create(string name) => Activator.CreateInstance(Part.GetType("_3S.ElreVia.DeviceEditorProfibusSlave." + name), true);

        private static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

        private static Connector Slave(string maxIn, string maxOut)
        {
            var baudrate = ProfibusDevices.P(101, "Baudrate", "std:UDINT", "1500");
            baudrate.EnumerationValues = new IEnumerationValue[]
            {
                new EnumerationValue { Identifier = "1.5 MBit/s", VisibleName = "1.5 MBit/s", Value = "1500" },
                new EnumerationValue { Identifier = "12 MBit/s", VisibleName = "12 MBit/s", Value = "12000" },
            };
            baudrate.EnumerationValue = baudrate.EnumerationValues[0];
            return ProfibusDevices.Con(34, ConnectorRole.Child,
                ProfibusDevices.P(100, "Address", "std:BYTE", "5"),
                baudrate,
                ProfibusDevices.P(102, "MaxInputLen", "std:UINT", maxIn),
                ProfibusDevices.P(103, "MaxOutputLen", "std:UINT", maxOut),
                ProfibusDevices.P(8192, "QB0", "local:TBitFieldByte", null, ChannelType.Write),
                ProfibusDevices.P(8193, "QB1", "local:TBitFieldByte", null, ChannelType.Write));
        }

        [Fact]
        public void IOAssemblyLosesTheChannelsPastItsLength()
        {
            Connector slave = Slave("0", "1");
            object config = Create("DPSlaveDeviceConfig");

            Call(config, "LoadData", slave);
            Call(config, "AdjustIOAssemblySize", slave);

            Assert.Empty(ProfibusDevices.Channels(slave, ChannelType.Read));
            Assert.Equal(new[] { "QB0" }, ProfibusDevices.Channels(slave, ChannelType.Write));
        }

        [Fact]
        public void SlaveViewModelReadsBaudratesAndChecksTheAddressRange()
        {
            Connector slave = Slave("3", "1");
            var config = (IDataErrorInfo)Create("DPSlaveDeviceConfig");
            Call(config, "LoadData", slave);

            var baudrates = (System.Collections.IList)config.GetType().GetProperty("SupportedBaudrates").GetValue(config);
            Assert.Equal(2, baudrates.Count);
            Assert.Equal((ushort)3, config.GetType().GetProperty("MaxInputLen").GetValue(config));
            Assert.Equal(string.Empty, config["Address"]);
            config.GetType().GetProperty("Address").SetValue(config, 127);
            Assert.NotEqual(string.Empty, config["Address"]);
            config.GetType().GetProperty("Address").SetValue(config, 126);
            Assert.Equal(string.Empty, config["Address"]);
        }

        [Fact]
        public void CompileErrorsBecomeTheProfibusErrorsProgram()
        {
            Type error = Part.GetType("_3S.ElreVia.DeviceEditorProfibusSlave.CompileError");
            var errors = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(error));
            Guid device = Guid.NewGuid();
            errors.Add(Activator.CreateInstance(error, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { device, "too many inputs" }, null));
            Guid application = Guid.NewGuid();

            var xml = (string)Part.GetType("_3S.ElreVia.DeviceEditorProfibusSlave.ErrorLanguageModel")
                .GetMethod("Create", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { application, errors });

            var doc = System.Xml.Linq.XElement.Parse(xml);
            Assert.Equal(application.ToString(), doc.Attribute("application-id").Value);
            Assert.Equal("eb279b2e-88c7-49f5-97b4-dc546faf4eb9", doc.Element("pou").Attribute("id").Value);
            Assert.Contains("PROGRAM Profibus_Errors", doc.Element("pou").Element("interface").Value);
            Assert.Contains("{messageguid '" + device + "'}", doc.Element("pou").Element("body").Value);
            Assert.Contains("{error 'too many inputs' show_compile}", doc.Element("pou").Element("body").Value);
        }
    }
}
