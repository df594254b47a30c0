using System;
using System.Linq;
using PELTELOR.ElreVia.VisualObject;
using Xunit;

namespace Tests.Parts
{
    public class DiagramEditorVisuTests
    {
        private const int Handle = 991;

        /// <summary>
        /// A visualisation manager and a visualisation the frame adds through 032's factories are the visualisation
        /// objects the diagram editor's visualisation checks (048) look for by the host's contracts.
        /// </summary>
        [Fact]
        public void TheVisualisationsTheFrameAddsAreTheOnesTheDiagramEditorChecksLookFor()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            ((PELTELOR.ElreVia.Core.ProjectManager)APEnvironment.Engine.Projects).Add(new PELTELOR.ElreVia.Core.Project.Project(Handle, "Plant" + Handle), true);
            Guid gdApp = Guid.NewGuid();
            new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(Handle, Guid.Empty, gdApp, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            var frame = (PELTELOR.ElreVia.Core.Views.Frame)PELTELOR.ElreVia.Core.SystemInstances.Engine.Frame;
            var factories = ((_3S.ElreVia.Frame.Frame)CorePlatform.Get<_3S.ElreVia.Core.IEngine>().Frame).ObjectFactories;
            var managerFactory = factories.OfType<VisualManagerObjectFactory>().Single();
            var visuFactory = factories.OfType<VisualObjectFactory>().Single();
            var page = (VisualWizardPage)visuFactory.CreateWizardPage();
            page.ObjectNameControl.Text = "MainVisu";

            var manager = frame.AddObject(managerFactory, Handle, gdApp, managerFactory.CreateWizardPage(), out _);
            var visu = frame.AddObject(visuFactory, Handle, gdApp, page, out _);

            Assert.True(typeof(_3S.ElreVia.VisualObject.IVisualManagerObject).IsAssignableFrom(manager.Object.GetType()));
            Assert.True(typeof(_3S.ElreVia.VisualObject.IVisualObject).IsAssignableFrom(visu.Object.GetType()));
            Assert.False(typeof(_3S.ElreVia.VisualObject.IHMIVisualizationObject).IsAssignableFrom(visu.Object.GetType()));
        }

        /// <summary>
        /// 048's visualisation check before the compile, as the frame's build command runs it: with a controller whose
        /// target supports neither web nor target visualisation, the visualisation manager and the visualisation below
        /// the application are each an error of the compile; once the target supports web visualisation, neither is.
        /// </summary>
        [Fact]
        public void TheBuildReportsTheVisualisationsOfATargetWithoutVisualisation()
        {
            var identification = new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = 4096, Id = "0000 7001", Version = "1.0.0.0" };
            var project = CorePlatform.CreateProject(new _3S.ElreVia.DeviceObject.DeviceObject { DeviceIdentification = identification });
            ((PELTELOR.ElreVia.Core.ProjectManager)APEnvironment.Engine.Projects).Add(new PELTELOR.ElreVia.Core.Project.Project(project.Handle, "Plant" + project.Handle), true);
            // the application as the platform's second namespace holds it (the same object), with the manager and a visualisation
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            om.AddObject(project.Handle, Guid.Empty, project.ActiveApplication, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            Guid manager = om.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new VisualManagerObject(), "Visualization Manager").ObjectGuid;
            om.AddObject(project.Handle, manager, Guid.NewGuid(), new WebVisualizationObject(), "WebVisualization");
            Guid visu = om.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new VisualObject(), "MainVisu").ObjectGuid;
            try
            {
                Assert.Equal(new[] { manager, visu }.OrderBy(g => g), Build(project.Handle));

                var settings = (_3S.ElreVia.Core.TargetSettings.TargetSettingsManager.TargetSettings)CorePlatform.Get<_3S.ElreVia.Core.TargetSettings.ITargetSettingsManager>().Settings.GetTargetSettingsById(identification);
                settings.Values["visualization\\targetsupport\\webvisualization"] = "true";
                Assert.Empty(Build(project.Handle));
            }
            finally
            {
                project.Close();
            }
        }

        /// <summary>Builds through the frame's build command; the objects of the project the compile's "not supported" errors name.</summary>
        private static Guid[] Build(int handle)
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>().CommandManager.GetCommand(_3S.ElreVia.Core.LanguageModel.BuildCommand.Guid).ExecuteBatch(new string[0]);
            var storage = CorePlatform.Get<_3S.ElreVia.Core.Messages.IMessageStorage>();
            return storage.GetMessages(new _3S.ElreVia.Core.Messages.CompileMessageCategory()).OfType<CodeBase.Messages.Message>()
                .Where(m => m.ProjectHandle == handle && m.Severity == _3S.ElreVia.Core.Messages.Severity.Error && m.Text.StartsWith(Evsatro.Resources.Strings.VisuProjectVerifier_VisuObjectNotSupported.Split('{')[0], StringComparison.Ordinal))
                .Select(m => m.ObjectGuid).OrderBy(g => g).ToArray();
        }
    }
}
