using System;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using Xunit;

namespace Tests.Parts
{
    public class BuildLanguageModelsTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// A controller added with its application (the device-add command), a PID from its factory and, through the
        /// frame's add-object below that application, a visualisation with a rectangle whose mouse-down changes the
        /// visualisation and below its manager a web visualisation: the frame's build puts the PID's program and the
        /// visualisation's code (made under the program's visualisation profile) in the build's language models.
        /// </summary>
        [Fact]
        public void BuildTakesThePidsProgramAndTheVisualisationsCode()
        {
            TestProject project = ControllerWithVisualisation(out var frame, out var visu, out string stMessage);
            var pidFactory = ComponentManager.Singleton.CreateInstance<IObjectFactory>(new Guid("65080a04-205e-4174-ac7b-aa218b8762ce"));
            Guid pid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), pidFactory.Create(), "PID_1", -1);
            pidFactory.ObjectCreated(project.Handle, pid);
            var elem = VisualEditorTests.Rectangle(10, 10, 40, 20);
            elem.InstanceName = "GenElemInst_1";
            var action = new ChangeVisuInputAction(ChangeType.Assignment, "Main", string.Empty);
            elem.SetInputActions(new InputEvent(new IInputAction[] { action }, "EXECUTEMOUSEDOWN", "MOUSEDOWN"), new IInputAction[] { action });
            ((VisualObject)visu.Object).VisualElemList.Add(elem);
            // the visualisation manager added with the visualisation gets its client through the frame's add-object
            PELTELOR.ElreVia.VisualObject.Utilities.IsApplicationWithVisuManager(project.Handle, project.ActiveApplication, out VisualManagerObject manager);
            var clientFactory = ((_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame).ObjectFactories.OfType<WebVisualizationObjectFactory>().Single();
            frame.AddObject(clientFactory, project.Handle, manager.MetaObject.ObjectGuid, clientFactory.CreateWizardPage(), out string stClientMessage);

            CorePlatform.Get<IEngine>().CommandManager.GetCommand(BuildCommand.Guid).ExecuteBatch(new string[0]);

            Assert.Null(stMessage ?? stClientMessage);
            string[] models = ModelsOf(project);
            Assert.Contains(models, lm => lm.Contains("PROGRAM PID_1"));
            Assert.Contains(models, lm => lm.Contains("SetMainVisu(pClientData, 'Main');"));
            // a visibility request with dwParam1 from 1 to 3 switches the updates of its variables on, any other off
            Assert.Contains(models, lm => lm.Contains("bVar := (((pInfo^.dwParam1) &gt;= (1)) AND ((pInfo^.dwParam1) &lt;= (3))) OR (FALSE);"));
        }

        /// <summary>
        /// A visualisation whose manager has no client that needs it downloaded is used in the programming system only:
        /// the frame's build instantiates it so and puts none of its code in the build's language models.
        /// </summary>
        [Fact]
        public void BuildOfAVisualisationWithoutClientUsesItInternally()
        {
            TestProject project = ControllerWithVisualisation(out var frame, out var visu, out string stMessage);

            CorePlatform.Get<IEngine>().CommandManager.GetCommand(BuildCommand.Guid).ExecuteBatch(new string[0]);

            Assert.DoesNotContain(ModelsOf(project), lm => lm.Contains("MainVisu__vis"));
        }

        /// <summary>
        /// A controller added with its application (the device-add command) and its task, and through the frame's
        /// add-object below that application a visualisation (which brings the application's manager).
        /// </summary>
        private static TestProject ControllerWithVisualisation(out PELTELOR.ElreVia.Core.Views.Frame frame, out PELTELOR.ElreVia.Core.Objects.IMetaObject visu, out string stMessage)
        {
            ProfibusDevices.Install();
            TestProject project = CorePlatform.CreateProject();
            ((PELTELOR.ElreVia.Core.ProjectManager)PELTELOR.ElreVia.VisualObject.APEnvironment.Engine.Projects).Add(new PELTELOR.ElreVia.Core.Project.Project(project.Handle, "Plant" + project.Handle), true);
            ((ICommandManager2)CorePlatform.Get<IEngine>().CommandManager).ExecuteCommand(new Guid("{B3FFC7BE-394A-4e9c-8E85-2FE445849EF6}"),
                new[] { project.Handle.ToString(), Guid.Empty.ToString(), "-1", "4096", "PB 0001", "1.0.0.0", "Controller" });
            project.ActiveApplication = CorePlatform.ObjectMgr.GetAllObjects(project.Handle)
                .Single(g => project.Stub(g).ObjectType == typeof(_3S.ElreVia.ApplicationObject.ApplicationObject));
            // with its task, as the tests' projects have it
            Guid taskConfig = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new TestTaskConfig(), "Task Configuration", -1);
            CorePlatform.ObjectMgr.AddObject(project.Handle, taskConfig, Guid.NewGuid(), new TestTask(), "MainTask", -1);
            frame = (PELTELOR.ElreVia.Core.Views.Frame)PELTELOR.ElreVia.Core.SystemInstances.Engine.Frame;
            var visuFactory = ((_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame).ObjectFactories.OfType<VisualObjectFactory>().Single();
            var page = (VisualWizardPage)visuFactory.CreateWizardPage();
            page.ObjectNameControl.Text = "MainVisu";
            visu = frame.AddObject(visuFactory, project.Handle, project.ActiveApplication, page, out stMessage);
            return project;
        }

        private static string[] ModelsOf(TestProject project) => ((LanguageModelManager)CorePlatform.Get<ILanguageModelManager>()).LanguageModels.Values.Distinct()
            .Where(lm => lm.Contains("application-id=\"" + project.ActiveApplication + "\"")).ToArray();
    }
}
