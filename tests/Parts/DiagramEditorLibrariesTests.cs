/*
 * Checks that adding a module below the PLC brings its library into the application's library
 * manager only when the module carries a module identification. A library manager is added to the
 * active application and pointed at its stored meta object, then two devices go below the PLC: one
 * with a plain DeviceIdentification, one with a ModuleIdentification.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.LibManObject;
using Xunit;

namespace Tests.Parts
{
    public class DiagramEditorLibrariesTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void AnAddedModuleOfTheLibraryListGetsItsLibraryInTheApplication()
        {
            var project = DiagramEditorViewTests.NextoProject();
            var libMan = new LibManObject();
            var guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), libMan, "Library Manager", -1);
            // The manager answers through its MetaObject, so it is set to the stored object before
            // any library is asked for.
            libMan.MetaObject = CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, guid);

            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 500, Id = "NX6000", Version = "1.0.0.0" } }, "AI", -1);
            // A device with only a DeviceIdentification must add no library.
            Assert.Empty(libMan.GetAllLibraries(false));
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), new DeviceObject { DeviceIdentification = new ModuleIdentification { Type = 500, Id = "NX6014", ModuleId = "IDM_NX6014", Version = "1.0.0.0" } }, "HART", -1);
            // Assert.Single fails unless exactly one library was added, and returns it to check
            // its namespace.
            Assert.Equal("LibHART", Assert.Single(libMan.GetAllLibraries(false)).Namespace);
        }
    }
}
