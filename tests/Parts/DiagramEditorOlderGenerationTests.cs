using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using Evsatro.DiagramEditor.DiagnosticsExplorer;
using Evsatro.Forms.ModulePages.CPU;
using Xunit;

namespace Tests.Parts
{
    /// <summary>048's classes that only its older generation held, as the host reaches them.</summary>
    public class DiagramEditorOlderGenerationTests : IDisposable
    {
        public void Dispose()
        {
            var projects = (ProjectManager)CorePlatform.Get<IEngine>().Projects;
            foreach (var project in projects.Projects)
                projects.Close(project);
            Application.RaiseIdle(EventArgs.Empty);
            CorePlatform.Get<Protocols.PreventModification.IPreventObjectModification>().ResetAllProtections();
        }

        [Fact]
        public void TheDiagnosticsExplorerAddedToANextoApplicationOpensOnTheControllersDiagnosticsPage()
        {
            var project = DiagramEditorViewTests.NextoProject();
            var factory = CorePlatform.ObjectMgr.ObjectFactoryManager.Factories.OfType<DiagnosticsExplorerObjectFactory>().Single();
            Assert.True(factory.AcceptsParentObject(CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.ActiveApplication).Object));
            Guid guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), factory.Create(), factory.ObjectBaseName, -1);
            var frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;
            Guid viewFactory = frame.ViewFactoryManager.GetDefaultEditorViewFactory(typeof(DiagnosticsExplorerObject), new Type[0]);

            var view = frame.OpenEditorView(project.Stub(guid), viewFactory, null);

            Assert.IsType<DiagnosticsExplorerEditor>(view);
            Assert.Equal("Diagnostic Explorer", view.Caption);
            Assert.IsType<CpuPageControl>(view.Control);
            // one explorer a project: the factory offers no second
            Assert.False(factory.AcceptsParentObject(CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.ActiveApplication).Object));
        }
    }
}
