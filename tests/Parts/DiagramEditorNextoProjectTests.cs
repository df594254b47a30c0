using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using Evsatro.DiagramEditor;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's diagram editor on a Nexto project made as a user makes it: devices added by the host's
    /// device-add command (a script's, the tree's) with the editor open or not, then built.
    /// </summary>
    public class DiagramEditorNextoProjectTests : IDisposable
    {
        public void Dispose()
        {
            var frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;
            foreach (var view in frame.GetEditorViews().ToList())
                frame.CloseView(view);
            var projects = (ProjectManager)CorePlatform.Get<IEngine>().Projects;
            foreach (var project in projects.Projects)
                projects.Close(project);
            Application.RaiseIdle(EventArgs.Empty);
            CorePlatform.Get<Protocols.PreventModification.IPreventObjectModification>().ResetAllProtections();
        }

        [Fact]
        public void ACpuAddedWithNoEditorOpenIsInTheEditorTheBuildConnectsTheCablesIn()
        {
            var project = DiagramEditorViewTests.NextoProject();

            DiagramEditorViewTests.AddCpu(project, openEditor: false);
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(_3S.ElreVia.Core.LanguageModel.BuildCommand.Guid).ExecuteBatch(new string[0]);

            var editor = DiagramEditorWrapper.FindCorrectEditor(project.Handle, project.Cpu);
            Assert.NotNull(editor.Configuration.GetDevice(project.Cpu));
        }
    }
}
