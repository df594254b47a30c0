using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.ModulePages.AllParameters;
using Evsatro.DiagramEditor.ModulePages.Profibus.Dpv1;
using Evsatro.DiagramEditor.ModulePages.ProfibusModules;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's device editors, opened by the host's device editor frame for devices that the device-add
    /// command makes from descriptions in the program folder.
    /// </summary>
    public class DiagramEditorPagesTests
    {
        private static void Install()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(DiagramEditorPagesTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            Write(folder, "allparams", 40, "PG 0001", "<Connector ModuleType='40' Role='Child'><AllowedPage>AllParametersPage</AllowedPage>"
                + "<Parameter ParameterId='1' Type='std:UINT'><Name>Timeout</Name><Default>100</Default></Parameter>"
                + "<Parameter ParameterId='2' Type='std:BOOL'><Name>Enabled</Name><Default>TRUE</Default></Parameter></Connector>");
            Write(folder, "pontohead", 41, "059A 5063", "<Connector ModuleType='36' Role='Child'><AllowedPage>ModuleParametersPage</AllowedPage>"
                + "<Parameter ParameterId='2231369850' Type='std:UINT'><Name>CommunicationTimeout</Name><Default>50</Default></Parameter>"
                + "<Parameter ParameterId='2231369860' Type='std:UINT'><Name>SystemParameter</Name><Default>7</Default></Parameter></Connector>");
            Write(folder, "dpv1head", ProfibusDevices.Slave, "0BB0 5065", "<Connector ModuleType='33' Role='Child'>"
                + "<Parameter ParameterId='327680' Type='TSlavePrmData'><Name>SlavePrmData</Name><Component Identifier='userPrmData' Type='TUsrPrmData'>"
                + "<Component Identifier='userParameter' Type='std:BYTE'><Default>[192, 5]</Default></Component></Component></Parameter></Connector>");
        }

        private static void Write(string folder, string file, int type, string id, string content) =>
            File.WriteAllText(Path.Combine(folder, file + ".xml"), "<DeviceDescription><DeviceIdentification><Type>" + type + "</Type><Id>" + id
                + "</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>" + file + "</Name>" + content + "</DeviceDescription>");

        private static (TestProject, Guid) AddDevice(int type, string id, string name)
        {
            Install();
            // The program's start gives the engine its frame (the editors watch its views closing).
            var engine = CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            engine.Frame = engine.Frame ?? _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<_3S.ElreVia.Core.Views.IFrame>(new Guid("{F9E83065-701C-4cb4-90D4-DDC4C1FB8EB6}"));
            var project = CorePlatform.CreateProject();
            return (project, ProfibusDevices.Add(project, project.Plc, type, id, name));
        }

        [Fact]
        public void ADeviceThatAllowsTheAllParametersPageOpensInOneTableOfItsParameters()
        {
            var (project, device) = AddDevice(40, "PG 0001", "Params");

            IDeviceEditor editor = DeviceEditorFrame.OpenDeviceEditor(project.Handle, device);

            Assert.IsType<AllParametersDeviceEditor>(editor);
            Assert.Equal("AllParametersPage", ((IEditorPageAppearance)editor.Pages.Single()).PageIdentifier);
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
            var enable = (CheckBox)editor.Pages.Single().Control.Controls.Find("cbEnableDpv1", true).Single();
            Assert.True(enable.Checked);

            enable.Checked = false;

            var read = (IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, device).Object;
            Assert.False(Evsatro.Devices.ProfibusHelper.GetProfibusDpv1Status(read));
        }
    }
}
