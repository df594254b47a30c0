using System;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using DeviceBinding.Mappings.Services;
using Evsatro.DiagramEditor.IoMappings;
using Xunit;

namespace Tests.Parts
{
    public class UpdateMappingVariablesTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        private const long ListHeaderId = 2147487744L;

        /// <summary>
        /// Before a login 048's AP creates the update (unshared) and runs it on the application: the
        /// I/O module's mapping list then names each channel's variable, or its address where none is
        /// mapped, in channel order.
        /// </summary>
        [Fact]
        public void BeforeALoginEachChannelsVariableIsWrittenIntoTheModulesMappingList()
        {
            var pump = new Parameter { Id = 1000, ChannelType = ChannelType.Input, IoMapping = new IoMapping { IecAddress = "%IB0" } };
            pump.IoMapping.VariableMappings.AddMapping("Pump", false);
            var saved = UpdateModule(2, pump, new Parameter { Id = 1001, ChannelType = ChannelType.Output, IoMapping = new IoMapping { IecAddress = "%QB0" } });

            Assert.Equal("Pump", saved.HostParameterSet.GetParameter(ListHeaderId + 1).SubElements["AccessName"].Value);
            Assert.Equal("%QB0", saved.HostParameterSet.GetParameter(ListHeaderId + 2).SubElements["AccessName"].Value);
        }

        /// <summary>
        /// A channel of 16 input bits and an output channel after it: the output's entry follows
        /// every bit of the channel before it.
        /// </summary>
        [Fact]
        public void AWholeChannelIsWrittenAfterEveryBitOfTheChannelBeforeIt()
        {
            var inputs = new Parameter { Id = 1000, ChannelType = ChannelType.Input, IoMapping = new IoMapping { IecAddress = "%IW0" } };
            for (int bit = 0; bit < 16; bit++)
                inputs.AddSubElement("I" + bit, "BOOL", "FALSE").IoMapping = new IoMapping { IecAddress = "%IX" + bit / 8 + "." + bit % 8 };
            var saved = UpdateModule(17, inputs, new Parameter { Id = 1001, ChannelType = ChannelType.Output, IoMapping = new IoMapping { IecAddress = "%QB0" } });

            Assert.Equal("%QB0", saved.HostParameterSet.GetParameter(ListHeaderId + 17).SubElements["AccessName"].Value);
        }

        /// <summary>
        /// Adds to a new project an I/O module whose mapping list has <paramref name="count"/> empty entries, followed by the
        /// given channels, runs the update on the application as before a login, and gives back the module's saved connector.
        /// </summary>
        private static IConnector UpdateModule(int count, params Parameter[] channels)
        {
            var project = CorePlatform.CreateProject();
            CorePlatform.Get<IIoModulesList>().AddIoModule("TEST IO 0001");
            var connector = new Connector { Interface = "Nexto.CYTATRO" };
            var header = new Parameter { Id = ListHeaderId };
            header.AddSubElement("FirstParameterId", "DWORD", (ListHeaderId + 1).ToString());
            header.AddSubElement("MaxCount", "DWORD", count.ToString());
            connector.Add(header);
            for (int i = 1; i <= count; i++)
            {
                var entry = new Parameter { Id = ListHeaderId + i };
                entry.AddSubElement("AccessName", "STRING", string.Empty);
                connector.Add(entry);
            }

            foreach (var channel in channels)
                connector.Add(channel);
            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "TEST IO 0001" } };
            device.Connectors.Add(connector);
            var module = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), device, "Inputs", -1);

            var bag = new UpdateBag();
            ComponentModel.Singleton.InjectDependencies(bag, bag.GetType());
            bag.Provider.Create().Execute(CorePlatform.Get<IDeviceAdapterFactory>(), project.Stub(project.ActiveApplication));

            return (IConnector)((IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, module).Object).Connectors[0];
        }

        private sealed class UpdateBag : IDependencyInjectable
        {
            [InjectSingleInstance(Shared = false)]
            public ISingleInstanceProvider<IUpdateMappingVariables> Provider { get; private set; }

            public void InjectionComplete()
            {
            }
        }
    }
}
