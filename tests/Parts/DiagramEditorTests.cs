/*
 * Exercises small 048 services without a diagram: device services on a new project's online
 * device, the system instances the host starts, version conversion, undo through the host's action
 * wrapper, the group editor, and a device update. Device services read and write the online
 * device's ServiceValues dictionary, so each test seeds that dictionary or checks it.
 */
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Editors;
using Evsatro.DiagramEditor.Communication;
using Evsatro.DiagramEditor.IoMappings;
using Evsatro.DiagramEditor.IoSimulator;
using Evsatro.DiagramEditor;
using Evsatro.DiagramEditor.Base.Workaround;
using Evsatro.DiagramEditor.Services.Mastertool.Versions;
using Nevron.Diagram;
using Xunit;

namespace Tests.Parts
{
    public class DiagramEditorTests : IDisposable
    {
        /// <summary>
        /// The projects are closed and the program idles, as after the other diagram editor tests: a CPU added
        /// leaves 048's cable connection pending for the next idle, which is not to run in another test's project.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// A fresh project for each call; the application's online device is cast so that its
        /// ServiceValues dictionary can be used directly.
        /// </summary>
        private static OnlineDevice DeviceOfNewProject()
        {
            var project = CorePlatform.CreateProject();
            return (OnlineDevice)CorePlatform.Get<IOnlineManager8>().GetApplication(project.ActiveApplication).OnlineDevice;
        }

        [Fact]
        public void TheControllersChecksumIsReadFromTheDevice()
        {
            var device = DeviceOfNewProject();
            device.ServiceValues[(0x10260007, 1)] = new byte[] { 0x12, 0x34, 0x56, 0x78 };

            // The four bytes read high byte first give 0x12345678, which is 305419896 in decimal.
            Assert.Equal("305419896", new GetCPUCRC().Execute(device));
        }

        [Fact]
        public void TheDownloadHashIsWrittenToTheDeviceAndAMissingRedundancyAnswerIsAComError()
        {
            var device = DeviceOfNewProject();
            new SetDownloadHashService(0x0102).Execute(device);

            // The hash 0x0102 is stored as the eight bytes BitConverter gives for a long in the
            // machine's byte order.
            Assert.Equal(BitConverter.GetBytes(0x0102L), device.ServiceValues[(0x10260001, 2)]);
            // No value was seeded for the redundancy service, so GetRedundantState reports
            // ComError.
            Assert.Equal(RedundantState.ComError, new GetRedundantState().Execute(device));
        }

        [Fact]
        public void TheHostStartsTheIoModuleListAndTheIoSimulatorMappingStore()
        {
            // Resolving a service starts the platform and its system instances.
            CorePlatform.Get<IVersionConverter>();
            var modules = ComponentManager.Singleton.GetSystemInstance<IIoModulesList>();
            modules.AddIoModule("1000 0001");
            var store = ComponentManager.Singleton.GetSystemInstance<IStoreIoSimulatorMapping>();
            var mapping = new IoSimulatorMapping { Variable = "Application.GVL.di0" };
            store.Add(mapping);
            // The same mapping is added twice on purpose.
            store.Add(mapping);

            Assert.True(modules.Contains("1000 0001"));
            // Only one entry comes back, so the store drops a repeated mapping.
            Assert.Equal(new[] { mapping }, store.GetAllMappings());
        }

        [Fact]
        public void VersionsAreFormattedAndLegacyFormsRead()
        {
            var converter = CorePlatform.Get<IVersionConverter>();

            // Build 105 is expected to be shown as "Beta 05" after the 3.20 version.
            Assert.Equal("3.20 Beta 05", converter.GetLegacyVersionStage(new Version(3, 20, 105, 0)));
            // A two-part version string is expected to become 3.30.300.0.
            Assert.Equal(new Version(3, 30, 300, 0), converter.GetSemanticVersion("3.30"));
        }

        [Fact]
        public void AnInsertedDeviceShapeIsUndoneAndRedoneThroughTheHostsUndoAction()
        {
            var document = new WorkaroundDrawingDocument();
            var shape = new NRectangleShape(0, 0, 60, 120);
            // The insert is wrapped in a transaction, so the commit leaves exactly one undo entry,
            // which Peek then reads.
            document.StartTransaction(NDR.TransactionInsertElements);
            document.ActiveLayer.AddChild(shape);
            document.Commit();
            var action = new NevronActionWrapper(document.HistoryService.UndoStack.Peek(), document.HistoryService);

            action.Undo();
            // After undo the shape can no longer be found by its unique id.
            Assert.Null(document.GetElementFromUniqueId(shape.UniqueId));
            action.Redo();
            // Redo brings back the same shape instance, not a copy.
            Assert.Same(shape, document.GetElementFromUniqueId(shape.UniqueId));
            Assert.True(action.BelongsToDocument(document));
        }

        [Fact]
        public void TheVerifyContextsEditorGroupEditsEachObjectThroughOneEditor()
        {
            var project = CorePlatform.CreateProject();
            var group = CorePlatform.Get<IGroupEditorsManager>().CreateGroup();
            var editor = group.GetEditorDevice((project.Handle, project.Plc));

            // Asking twice for the same project handle and object gives the same editor.
            Assert.Same(editor, group.GetEditorDevice((project.Handle, project.Plc)));
            Assert.IsAssignableFrom<IDeviceObject>(editor.GetObject(true));
            group.SaveAllEditors(true);
        }

        [Fact]
        public void UpdatingAnEthernetModuleSwitchesOnTheEnableParameterItsNewDescriptionAdds()
        {
            // The old version has no parameter 16.
            DeviceObject old = Nx5000("1.0.1.11", false);
            // an Ethernet module of a Nexto controller with its CPU
            TestProject project = DiagramEditorViewTests.NextoProject();
            DiagramEditorViewTests.AddCpu(project, openEditor: false);
            Guid module = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), old, "NX5000", -1);
            // The newer description adds parameter 16, starting at "FALSE".
            DeviceObject updated = Nx5000("1.0.1.12", true);

            ((DeviceManager)CorePlatform.Get<IDeviceManager>()).UpdateDevice(project.Handle, module, updated);

            // After the update the parameter reads bool.TrueString, "True".
            Assert.Equal(bool.TrueString, updated.Connectors[0].HostParameterSet.GetParameter(16).Value);
        }

        private static DeviceObject Nx5000(string version, bool withEnable)
        {
            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 40065, Id = Evsatro.Devices.ShapeControllers.Modules.NX5000.DeviceIdentificationId, Version = version } };
            // The module type comes from EthernetHelper, and the connector is marked explicit.
            var connector = new Connector { Device = device, IsExplicit = true, ModuleType = Evsatro.Devices.Configurations.Helpers.EthernetHelper.ConnectorModuleType };
            connector.Add(1, "192.168.0.10");
            if (withEnable)
            {
                connector.Add(16, "FALSE");
            }

            device.Connectors.Add(connector);
            return device;
        }
    }
}
