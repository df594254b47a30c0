using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.BillMaterials;
using Xunit;

namespace Tests.Parts
{
    /// <summary>048's bill of materials, batch commands and handlers as the host reaches them.</summary>
    public class DiagramEditorRestTests : IDisposable
    {
        /// <summary>The projects are closed after each test and the program idles with none open.</summary>
        public void Dispose()
        {
            var projects = (ProjectManager)CorePlatform.Get<IEngine>().Projects;
            foreach (var project in projects.Projects)
                projects.Close(project);
            Application.RaiseIdle(EventArgs.Empty);
        }

        [Fact]
        public void TheBillOfMaterialsAddedToTheApplicationOpensInItsEditorAndListsTheProjectsRacks()
        {
            var project = CorePlatform.CreateProject();
            var factory = CorePlatform.ObjectMgr.ObjectFactoryManager.Factories.OfType<BillMaterialsObjectFactory>().Single();
            Guid guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), factory.Create(), factory.ObjectBaseName, -1);
            var frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;
            Guid viewFactory = frame.ViewFactoryManager.GetDefaultEditorViewFactory(typeof(BillMaterialsObject), new Type[0]);

            var view = frame.OpenEditorView(project.Stub(guid), viewFactory, null);

            Assert.IsType<BillMaterialsEditorView>(view);
            // The page's rows: a project with no CPU module holds one empty rack.
            Assert.Equal(new[] { "1", "", "" }, Assert.Single(((BillMaterialEditor)view.Editor).BillMaterials));
        }

        [Fact]
        public void AddNextoModuleRefusesAControllerTheProjectDoesNotHold()
        {
            CorePlatform.CreateProjectWithCpu(new DeviceObject());
            var command = CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{9953E9E1-A072-449C-B000-8216E9472016}"));

            var error = Assert.Throws<BatchExecutionException>(() => command.ExecuteBatch(new[] { "NoSuchPlc", "2", "NX1001" }));
            Assert.Contains("NoSuchPlc", error.Message);
        }

        [Fact]
        public void ThePrimaryProjectsCpuSwitchesTheMotorolaBitFieldsOnWhenLoadedAndOffWhenClosing()
        {
            var cpu = new DeviceObject();
            cpu.Connectors.Add(new Connector { ConnectorRole = ConnectorRole.Child }.Add(2231369744L, "TRUE"));
            var project = CorePlatform.CreateProjectWithCpu(cpu);
            var settings = (_3S.ElreVia.Core.TargetSettings.TargetSettingsManager)CorePlatform.Get<_3S.ElreVia.Core.TargetSettings.ITargetSettingsProvider2>();
            string path = System.IO.Path.Combine("deviceconfiguration", "Motorola-bitfields");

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
            Application.RaiseIdle(EventArgs.Empty);

            // A project with no CPU module holds one empty rack.
            Assert.IsType<Evsatro.DiagramEditor.ConfigAndConsumption.ConfigAndConsumptionEditorView>(view);
            Assert.Single(Controls(view.Control).OfType<Evsatro.DiagramEditor.ModulePages.RackInformationControl>());
        }

        private static System.Collections.Generic.IEnumerable<Control> Controls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

        [Fact]
        public void APowerSupplyOfThe48000CategoryOpensInThePowerSupplyEditorWithItsCurrentPage()
        {
            var project = CorePlatform.CreateProject();
            var supply = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4098, Id = "074B HX8100", Version = "1.0.0.0" }, DeviceInfo = new DeviceInfo { Categories = new[] { 48000 } } };
            Guid guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), supply, "HX8100", -1);

            // the page lists the rack from the diagram editor open in the frame; this project has none
            var frame = CorePlatform.Get<_3S.ElreVia.Core.IEngine>().Frame;
            foreach (var view in frame?.GetViews() ?? new _3S.ElreVia.Core.Views.IView[0])
                frame.CloseView(view);

            var editor = _3S.ElreVia.DeviceEditor.DeviceEditorFrame.OpenDeviceEditor(project.Handle, guid);

            Assert.IsType<Evsatro.DiagramEditor.ModulePages.NX800Configuration>(editor);
            var page = Assert.IsType<Evsatro.DiagramEditor.ModulePages.CurrentInformationPage>(Assert.Single(editor.Pages));
            // closed, as the frame closes the editor: an open page rebuilds on every idle
            page.Dispose();
        }
    }
}
