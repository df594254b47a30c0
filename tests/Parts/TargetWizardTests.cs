using System.Linq;
using _3S.ElreVia.DeviceObject;
using TargetWizard.Fieldbuses;
using TargetWizard.TargetPages.FieldbusWizardPage.FieldbusModels;
using Xunit;

namespace Tests.Parts
{
    public class TargetWizardTests
    {
        private static readonly DeviceIdentification Master = new DeviceIdentification { Type = 0x40, Id = "M", Version = "1.0" };
        private static readonly DeviceIdentification Slave = new DeviceIdentification { Type = 0x41, Id = "S", Version = "2.0" };

        [Fact]
        public void TheChosenFieldbusOfAnEntryPortIsWrittenAsWizardXml()
        {
            var factory = new WizardFieldbusFactory();
            var slave = factory.CreateSlave("Remote IO", Slave, maxCount: 4);
            var master = factory.CreateMaster("Bus master", Master, new[] { slave });
            var port = new EntryPortModel(factory.CreateEntryPoint("COM 1", new[] { master }, new[] { slave }));

            var chosen = (FieldbusSlaveModel)port.FieldbusDevices.Single(d => d.DisplayName == "Remote IO");
            port.SelectedDevice = chosen;
            chosen.Count = 2;
            var xml = port.ProcessEntryPortXml();

            Assert.Equal("COM 1", (string)xml.Attribute("Name"));
            Assert.Equal(new[] { "Remote_IO", "Remote_IO" }, xml.Elements("Fieldbus").Select(f => (string)f.Attribute("Name")));
            Assert.Equal("S", (string)xml.Element("Fieldbus").Attribute("Id"));
        }
    }
}
