/*
 * Checks the Profibus updates and device match that 048 registers with the host. The component
 * manager must have started them as system instances before a network is built, so the tests first
 * resolve a platform service. CreateProfibusNetwork stores the project in _project, builds a
 * master with one slave under the project's CPU, and returns both guids. The tests then commit an
 * unchanged master and raise one application idle, because the updates finish on that idle. A
 * separate test removes one of three NX5001 masters and checks that only its pair loses network
 * redundancy. The last test calls the device match directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using InternalPoints;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's Profibus updates (started by the component manager as system instances, run on the object
    /// manager's events and the application's idle time) and its device matches (created by TypeGuid).
    /// </summary>
    public class DiagramEditorProfibusUpdatesTests : IDisposable
    {
        /// <summary>
        /// Guids the object manager reported as modified after a test subscribed OnModified, in the
        /// order they came and with repeats kept; a test asserts that the slave appears among them.
        /// </summary>
        private readonly List<Guid> _modified = new List<Guid>();
        /// <summary>
        /// Set by CreateProfibusNetwork or by the redundancy test before AddNX5001 is used, because
        /// AddNX5001 places its masters under this project's CPU.
        /// </summary>
        private TestProject _project;

        private void OnModified(object sender, ObjectModifiedEventArgs e) => _modified.Add(e.ObjectGuid);

        /// <summary>
        /// Detaching first keeps the idle and the close that follow from adding to _modified.
        /// </summary>
        public void Dispose()
        {
            ((IObjectManager)CorePlatform.ObjectMgr).ObjectModified -= OnModified;
            // the remap pass the changes left pending runs on the idle that follows them, while their project is open
            Application.RaiseIdle(EventArgs.Empty);
            // Closing comes after the idle because the pending pass needs its project to be open.
            CorePlatform.CloseAll();
        }

        /// <summary>A Profibus master (category 32) with a slave (category 33) at station 5 below it.</summary>
        private (Guid master, Guid slave) CreateProfibusNetwork()
        {
            // A fresh project each call, so the guids returned below are the only master and slave
            // in it.
            _project = CorePlatform.CreateProjectWithCpu(new DeviceObject());
            var master = new DeviceObject { DeviceInfo = new DeviceInfo { Categories = new[] { 32 } } };
            // the diagnostics size of each slave (125 entries), and the size of a slave its description gives none
            var sizes = new Parameter { Id = 2231369888, SubElements = new DataElementCollection() };
            // Every entry is named "[i]" and starts at "0", so any entry the remap pass writes
            // differs from the ones it leaves alone.
            for (int i = 0; i < 125; i++)
                ((DataElementCollection)sizes.SubElements).Add(new Parameter { Identifier = "[" + i + "]", Value = "0" });
            // The parent-role DP connector of module type 32 is the one that
            // ProfibusDevices.Connector(..., 32) later finds on the master.
            var dp = new Connector { ModuleType = 32, Interface = "Common.DP", ConnectorRole = ConnectorRole.Parent }.Add(sizes);
            ((CustomItemList)dp.CustomItems).Add("<DiagSizeSlaveGeneric><TypeName>12</TypeName></DiagSizeSlaveGeneric>", -1);
            master.Connectors.Add(dp);
            var slave = new DeviceObject { DeviceInfo = new DeviceInfo { Categories = new[] { 33 } } };
            // The slave's child connector, of module type 34, carries parameter 327681 with the
            // station "5" that the first test reads back.
            slave.Connectors.Add(new Connector { ModuleType = 34, Interface = "Common.DP", ConnectorRole = ConnectorRole.Child }.Add(327681, "5"));
            Guid masterGuid = CorePlatform.ObjectMgr.AddObject(_project.Handle, _project.Cpu, Guid.NewGuid(), master, "DP_Master", -1);
            // The slave is added with the master's guid as its parent, which gives the updates a
            // master with a child to walk.
            Guid slaveGuid = CorePlatform.ObjectMgr.AddObject(_project.Handle, masterGuid, Guid.NewGuid(), slave, "DP_Slave", -1);
            return (masterGuid, slaveGuid);
        }

        [Fact]
        public void ModifyingAMasterUpdatesItsSlavesData()
        {
            // Resolving a service starts the platform, so the system instances exist before the
            // single-instance check.
            CorePlatform.Get<IObjectManager>();
            // Exactly one instance is expected; a second one would respond to the same
            // modification twice.
            Assert.Single(ComponentManager.Singleton.InstanceFactory.SystemInstances.OfType<Evsatro.DiagramEditor.ProfibusSlaveDataUpdate>());
            var (master, slave) = CreateProfibusNetwork();
            ((IObjectManager)CorePlatform.ObjectMgr).ObjectModified += OnModified;

            // Getting the object for modification and committing it with SetObject raises
            // ObjectModified without changing any parameter.
            var mo = CorePlatform.ObjectMgr.GetObjectToModify(_project.Handle, master);
            CorePlatform.ObjectMgr.SetObject(mo, true, null);
            // The slave update runs on this idle, so asserting before it would find the slave
            // missing from _modified.
            Application.RaiseIdle(EventArgs.Empty);

            Assert.Contains(slave, _modified);
            // The station value is expected to come through the update unchanged.
            Assert.Equal("5", ProfibusDevices.Connector(_project, slave, 34).HostParameterSet.GetParameter(327681).Value);
        }

        [Fact]
        public void TheRemapPassAfterAMastersModificationStoresItsSlavesDiagnosticsSizes()
        {
            CorePlatform.Get<IObjectManager>();
            // The remap pass must be a single system instance before the network is built.
            Assert.Single(ComponentManager.Singleton.InstanceFactory.SystemInstances.OfType<Evsatro.DiagramEditor.ProfibusRemapping>());
            var (master, _) = CreateProfibusNetwork();

            var mo = CorePlatform.ObjectMgr.GetObjectToModify(_project.Handle, master);
            CorePlatform.ObjectMgr.SetObject(mo, true, null);
            // The idle runs the remap pass that the master's modification left pending.
            Application.RaiseIdle(EventArgs.Empty);

            var sizes = ((IDataElement)ProfibusDevices.Connector(_project, master, 32).HostParameterSet.GetParameter(2231369888)).SubElements;
            // The one slave has no size in its description, so the generic 12 is expected at index
            // 0, not at its station 5.
            Assert.Equal("12", sizes[0].Value);
            // Index 1 keeps the "0" it was created with, because the network holds no second
            // slave.
            Assert.Equal("0", sizes[1].Value);
        }

        /// <summary>An NX5001 Profibus master at the slot, its network redundancy and diagnostics off.</summary>
        private DeviceObject AddNX5001(string name, int slot)
        {
            // The identification carries the NX5001 id and category 32, which is how the removal
            // logic can recognise these masters.
            var master = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 32, Id = Evsatro.Devices.ShapeControllers.Modules.NX5001.DeviceIdentificationId, Version = "1.0.0.0" }, DeviceInfo = new DeviceInfo { Categories = new[] { 32 } } };
            // Connector parameters in order: network redundancy "0", diagnostics "0", and the slot
            // written in invariant culture so that it never depends on the test machine's number
            // format.
            master.Connectors.Add(new Connector { ModuleType = 40065 }.Add(2147483654L, "0").Add(2147483658L, "0").Add(1074855936L, slot.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            CorePlatform.ObjectMgr.AddObject(_project.Handle, _project.Cpu, Guid.NewGuid(), master, name, -1);
            // The built instance is returned, and the test sets and reads its parameters directly.
            return master;
        }

        [Fact]
        public void RemovingADiagnosticsMasterSwitchesOffTheNetworkRedundancyOfItsPairOnly()
        {
            // The engine is cast to IEngine2, which exposes SetMessageService for the swap below.
            var engine = (_3S.ElreVia.Core.IEngine2)CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var shown = engine.MessageService;
            engine.SetMessageService(new Evsatro.Utilities.ConsoleMessageService());
            try
            {
                _project = CorePlatform.CreateProjectWithCpu(new DeviceObject());
                // The diagnostics master is placed Slots positions after the paired master at slot
                // 3; the unpaired master at slot 7 is the control case.
                int slots = (int)new Evsatro.Devices.ShapeControllers.Modules.NX5001().Slots;
                var paired = AddNX5001("Paired", 3);
                var unpaired = AddNX5001("Unpaired", 7);
                // Placing this master at 3 + Slots is what pairs it with the master at slot 3.
                var diagnostics = AddNX5001("Diagnostics", 3 + slots);
                paired.Connectors[0].HostParameterSet.GetParameter(2147483654L).Value = "1";
                unpaired.Connectors[0].HostParameterSet.GetParameter(2147483654L).Value = "1";
                // Only this master has diagnostics turned on, so removing it is what triggers the
                // switch-off.
                diagnostics.Connectors[0].HostParameterSet.GetParameter(2147483658L).Value = "1";

                // The removal is addressed by the guid that the object manager gave the added
                // instance.
                CorePlatform.ObjectMgr.RemoveObject(_project.Handle, diagnostics.MetaObject.ObjectGuid);

                Assert.Equal("0", paired.Connectors[0].HostParameterSet.GetParameter(2147483654L).Value);
                // The master at slot 7 also had redundancy on, and the test expects it to keep it.
                Assert.Equal("1", unpaired.Connectors[0].HostParameterSet.GetParameter(2147483654L).Value);
            }
            finally
            {
                // The previous message service is restored in finally, so later tests get it back
                // even if the removal or an assertion throws.
                engine.SetMessageService(shown);
            }
        }

        [Fact]
        public void TheInternalPointsMatchFindsACompatibleCpuAndItsConnector()
        {
            CorePlatform.Get<IObjectManager>();
            // The match is created through the component manager by its type guid, not by
            // constructing the class directly.
            var match = ComponentManager.Singleton.CreateInstance<IInternalPointsDeviceMatch>(new Guid("{3a0e6ad6-1939-4ebb-b889-b91b1109fdca}"));
            string nx3030 = Evsatro.Devices.ShapeControllers.Modules.NX3030.DeviceIdentificationId;
            var connectors = new ConnectorCollection { new Connector { Interface = "Nexto.Bus" }, new Connector { Interface = "Nexto.NX3030" } };

            Assert.True(match.IsMatch(new DeviceIdentification { Id = nx3030 }));
            // The same id inside a ModuleIdentification does not match, so the match checks the
            // kind of identification and not only the id string.
            Assert.False(match.IsMatch(new ModuleIdentification { Id = nx3030 }));
            Assert.False(match.IsMatch(new DeviceIdentification { Id = Evsatro.Devices.ShapeControllers.Modules.NX3003.DeviceIdentificationId }));
            // The connector whose interface names the CPU is returned, here the second one, rather
            // than the first connector in the collection.
            Assert.Same(connectors[1], match.FindConnector(connectors));
        }
    }
}
