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

            var slaveConnector = new Connector(34, ConnectorRole.Child);
            slaveConnector.AdapterList.Add(new SlotAdapter(Guid.NewGuid()));
            var ps = (ParameterSet)slaveConnector.HostParameterSet;
            ps.Add(new Parameter(100, "Address", ChannelType.None, "std:BYTE", "3"));
            ps.Add(new Parameter(102, "MaxInputLen", ChannelType.None, "std:UINT", "4"));
            ps.Add(new Parameter(103, "MaxOutputLen", ChannelType.None, "std:UINT", "0"));
            var modules = new Connector(37, ConnectorRole.Master);
            Guid slave = objects.AddObject(project.Handle, project.Plc, Guid.NewGuid(), new DeviceObject(null, slaveConnector, modules), "Slave", -1);
            Assert.Equal(new[] { "IB0", "IB1", "IB2", "IB3" },
                slaveConnector.HostParameterSet.Cast<IParameter>().Where(p => p.ChannelType == ChannelType.Read).Select(p => p.Name));

            var moduleConnector = new Connector(37, ConnectorRole.Child);
            moduleConnector.AdapterList.Add(new SlotAdapter(Guid.NewGuid()));
            ((ParameterSet)moduleConnector.HostParameterSet).Add(new Parameter(4096, "Inputs", ChannelType.Read, "ARRAY [0..9] OF BYTE", null));
            objects.AddObject(project.Handle, slave, Guid.NewGuid(), new DeviceObject(null, moduleConnector), "Module", -1);

            compiler.Compile(project.ActiveApplication);
            Assert.Contains("Error max inputs 4", compiler.LanguageModels[ProfibusErrors]);
            ps.GetParameter(102).Value = "10";
            compiler.Compile(project.ActiveApplication);
            Assert.False(compiler.LanguageModels.ContainsKey(ProfibusErrors));
        }
    }
}
