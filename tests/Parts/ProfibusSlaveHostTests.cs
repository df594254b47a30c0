/*
 * Compiles and inspects a DP slave through the host's commands and the project's connectors.
 * Build, which the master tests also use, runs the build command and returns the texts of the
 * error-severity messages in the compile category. The tests compare those texts before and after
 * a module is added, and check the channel names a compact slave gets when added.
 */
using System;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceObject;
using Xunit;

namespace Tests.Parts
{
    // Runs 019's controller as the host does: the platform of the test folder creates the system
    // instances, devices are added with the device-add command, and the build command compiles.
    public class ProfibusSlaveHostTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        internal static string[] Build()
        {
            var storage = CorePlatform.Get<IMessageStorage>();
            // Takes the first system instance of the compile category; filtering by it keeps other
            // categories' messages out of the result, and the severity filter drops warnings.
            var compile = ComponentManager.Singleton.InstanceFactory.SystemInstances.OfType<CompileMessageCategory>().First();
            ((ICommandManager2)CorePlatform.Get<IEngine>().CommandManager).ExecuteCommand(BuildCommand.Guid);
            return storage.GetMessages(compile).Where(m => m.Severity == Severity.Error).Select(m => m.Text).ToArray();
        }

        [Fact]
        public void ASlaveWhoseModulesExceedItsInputsIsReportedAtCompile()
        {
            ProfibusDevices.Install();
            TestProject project = CorePlatform.CreateProject();
            Guid master = ProfibusDevices.Add(project, project.Plc, 4097, "PB 0002", "Master");
            Guid slave = ProfibusDevices.Add(project, master, ProfibusDevices.Slave, "PB 0003", "S1");
            Assert.Empty(Build());

            // IN10 brings more input than the slave's 4 bytes, so the next build reports the
            // excess as its only error.
            ProfibusDevices.Add(project, slave, ProfibusDevices.Slave, "PB 0004", "M1", "IN10");
            Assert.Equal(new[] { "The input data exceed the maximum of 4 bytes" }, Build());
        }

        [Fact]
        public void AddingACompactSlaveSizesItsIOAssembly()
        {
            ProfibusDevices.Install();
            TestProject project = CorePlatform.CreateProject();
            // The slave sits directly under the controller, with no master; its connector 34
            // already has four input and two output byte channels right after the add.
            Guid slave = ProfibusDevices.Add(project, project.Plc, ProfibusDevices.Slave, "PB 0003", "S1");

            IConnector connector = ProfibusDevices.Connector(project, slave, 34);
            Assert.Equal(new[] { "IB0", "IB1", "IB2", "IB3" }, ProfibusDevices.Channels(connector, ChannelType.Read));
            Assert.Equal(new[] { "QB0", "QB1" }, ProfibusDevices.Channels(connector, ChannelType.Write));
        }
    }
}
