using System;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Xunit;

namespace Tests.Parts
{
    // Runs 019's controller as the host does: the platform of the test folder creates the system
    // instances, a project gets a DP slave below its PLC, and the compile is started.
    public class ProfibusSlaveHostTests
    {
        private static readonly Guid ProfibusErrors = new Guid("{EB279B2E-88C7-49F5-97B4-DC546FAF4EB9}");

        [Fact]
        public void SlaveIsSizedWhenAddedAndCheckedAtCompile()
        {
            TestProject project = CorePlatform.CreateProject();
            ObjectManager objects = CorePlatform.ObjectMgr;
            var compiler = (LanguageModelManager)CorePlatform.Get<ILanguageModelManager>();

            Connector slaveConnector = ProfibusDevices.Con(34, ConnectorRole.Child,
                ProfibusDevices.P(100, "Address", "std:BYTE", "3"),
                ProfibusDevices.P(102, "MaxInputLen", "std:UINT", "4"),
                ProfibusDevices.P(103, "MaxOutputLen", "std:UINT", "0"));
            slaveConnector.AdapterList.Add(new SlotAdapter(Guid.NewGuid()));
            Guid slave = objects.AddObject(project.Handle, project.Plc, Guid.NewGuid(),
                ProfibusDevices.Dev(null, slaveConnector, ProfibusDevices.Con(37, ConnectorRole.Master)), "Slave", -1);
            Assert.Equal(new[] { "IB0", "IB1", "IB2", "IB3" }, ProfibusDevices.Channels(slaveConnector, ChannelType.Read));

            var inputs = ProfibusDevices.P(4096, "Inputs", "ARRAY [0..9] OF BYTE", null, ChannelType.Read);
            inputs.BitSize = 80;
            Connector moduleConnector = ProfibusDevices.Con(37, ConnectorRole.Child, inputs);
            moduleConnector.AdapterList.Add(new SlotAdapter(Guid.NewGuid()));
            objects.AddObject(project.Handle, slave, Guid.NewGuid(), ProfibusDevices.Dev(null, moduleConnector), "Module", -1);

            compiler.Compile(project.ActiveApplication);
            Assert.Contains("Error max inputs 4", compiler.LanguageModels[ProfibusErrors]);
            slaveConnector.GetParameter(102).Value = "10";
            compiler.Compile(project.ActiveApplication);
            Assert.False(compiler.LanguageModels.ContainsKey(ProfibusErrors));
        }
    }
}
