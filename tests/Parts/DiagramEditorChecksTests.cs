/*
 * Runs the project checks that a build through the frame's build command performs, on projects put
 * together directly in the object manager. NextoProject creates the target, a bus below the PLC
 * and the CPU below the bus. It keeps the bus Guid and the CPU device in static fields that
 * AddModule and the tests use, so it must run first in each test. Each test adds modules,
 * connectors or objects, calls Build and looks for message texts. Several tests then change a
 * value in place on an added object and build again, showing that the message follows that value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.ShapeControllers;
using Evsatro.Devices.ShapeControllers.Modules;
using Xunit;

namespace Tests.Parts
{
    /// <summary>048's project checks as a build from the frame's build command runs them.</summary>
    public class DiagramEditorChecksTests : IDisposable
    {
        /// <summary>The projects are closed after each test and the program idles with none open.</summary>
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// The bus of the project NextoProject created last, below which AddModule puts modules.
        /// </summary>
        private static Guid Bus;

        /// <summary>
        /// The CPU device of the project NextoProject created last, kept so tests can add
        /// parameters to its first connector.
        /// </summary>
        private static DeviceObject Cpu;

        /// <summary>A Nexto project built in the object manager: the NX3003's target with its bus, the CPU module on the bus.</summary>
        private static TestProject NextoProject()
        {
            CorePlatform.Get<IEngine>();
            // The target id comes from the target and CPU pair of the NX3003 class, the same class
            // whose CPU module is added below.
            string target = Evsatro.Devices.VickieDevices.VickieDeviceHelper.ToTargetCpuPair(new NX3003()).TargetDeviceId;
            var project = CorePlatform.CreateProject(new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4096, Id = target, Version = "1.0.0.0" } });
            Cpu = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4098, Id = NX3003.DeviceIdentificationId, Version = "1.0.0.0" } };
            // the NX3003's connector of its CPU parameters
            Cpu.Connectors.Add(new Connector { ModuleType = 63004, ConnectorId = 1 });
            var bus = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 40064, Id = VickieBusMaster.DeviceIdentificationId, Version = "1.0.0.0" } };
            Bus = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), bus, "Bus", -1);
            // The CPU goes below the bus rather than the PLC, and its Guid is stored on the
            // project.
            project.Cpu = CorePlatform.ObjectMgr.AddObject(project.Handle, Bus, Guid.NewGuid(), Cpu, "CPU", -1);
            return project;
        }

        private static DeviceObject AddModule(TestProject project, DeviceObject module, string name)
        {
            // The module goes below the bus at position -1, and the same object is returned so
            // tests can change its connectors afterwards.
            CorePlatform.ObjectMgr.AddObject(project.Handle, Bus, Guid.NewGuid(), module, name, -1);
            return module;
        }

        /// <summary>An NX5001 in the slot, redundant or not, with the baud rate id of its Profibus master when one is given.</summary>
        private static DeviceObject NX5001Module(int slot, bool redundant, string baudRateId = null)
        {
            var module = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 32, Id = NX5001.DeviceIdentificationId, Version = "1.0.0.0" } };
            // The slot is written with the invariant culture so its text does not depend on the
            // machine's culture, and the other parameter takes TRUE or FALSE from redundant.
            module.Connectors.Add(new Connector { ModuleType = 40065 }.Add(2147483654L, redundant ? "TRUE" : "FALSE").Add(1074855936L, slot.ToString(CultureInfo.InvariantCulture)));
            // its Profibus master's connector
            var master = new Connector { ModuleType = 32, Interface = "Common.DP" };
            if (baudRateId != null)
            {
                var parameter = new Parameter { Id = 327680L };
                parameter.AddSubElement("baudrate", "std:USINT", baudRateId);
                master.Add(parameter);
            }
            // The master is always the second connector, index 1, which is where the first test
            // reaches the baud rate.
            module.Connectors.Add(master);
            return module;
        }

        /// <summary>Builds through the frame's build command; the texts of the messages the build leaves.</summary>
        private static string[] Build()
        {
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(BuildCommand.Guid).ExecuteBatch(new string[0]);
            var storage = CorePlatform.Get<IMessageStorage>();
            // Texts from every category are collected together, so a test checks only whether a
            // text is present, not where it came from.
            return storage.Categories.SelectMany(storage.GetMessages).Select(m => m.Text).ToArray();
        }

        [Fact]
        public void ARedundantNX5001PairIsRefusedWithoutALicenceAndItsMasterUnderTheMinimumBaudRateIsAnError()
        {
            var project = NextoProject();
            // 2 is 93.75 kbit/s, under the 187.5 kbit/s of a redundant master
            var first = AddModule(project, NX5001Module(3, true, "2"), "NX5001_1");
            AddModule(project, NX5001Module(5, false), "NX5001_2");

            var messages = Build();
            Assert.Contains("No license for the redundancy", messages);
            Assert.Contains("NX5001_1: a redundant PROFIBUS master needs a baud rate of at least 187.5 kbit/s", messages);

            // 6 is 1.5 Mbit/s
            ((Parameter)first.Connectors[1].HostParameterSet.GetParameter(327680L)).SubElements["baudrate"].Value = "6";
            // The baud rate was changed in place on the added object. The licence message stays,
            // because the first module is still redundant.
            messages = Build();
            Assert.Contains("No license for the redundancy", messages);
            Assert.DoesNotContain("NX5001_1: a redundant PROFIBUS master needs a baud rate of at least 187.5 kbit/s", messages);

            // the first no longer redundant: no pair is left to check
            first.Connectors[0].HostParameterSet.GetParameter(2147483654L).Value = "FALSE";
            Assert.DoesNotContain("No license for the redundancy", Build());
        }

        [Fact]
        public void AnEthernetExpansionIsRefusedWithoutItsLicenceBeforeTheCompile()
        {
            var project = NextoProject();
            var nx5000 = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 40065, Id = NX5000.DeviceIdentificationId, Version = "1.0.0.0" } };
            nx5000.Connectors.Add(new Connector { ModuleType = 40065 }.Add(2147483654L, "0").Add(2147483658L, "0").Add(1074855936L, "3"));
            AddModule(project, nx5000, "NX5000");
            // its Ethernet port, an object of its own below it
            CorePlatform.ObjectMgr.AddObject(project.Handle, nx5000.MetaObject.ObjectGuid, Guid.NewGuid(), new ExplicitConnector { ConnectorId = 1 }, "NET", -1);

            // the expansion licence's text (no licence is found here)
            Assert.Contains(Build(), m => m.StartsWith("The license does not allow these expansion modules"));

            // Removing the module also removes the message, so the message comes from that module.
            CorePlatform.ObjectMgr.RemoveObject(project.Handle, nx5000.MetaObject.ObjectGuid);
            Assert.DoesNotContain(Build(), m => m.StartsWith("The license does not allow these expansion modules"));
        }

        [Fact]
        public void AProfibusHeadWithDpv1OnInAClusterRedundantProjectIsWarnedOfAndWithDpv1OffPasses()
        {
            var project = NextoProject();
            // the CPU's cluster redundancy switched on
            ((Connector)Cpu.Connectors[0]).Add(2231369733L, "TRUE");
            var head = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 33, Id = "0000 5501", Version = "1.0.0.0" } };
            var dp = new Parameter { Id = 327680L };
            // the first byte of the user parameters holds DPV1 (both bits of 0xC0)
            var userParameter = dp.AddSubElement("userPrmData", "std:ARRAY", null).AddSubElement("userParameter", "std:ARRAY", "[192, 0]");
            head.Connectors.Add(new Connector { ModuleType = 33, Interface = "Common.DP" }.Add(dp));
            AddModule(project, head, "Head");

            // With both DPV1 bits set in a cluster-redundant project, the build names the head in
            // its message.
            Assert.Contains("DPV1 not supported: Head", Build());

            // Clearing the first byte turns DPV1 off, and the message goes away.
            userParameter.Value = "[0, 0]";
            Assert.DoesNotContain("DPV1 not supported: Head", Build());
        }

        [Fact]
        public void AfterItsCodeIsGeneratedABuildReportsTheSoftwareMetricsOfATargetThatAsksForThem()
        {
            var project = NextoProject();
            // The target's identification is read back from the PLC object, and its Id is what the
            // settings predicate below matches.
            var target = ((DeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.Plc).Object).DeviceIdentification;
            // the target's settings (as its info file gives them) ask for the metrics, with no simple fieldbus device allowed
            bool asked = true;
            ((OEMSettings.IOEMSettingsBuilder)CorePlatform.Get<OEMSettings.IOEMSettingsManager>()).AddTargetSettings(
                id => asked && id.Id == target.Id, new System.Collections.Generic.Dictionary<string, object> { ["SoftwareMetrics/Enable"] = "true" });
            // The settings stay with the manager after the test. Turning asked off in finally
            // makes the predicate reject every id, so later tests' projects with the same target
            // do not get them.
            try
            {
                // With no module added yet, the metrics line reports 0 used out of the 0 allowed.
                Assert.Contains("Simple fieldbus devices: 0 of 0 used", Build());

                AddModule(project, NX5001Module(3, false), "NX5001");
                var messages = Build();
                // One non-redundant NX5001 counts as a simple fieldbus device. It goes over the
                // limit of 0, so the build gives the limit message instead of the metrics line.
                Assert.Contains("The project uses 1 simple fieldbus devices; the controller allows at most 0", messages);
                Assert.DoesNotContain("Simple fieldbus devices: 0 of 0 used", messages);
            }
            finally
            {
                asked = false;
            }
        }

        [Fact]
        public void TheDeviceAddCommandPutsNoDeviceBelowTheRightSideOfARedundantProfibusMaster()
        {
            var project = NextoProject();
            var master = AddModule(project, NX5001Module(3, true), "NX5001");
            // a Profibus master, the right side of its network redundancy
            master.DeviceInfo = new DeviceInfo { Categories = new[] { 32 } };
            ((Connector)master.Connectors[0]).Add(2147483658L, "1");
            // a Profibus head installed
            string devices = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(DiagramEditorChecksTests).Assembly.Location), "Devices");
            string description = System.IO.Path.Combine(System.IO.Directory.CreateDirectory(devices).FullName, "relationshiphead.xml");
            System.IO.File.WriteAllText(description, "<DeviceDescription><DeviceIdentification><Type>33</Type><Id>0000 5501</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>Head</Name></DeviceDescription>");
            // The device add command, fetched by its Guid. The batch arguments give the project
            // handle, the master's Guid, position -1, the type, id and version written in the
            // description, and the name Head.
            var add = CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{B3FFC7BE-394A-4e9c-8E85-2FE445849EF6}"));
            string[] arguments = { project.Handle.ToString(CultureInfo.InvariantCulture), master.MetaObject.ObjectGuid.ToString(), "-1", "33", "0000 5501", "1.0.0.0", "Head" };
            try
            {
                // While this parameter is 1 the command throws, and the master's list of
                // sub-objects stays empty.
                Assert.Throws<_3S.ElreVia.Core.Objects.AddObjectConstraintException>(() => add.ExecuteBatch(arguments));
                Assert.Empty(CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, master.MetaObject.ObjectGuid).SubObjectGuids);

                // With the value set to 0, the same arguments add exactly one object below the
                // master.
                master.Connectors[0].HostParameterSet.GetParameter(2147483658L).Value = "0";
                add.ExecuteBatch(arguments);
                Assert.Single(CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, master.MetaObject.ObjectGuid).SubObjectGuids);
            }
            finally
            {
                // The description file is deleted even when an assertion fails, so the head stays
                // installed only during this test.
                System.IO.File.Delete(description);
            }
        }

        [Fact]
        public void OpcUaInARedundantProjectIsAnErrorInTheSymbolConfigurationAndTheCommunicationManager()
        {
            var project = NextoProject();
            // The test keeps this reference so it can switch OPC UA off later.
            var symbols = new _3S.ElreVia.SymbolConfigObject.SymbolConfigObject { SupportOPCUA = true };
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), symbols, "Symbol Configuration", -1);
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new _3S.ElreVia.CommunicationManager.CommunicationProtocolObject(), "OPC UA Server", -1);

            var messages = Build();
            // Without cluster redundancy, OPC UA raises neither message.
            Assert.DoesNotContain("Symbol configuration", messages);
            Assert.DoesNotContain("Communication manager", messages);

            // the CPU's cluster redundancy switched on, on its connector to the bus
            var cpuConnector = (Connector)Cpu.Connectors[0];
            cpuConnector.ConnectorRole = ConnectorRole.Child;
            cpuConnector.Add(2231369733L, "TRUE");
            // With the child role and cluster redundancy set on the CPU connector, the build
            // reports both the symbol configuration and the communication manager.
            messages = Build();
            Assert.Contains("Symbol configuration", messages);
            Assert.Contains("Communication manager", messages);

            symbols.SupportOPCUA = false;
            // After OPC UA is turned off, only the symbol configuration message is checked.
            Assert.DoesNotContain("Symbol configuration", Build());
        }

        [Fact]
        public void ACanBusWhoseBaudRateIsNotInItsListOfRatesIsAnError()
        {
            var project = NextoProject();
            // An explicit CAN connector below the CPU, which holds the bus device added next.
            Guid can = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Cpu, Guid.NewGuid(), new ExplicitConnector { ModuleType = 15, ConnectorId = 2 }, "CAN", -1);
            var bus = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 15, Id = "181015", Version = "1.0.0.0" } };
            // its baud rate, the rates it takes and its mode
            var connector = new Connector { ModuleType = 15 }.Add(0L, "250").Add(3L, "[125,250,500]").Add(1L, "0");
            bus.Connectors.Add(connector);
            CorePlatform.ObjectMgr.AddObject(project.Handle, can, Guid.NewGuid(), bus, "CANbus", -1);

            // 250 is in the list [125,250,500], so the build gives no message.
            Assert.DoesNotContain("Baud rate not supported value", Build());

            // 800 is not in the list, so the same build now reports it.
            connector.HostParameterSet.GetParameter(0L).Value = "800";
            Assert.Contains("Baud rate not supported value", Build());
        }

        [Fact]
        public void ABuildForATargetThatLimitsNoPointsReportsNoPointLimitExceeded()
        {
            // The project is needed only for its target, so the returned value is not kept.
            NextoProject();

            // The match is by prefix, so whatever follows it in the message does not matter.
            Assert.DoesNotContain(Build(), m => m.StartsWith("Points verifier limit exceeded"));
        }

        [Fact]
        public void ABuildWithAProfinetIoTaskThatNoTaskConstraintMatchesEndsAndReportsItsWatchdog()
        {
            var project = NextoProject();
            // The task configuration is the parent of the project's task, and the new task is
            // added beside it.
            Guid taskConfig = CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, project.Task).ParentObjectGuid;
            CorePlatform.ObjectMgr.AddObject(project.Handle, taskConfig, Guid.NewGuid(), new _3S.ElreVia.TaskConfig.TaskObject { Interval = "4", IntervalUnit = "ms", Watchdog = { Enabled = true } }, "Profinet_IOTask", -1);

            // The expected text is built from the same resource string with the task name as its
            // argument, so the test does not depend on the wording.
            Assert.Contains(string.Format(Evsatro.Resources.Strings.ProjectProfileVerifier_WatchDogError, "Profinet_IOTask"), Build());
        }

        [Fact]
        public void AnEthercatMasterOnTheSecondEthernetPortWhoseClockIsShorterThanItsBusCycleTaskIsAnError()
        {
            var project = NextoProject();
            // NET 1 holds nothing, NET 2 the EtherCAT master
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Cpu, Guid.NewGuid(), new ExplicitConnector { ModuleType = 60000, ConnectorId = 2 }, "NET 1", -1);
            // NET 1 has ConnectorId 2 and NET 2 has ConnectorId 3; NET 2 is the second Ethernet
            // port named in the test.
            var net2Connector = new ExplicitConnector { ModuleType = 60000, ConnectorId = 3 };
            // the interface name its EtherCAT master takes
            net2Connector.Add(18L, "NET 2");
            Guid net2 = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Cpu, Guid.NewGuid(), net2Connector, "NET 2", -1);
            Guid taskConfig = CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, project.Task).ParentObjectGuid;
            // The interval is written as the IEC time literal T#10ms.
            Guid task = CorePlatform.ObjectMgr.AddObject(project.Handle, taskConfig, Guid.NewGuid(), new _3S.ElreVia.TaskConfig.TaskObject { Interval = "T#10ms", IntervalUnit = "ms" }, "EtherCAT_Task", -1);
            var master = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 64, Id = Evsatro.Devices.EthercatHelper.EthercatMasterId, Version = "1.0.0.0" } };
            // The master names its bus cycle task both by name and by Guid, and the expected
            // message quotes the name.
            master.DriverInfo = new DriverInfo { BusCycleTask = "EtherCAT_Task", BusCycleTaskGuid = task };
            // its distributed clock of 1000 us, under the task's 10 ms
            master.Connectors.Add(new Connector { ModuleType = 64, Device = master }.Add(805326848L, "1000"));
            // The master is placed below NET 2, not NET 1.
            CorePlatform.ObjectMgr.AddObject(project.Handle, net2, Guid.NewGuid(), master, "EtherCAT_Master", -1);

            Assert.Contains("The EtherCAT distributed clock cycle is shorter than the interval of the task EtherCAT_Task.", Build());
        }

        [Fact]
        public void AnNx3030WhoseSoeServiceIsDisabledIsNotRefusedForItsSoeEthernetInterface()
        {
            // This project and the CPU below come from the helpers of DiagramEditorViewTests, here
            // with the NX3030 target.
            var project = DiagramEditorViewTests.NextoProject(NX3030.TargetIdentificationId);
            // the CPU's SOE settings (the service disabled, NET 2 chosen) and its NET 1, whose SOE status is on
            string soe = "<Parameter ParameterId='2147484930' Type='TSoe'><Name>Soe</Name><Component Identifier='SOE_SERVICE_ENABLE_DISABLE' Type='std:USINT'><Default>0</Default></Component>"
                + "<Component Identifier='ETHERNET_INTERFACE' Type='std:USINT'><Default>2</Default></Component><Component Identifier='Q_RETAIN_SIZE' Type='std:UINT'><Default>0</Default></Component></Parameter>";
            string net1 = "<Connector ModuleType='60000' Role='Child' Explicit='true' Interface='Nexto.ETH' InterfaceName='NET 1'><Parameter ParameterId='0' Type='std:DINT'><Name>Channel</Name><Default>4</Default></Parameter>"
                + "<Parameter ParameterId='1' Type='std:STRING'><Name>Ip</Name><Default>[192, 168, 15, 1]</Default></Parameter><Parameter ParameterId='6' Type='std:BOOL'><Name>Soe</Name><Default>TRUE</Default></Parameter></Connector>";
            // The CPU is given the SOE settings and NET 1 as extra XML, plus module type 63030,
            // the connector the test changes later.
            Guid cpu = DiagramEditorViewTests.AddCpu(project, soe, NX3030.DeviceIdentificationId, net1, name: "NX3030", moduleType: 63030);
            const string error = "The SOE service is enabled on an Ethernet interface that does not support it.";

            // With the service disabled, the build gives no error even though NET 1 has SOE on.
            Assert.DoesNotContain(error, Build());

            var device = (DeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, cpu).Object;
            // Only the enable sub-element changes, on the CPU connector of module type 63030 read
            // back from the object manager.
            device.Connectors.Cast<IConnector>().Single(c => c.ModuleType == 63030).HostParameterSet.GetParameter(2147484930L).SubElements["SOE_SERVICE_ENABLE_DISABLE"].Value = "1";
            // With the service enabled, the same settings produce the error.
            Assert.Contains(error, Build());
        }

        [Fact]
        public void TheBuildOfANextoProjectWithItsCpuModulePutsTheFunctionBlockInitialisationCode()
        {
            var project = DiagramEditorViewTests.NextoProject();
            DiagramEditorViewTests.AddCpu(project);
            // The generated models are looked up by Guid in the manager's collection.
            var models = ((LanguageModelManager)CorePlatform.Get<ILanguageModelManager>()).LanguageModels;
            // FunctionFBInt, FB_Execute_All_VFinit and GvlVFInit by their ids (an earlier build's are dropped)
            var ids = new[] { "4ab0ae7a-ab51-467f-80d5-70cae4301f1d", "445038c3-201d-4af6-baed-50c85d947656", "b71a288a-9255-42f2-85d5-2a112982854e" }.Select(id => new Guid(id)).ToArray();
            foreach (Guid id in ids)
                models.Remove(id);

            // The build's messages are not used; only the generated models are checked.
            Build();

            // Each model's text contains the name of the item it defines.
            Assert.Contains("FunctionFBInt", models[ids[0]]);
            Assert.Contains("FB_Execute_All_VFinit", models[ids[1]]);
            Assert.Contains("GvlVFInit", models[ids[2]]);
        }

        [Fact]
        public void ANameReservedForTheFunctionBlockInitialisationIsRefusedInAnyCaseWhenAddedOrRenamedTo()
        {
            var project = NextoProject();

            // Adding with the lower case name is refused, and the refusal names it; GvlVFInit is
            // thus matched without regard to case.
            var added = Assert.Throws<_3S.ElreVia.Core.Objects.AddObjectConstraintException>(() =>
                CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new _3S.ElreVia.GVLObject.GVLObject(), "gvlvfinit", -1));
            Assert.Contains("gvlvfinit", added.Message);

            Guid gvl = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new _3S.ElreVia.GVLObject.GVLObject(), "GVL", -1);
            // Renaming an existing list to a reserved name in upper case is cancelled with a
            // CancelException rather than a constraint exception.
            Assert.Throws<Evsatro.Utilities.CancelException>(() => CorePlatform.ObjectMgr.RenameObject(project.Handle, gvl, "FB_EXECUTE_ALL_VFINIT"));
            // The name is still GVL, so the cancelled rename changed nothing.
            Assert.Equal("GVL", CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, gvl).Name);
        }
    }
}
