using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.TaskConfig;
using CdsObjectsHelper.Pous;
using DependencyInjection;
using TargetWizard.Fieldbuses;
using TargetWizard.Programs;
using TargetWizard.Services;
using TargetWizard.TargetPages.FieldbusWizardPage.FieldbusModels;
using Utility.Xml.Exceptions;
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

        [Fact]
        public void AProjectIsBuiltFromTheWizardXml()
        {
            InstallDevices();
            var wizardXml = XDocument.Parse(
                "<Wizard><Target Name='Device' Type='4096' Id='4700 0001' Version='1.0.0.0' />" +
                "<Fieldbuses><EntryPort Name='COM 1'><Fieldbus Id='4700 0002' Type='64' Name='Master' /></EntryPort></Fieldbuses>" +
                "<Programming><Pou Name='PLC_PRG' Language='LD' /><Pou Name='Extra' Language='ST' /></Programming></Wizard>");

            var project = CorePlatform.Get<ICreateProject>().Execute(Path.Combine(Path.GetTempPath(), "wizard", "Wizard.project"), wizardXml);

            var om = CorePlatform.ObjectMgr;
            IMetaObjectStub Named(string name) => om.GetAllObjects(project.Handle).Select(g => om.GetMetaObjectStub(project.Handle, g)).Single(s => s.Name == name);
            Assert.Equal(Named("Device").ObjectGuid, Named("Master").ParentObjectGuid);
            var task = (ITaskObject)om.GetObjectToRead(project.Handle, Named("MainTask").ObjectGuid).Object;
            Assert.Equal(new[] { "PLC_PRG" }, task.POUs.Select(p => p.Name));
            Assert.Equal("20", task.Interval);
            var plcPrg = (IPOUObject)om.GetObjectToRead(project.Handle, Named("PLC_PRG").ObjectGuid).Object;
            Assert.Equal("LD", ((LanguageImplementationObject)plcPrg.Implementation).Language);
            Assert.Equal(Named("Application").ObjectGuid, Named("Extra").ParentObjectGuid);
        }

        [Fact]
        public void AWizardXmlNamingAnUnknownTargetModelIsReported()
        {
            var wizardXml = XDocument.Parse("<Wizard><Target Name='Device' Model='No such model' /></Wizard>");

            var error = Assert.Throws<UnexpectedValueException>(() => CorePlatform.Get<ICreateProject>().Execute(Path.Combine(Path.GetTempPath(), "wizard", "Unknown.project"), wizardXml));
            var messages = CorePlatform.Get<IMessageStorage>().GetMessages(CorePlatform.Get<IMessageCategory>());
            Assert.Contains(messages, m => m.Severity == Severity.Error && m.Text == error.Message);
        }

        [Fact]
        public void WithTheFolderOptionOnTheProjectGetsAFolderOfItsOwn()
        {
            InstallDevices();
            var options = CorePlatform.Get<TargetWizard.Options.ITargetWizardOptions>();
            var folder = Path.Combine(Path.GetTempPath(), "wizard", Guid.NewGuid().ToString("N"));
            var wizardXml = XDocument.Parse("<Wizard><Target Name='Device' Type='4096' Id='4700 0001' Version='1.0.0.0' /></Wizard>");

            options.SetCreateDirectoryForProject(true);
            try
            {
                var project = CorePlatform.Get<ICreateProject>().Execute(Path.Combine(folder, "Plant.project"), wizardXml);

                Assert.True(options.CreateDirectoryForProject);
                Assert.Equal(Path.Combine(folder, "Plant", "Plant.project"), project.Path);
            }
            finally
            {
                options.SetCreateDirectoryForProject(false);
            }
        }

        internal static void InstallDevices()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(TargetWizardTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "wizardplc.xml"),
                "<DeviceDescription><DeviceIdentification><Type>4096</Type><Id>4700 0001</Id><Version>1.0.0.0</Version></DeviceIdentification>" +
                "<Name>Wizard PLC</Name><Application /></DeviceDescription>");
            File.WriteAllText(Path.Combine(folder, "wizardmaster.xml"),
                "<DeviceDescription><DeviceIdentification><Type>64</Type><Id>4700 0002</Id><Version>2.0.0.0</Version></DeviceIdentification>" +
                "<Name>Wizard master</Name></DeviceDescription>");
        }
    }

    /// <summary>
    /// A plug-in's program groups: the main program and an optional one.
    /// </summary>
    [TypeGuid("{9a3e5c71-2b4d-4f6e-8a0c-1d3f5b7e9c24}")]
    public class TestWizardProgramsServices : IServiceInitializer
    {
        public void Initialize(IServiceBuilder builder)
        {
            builder.TransientServices.AddAs<IProgramsInitializer>().Service<TestProgramsInitializer>();
        }

        public class TestProgramsInitializer : IProgramsInitializer
        {
            public void Initialize(IDeviceIdentification targetIdentification, IProgramsBuilder builder)
            {
                builder.AddMainGroup("PLC_PRG", new[] { IecLanguage.ST, IecLanguage.LD })
                    .AddProgram("Extra", true, new[] { IecLanguage.ST });
            }
        }
    }
}
