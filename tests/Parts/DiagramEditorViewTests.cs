using System;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.ShapeControllers;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.DiagramEditor;
using Xunit;

namespace Tests.Parts
{
    public class DiagramEditorViewTests : IDisposable
    {
        public void Dispose()
        {
            var projects = (ProjectManager)CorePlatform.Get<IEngine>().Projects;
            foreach (var project in projects.Projects)
                projects.Close(project);
            Application.RaiseIdle(EventArgs.Empty);
        }

        /// <summary>A Nexto project: a controller a Nexto set knows as target, its bus device and its CPU module.</summary>
        internal static TestProject NextoProject(out Guid bus)
        {
            var project = CorePlatform.CreateProjectWithCpu(new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 40065, Id = NX3003.DeviceIdentificationId, Version = "1.0.0.0" } });
            var plc = (DeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.Plc).Object;
            plc.DeviceIdentification = new DeviceIdentification { Type = 4096, Id = NX3003.TargetIdentificationId, Version = "1.0.0.0" };
            bus = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 40064, Id = VickieBusMaster.DeviceIdentificationId, Version = "1.0.0.0" } }, "Bus", -1);
            return project;
        }

        [Fact]
        public void TheDiagramEditorOfANextoProjectOpensOnceInTheFrame()
        {
            var project = NextoProject(out _);
            var service = CorePlatform.Get<IDiagramEditorService>();

            var editor = Assert.IsType<DiagramEditorWrapper>(service.OpenDiagramEditorIfNeeded(project.Handle));

            Assert.Equal(project.Plc, editor.ObjectGuid);
            Assert.Same(editor, service.OpenDiagramEditorIfNeeded(project.Handle));
        }
    }
}
