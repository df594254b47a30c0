/*
 * Tests for the Hadron power supplies: a module object, built by hand or from an installed
 * description, must yield the matching data class, the current it supplies and a diagram shape
 * whose connector ports follow the description. InstallPowerSupplies writes two XML descriptions
 * into a Devices folder beside the test assembly. The registry tests and the editor tests call it
 * before the devices loader runs, so the loader can find them. Each class disposes by closing
 * every open platform project, so no test sees the state of another.
 */
using System;
using System.Linq;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Hadron.Devices.DeviceData.Modules.PowerSupply;
using Nevron.Diagram;
using Xunit;

namespace Tests.Parts
{
    public class HadronDevicesTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void APowerSupplyModuleSuppliesTheCurrentItsDeviceNames()
        {
            var project = CorePlatform.CreateProject();
            var module = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "074B HX8100" } };
            // The child connector carries parameter 2231369728 with the value "2000". The
            // installed descriptions name that parameter id Current, and HX8100Data reads the
            // value back through the object's guid.
            module.Connectors.Add(new Connector { ConnectorRole = ConnectorRole.Child }.Add(2231369728L, "2000"));
            var guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), module, "HX8100", -1);
            var configuration = Configuration.CreateEmpty();
            // Binding the configuration to the project handle and PLC lets HX8100Data find the
            // object added above by its guid.
            configuration.SetProjectHandleAndTargetId(project.Handle, project.Plc);

            var data = new HX8100Data(guid, configuration);

            // A module draws current (negative); a power supply gives it (positive).
            Assert.Equal(2000, data.CurrentConsumption);
        }

        [Fact]
        public void TheRegistryMakesEachPowerSupplyWithItsDataAndAPortForEachConnectorOfItsDescription()
        {
            // Resolving the engine first brings up the platform for this test, which creates no
            // project of its own.
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            InstallPowerSupplies();
            // The loader runs after InstallPowerSupplies, so the two descriptions just written are
            // among the devices that DeviceBuilder can create by type name.
            new Evsatro.DiagramEditor.DevicesLoader().OnAllSystemInstancesAvailable();
            var configuration = Configuration.CreateEmpty();

            var hx8100 = DeviceBuilder.CreateDeviceFromTypeName("HX8100", Guid.NewGuid(), configuration);
            var hx8120 = DeviceBuilder.CreateDeviceFromTypeName("HX8120", Guid.NewGuid(), configuration);

            // DeviceId comes from the description's Id element, which is "074B " followed by the
            // type name.
            Assert.Equal("074B HX8100", hx8100.DeviceId);
            Assert.IsType<HX8100Data>(hx8100.Data);
            Assert.IsType<HX8120Data>(hx8120.Data);
            // The connector area's ports follow the description's order: "In" first, on top.
            var area = ((NGroup)hx8120.Shape.ShapeObject).Shapes.Cast<NShape>().Single(s => s.Name == "Connectors");
            var ports = area.Ports.Cast<NPort>().ToList();
            // Port names join the connector name with its Order value, not its parameter id. "In"
            // has id 2 but order 1, giving In_1, and "Out" has id 1 but order 2, giving Out_2.
            // Type 0 maps to Inward and type 1 to Outward.
            Assert.Equal(new[] { "Connector:In_1", "Connector:Out_2" }, ports.Select(p => p.Name));
            Assert.Equal(new[] { Nevron.Diagram.PortType.Inward, Nevron.Diagram.PortType.Outward }, ports.Select(p => p.Type).ToArray());
            Assert.True(ports[0].Location.Y < ports[1].Location.Y);
        }

        /// <summary>The two power supplies' descriptions (of a vendor the editor takes, with the current they give and their connectors).</summary>
        internal static void InstallPowerSupplies()
        {
            // CreateDirectory does nothing if the folder exists and WriteAllText overwrites, so
            // repeated calls from several tests leave the same two files.
            string folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(HadronDevicesTests).Assembly.Location), "Devices");
            System.IO.Directory.CreateDirectory(folder);
            foreach (string name in new[] { "HX8100", "HX8120" })
            {
                // Both descriptions share type 40065 and category 48000 and differ only in name
                // and Id. The Current parameter defaults to 4000, which a device added without its
                // own value reports. Because Out is listed before In, the port order the registry
                // test checks can only come from the Order component.
                System.IO.File.WriteAllText(System.IO.Path.Combine(folder, name + ".xml"), "<DeviceDescription><DeviceIdentification><Type>40065</Type><Id>074B " + name
                    + "</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>" + name + "</Name><Vendor>" + Evsatro.Devices.Configurations.Helpers.DeviceHelper.VendorVeltebex
                    + "</Vendor><Category>48000</Category><Connector ModuleType='40' Role='Child'><Parameter ParameterId='2231369728' Type='std:INT'><Name>Current</Name><Default>4000</Default></Parameter>"
                    + "<ParameterSection><Name>Connectors</Name>" + ConnectorParameter(1, "Out", 2, 1) + ConnectorParameter(2, "In", 1, 0) + "</ParameterSection></Connector></DeviceDescription>");
            }
        }

        /// <summary>
        /// Builds one entry of the Connectors section: the parameter id and connector name, plus
        /// Order and Type components that hold the given numbers as defaults.
        /// </summary>
        private static string ConnectorParameter(int id, string name, int order, int type) =>
            "<Parameter ParameterId='" + id + "'><Name>" + name + "</Name><Component Identifier='Order'><Default>" + order
            + "</Default></Component><Component Identifier='Type'><Default>" + type + "</Default></Component></Parameter>";
    }

    public class HadronDevicesEditorTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void APowerSupplyDroppedOnTheEditorIsAddedBelowTheCpuWithItsShapeAndData()
        {
            HadronDevicesTests.InstallPowerSupplies();
            var project = DiagramEditorViewTests.NextoProject();
            new Evsatro.DiagramEditor.DevicesLoader().OnAllSystemInstancesAvailable();
            MasterTool.MasterToolOEMCustomization.ConfigureCustomization();
            Key.LicenseKey.SetDefaultProduct(null);
            Key.SoftwareInformation.Instance.License = null;
            var editor = (Evsatro.DiagramEditor.DiagramEditorWrapper)CorePlatform.Get<Evsatro.DiagramEditor.IDiagramEditorService>().OpenDiagramEditorIfNeeded(project.Handle);
            DiagramEditorViewTests.AddCpu(project);
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>().CommandManager.GetCommand(new Guid("{5dbced76-44c3-4238-b2ea-82c85092cd63}")).ExecuteBatch(new string[0]);
            var library = (Evsatro.DiagramEditor.LibraryBrowserWrapper)CorePlatform.Get<_3S.ElreVia.Core.IEngine>().Frame.GetViews(CodeBase.Guids.ObjectGuids.LibraryBrowserFactoryGuid)[0];
            // The library offers a Hadron module only below a Hadron CPU; the master is the one it would make.
            Assert.Null(DiagramEditorViewTests.FindMaster(library, "HX8100"));
            // The master is built by hand from the registered device's shape, since the assertion
            // above shows the library offers none here.
            var device = DeviceBuilder.DeviceList.Single(d => d.Name == "HX8100");
            var master = new Nevron.UI.WinForm.Controls.NMaster((Nevron.Diagram.INDiagramElement)Evsatro.DiagramEditor.Base.Extension.GetShape(device), Nevron.GraphicsCore.NGraphicsUnit.Pixel, device.Name, device.Description);

            // The drop point (300, 40) is the location the module's Rect child is compared with
            // below.
            editor.View.Drop(master, new Nevron.GraphicsCore.NPointF(300, 40));

            // Assert.Single checks that the drop added exactly one object below the CPU and
            // returns its guid for the data lookup.
            var module = Assert.Single(CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, project.Cpu).SubObjectGuids);
            Assert.IsType<HX8100Data>(editor.Configuration.GetDevice(module));
            var shape = editor.View.Document.ActiveLayer.OfType<NGroup>().Single(s => s.Name == "HX8100");
            // the module's body (ShapeHelper's) moved with it to where it was dropped
            Assert.Equal(new Nevron.GraphicsCore.NPointF(300, 40), shape.Shapes.Cast<NShape>().Single(s => s.Name == "Rect").Location);
        }

        [Fact]
        public void APowerSupplyTheDeviceAddCommandPutsBelowTheCpuShowsInTheOpenEditorWithTheCurrentItGives()
        {
            HadronDevicesTests.InstallPowerSupplies();
            var project = DiagramEditorViewTests.NextoProject();
            new Evsatro.DiagramEditor.DevicesLoader().OnAllSystemInstancesAvailable();
            DiagramEditorViewTests.AddCpu(project);
            var editor = (Evsatro.DiagramEditor.DiagramEditorWrapper)CorePlatform.Get<Evsatro.DiagramEditor.IDiagramEditorService>().OpenDiagramEditorIfNeeded(project.Handle);

            // The arguments are the project handle, the parent CPU, -1, and then the type, Id,
            // version and name of the HX8120 description. Nothing sets the Current parameter, so
            // the device keeps the description default of 4000.
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>().CommandManager.GetCommand(new Guid("{B3FFC7BE-394A-4e9c-8E85-2FE445849EF6}"))
                .ExecuteBatch(new[] { project.Handle.ToString(), project.Cpu.ToString(), "-1", "40065", "074B HX8120", "1.0.0.0", "HX8120" });

            var module = Assert.Single(CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, project.Cpu).SubObjectGuids);
            var data = Assert.IsType<HX8120Data>(editor.Configuration.GetDevice(module));
            Assert.Equal(4000, data.CurrentConsumption);
            // The open editor must show the new device as one group named after its type, without
            // the test adding it to the diagram.
            Assert.Single(editor.View.Document.ActiveLayer.OfType<NGroup>(), s => s.Name == "HX8120");
        }
    }
}
