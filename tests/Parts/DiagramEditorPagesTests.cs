/*
 * Tests the device editors that open for devices built from device description files. Install
 * writes those XML descriptions into a Devices folder beside the test assembly, and AddDevice
 * makes sure the engine has a frame, installs them, creates a project and adds one device through
 * `ProfibusDevices.Add`. Each test opens an editor through `DeviceEditorFrame.OpenDeviceEditor`,
 * or builds a connector editor or page directly. It then checks the editor's type or changes a
 * control and reads the saved value back from the connector's `HostParameterSet`. Pages that save
 * or refresh only while displayed are hosted in a shown Form, and Dispose closes everything after
 * each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.ModulePages.AllParameters;
using Evsatro.DiagramEditor.ModulePages.ComConnector;
using Evsatro.DiagramEditor.ModulePages.Heads;
using Evsatro.DiagramEditor.ModulePages.Profibus.Dpv1;
using Evsatro.DiagramEditor.ModulePages.ProfibusModules;
using Evsatro.DiagramEditor.ModulePages.RedundancyLink;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's device editors, opened by the host's device editor frame for devices that the device-add
    /// command makes from descriptions in the program folder.
    /// </summary>
    public class DiagramEditorPagesTests : IDisposable
    {
        /// <summary>
        /// Closes every project and editor after each test, so one test's devices and pages do not
        /// reach the next.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        private static void Install()
        {
            // The descriptions are written beside the test assembly, where the device-add command
            // finds them.
            string folder = Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorPagesTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            // Type 40 with id PG 0001 and an AllowedPage of AllParametersPage is what the
            // all-parameters test adds and expects to open.
            Write(folder, "allparams", 40, "PG 0001", "<Connector ModuleType='40' Role='Child'><AllowedPage>AllParametersPage</AllowedPage>"
                + "<Parameter ParameterId='1' Type='std:UINT'><Name>Timeout</Name><Default>100</Default></Parameter>"
                + "<Parameter ParameterId='2' Type='std:BOOL'><Name>Enabled</Name><Default>TRUE</Default></Parameter></Connector>");
            // The device type is 41, while its connector is of module type 36.
            Write(folder, "pontohead", 41, "059A 5063", "<Connector ModuleType='36' Role='Child'><AllowedPage>ModuleParametersPage</AllowedPage>"
                + "<Parameter ParameterId='2231369850' Type='std:UINT'><Name>CommunicationTimeout</Name><Default>50</Default></Parameter>"
                + "<Parameter ParameterId='2231369860' Type='std:UINT'><Name>SystemParameter</Name><Default>7</Default></Parameter></Connector>");
            // The BYTE user parameter defaults to [192, 5], which the Dpv1 test expects to show as
            // an enabled checkbox.
            Write(folder, "dpv1head", ProfibusDevices.Slave, "0BB0 5065", "<Connector ModuleType='33' Role='Child'>"
                + "<Parameter ParameterId='327680' Type='TSlavePrmData'><Name>SlavePrmData</Name><Component Identifier='userPrmData' Type='TUsrPrmData'>"
                + "<Component Identifier='userParameter' Type='std:BYTE'><Default>[192, 5]</Default></Component></Component></Parameter></Connector>");
            // A CPU module of the Nexto set with an explicit serial (COM) connector.
            Write(folder, "comcpu", 42, Evsatro.Devices.ShapeControllers.Modules.NX5110.DeviceIdentificationId, "<Connector ModuleType='60002' Role='Parent' Explicit='true'><Adapter />"
                + string.Concat(new[] { 0, 6, 10, 12, 13 }.Select(id => "<Parameter ParameterId='" + id + "' Type='std:DINT'><Name>P" + id + "</Name><Default>0</Default></Parameter>"))
                + Choice(1, "Type", "0", "RS-232", "1", "RS-485") + Choice(2, "Baudrate", "9600", "9600", "115200", "115200") + Choice(3, "Parity", "0", "None", "1", "Even")
                + Choice(4, "DataBits", "8", "8", "7", "7") + Choice(5, "StopBits", "1", "1", "2", "2") + Choice(7, "Mode", "0", "Normal", "1", "Extended") + "</Connector>");
            // A Modbus head: its hot swap mode and whether the application stops without communication.
            Write(folder, "modbushead", 43, Evsatro.Devices.ShapeControllers.Modules.NX5100.DeviceIdentificationId, "<Connector ModuleType='43' Role='Child' Interface='Nexto.NX5100'>"
                + Choice(2147483744, "HotSwap", "0", "Disabled", "1", "Enabled") + "<Parameter ParameterId='2147605049' Type='std:BOOL'><Name>StopApplicationIfNoComm</Name><Default>TRUE</Default></Parameter></Connector>");
            // Same type as allparams but with no AllowedPage, so OpenDeviceEditor is expected to
            // return null for it.
            Write(folder, "noparams", 40, "PG 0002", "<Connector ModuleType='40' Role='Child'><Parameter ParameterId='1' Type='std:UINT'><Name>Timeout</Name><Default>100</Default></Parameter></Connector>");
            // A redundancy link module: the offsets (10-13) and lengths (6-9) of its redundant M, I and Q areas.
            Write(folder, "redlink", 44, "PG 0044", "<Category>44000</Category><Connector ModuleType='49168' Role='Child'>"
                + string.Concat(Enumerable.Range(6, 8).Select(id => "<Parameter ParameterId='" + id + "' Type='std:UDINT'><Name>P" + id + "</Name><Default>" + (id < 10 ? 16 : 0) + "</Default><Min>0</Min><Max>4096</Max></Parameter>"))
                + "</Connector>");
            // A CPU module of the Nexto set: the offset (at most 1000) and length of its retain area.
            Write(folder, "retaincpu", 40065, Evsatro.Devices.ShapeControllers.Modules.NX3030.DeviceIdentificationId, "<Connector ModuleType='63004' Role='Child'>"
                + "<Parameter ParameterId='2147483776' Type='std:UDINT'><Name>RetainOffset</Name><Default>0</Default><Min>0</Min><Max>1000</Max></Parameter>"
                + "<Parameter ParameterId='2147483777' Type='std:UDINT'><Name>RetainLength</Name><Default>10</Default><Min>0</Min><Max>1000</Max></Parameter></Connector>");
        }

        /// <summary>
        /// Builds a DINT parameter with two enum entries, defaulting to the first. For example,
        /// Baudrate defaults to 9600, and selecting index 1 picks the entry 115200, which the COM
        /// test then saves.
        /// </summary>
        private static string Choice(long id, string name, string first, string firstText, string second, string secondText) =>
            "<Parameter ParameterId='" + id + "' Type='std:DINT'><Name>" + name + "</Name><Default>" + first + "</Default><Enum Value='" + first + "'>" + firstText
            + "</Enum><Enum Value='" + second + "'>" + secondText + "</Enum></Parameter>";

        private static void Write(string folder, string file, int type, string id, string content) =>
            File.WriteAllText(Path.Combine(folder, file + ".xml"), "<DeviceDescription><DeviceIdentification><Type>" + type + "</Type><Id>" + id
                + "</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>" + file + "</Name>" + content + "</DeviceDescription>");

        private static (TestProject, Guid) AddDevice(int type, string id, string name)
        {
            // The program's start gives the engine its frame (the editors watch its views closing).
            var engine = CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // A frame is created only when the engine has none, so repeated calls keep the first
            // frame.
            engine.Frame = engine.Frame ?? _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<_3S.ElreVia.Core.Views.IFrame>(new Guid("{F9E83065-701C-4cb4-90D4-DDC4C1FB8EB6}"));
            // The descriptions are installed before the device is added, since ProfibusDevices.Add
            // makes the device from type and id.
            Install();
            var project = CorePlatform.CreateProject();
            return (project, ProfibusDevices.Add(project, project.Plc, type, id, name));
        }

        [Fact]
        public void ADeviceThatAllowsTheAllParametersPageOpensInOneTableOfItsParameters()
        {
            var (project, device) = AddDevice(40, "PG 0001", "Params");

            IDeviceEditor editor = DeviceEditorFrame.OpenDeviceEditor(project.Handle, device);

            Assert.IsType<AllParametersDeviceEditor>(editor);
            // The editor has to hold exactly one page, whose appearance names the allowed page.
            Assert.Equal("AllParametersPage", ((IEditorPageAppearance)editor.Pages.Single()).PageIdentifier);
        }

        [Fact]
        public void ADeviceWhoseConnectorAllowsNoPageOpensInNoDeviceEditor()
        {
            var (project, device) = AddDevice(40, "PG 0002", "Plain");

            Assert.Null(DeviceEditorFrame.OpenDeviceEditor(project.Handle, device));
        }

        [Fact]
        public void AProfibusModuleHeadOpensInItsModuleParametersPage()
        {
            var (project, device) = AddDevice(41, "059A 5063", "Head");

            IDeviceEditor editor = DeviceEditorFrame.OpenDeviceEditor(project.Handle, device);

            Assert.IsType<ModuleParametersDeviceEditor>(editor);
            Assert.Equal("ModuleParametersPage", ((IEditorPageAppearance)editor.Pages.Single()).PageIdentifier);
        }

        [Fact]
        public void TheDpv1PageOfAProfibusHeadShowsAndClearsTheDpv1BitsOfItsUserParameters()
        {
            var (project, device) = AddDevice(ProfibusDevices.Slave, "0BB0 5065", "Dpv1");

            IDeviceEditor editor = DeviceEditorFrame.OpenDeviceEditor(project.Handle, device);
            Assert.IsType<Dpv1ConfigurationEditor>(editor);
            // The second argument of Controls.Find searches nested children, since the checkbox
            // sits inside the page's control tree.
            var enable = (CheckBox)editor.Pages.Single().Control.Controls.Find("cbEnableDpv1", true).Single();
            Assert.True(enable.Checked);

            // No Save follows, so the object read below shows the page writing the change as soon
            // as the box is unchecked.
            enable.Checked = false;

            var read = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, device).Object;
            Assert.False(Evsatro.Devices.ProfibusHelper.GetProfibusDpv1Status(read));
        }

        [Fact]
        public void TheSerialConnectorOfANextoCpuOpensInTheComPageAndSavesTheChosenBaudRate()
        {
            var (project, device) = AddDevice(42, Evsatro.Devices.ShapeControllers.Modules.NX5110.DeviceIdentificationId, "Cpu");
            var cpu = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, device).Object;

            // The explicit COM connector is not reached through OpenDeviceEditor but through
            // MainForm.CreateConnectorEditors, and Reload loads the parameter values before the
            // combo box is used.
            var editor = _3S.ElreVia.Frame.MainForm.CreateConnectorEditors(project.Handle, device, cpu).OfType<ComConnectorEditor>().Single();
            editor.Reload();
            var baudrate = (ComboBox)editor.Pages.Single().Control.Controls.Find("cmbBaudrate", true).Single();
            // Index 1 is the second Baudrate entry, so parameter 2 of connector 60002 is expected
            // to be "115200" after Save.
            baudrate.SelectedIndex = 1;
            editor.Save(true);

            Assert.Equal("115200", ProfibusDevices.Connector(project, device, 60002).HostParameterSet.GetParameter(2).Value);
        }

        [Fact]
        public void AModbusHeadOpensInItsParametersPageAndSavesWhetherTheApplicationStopsWithoutCommunication()
        {
            var (project, device) = AddDevice(43, Evsatro.Devices.ShapeControllers.Modules.NX5100.DeviceIdentificationId, "Head");

            IDeviceEditor editor = DeviceEditorFrame.OpenDeviceEditor(project.Handle, device);
            Assert.IsType<HeadDeviceEditor>(editor);
            var stop = (CheckBox)editor.Pages.Single().Control.Controls.Find("stopApplicationIfNoConnections", true).Single();
            // StopApplicationIfNoComm defaults to TRUE in the description, so the box starts
            // checked.
            Assert.True(stop.Checked);
            stop.Checked = false;
            editor.Save(true);

            // The stored boolean text is compared ignoring case, since only its value matters.
            Assert.Equal("FALSE", ProfibusDevices.Connector(project, device, 43).HostParameterSet.GetParameter(2147605049).Value, ignoreCase: true);
        }

        [Fact]
        public void ARedundancyLinkOpensInItsParametersPageWhichSavesAChangedArea()
        {
            var (project, device) = AddDevice(44, "PG 0044", "Link");

            IDeviceEditor editor = DeviceEditorFrame.OpenDeviceEditor(project.Handle, device);
            Assert.IsType<RedundancyDeviceEditor>(editor);
            var length = (NumericUpDown)editor.Pages.Single().Control.Controls.Find("nudMLength", true).Single();
            // The M length shows parameter 6, which Install defaults to 16.
            Assert.Equal(16, length.Value);
            // The page saves its changes once shown, as the frame shows it.
            using (var window = new Form())
            {
                window.Controls.Add(editor.Pages.Single().Control);
                window.Show();
                // No Save follows: the shown page writes 32 to parameter 6 as the value changes,
                // before the using disposes the window.
                length.Value = 32;
            }

            Assert.Equal("32", ProfibusDevices.Connector(project, device, 49168).HostParameterSet.GetParameter(6).Value);
        }

        [Fact]
        public void ACpuOpensInItsParametersPageWhichKeepsTheRetainAreaWithinTheCpusAddresses()
        {
            var (project, device) = AddDevice(40065, Evsatro.Devices.ShapeControllers.Modules.NX3030.DeviceIdentificationId, "Cpu");

            IDeviceEditor editor = DeviceEditorFrame.OpenDeviceEditor(project.Handle, device);
            Assert.IsType<Evsatro.DiagramEditor.ModulePages.CPU.CpuDeviceEditor>(editor);
            // Closing the editor disposes its pages, which stop following the object manager.
            using (var window = new Form())
            {
                // The pages are hosted in a window that is never shown, and the using disposes
                // them with it.
                window.Controls.AddRange(editor.Pages.Select(p => p.Control).ToArray());
                var page = editor.Pages.OfType<Evsatro.DiagramEditor.ModulePages.CPU.CpuParametersPage>().Single().Control;
                var offset = (NumericUpDown)page.Controls.Find("nudRetainMarkerOffset", true).Single();

                // The area of 10 bytes ends at the last address, 1000, at the latest.
                Assert.Equal(991, offset.Maximum);
                // 991 is the largest allowed offset, since 991 plus the 10 bytes of the default
                // length ends at 1000, and Save(true) writes it to parameter 2147483776 of
                // connector 63004.
                offset.Value = 991;
                editor.Save(true);
            }

            Assert.Equal("991", ProfibusDevices.Connector(project, device, 63004).HostParameterSet.GetParameter(2147483776).Value);
        }

        [Fact]
        public void ACpuParametersPageReloadedWhileHiddenStillShowsTheCpusProjectParameters()
        {
            string id = Evsatro.Devices.ShapeControllers.Modules.NX3030.DeviceIdentificationId;
            string folder = Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorPagesTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            // A second description with the same id and type 40066 declares the WatchDog
            // parameter; Install run by AddDevice leaves this file in place beside the others.
            Write(folder, "watchdogcpu", 40066, id, "<Connector ModuleType='63004' Role='Child'>"
                + "<Parameter ParameterId='2231369734' Type='std:BOOL'><Name>WatchDog</Name><Default>TRUE</Default></Parameter></Connector>");
            var (project, device) = AddDevice(40066, id, "Cpu");

            IDeviceEditor editor = DeviceEditorFrame.OpenDeviceEditor(project.Handle, device);
            using (var window = new Form())
            {
                window.Controls.AddRange(editor.Pages.Select(p => p.Control).ToArray());
                window.Show();
                var page = editor.Pages.OfType<Evsatro.DiagramEditor.ModulePages.CPU.CpuParametersPage>().Single().Control;
                // Another page is on display while the editor reloads.
                page.Visible = false;
                editor.Reload();
                page.Visible = true;

                // The project parameter group has to be visible again after a reload that happened
                // while the page was hidden.
                Assert.True(page.Controls.Find("projectParamGroup", true).Single().Visible);
            }
        }

        [Fact]
        public void TheRtdInputsOfAnXp315ShowOneRowOfTypeAndFilterPerChannelAndSaveAChosenFilter()
        {
            string id = Evsatro.Devices.ShapeControllers.CompactPlcs.XP315.DeviceIdentificationId;
            string folder = Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorPagesTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            // Besides the unit, each of two channels has Type at id p and Filter at p + 2, which
            // gives 2147485186 and 2147485188 for the first channel and 2147485189 and 2147485191
            // for the second.
            Write(folder, "xp315rtd", 45, id, "<Connector ModuleType='45' Role='Child' Interface='Nexto.IO'>" + Choice(2147485185, "TemperatureUnit", "0", "Celsius", "1", "Fahrenheit")
                + string.Concat(new[] { 2147485186L, 2147485189L }.Select(p => Choice(p, "Type", "0", "Pt100", "1", "Pt1000") + Choice(p + 2, "Filter", "0", "None", "1", "Filter")))
                + "</Connector>");
            var (project, device) = AddDevice(45, id, "Rtd");

            // The RTD control is built straight on a new DeviceEditorFrame of the device rather
            // than opened through OpenDeviceEditor.
            var control = new Evsatro.DiagramEditor.ModulePages.IOsConnector.RtdInputsControl(new DeviceEditorFrame(project.Handle, device));
            var table = (TableLayoutPanel)control.Controls.Find("rtdInputParametersLayout", true).Single();
            // Three rows are expected for the two channels the description declares.
            Assert.Equal(3, table.RowCount);
            // Shown as the frame shows the page.
            using (var window = new Form())
            {
                window.Controls.Add(control);
                window.Show();
                ((ComboBox)table.GetControlFromPosition(2, 2)).SelectedIndex = 1;
                // Selecting index 1 in the combo box at column 2, row 2, then saving is expected
                // to store "1" in 2147485191, the second channel's Filter (2147485189 + 2).
                control.Save(null);
            }

            Assert.Equal("1", ProfibusDevices.Connector(project, device, 45).HostParameterSet.GetParameter(2147485191).Value);
        }
    }
}
