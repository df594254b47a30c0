/*
 * Checks two parts of the diagram editor's I/O support: the I/O quality list that a controller's
 * target settings ask for, written on an idle pass after a module is added, and a build check of
 * channels mapped onto double-point variables. The quality tests switch a target setting on for
 * one controller identification, add a module whose connector holds a data location and a point
 * count, raise Application.Idle, and read the generated GVL and the module's location. The build
 * tests map a channel onto a variable, run the build command and collect the messages naming the
 * module.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.VarDeclObject;
using CodeBase.Gvl;
using Evsatro.Devices.ShapeControllers.Modules;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's I/O quality list, rewritten on the idle pass after a module was added, and its
    /// double-point check, run by the build.
    /// </summary>
    public class DiagramEditorIoQualityTests : IDisposable
    {
        /// <summary>
        /// Key of the target setting that turns the quality list on; only the first test sets it.
        /// </summary>
        private const string InstallGvlIoQualities = "mastertool_configuration\\wizard\\install_gvl_io_qualities";

        private static readonly DeviceIdentification Plc = new DeviceIdentification { Type = 4096, Id = NX3010.TargetIdentificationId, Version = "1.0.0.0" };

        /// <summary>
        /// Looked up on each access by Plc's identification and cast to the concrete type for its
        /// Values collection.
        /// </summary>
        private static _3S.ElreVia.Core.TargetSettings.TargetSettingsManager.TargetSettings PlcSettings =>
            (_3S.ElreVia.Core.TargetSettings.TargetSettingsManager.TargetSettings)CorePlatform.Get<_3S.ElreVia.Core.TargetSettings.ITargetSettingsManager>().Settings.GetTargetSettingsById(Plc);

        public void Dispose()
        {
            // other tests' Nexto projects get no quality list
            PlcSettings.Values.Remove(InstallGvlIoQualities);
            CorePlatform.CloseAll();
        }

        /// <summary>
        /// A project whose PLC has the identification Plc, so the settings above belong to its
        /// target.
        /// </summary>
        private static TestProject NextoProject() => CorePlatform.CreateProject(new DeviceObject
        {
            DeviceIdentification = Plc,
            DeviceInfo = new DeviceInfo { Name = "NX3010", Categories = new[] { Evsatro.Devices.DeviceCategories.PlcCategory } }
        });

        /// <summary>An I/O module (category 41000) whose connector holds its quality's data location and its number of points.</summary>
        private static DeviceObject Module(string points)
        {
            // Parameter 2147487999 of the data location type, with an Address sub-element that
            // starts empty.
            var location = new Parameter { Id = 2147487999L, BaseType = "localTypes:TYPE_DATA_LOCATION" };
            location.AddSubElement("Address", "std:STRING", string.Empty);
            var module = new DeviceObject { DeviceInfo = new DeviceInfo { Name = "NX1001", Categories = new[] { 41000 } } };
            // Parameter 2231369731 holds the point count as text; "16" gives the array bounds
            // 0..15 in the first test.
            module.Connectors.Add(new Connector { Interface = "Nexto.CYTATRO", ConnectorRole = ConnectorRole.Child }.Add(location).Add(2231369731L, points));
            return module;
        }

        private static string Text(TestProject project, string gvl)
        {
            // The cast requires the GVL to be a text variable declaration object.
            return ((ITextVarDeclObject)GvlHelper.GetGvl(project.Handle, gvl)).TextDocument.Text;
        }

        [Fact]
        public void OnTheIdlePassAfterAModuleIsAddedTheQualityListGetsItsArrayAndTheModuleIsBoundToIt()
        {
            // Set before the project is created and the module added.
            PlcSettings.Values[InstallGvlIoQualities] = "true";
            var project = NextoProject();
            Guid module = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), Module("16"), "DI1", -1);

            // Nothing is read before this idle pass.
            Application.RaiseIdle(EventArgs.Empty);

            // Worked: DI1 with 16 points gives QUALITY_DI1 : ARRAY[0..15] OF LibDataTypes.QUALITY,
            // the list's only variable.
            Assert.Equal("VAR_GLOBAL\n\tQUALITY_DI1 : ARRAY[0..15] OF LibDataTypes.QUALITY;\nEND_VAR\n", Text(project, "IOQualities"));
            var location = ((IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, module).Object).Connectors.GetConnector("Nexto.CYTATRO").HostParameterSet.GetParameter(2147487999L);
            // The module's data location is filled with ADR of that array.
            Assert.Equal("ADR(IOQualities.QUALITY_DI1)", location.SubElements["Address"].Value);
        }

        [Fact]
        public void ATargetThatDoesNotAskForTheQualityListGetsNone()
        {
            // The setting is not set here, so no IOQualities GVL is expected.
            var project = NextoProject();
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), Module("16"), "DI1", -1);

            Application.RaiseIdle(EventArgs.Empty);

            Assert.Null(GvlHelper.GetGvl(project.Handle, "IOQualities"));
        }

        /// <summary>A module whose channel is mapped onto the variable, and the build's messages about it.</summary>
        private static IMessage[] BuildWithMapping(string declaration, string variable)
        {
            var project = CorePlatform.CreateProject();
            var gvl = GvlHelper.CreateGvl(project.Handle, project.ActiveApplication, "GVL");
            // The GVL's whole content is the given declaration between VAR_GLOBAL and END_VAR.
            GvlHelper.UpdateGvlContent(project.Handle, gvl.MetaObject.ObjectGuid, "VAR_GLOBAL\n\t" + declaration + "\nEND_VAR\n");
            // Position id 7 is what the error message must carry; the one mapping names the
            // variable path.
            var channel = new Parameter { Id = 1, BaseType = "std:BYTE", IoMapping = new IoMapping(), LanguageModelPositionId = 7 };
            channel.IoMapping.VariableMappings.AddMapping(variable, false);
            var module = new DeviceObject { DeviceInfo = new DeviceInfo { Name = "NX1001", Categories = new[] { 41000 } } };
            module.Connectors.Add(new Connector { ConnectorRole = ConnectorRole.Child }.Add(channel));
            Guid moduleGuid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), module, "DI1", -1);

            // The build runs as a batch command with no arguments.
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(BuildCommand.Guid).ExecuteBatch(new string[0]);

            var storage = CorePlatform.Get<IMessageStorage>();
            // Messages of every category are kept only when they are CodeBase messages naming the
            // module; others give null, which never equals the module's Guid.
            return storage.Categories.SelectMany(storage.GetMessages).Where(m => (m as CodeBase.Messages.Message)?.ObjectGuid == moduleGuid).ToArray();
        }

        [Fact]
        public void TheBuildReportsAChannelOfANextoModuleMappedOntoADoublePoint()
        {
            // The mapping targets STATE of element 2 in an array of LibDataTypes.DBP; exactly one
            // message may result.
            var message = (CodeBase.Messages.Message)Assert.Single(BuildWithMapping("points : ARRAY[0..3] OF LibDataTypes.DBP;", "Application.GVL.points[2].STATE"));

            Assert.Equal(Evsatro.Resources.Strings.DoublePointVerifier_NextoFamily, message.Text);
            Assert.Equal(Severity.Error, message.Severity);
            Assert.Equal(7, message.PositionId);
        }

        [Fact]
        public void ADoublePointTypeOfTheProjectIsNoLibrarysDoublePoint()
        {
            // An unqualified DBP is the project's own type, so the same mapping yields no message
            // about the module.
            Assert.Empty(BuildWithMapping("points : ARRAY[0..3] OF DBP;", "Application.GVL.points[2].STATE"));
        }
    }
}
