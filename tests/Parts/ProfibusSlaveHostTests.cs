using System;
using System.IO;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Xunit;

namespace Tests.Parts
{
    // Runs 019's controller as the host does: the component manager of the test folder creates the
    // system instances, a project gets a PLC with a DP slave, and the compile is started.
    public class ProfibusSlaveHostTests
    {
        private static readonly Guid ProfibusErrors = new Guid("{EB279B2E-88C7-49F5-97B4-DC546FAF4EB9}");

        [Fact]
        public void SlaveIsSizedWhenAddedAndCheckedAtCompile()
        {
            AppDomain domain = AppDomain.CreateDomain("Host", null, new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(typeof(ProfibusSlaveHostTests).Assembly.Location),
            });
            try
            {
                var host = (Host)domain.CreateInstanceAndUnwrap(typeof(Host).Assembly.FullName, typeof(Host).FullName);
                Assert.Equal("IB0 IB1 IB2 IB3|True|False", host.Run());
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        public class Host : MarshalByRefObject
        {
            public string Run()
            {
                var manager = new ComponentManager();
                manager.InitializePlugInCache(null, null, out bool _);
                manager.CreateSystemInstances(null);
                ((ProjectManager)manager.GetSystemInstance<IEngine>().Projects).Add(new Project(1, "Profibus.project"), true);
                var objects = (ObjectManager)manager.GetSystemInstance<IObjectManager>();
                var compiler = (LanguageModelManager)manager.GetSystemInstance<ILanguageModelManager>();

                Guid plc = objects.AddObject(1, Guid.Empty, Guid.NewGuid(), new DeviceObject(null), "PLC", -1);
                Guid application = objects.AddObject(1, plc, Guid.NewGuid(), new Application(), "Application", -1);
                var slaveConnector = new Connector(34, ConnectorRole.Child);
                slaveConnector.AdapterList.Add(new SlotAdapter(Guid.NewGuid()));
                var ps = (ParameterSet)slaveConnector.HostParameterSet;
                ps.Add(new Parameter(100, "Address", ChannelType.None, "std:BYTE", "3"));
                ps.Add(new Parameter(102, "MaxInputLen", ChannelType.None, "std:UINT", "4"));
                ps.Add(new Parameter(103, "MaxOutputLen", ChannelType.None, "std:UINT", "0"));
                var modules = new Connector(37, ConnectorRole.Master);
                Guid slave = objects.AddObject(1, plc, Guid.NewGuid(), new DeviceObject(null, slaveConnector, modules), "Slave", -1);
                string channels = string.Join(" ", slaveConnector.HostParameterSet.Cast<IParameter>().Where(p => p.ChannelType == ChannelType.Read).Select(p => p.Name));

                var moduleConnector = new Connector(37, ConnectorRole.Child);
                moduleConnector.AdapterList.Add(new SlotAdapter(Guid.NewGuid()));
                ((ParameterSet)moduleConnector.HostParameterSet).Add(new Parameter(4096, "Inputs", ChannelType.Read, "ARRAY [0..9] OF BYTE", null));
                objects.AddObject(1, slave, Guid.NewGuid(), new DeviceObject(null, moduleConnector), "Module", -1);

                compiler.Compile(application);
                bool tooManyInputs = compiler.LanguageModels.ContainsKey(ProfibusErrors);
                ps.GetParameter(102).Value = "10";
                compiler.Compile(application);
                return channels + "|" + tooManyInputs + "|" + compiler.LanguageModels.ContainsKey(ProfibusErrors);
            }
        }

        private sealed class Application : IObject
        {
            public IMetaObject MetaObject => null;
        }
    }
}
