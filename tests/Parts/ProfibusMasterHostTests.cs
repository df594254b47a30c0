using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using Xunit;

namespace Tests.Parts
{
    // Runs 040's controller as the host does, on the platform of the test folder: a project with a
    // DP master (station 1, hsa 5) below its PLC, slaves added, compiled, downloaded.
    public class ProfibusMasterHostTests
    {
        [Fact]
        public void CompileReportsSlavesWhoseAddressIsTakenOrAboveHsa()
        {
            Assert.Equal("Error station address in use S2 1|Error station address above hsa S3 7 Master 5", new Host().Run("compile"));
        }

        [Fact]
        public void NewSlaveGetsAFreeAddressTheMasterWatchdogAndRaisesHsa()
        {
            // The master is at 1 and S1 at 2, hsa 2: the new slave at 1 gets 3, and hsa becomes 3.
            Assert.Equal("3 200 TRUE|3", new Host().Run("insert"));
        }

        [Fact]
        public void PluggedModuleWithParametersSetsTheSlaveStructureBit()
        {
            Assert.Equal("[0, 0, 8]", new Host().Run("plug"));
        }

        [Fact]
        public void DownloadAsksForBusInitAndWritesTheAnswer()
        {
            Assert.Equal("Comfirm bus init Master=True|Config changed Master=False|none", new Host().Run("download"));
        }

        [Fact]
        public void OnlyAResetOtherThanOriginalAsksForBusInit()
        {
            Assert.Equal("0|1", new Host().Run("reset"));
        }

        private sealed class Host
        {
            private ObjectManager _objects;
            private int _handle;
            private Guid _master;

            public string Run(string scenario)
            {
                var engine = (Engine)CorePlatform.Get<IEngine>();
                IMessageService shown = engine.MessageService;
                var answers = new Answers();
                engine.SetMessageService(answers);
                try
                {
                    return Run(scenario, answers);
                }
                finally
                {
                    engine.SetMessageService(shown);
                }
            }

            private string Run(string scenario, Answers answers)
            {
                TestProject project = CorePlatform.CreateProject();
                _handle = project.Handle;
                _objects = CorePlatform.ObjectMgr;
                var devices = (DeviceManager)CorePlatform.Get<IDeviceManager>();
                Guid plc = project.Plc;
                Guid application = project.ActiveApplication;
                var masterPrm = ProfibusDevices.P(327690, "MasterPrmSet", "TMasterPrmSet", null);
                masterPrm.AddSubElement("stationAddress", "std:BYTE", "1");
                masterPrm.AddSubElement("hsa", "std:BYTE", "5");
                masterPrm.AddSubElement("watchdogTime", "std:UINT", "200");
                var answer = ProfibusDevices.P(2147483651, "BusInitAnswer", "std:BOOL", "FALSE");
                answer.CanWatch = true;
                Connector masterConnector = ProfibusDevices.Con(32, ConnectorRole.Master,
                    masterPrm, ProfibusDevices.P(2147483650, "ConfirmBusInit", "std:BOOL", "TRUE"), answer);
                _master = _objects.AddObject(_handle, plc, Guid.NewGuid(),
                    ProfibusDevices.Dev(new DeviceIdentification { Type = 4097, Id = "Master" }, masterConnector), "Master", -1);
                Connector s1 = Slave("S1", 2, true);

                switch (scenario)
                {
                    case "compile":
                        Slave("S2", 1, true);
                        Slave("S3", 7, true);
                        ((LanguageModelManager)CorePlatform.Get<ILanguageModelManager>()).Compile(application);
                        return string.Join("|", devices.GetMessages(application).Select(m => m.Text));
                    case "insert":
                        masterPrm.SubElements["hsa"].Value = "2";
                        Connector s2 = Slave("S2", 1, false);
                        string first = s2.HostParameterSet.GetParameter(327681).Value + " "
                            + s2.HostParameterSet.GetParameter(327682).SubElements["watchdogTime"].Value + " "
                            + s2.HostParameterSet.GetParameter(327683).Value;
                        return first + "|" + masterPrm.SubElements["hsa"].Value;
                    case "plug":
                        Connector moduleConnector = ProfibusDevices.Con(37, ConnectorRole.Child, ProfibusDevices.P(327681, "ExtPrmData", "TUsrPrmData", "[1, 2]"));
                        devices.PlugDevice(_handle, _slaves["S1"], ProfibusDevices.Dev(new ModuleIdentification { Type = 33, Id = "Module" }, moduleConnector), "Module");
                        return s1.HostParameterSet.GetParameter(327680).SubElements["userPrmData"].Value;
                    case "reset":
                        var onlineManager = (OnlineManager)CorePlatform.Get<IOnlineManager8>();
                        var app = (OnlineApplication)onlineManager.GetApplication(application);
                        onlineManager.Login(application);
                        app.Reset(ResetOption.Original);
                        int afterOriginal = answers.Prompts.Count;
                        app.Reset(ResetOption.Warm);
                        onlineManager.Logout(application);
                        return afterOriginal + "|" + answers.Prompts.Count;
                    default:
                        var online = (OnlineManager)CorePlatform.Get<IOnlineManager8>();
                        var device = (OnlineDevice)online.GetApplication(application).OnlineDevice;
                        online.Login(application);
                        answers.Next.Enqueue(PromptResult.Yes);
                        online.Download(application, KindOfDownloadCommand.DownloadApplication);
                        string result = answers.Prompts.Last() + "=" + device.Values[2147483651];
                        s1.HostParameterSet.GetParameter(327681).Value = "4";
                        answers.Next.Enqueue(PromptResult.No);
                        online.Download(application, KindOfDownloadCommand.DownloadApplication);
                        result += "|" + answers.Prompts.Last() + "=" + device.Values[2147483651];
                        int prompts = answers.Prompts.Count;
                        online.Download(application, KindOfDownloadCommand.OnlineChange);
                        return result + "|" + (answers.Prompts.Count == prompts ? "none" : "asked");
                }
            }

            private readonly Dictionary<string, Guid> _slaves = new Dictionary<string, Guid>();

            // A DP slave below the master: its address, watchdog, user parameter data (default with
            // the structure bit), the structure flag, and a module connector.
            private Connector Slave(string name, int address, bool initialized)
            {
                var prmSet = ProfibusDevices.P(327682, "SlaveParams", "TSlavePrmSet", null);
                prmSet.AddSubElement("slFlag", "std:BYTE", "4");
                prmSet.AddSubElement("watchdogTime", "std:UINT", "0");
                var prmData = ProfibusDevices.P(327680, "SlavePrmData", "TSlavePrmData", null);
                prmData.AddSubElement("userPrmData", "TUsrPrmData", "[0, 0, 0]").DefaultValue = "[0, 0, 8]";
                Connector connector = ProfibusDevices.Con(34, ConnectorRole.Child,
                    ProfibusDevices.P(327681, "StationAddress", "std:BYTE", address.ToString()), prmSet, prmData);
                if (initialized)
                {
                    connector.Add(ProfibusDevices.P(327683, "Initialized", "std:BOOL", "TRUE"));
                }
                _slaves[name] = _objects.AddObject(_handle, _master, Guid.NewGuid(),
                    ProfibusDevices.Dev(new DeviceIdentification { Type = 33, Id = name }, connector, ProfibusDevices.Con(37, ConnectorRole.Master)), name, -1);
                return connector;
            }
        }

        // Answers the prompts from a queue and keeps their texts.
        private sealed class Answers : IMessageService
        {
            public readonly Queue<PromptResult> Next = new Queue<PromptResult>();
            public readonly List<string> Prompts = new List<string>();

            public void Error(string stMessage) => Prompts.Add(stMessage);
            public void Error(string stMessage, string stMessageKey, params object[] messageArguments) => Prompts.Add(stMessage);
            public void ErrorWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs) => Prompts.Add(stMessage);
            public void Warning(string stMessage) => Prompts.Add(stMessage);
            public void Warning(string stMessage, string stMessageKey, params object[] messageArguments) => Prompts.Add(stMessage);
            public void Information(string stMessage) => Prompts.Add(stMessage);
            public void Information(string stMessage, string stMessageKey, params object[] messageArguments) => Prompts.Add(stMessage);
            public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult) => Prompt(stMessage, choice, defaultResult, null);

            public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stMessageKey, params object[] messageArguments)
            {
                Prompts.Add(stMessage);
                return Next.Count > 0 ? Next.Dequeue() : defaultResult;
            }
        }
    }
}
