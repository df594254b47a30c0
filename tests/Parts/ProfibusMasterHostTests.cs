/*
 * Drives the DP master through the paths a user takes. Devices are added below a master that sits
 * under the project's controller, and the shared Build helper runs the build command and returns
 * the compile errors. Python scripts run through ScriptHost with prompt answers preset by key.
 * Each test installs the device descriptions first, and Dispose closes the platform afterwards.
 * The tests cover address checks, default parameter values, and the bus-initialization prompt on
 * download and on reset.
 */
using System;
using _3S.ElreVia.DeviceObject;
using Xunit;

namespace Tests.Parts
{
    // Runs 040's controller as the host does: devices added with the device-add command below a DP
    // master (station 1, hsa 2), compiled with the build command, downloaded from a script.
    public class ProfibusMasterHostTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test and calls this afterwards, so every test ends
        /// with CorePlatform.CloseAll whether it passed or failed.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void CompileReportsSlavesWhoseAddressIsTakenOrAboveHsa()
        {
            ProfibusDevices.Install();
            TestProject project = CorePlatform.CreateProject();
            Guid master = ProfibusDevices.Add(project, project.Plc, 4097, "PB 0002", "Master");
            ProfibusDevices.Add(project, master, ProfibusDevices.Slave, "PB 0003", "S1");
            // Keeps the address parameter of S2's connector 34, so the later assignments change
            // only S2. The first build runs with the addresses the add command gave and must
            // report no error.
            IParameter address = ProfibusDevices.Connector(project, ProfibusDevices.Add(project, master, ProfibusDevices.Slave, "PB 0003", "S2"), 34).HostParameterSet.GetParameter(327681);
            Assert.Empty(ProfibusSlaveHostTests.Build());

            // 2 is the master's own station address, so the build names S2 and the clash.
            address.Value = "2";
            Assert.Equal(new[] { "S2: the station address 2 is already in use" }, ProfibusSlaveHostTests.Build());
            // 7 is free but above the master's highest station address of 3. The assertion expects
            // only this new message, so the earlier clash is no longer reported once the address
            // changed.
            address.Value = "7";
            Assert.Equal(new[] { "S2: the station address 7 is above the highest station address 3 of Master" }, ProfibusSlaveHostTests.Build());
        }

        [Fact]
        public void NewSlavesGetFreeAddressesAndAPluggedModuleSetsTheStructureBit()
        {
            ProfibusDevices.Install();
            TestProject project = CorePlatform.CreateProject();
            Guid master = ProfibusDevices.Add(project, project.Plc, 4097, "PB 0002", "Master");
            Guid s1 = ProfibusDevices.Add(project, master, ProfibusDevices.Slave, "PB 0003", "S1");
            Guid s2 = ProfibusDevices.Add(project, master, ProfibusDevices.Slave, "PB 0003", "S2");
            IParameterSet slave = ProfibusDevices.Connector(project, s1, 34).HostParameterSet;
            // The same element is read again after the module is plugged, so the later assertion
            // shows the value changing in place.
            IDataElement userPrmData = slave.GetParameter(327680).SubElements["userPrmData"];

            // One string joins five values: S1 got address 2 and S2 got 3, then come the watchdog
            // time 200, parameter 327683 as TRUE, and three zero bytes of user parameter data.
            Assert.Equal("2 3 200 TRUE [0, 0, 0]", slave.GetParameter(327681).Value + " " + ProfibusDevices.Connector(project, s2, 34).HostParameterSet.GetParameter(327681).Value
                + " " + slave.GetParameter(327682).SubElements["watchdogTime"].Value + " " + slave.GetParameter(327683).Value + " " + userPrmData.Value);
            // With S2 at address 3, the master's hsa reads 3, above the 2 the master starts with.
            Assert.Equal("3", ProfibusDevices.Connector(project, master, 32).HostParameterSet.GetParameter(327690).SubElements["hsa"].Value);

            // Plugging M1 with IN10 under S1 sets the structure bit in the last user parameter
            // byte, turning 0 into 8.
            ProfibusDevices.Add(project, s1, ProfibusDevices.Slave, "PB 0004", "M1", "IN10");
            Assert.Equal("[0, 0, 8]", userPrmData.Value);
        }

        // The script builds the project as a user's script does and answers the prompts by key.
        private const string Project =
            "from _3S.ElreVia.Core import PromptResult\n" +
            "from _3S.ElreVia.Core.Components import ComponentManager\n" +
            "from _3S.ElreVia.Core.Online import OnlineManager, ResetOption\n" +
            "from PELTELOR.ElreVia.ScriptEngine import PromptHandling\n" +
            "proj = projects.create('pbdownload.project')\n" +
            "def plug(parent, type, id, name, module=None):\n" +
            "    system.commands['device', 'add'].execute(*([str(proj.handle), str(parent.guid if parent else '00000000-0000-0000-0000-000000000000'), '-1', str(type), id, '1.0.0.0'] + ([module] if module else []) + [name]))\n" +
            "    return proj.find(name)[0]\n" +
            "master = plug(plug(None, 4096, 'PB 0001', 'PLC'), 4097, 'PB 0002', 'Master')\n" +
            "slave = plug(master, 33, 'PB 0003', 'S1')\n" +
            "app = ComponentManager.Singleton.GetSystemInstance[OnlineManager]().GetApplication(proj.find('Application')[0].guid)\n" +
            "system.prompt_handling = PromptHandling.SEND_ANSWER\n" +
            "system.prompt_answers['ConfirmBusInit'] = PromptResult.Yes\n" +
            "system.prompt_answers['ConfirmBusInit_ConfigChanged'] = PromptResult.No\n" +
            "system.commands['online', 'download'].execute()\n";

        /// <summary>
        /// The first download answers Yes to the plain prompt, and the value at 2147483651 reads
        /// True. After M1 is plugged, the changed-config prompt key is answered No and the value
        /// reads False.
        /// </summary>
        [Fact]
        public void DownloadAsksForBusInitWritesTheAnswerAndSaysWhenTheConfigChanged()
        {
            ProfibusDevices.Install();
            // Run returns 0 when the script runs through; printed lines and prompt texts with
            // their answers land in ScriptMessages in order.
            Assert.Equal(0, ScriptHost.Run(Project +
                "print('written', app.OnlineDevice.Values[2147483651])\n" +
                "plug(slave, 33, 'PB 0004', 'M1', 'IN10')\n" +
                "system.commands['online', 'download'].execute()\n" +
                "print('written', app.OnlineDevice.Values[2147483651])\n"));
            Assert.Equal(new[] { "Initialize the bus of Master? Yes", "written True", "The bus configuration of Master has changed. Initialize the bus? No", "written False" }, ScriptHost.ScriptMessages);
        }

        [Fact]
        public void TheBusInitAnswerLeavesTheLoggedInApplicationsDeviceConnected()
        {
            ProfibusDevices.Install();
            // After the download and its Yes answer, the application's online device still reports
            // connected.
            Assert.Equal(0, ScriptHost.Run(Project + "print('connected', app.OnlineDevice.IsConnected)\n"));
            Assert.Equal(new[] { "Initialize the bus of Master? Yes", "connected True" }, ScriptHost.ScriptMessages);
        }

        [Fact]
        public void OnlyAResetOtherThanOriginalAsksForBusInit()
        {
            ProfibusDevices.Install();
            // The printed markers place each prompt: nothing appears between 'original' and
            // 'warm', so the Original reset asks nothing, while the warm reset asks again.
            Assert.Equal(0, ScriptHost.Run(Project +
                "print('original')\n" +
                "app.Reset(ResetOption.Original)\n" +
                "print('warm')\n" +
                "app.Reset(ResetOption.Warm)\n"));
            Assert.Equal(new[] { "Initialize the bus of Master? Yes", "original", "warm", "Initialize the bus of Master? Yes" }, ScriptHost.ScriptMessages);
        }
    }
}
