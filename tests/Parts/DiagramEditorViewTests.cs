/*
 * Drives the diagram editor of a test project end to end. Each test builds a project through the
 * shared CorePlatform and writes device description XML into the Devices folder beside the test
 * assembly. It then opens the editor and acts as a user would: dropping library masters, running
 * frame commands or double-clicking a shape. Results are checked in the object manager as well as
 * in the diagram, so editor actions and the project tree must agree. NextoProject must run before
 * AddCpu, which needs the project's PLC and stores the CPU's guid back on the project.
 */
using System;
using System.Linq;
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
        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so CloseAll ends
        /// whatever platform state that test opened.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>A Nexto project: a controller a Nexto set knows as target and its bus device.</summary>
        internal static TestProject NextoProject(string target = NX3010.TargetIdentificationId)
        {
            // The controller's identification takes its target id from the argument, defaulting to
            // the NX3010 target, so a caller can build the same layout for another target.
            var project = CorePlatform.CreateProject(new DeviceObject
            {
                DeviceIdentification = new DeviceIdentification { Type = 4096, Id = target, Version = "1.0.0.0" },
                DeviceInfo = new DeviceInfo { Name = "NX3010", Categories = new[] { Evsatro.Devices.DeviceCategories.PlcCategory } }
            });
            // A bus device with the VickieBusMaster id is added directly below the PLC, at
            // position -1, under the name Bus.
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 40064, Id = VickieBusMaster.DeviceIdentificationId, Version = "1.0.0.0" } }, "Bus", -1);
            return project;
        }

        /// <summary>
        /// The controller's CPU module, installed (of the product's vendor, with the racks parameter the
        /// editor keeps up to date) and added below the controller by the host's device-add command.
        /// </summary>
        internal static Guid AddCpu(TestProject project, string parameters = "", string id = null, string connectors = "", bool openEditor = true, string name = "NX3010", int moduleType = 63010)
        {
            // A null id falls back to the NX3010 device id. The id also names the description
            // file, so different ids get separate files and a repeated id overwrites its own file.
            id = id ?? NX3010.DeviceIdentificationId;
            // The racks parameter gets a NumOfRacks component plus a Type and an ID component for
            // each of racks 0 to 31, 65 components in all, each with a default of 0.
            string racks = "<Component Identifier='NumOfRacks' Type='std:STRING'><Default>0</Default></Component>" + string.Concat(Enumerable.Range(0, 32).Select(i =>
                "<Component Identifier='Rack_" + i + "_Type' Type='std:STRING'><Default>0</Default></Component><Component Identifier='Rack_" + i + "_ID' Type='std:STRING'><Default>0</Default></Component>"));
            // CreateDirectory also returns a folder that already exists, so every call shares the
            // one Devices folder next to the test assembly.
            string devices = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(DiagramEditorViewTests).Assembly.Location), "Devices")).FullName;
            // Spaces in the id become underscores in the file name, so an id of 'A B' writes
            // editorA_B.xml. The caller's extra parameters go inside the CPU's connector after
            // Racks, and extra connectors go after that connector.
            System.IO.File.WriteAllText(System.IO.Path.Combine(devices, "editor" + id.Replace(' ', '_') + ".xml"),
                "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>" + id + "</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>" + name + "</Name>"
                + "<Vendor>" + Evsatro.Devices.Configurations.Helpers.DeviceHelper.VendorEvsatro + "</Vendor><Category>43000</Category><Connector ModuleType='" + moduleType + "' Role='Child'>"
                + "<Parameter ParameterId='2147483763' Type='TRacks'><Name>Racks</Name>" + racks + "</Parameter>" + parameters
                // its download hash (0), its diagnostics area at %QB0 (64 bytes, none more) and the check of the retain and persistent areas, off (chosen here)
                + "<Parameter ParameterId='10000' Type='std:LINT'><Name>DownloadHash</Name><Default>0</Default></Parameter><Parameter ParameterId='2147483729' Type='std:UDINT'><Name>DiagAddress</Name><Default>0</Default></Parameter><Parameter ParameterId='2147483730' Type='std:UDINT'><Name>DiagSize</Name><Default>64</Default></Parameter>"
                + "<Parameter ParameterId='2147483733' Type='std:UDINT'><Name>DiagLength</Name><Default>0</Default></Parameter>"
                + "<Parameter ParameterId='2231369736' Type='std:BOOL'><Name>CheckAreaRetainPersistent</Name><Default>FALSE</Default></Parameter></Connector>" + connectors + "</DeviceDescription>");
            // in the open diagram editor, as the wizard adds it: the editor's configuration holds the CPU's data
            if (openEditor)
                CorePlatform.Get<IDiagramEditorService>().OpenDiagramEditorIfNeeded(project.Handle);
            // The description is already on disk when the device-add command runs. Its arguments
            // are the project handle, the PLC as parent, position -1, then the type 40065, id and
            // version matching that file, and the name CPU.
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{B3FFC7BE-394A-4e9c-8E85-2FE445849EF6}"))
                .ExecuteBatch(new[] { project.Handle.ToString(), project.Plc.ToString(), "-1", "40065", id, "1.0.0.0", "CPU" });
            // The CPU is found by name across the whole project, so Single throws if a second
            // object named CPU exists. Its guid is stored on the project, where
            // EditorWithADroppedModule reads it later.
            return project.Cpu = CorePlatform.ObjectMgr.GetAllObjects(project.Handle).Single(g => CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, g).Name == "CPU");
        }

        /// <summary>
        /// Opening twice must hand back the same wrapper instance, and that editor's object must be
        /// the PLC.
        /// </summary>
        [Fact]
        public void TheDiagramEditorOfANextoProjectOpensOnceInTheFrame()
        {
            var project = NextoProject();
            var service = CorePlatform.Get<IDiagramEditorService>();

            var editor = Assert.IsType<DiagramEditorWrapper>(service.OpenDiagramEditorIfNeeded(project.Handle));

            Assert.Equal(project.Plc, editor.ObjectGuid);
            Assert.Same(editor, service.OpenDiagramEditorIfNeeded(project.Handle));
        }
    
        /// <summary>
        /// Writes a minimal NX1001 description with one child connector and no vendor, then drops
        /// its library master on the diagram. The check is made in the project tree, where the new
        /// device must be the CPU's only child.
        /// </summary>
        [Fact]
        public void ADeviceDroppedFromTheLibraryBrowserIsAddedBelowTheCpu()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(DiagramEditorViewTests).Assembly.Location), "Devices");
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "editornx1001.xml"), "<DeviceDescription><DeviceIdentification><Type>40100</Type><Id>" + NX1001.DeviceIdentificationId
                + "</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>NX1001</Name><Category>41110</Category><Connector ModuleType='1' Role='Child' /></DeviceDescription>");
            var project = NextoProject();
            new DevicesLoader().OnAllSystemInstancesAvailable();
            // the product's start sets the library's categories (and its default product, which stays with the process)
            MasterTool.MasterToolOEMCustomization.ConfigureCustomization();
            // Clearing the default product and the license right after the customization keeps
            // that process-wide state from carrying into later tests.
            Key.LicenseKey.SetDefaultProduct(null);
            Key.SoftwareInformation.Instance.License = null;
            var editor = (DiagramEditorWrapper)CorePlatform.Get<IDiagramEditorService>().OpenDiagramEditorIfNeeded(project.Handle);
            // AddCpu opens the editor again, which returns the one already open, and then adds the
            // CPU below the PLC.
            AddCpu(project);
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{5dbced76-44c3-4238-b2ea-82c85092cd63}")).ExecuteBatch(new string[0]);
            // After the argument-less command, the first view from the library browser factory is
            // taken; the indexing throws if the frame holds none.
            var library = (LibraryBrowserWrapper)CorePlatform.Get<IEngine>().Frame.GetViews(CodeBase.Guids.ObjectGuids.LibraryBrowserFactoryGuid)[0];
            var master = FindMaster(library, "NX1001");

            // No rack is in the diagram, so dropping at (300, 40) must be enough for the editor to
            // place the NX1001 below the CPU.
            editor.View.Drop(master, new Nevron.GraphicsCore.NPointF(300, 40));

            // SubObjectGuids lists only the CPU's direct children. The new device must be the only
            // one and must carry the NX1001 id.
            var module = CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, project.Cpu).SubObjectGuids;
            Assert.Single(module);
            Assert.Equal(NX1001.DeviceIdentificationId, ((IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, module[0]).Object).DeviceIdentification.Id);
        }

        /// <summary>
        /// Drops an NX9010 and then an NX1001 just beside it. The rack's slot list is read from the
        /// editor's configuration rather than from the project tree.
        /// </summary>
        [Fact]
        public void AModuleDroppedOnARackSlotIsConnectedToThatSlot()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(DiagramEditorViewTests).Assembly.Location), "Devices");
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "editornx1001.xml"), "<DeviceDescription><DeviceIdentification><Type>40100</Type><Id>" + NX1001.DeviceIdentificationId
                + "</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>NX1001</Name><Category>41110</Category><Connector ModuleType='1' Role='Child' /></DeviceDescription>");
            var project = NextoProject();
            new DevicesLoader().OnAllSystemInstancesAvailable();
            MasterTool.MasterToolOEMCustomization.ConfigureCustomization();
            Key.LicenseKey.SetDefaultProduct(null);
            Key.SoftwareInformation.Instance.License = null;
            var editor = (DiagramEditorWrapper)CorePlatform.Get<IDiagramEditorService>().OpenDiagramEditorIfNeeded(project.Handle);
            AddCpu(project);
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{5dbced76-44c3-4238-b2ea-82c85092cd63}")).ExecuteBatch(new string[0]);
            var library = (LibraryBrowserWrapper)CorePlatform.Get<IEngine>().Frame.GetViews(CodeBase.Guids.ObjectGuids.LibraryBrowserFactoryGuid)[0];
            editor.View.Drop(FindMaster(library, "NX9010"), new Nevron.GraphicsCore.NPointF(100, 400));

            // the module's port comes a few units beside the rack's second slot
            editor.View.Drop(FindMaster(library, "NX1001"), new Nevron.GraphicsCore.NPointF(150, 403));

            // Shapes are matched by name, so NX9010 and NX1001 must each appear exactly once on
            // the active layer; a shape's UniqueId is the key into the configuration.
            var shapes = editor.View.Document.ActiveLayer.OfType<Nevron.Diagram.NShape>().ToList();
            // The cast to RackDataBase throws if the NX9010 shape's device is not a rack.
            var rack = (Evsatro.Devices.DeviceData.DevicesBase.RackDataBase)editor.Configuration.GetDevice(shapes.Single(s => s.Name == "NX9010").UniqueId);
            // Index 1 of the device list is the rack's second slot, the one the drop point (150,
            // 403) lies beside.
            Assert.Equal(shapes.Single(s => s.Name == "NX1001").UniqueId, rack.GetDeviceList()[1]);
        }

        /// <summary>The diagram editor of a Nexto project with an NX1001 dropped from the library browser below its CPU.</summary>
        private static DiagramEditorWrapper EditorWithADroppedModule(out Func<Guid[]> modules, out Guid module)
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(DiagramEditorViewTests).Assembly.Location), "Devices");
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "editornx1001.xml"), "<DeviceDescription><DeviceIdentification><Type>40100</Type><Id>" + NX1001.DeviceIdentificationId
                + "</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>NX1001</Name><Category>41110</Category><Connector ModuleType='1' Role='Child' /></DeviceDescription>");
            var project = NextoProject();
            new DevicesLoader().OnAllSystemInstancesAvailable();
            MasterTool.MasterToolOEMCustomization.ConfigureCustomization();
            Key.LicenseKey.SetDefaultProduct(null);
            Key.SoftwareInformation.Instance.License = null;
            var editor = (DiagramEditorWrapper)CorePlatform.Get<IDiagramEditorService>().OpenDiagramEditorIfNeeded(project.Handle);
            AddCpu(project);
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(new Guid("{5dbced76-44c3-4238-b2ea-82c85092cd63}")).ExecuteBatch(new string[0]);
            var library = (LibraryBrowserWrapper)CorePlatform.Get<IEngine>().Frame.GetViews(CodeBase.Guids.ObjectGuids.LibraryBrowserFactoryGuid)[0];
            editor.View.Drop(FindMaster(library, "NX1001"), new Nevron.GraphicsCore.NPointF(300, 40));
            // The delegate rereads the CPU's children on every call, so callers see the project as
            // it stands after undo, cut or paste. The module out-parameter keeps the guid the drop
            // gave.
            modules = () => CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, project.Cpu).SubObjectGuids;
            module = modules().Single();
            return editor;
        }

        /// <summary>
        /// Each command goes through the editor's ExecuteStandardCommand and is checked in the
        /// project tree. Undoing the drop must remove the module, and redoing it must bring back
        /// the very same guid.
        /// </summary>
        [Fact]
        public void TheEditorsUndoAndRedoTakeADroppedOrDeletedModuleOutOfTheProjectAndBackAsOutOfTheDiagram()
        {
            var editor = EditorWithADroppedModule(out Func<Guid[]> modules, out Guid module);

            // Edit > Undo and Redo of the drop, as the frame runs them in the editor in front
            editor.ExecuteStandardCommand(CodeBase.Guids.CommandGuids.EditUndoCommandGuid);
            Assert.Empty(modules());
            editor.ExecuteStandardCommand(CodeBase.Guids.CommandGuids.EditRedoCommandGuid);
            Assert.Equal(new[] { module }, modules());

            // the module, renamed, deleted in the diagram and the delete undone
            CorePlatform.ObjectMgr.RenameObject(editor.ProjectHandle, module, "Inputs");
            // Delete acts on the diagram's selection, so the module's shape is selected alone
            // first; it is matched by a UniqueId equal to the module's guid.
            editor.View.Selection.SingleSelect(editor.View.Document.ActiveLayer.OfType<Nevron.Diagram.NShape>().Single(s => s.UniqueId == module));
            editor.ExecuteStandardCommand(CodeBase.Guids.CommandGuids.DeleteCommandGuid);
            Assert.Empty(modules());
            editor.ExecuteStandardCommand(CodeBase.Guids.CommandGuids.EditUndoCommandGuid);
            // The restored module is found through the delegate rather than by the old guid, so
            // only its name has to survive.
            Assert.Equal("Inputs", CorePlatform.ObjectMgr.GetMetaObjectStub(editor.ProjectHandle, modules().Single()).Name);
        }

        /// <summary>
        /// Cut must remove the module from the project as a delete does, and undo must return it
        /// under the same guid.
        /// </summary>
        [Fact]
        public void TheEditorsCutTakesAModuleOutOfTheProjectAndItsUndoBringsItBack()
        {
            var editor = EditorWithADroppedModule(out Func<Guid[]> modules, out Guid module);

            editor.View.Selection.SingleSelect(editor.View.Document.ActiveLayer.OfType<Nevron.Diagram.NShape>().Single(s => s.UniqueId == module));
            editor.ExecuteStandardCommand(CodeBase.Guids.CommandGuids.EditCutCommandGuid);
            Assert.Empty(modules());
            editor.ExecuteStandardCommand(CodeBase.Guids.CommandGuids.EditUndoCommandGuid);
            Assert.Equal(new[] { module }, modules());
            // Cut places data on the system clipboard, which outlives the test, so the clipboard
            // is cleared at the end.
            System.Windows.Forms.Clipboard.Clear();
        }

        /// <summary>
        /// Exclude is set through the object manager before the cut. The module back from the paste
        /// is read fresh through the delegate, so the flag must travel with the cut data.
        /// </summary>
        [Fact]
        public void AModuleCutAndPastedBackKeepsItsSettings()
        {
            var editor = EditorWithADroppedModule(out Func<Guid[]> modules, out Guid module);
            // the module excluded from the build, a setting its device description does not give
            var meta = CorePlatform.ObjectMgr.GetObjectToModify(editor.ProjectHandle, module);
            ((DeviceObject)meta.Object).Exclude = true;
            // SetObject writes back the object fetched for modification, so the cut sees Exclude
            // already set.
            CorePlatform.ObjectMgr.SetObject(meta, true, null);

            editor.View.Selection.SingleSelect(editor.View.Document.ActiveLayer.OfType<Nevron.Diagram.NShape>().Single(s => s.UniqueId == module));
            editor.ExecuteStandardCommand(CodeBase.Guids.CommandGuids.EditCutCommandGuid);
            editor.ExecuteStandardCommand(CodeBase.Guids.CommandGuids.PasteCommandGuid);
            // The clipboard is cleared before the assertion so that a failing check still leaves
            // it empty.
            System.Windows.Forms.Clipboard.Clear();

            Assert.True(((IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(editor.ProjectHandle, modules().Single()).Object).Exclude);
        }

        [Fact]
        public void ADoubleClickedCpuOpensInItsDeviceEditorWhichSavesAChangedParameter()
        {
            var project = NextoProject();
            var editor = (DiagramEditorWrapper)CorePlatform.Get<IDiagramEditorService>().OpenDiagramEditorIfNeeded(project.Handle);
            // The CPU's description gets RetainOffset and RetainLength, both ranging from 0 to
            // 1000, so the 991 set below is in range.
            AddCpu(project, "<Parameter ParameterId='2147483776' Type='std:UDINT'><Name>RetainOffset</Name><Default>0</Default><Min>0</Min><Max>1000</Max></Parameter>"
                + "<Parameter ParameterId='2147483777' Type='std:UDINT'><Name>RetainLength</Name><Default>10</Default><Min>0</Min><Max>1000</Max></Parameter>");
            var frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;
            var cpu = editor.View.Document.ActiveLayer.OfType<Nevron.Diagram.NShape>().Single(s => s.UniqueId == project.Cpu);

            // the view's double-click on the shape
            typeof(Nevron.Diagram.NEventSinkService).GetMethod("OnNodeDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(editor.View.Document.EventSinkService, new object[] { cpu });
            // Exactly one device editor frame must be open after the double-click.
            var device = frame.GetEditorViews().OfType<_3S.ElreVia.DeviceEditor.DeviceEditorFrame>().Single();
            ((NumericUpDown)device.Control.Controls.Find("nudRetainMarkerOffset", true).Single()).Value = 991;
            // The value is saved through the editor manager before the view is closed. The check
            // then reads the device again from the object manager.
            CorePlatform.Get<IEngine>().EditorManager.SaveAllEditors(true);
            frame.CloseView(device);

            var connector = ((IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.Cpu).Object).Connectors.OfType<IConnector>().Single();
            // The control named nudRetainMarkerOffset must end up in parameter 2147483776, the
            // description's RetainOffset, stored as the string 991.
            Assert.Equal("991", connector.HostParameterSet.GetParameter(2147483776).Value);
        }

        /// <summary>
        /// Creates a project on disk with an XP315 PLC, an active application and a bus, and adds
        /// the CPU while the diagram editor is open. It then runs frame commands through the
        /// command manager, including Close and the open command with the project's path, and
        /// raises the idle event.
        /// </summary>
        [Fact]
        public void AnXp315ProjectSavedClosedAndOpenedAgainShowsItsCpuInTheDiagramEditor()
        {
            var engine = CorePlatform.Get<IEngine>();
            new DevicesLoader().OnAllSystemInstancesAvailable();
            // the product's start: the Lite edition, which covers the XP315
            MasterTool.MasterToolOEMCustomization.ConfigureCustomization();
            // The finally clears the default product and license the customization set, even when
            // an assertion fails.
            try
            {
                // A fresh temp folder named by a guid in N format keeps this saved project apart
                // from any other run.
                string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                var project = ((ProjectManager)engine.Projects).CreateProject(folder, "Saved.project", ProjectAttributes.Primary);
                // The PLC is added at the top level, with Guid.Empty as parent and the XP315
                // target id. An application below it is then made the active one.
                var plc = CorePlatform.ObjectMgr.AddObject(project.Handle, Guid.Empty, Guid.NewGuid(), new DeviceObject
                {
                    DeviceIdentification = new DeviceIdentification { Type = 4096, Id = Evsatro.Devices.ShapeControllers.CompactPlcs.XP315.TargetIdentificationId, Version = "1.0.0.0" },
                    DeviceInfo = new DeviceInfo { Name = "XP315", Categories = new[] { Evsatro.Devices.DeviceCategories.PlcCategory } }
                }, "XP315", -1);
                ((Project)project).ActiveApplication = CorePlatform.ObjectMgr.AddObject(project.Handle, plc, Guid.NewGuid(), new TestApplication(), "Application", -1);
                CorePlatform.ObjectMgr.AddObject(project.Handle, plc, Guid.NewGuid(), new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 40064, Id = VickieBusMaster.DeviceIdentificationId, Version = "1.0.0.0" } }, "Bus", -1);
                CorePlatform.Get<IDiagramEditorService>().OpenDiagramEditorIfNeeded(project.Handle);
                // the CPU, installed and added by the host's device-add command while the editor is open
                System.IO.File.WriteAllText(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(DiagramEditorViewTests).Assembly.Location), "Devices", "editorxp315.xml"),
                    "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>" + Evsatro.Devices.ShapeControllers.CompactPlcs.XP315.DeviceIdentificationId + "</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>XP315</Name>"
                    + "<Vendor>" + Evsatro.Devices.Configurations.Helpers.DeviceHelper.VendorEvsatro + "</Vendor><Category>43000</Category><Connector ModuleType='63010' Role='Child' /></DeviceDescription>");
                // The device-add arguments match AddCpu's, but they name the XP315 description
                // just written and use the PLC guid returned above.
                engine.CommandManager.GetCommand(new Guid("{B3FFC7BE-394A-4e9c-8E85-2FE445849EF6}")).ExecuteBatch(new[] { project.Handle.ToString(), plc.ToString(), "-1", "40065", Evsatro.Devices.ShapeControllers.CompactPlcs.XP315.DeviceIdentificationId, "1.0.0.0", "CPU" });
                // The CPU's guid is taken before the project is closed, so the reopened diagram
                // can be checked for a shape with that same guid.
                var cpu = CorePlatform.ObjectMgr.GetAllObjects(project.Handle).Single(g => CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, g).Name == "CPU");

                ((CommandManager)engine.CommandManager).ExecuteCommand(new Guid("{0e1415d3-e28c-46ec-93b1-10a1d470f9df}"), new string[0]);
                ((CommandManager)engine.CommandManager).ExecuteCommand(CodeBase.Guids.CommandGuids.CloseCommandGuid, new string[0]);
                ((CommandManager)engine.CommandManager).ExecuteCommand(Evsatro.Utilities.CodesysGuids.OriginalOpenCommandGuid, new[] { project.Path, Guid.Empty.ToString() });
                // the frame goes idle: the code of the opened project is generated
                Application.RaiseIdle(EventArgs.Empty);

                // The primary project must be the same object as the one created, and the frame
                // must hold exactly one diagram editor view.
                Assert.Same(project, engine.Projects.PrimaryProject);
                var editor = (DiagramEditorWrapper)((_3S.ElreVia.Frame.Frame)engine.Frame).GetEditorViews().OfType<DiagramEditorWrapper>().Single();
                Assert.Contains(editor.View.Document.ActiveLayer.OfType<Nevron.Diagram.NShape>(), s => s.UniqueId == cpu);
            }
            finally
            {
                Key.LicenseKey.SetDefaultProduct(null);
                Key.SoftwareInformation.Instance.License = null;
            }
        }

        /// <summary>
        /// Searches the control tree depth first. For each child, the masters in a library group's
        /// document are checked before that child's own children, and the first master with a
        /// matching Name wins. Null comes back when nothing matches.
        /// </summary>
        internal static Nevron.UI.WinForm.Controls.NMaster FindMaster(Control control, string name)
        {
            foreach (Control child in control.Controls)
            {
                if (child is Nevron.UI.WinForm.Controls.NLibraryGroup group)
                    foreach (Nevron.UI.WinForm.Controls.NMaster master in group.Document)
                        if (master.Name == name)
                            return master;
                var found = FindMaster(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
