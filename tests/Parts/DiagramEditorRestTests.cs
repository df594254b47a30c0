/*
 * Runs the diagram editor's bill of materials, configuration-and-consumption editor, batch
 * commands, project-load handler, compile check, generated-object protector, customized host
 * commands and device-removal handler through the host platform's own entry points. Most tests
 * create a project through CorePlatform and add an object from the registered factory or a
 * hand-built device. They then call the same manager, frame or command the host would call and
 * assert on what comes back. Projects, frame views, target settings and the message service all
 * live in the static platform, so each test relies on Dispose emptying it before the next one
 * runs.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.BillMaterials;
using Xunit;

namespace Tests.Parts
{
    /// <summary>048's bill of materials, batch commands and handlers as the host reaches them.</summary>
    public class DiagramEditorRestTests : IDisposable
    {
        /// <summary>The projects are closed after each test and the program idles with none open.</summary>
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void TheBillOfMaterialsAddedToTheApplicationOpensInItsEditorAndListsTheProjectsRacks()
        {
            var project = CorePlatform.CreateProject();
            // Single() fails the test when the factory manager holds no bill-of-materials factory
            // or more than one, so this lookup also checks that the factory is registered exactly
            // once.
            var factory = CorePlatform.ObjectMgr.ObjectFactoryManager.Factories.OfType<BillMaterialsObjectFactory>().Single();
            // The new object's parent is the project's active application, the same place the
            // relationship test below puts its bill.
            Guid guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), factory.Create(), factory.ObjectBaseName, -1);
            var frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;
            // The empty Type array asks for the default editor factory with no further required
            // types; the returned id decides which view class the frame opens, checked by IsType
            // below.
            Guid viewFactory = frame.ViewFactoryManager.GetDefaultEditorViewFactory(typeof(BillMaterialsObject), new Type[0]);

            var view = frame.OpenEditorView(project.Stub(guid), viewFactory, null);

            Assert.IsType<BillMaterialsEditorView>(view);
            // The page's rows: a project with no CPU module holds one empty rack.
            Assert.Equal(new[] { "1", "", "" }, Assert.Single(((BillMaterialEditor)view.Editor).BillMaterials));
        }

        [Fact]
        public void TheBillOfMaterialsBelowItsApplicationPassesItsRelationshipCheckWhileASecondOneIsRefused()
        {
            // Uses the project helper from DiagramEditorViewTests instead of an empty CorePlatform
            // project.
            var project = DiagramEditorViewTests.NextoProject();
            var factory = CorePlatform.ObjectMgr.ObjectFactoryManager.Factories.OfType<BillMaterialsObjectFactory>().Single();
            Guid guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), factory.Create(), factory.ObjectBaseName, -1);
            var application = CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.ActiveApplication).Object;

            var bill = (BillMaterialsObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, guid).Object;
            // The bill already placed below the application passes with 0.
            Assert.Equal(0, bill.CheckRelationships(application, new IObject[0]));
            // A fresh instance that has not been added gets -1 against the same application, which
            // already holds a bill; this is the refusal a second bill would meet.
            Assert.Equal(-1, ((BillMaterialsObject)factory.Create()).CheckRelationships(application, new IObject[0]));
        }

        [Fact]
        public void AddNextoModuleRefusesAControllerTheProjectDoesNotHold()
        {
            CorePlatform.CreateProjectWithCpu(new DeviceObject());
            // The command is found by its fixed GUID in the command manager, not through a
            // factory.
            var command = CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{9953E9E1-A072-449C-B000-8216E9472016}"));

            // The three batch arguments are a controller name, "2" and a module id; only the
            // unknown name matters here, and the error message must carry it back.
            var error = Assert.Throws<BatchExecutionException>(() => command.ExecuteBatch(new[] { "NoSuchPlc", "2", "NX1001" }));
            Assert.Contains("NoSuchPlc", error.Message);
        }

        [Fact]
        public void ThePrimaryProjectsCpuSwitchesTheMotorolaBitFieldsOnWhenLoadedAndOffWhenClosing()
        {
            var cpu = new DeviceObject();
            // The CPU gets one child connector holding a single parameter set to "TRUE"; that
            // parameter is what turns the forced setting on at load.
            cpu.Connectors.Add(new Connector { ConnectorRole = ConnectorRole.Child }.Add(2231369744L, "TRUE"));
            var project = CorePlatform.CreateProjectWithCpu(cpu);
            var settings = (_3S.ElreVia.Core.TargetSettings.TargetSettingsManager)CorePlatform.Get<_3S.ElreVia.Core.TargetSettings.ITargetSettingsProvider2>();
            // The forced-settings key is built with Path.Combine, so its two parts are joined by
            // the platform's directory separator.
            string path = System.IO.Path.Combine("deviceconfiguration", "Motorola-bitfields");

            // Load must be reported before closing. The load report adds a forced true value, and
            // the closing report removes the key entirely rather than setting it to false.
            CorePlatform.ObjectMgr.ReportProjectLoadFinished(project.Handle);
            Assert.Equal(true, settings.ForcedSettings[path]);
            CorePlatform.ObjectMgr.ReportProjectClosing(project.Handle);
            Assert.False(settings.ForcedSettings.ContainsKey(path));
        }

        [Fact]
        public void TheConfigurationAndConsumptionOpensFromItsObjectAndShowsARackPerRackOfTheProjectWhenIdle()
        {
            var project = CorePlatform.CreateProject();
            var factory = CorePlatform.ObjectMgr.ObjectFactoryManager.Factories.OfType<Evsatro.DiagramEditor.ConfigAndConsumption.ConfigAndConsumptionObjectFactory>().Single();
            Guid guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), factory.Create(), factory.ObjectBaseName, -1);
            var frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;
            Guid viewFactory = frame.ViewFactoryManager.GetDefaultEditorViewFactory(typeof(Evsatro.DiagramEditor.ConfigAndConsumption.ConfigAndConsumptionObject), new Type[0]);

            var view = frame.OpenEditorView(project.Stub(guid), viewFactory, null);
            // RaiseIdle runs the idle handlers once, which is when this editor builds its rack
            // controls; an assertion made before it would find none.
            Application.RaiseIdle(EventArgs.Empty);

            // A project with no CPU module holds one empty rack.
            Assert.IsType<Evsatro.DiagramEditor.ConfigAndConsumption.ConfigAndConsumptionEditorView>(view);
            // Controls walks the whole control tree, so a rack control nested at any depth is
            // counted, and Single requires exactly one.
            Assert.Single(Controls(view.Control).OfType<Evsatro.DiagramEditor.ModulePages.RackInformationControl>());
        }

        [Fact]
        public void TheConfigurationAndConsumptionEditorsAndViewsOfOneObjectHashAlikeWhetherReadOrNot()
        {
            var project = CorePlatform.CreateProject();
            var factory = CorePlatform.ObjectMgr.ObjectFactoryManager.Factories.OfType<Evsatro.DiagramEditor.ConfigAndConsumption.ConfigAndConsumptionObjectFactory>().Single();
            Guid guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), factory.Create(), factory.ObjectBaseName, -1);
            // Two separate view instances are bound to the same object.
            var views = new[] { new Evsatro.DiagramEditor.ConfigAndConsumption.ConfigAndConsumptionEditorView(), new Evsatro.DiagramEditor.ConfigAndConsumption.ConfigAndConsumptionEditorView() };
            try
            {
                foreach (var view in views)
                    view.SetObject(project.Handle, guid);
                // Only the second editor reads its object, so the equality and hash-code checks
                // below show they do not depend on whether the object was fetched.
                views[1].Editor.GetObjectToRead();

                Assert.Equal(views[0].Editor, views[1].Editor);
                Assert.Equal(views[0].Editor.GetHashCode(), views[1].Editor.GetHashCode());
                Assert.Equal(views[0], views[1]);
                Assert.Equal(views[0].GetHashCode(), views[1].GetHashCode());
            }
            finally
            {
                // The controls are disposed in finally, so a failing assertion does not leave live
                // WinForms controls in the shared platform.
                foreach (var view in views)
                    view.Control.Dispose();
            }
        }

        /// <summary>
        /// Depth-first: each child is yielded before its own descendants, and the parent passed in
        /// is never included.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Controls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

        [Fact]
        public void APowerSupplyOfThe48000CategoryOpensInThePowerSupplyEditorWithItsCurrentPage()
        {
            var project = CorePlatform.CreateProject();
            // Only the identification and a one-entry category list are set; per the test's name,
            // the category 48000 is what sends this device to the power-supply editor.
            var supply = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4098, Id = "074B HX8100", Version = "1.0.0.0" }, DeviceInfo = new DeviceInfo { Categories = new[] { 48000 } } };
            // The device is added below project.Plc, not below the active application.
            Guid guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), supply, "HX8100", -1);

            // the page lists the rack from the diagram editor open in the frame; this project has none
            var frame = CorePlatform.Get<_3S.ElreVia.Core.IEngine>().Frame;
            // The frame can be null here, so the empty-array fallback simply skips the loop.
            foreach (var view in frame?.GetViews() ?? new _3S.ElreVia.Core.Views.IView[0])
                frame.CloseView(view);

            var editor = _3S.ElreVia.DeviceEditor.DeviceEditorFrame.OpenDeviceEditor(project.Handle, guid);

            Assert.IsType<Evsatro.DiagramEditor.ModulePages.NX800Configuration>(editor);
            // The editor must hold exactly one page, and it must be the current-information page.
            var page = Assert.IsType<Evsatro.DiagramEditor.ModulePages.CurrentInformationPage>(Assert.Single(editor.Pages));
            // closed, as the frame closes the editor: an open page rebuilds on every idle
            page.Dispose();
        }

        [Fact]
        public void CompilingANextoProjectWarnsOfAMainTaskCallingMoreThanMainPrg()
        {
            var project = DiagramEditorViewTests.NextoProject();
            // AddCpu runs before the task is edited, so the compile sees a project with a CPU.
            DiagramEditorViewTests.AddCpu(project);
            var task = (_3S.ElreVia.TaskConfig.ITaskObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.Task).Object;
            // MainPrg alone would be accepted; the second POU, added next, makes the task call
            // more than MainPrg.
            task.POUs.Add(task.CreatePOU("MainPrg"));
            task.POUs.Add(task.CreatePOU("Other"));

            ((_3S.ElreVia.Core.LanguageModel.LanguageModelManager)CorePlatform.Get<_3S.ElreVia.Core.LanguageModel.ILanguageModelManager>()).Compile(project.ActiveApplication);

            var storage = CorePlatform.Get<_3S.ElreVia.Core.Messages.IMessageStorage>();
            // Messages from every category are flattened, and one must match both the Warning
            // severity and this exact text.
            Assert.Contains(storage.Categories.SelectMany(storage.GetMessages), m => m.Severity == _3S.ElreVia.Core.Messages.Severity.Warning && m.Text == "The MainTask should call only MainPrg");
        }

        [Fact]
        public void TheGeneratedIntegratedIoGvlIsRefusedToEditorsAndOtherObjectsAreNot()
        {
            // Fetching the engine first starts the platform, so the plug-in cache is filled before
            // it is searched.
            CorePlatform.Get<IEngine>();
            // 048's among the protectors the host finds by their interface
            var protector = _3S.ElreVia.Core.Components.ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(_3S.ElreVia.Core.Objects.IGeneratedObjectProtector).FullName)
                .Select(g => _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<_3S.ElreVia.Core.Objects.IGeneratedObjectProtector>(g))
                .OfType<Evsatro.DiagramEditor.Specials.IOsConnector.GeneratedObjectProtector>().Single();
            // Both events carry the same first argument and differ only in the object GUID.
            var gvl = new _3S.ElreVia.Core.Objects.MetaObjectCancelEventArgs(1, Evsatro.DiagramEditor.Specials.IOsConnector.UpdateIoMappings.IntegratedIoGvlGuid);
            var other = new _3S.ElreVia.Core.Objects.MetaObjectCancelEventArgs(1, Guid.NewGuid());

            // The protector signals refusal by setting Exception on the event args rather than
            // throwing, so both calls return and the args are inspected afterwards.
            protector.CheckPermissionToModify(null, gvl);
            protector.CheckPermissionToModify(null, other);

            Assert.NotNull(gvl.Exception);
            Assert.Null(other.Exception);
        }

        [Fact]
        public void TheHostsForceAndWriteOfTheSelectedApplicationAreHiddenAndDisabled()
        {
            var commands = (CommandManager)CorePlatform.Get<IEngine>().CommandManager;

            foreach (Guid original in new[] { CodeBase.Guids.CommandGuids.ForceSelectedApplicationCommand, CodeBase.Guids.CommandGuids.WriteSelectedApplicationCommand })
            {
                // Each original host command id maps to a customized replacement, which must
                // implement ICustomizedStandardCommand.
                var customized = (ICustomizedStandardCommand)commands.GetCustomizedCommand(original);
                Assert.False(customized.IsVisible(false, null));
                Assert.False(customized.GetEnabled(null));
            }
        }

        [Fact]
        public void ContactSupportTakesNoBatchArguments()
        {
            var command = CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{aeb27887-cf00-47cb-bdba-55ee034f3a76}"));

            // The command stays visible on the menu, but in batch mode any argument at all raises
            // BatchTooManyArgumentsException.
            Assert.True(command.IsVisible(false));
            Assert.Throws<BatchTooManyArgumentsException>(() => command.ExecuteBatch(new[] { "x" }));
        }

        [Fact]
        public void RemovingAnNx5000PartnerTakesTheRedundancyFromItsOwnMasterOnly()
        {
            var project = CorePlatform.CreateProjectWithCpu(new DeviceObject());
            // NX5000s with their redundancy member flag (default off), active flag and slot
            Func<string, string, string, Guid> nx5000 = (member, active, slot) =>
            {
                var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 40065, Id = Evsatro.Devices.ShapeControllers.Modules.NX5000.DeviceIdentificationId, Version = "1.0.0.0" } };
                // The first connector holds three host parameters: the member flag with default
                // "0", the active flag, and the slot. The member lambda reads that first parameter
                // back.
                device.Connectors.Add(new Connector { ModuleType = 40065 }.Add(new Parameter { Id = 2147483654L, Value = member, DefaultValue = "0" }).Add(2147483658L, active).Add(1074855936L, slot));
                return CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, "NX5000", -1);
            };
            // There are two masters with member flag "1", in slots 2 and 8, and one partner with
            // member "0" and active "1", in slot 4.
            Guid master = nx5000("1", "0", "2"), otherMaster = nx5000("1", "0", "8"), partner = nx5000("0", "1", "4");
            Func<Guid, string> member = guid => ((IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, guid).Object).Connectors[0].HostParameterSet.GetParameter(2147483654L).Value;

            var engine = (IEngine2)CorePlatform.Get<IEngine>();
            var shown = engine.MessageService;
            // While the partner is removed, messages go to a recording service instead of the
            // engine's own. The finally block restores the original service even if RemoveObject
            // throws.
            engine.SetMessageService(new RecordingMessageService());
            try
            {
                CorePlatform.ObjectMgr.RemoveObject(project.Handle, partner);
            }
            finally
            {
                engine.SetMessageService(shown);
            }

            // Only the master in slot 2 loses its member flag; the one in slot 8 keeps "1".
            Assert.Equal("0", member(master));
            Assert.Equal("1", member(otherMaster));
        }
    }
}
