/*
 * Tests for the device parts: version maps, device categories, IEC literal conversion, Ethernet
 * field checks, the device registry that builds diagram devices, bindings that read and write
 * device parameters, product lists and the language model providers of the init function blocks.
 * Most binding tests first write a device description with Install, add the device to a project
 * through ProfibusDevices, then load its bindings through the adapter factory and check values or
 * the adapter's Verifier. Tests that touch the registry or categories call ProductDef.Setup with
 * the folder above the test assembly first. Dispose closes every project after each test.
 */
using System.Linq;
using _3S.ElreVia.Core;
using CodeBase;
using Evsatro.Devices;
using Evsatro.DiagramEditor;
using Xunit;
using LM = _3S.ElreVia.Core.LanguageModel;

namespace Tests.Parts
{
    public class EvsatroDevicesTests : System.IDisposable
    {
        /// <summary>
        /// xUnit disposes the instance after each test, so each test starts with no open projects.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void OldVersionMapGivesTheSoftwareVersionOfAnOutdatedFirmware()
        {
            var map = CorePlatform.Get<IMappingDeviceVersions>();
            // A known id and firmware give the matching software version; an unknown firmware
            // gives the empty string, not null.
            Assert.Equal("3.32.300.00", map.GetOldSoftwareVersion("160E A003", "1.2.2.10"));
            Assert.Equal(string.Empty, map.GetOldSoftwareVersion("160E A003", "9.9.9.9"));
        }

        [Fact]
        public void CategoryTreeWalksTheHostCategoriesAndGivesTheDeviceImage()
        {
            CorePlatform.Get<IEngine>();
            // The categories read the OEM file of the program's folder, as the program sets it up.
            ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(typeof(EvsatroDevicesTests).Assembly.Location)));
            // The ancestors come in the order the assert lists them, and IsDescendetCategory is
            // true since the DP master category lies below the fieldbus devices category.
            Assert.Equal(new[] { DeviceCategories.ProfibusCategory, DeviceCategories.FieldbusDevicesCategory, DeviceCategories.DPSlaveCategory, DeviceCategories.ModulesCategory },
                DeviceCategories.GetCategoryAncestors(DeviceCategories.DPSlaveDeviceCategory));
            Assert.True(DeviceCategories.IsDescendetCategory(new[] { DeviceCategories.DPMasterCategory }, DeviceCategories.FieldbusDevicesCategory));
            // ToBitmap with size 2 gives an image 60 pixels wide; the cables category has no
            // image, so null.
            Assert.Equal(60, DeviceCategories.ToBitmap(DeviceCategories.DigitalIOInputCategory, 2, DeviceCategories.NextoFamilyId).Width);
            Assert.Null(DeviceCategories.ToBitmap(DeviceCategories.CablesCategory, 1, DeviceCategories.NextoFamilyId));
        }

        [Fact]
        public void ConvertHelperReadsAnIecLiteralAndRefusesOneOutOfRange()
        {
            CorePlatform.Get<IEngine>();
            var converter = Evsatro.Devices.Configurations.Helpers.ConvertHelper.ConverterFromIec;
            // 16#FFFF is 65535, the largest UInt16; 16#10000 is 65536, one over, so the conversion
            // returns false.
            Assert.True(Evsatro.Devices.Configurations.Helpers.ConvertHelper.ConvertToUInt16(converter, "16#FFFF", out ushort value));
            Assert.Equal(65535, value);
            Assert.False(Evsatro.Devices.Configurations.Helpers.ConvertHelper.ConvertToUInt16(converter, "16#10000", out value));
        }

        [Fact]
        public void PontoMigrationCachesASlaveWithItsNameAndConnectorParameters()
        {
            var project = CorePlatform.CreateProject();
            var slave = new _3S.ElreVia.DeviceObject.DeviceObject();
            // A connector of module type 7 carrying parameter 100 with value "3"; DeviceCache is
            // given the same type 7.
            slave.Connectors.Add(new _3S.ElreVia.DeviceObject.Connector { ModuleType = 7 }.Add(100, "3"));
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, System.Guid.NewGuid(), slave, "Slave", -1);

            // The cache is built after AddObject, since the name "Slave" is given only there.
            var cache = new Evsatro.Devices.ProjectUpdate.Profibus.ProfibusPonto.DeviceCache(slave, 7);

            Assert.Equal("Slave", cache.Name);
            Assert.Equal("3", cache.Parameters.GetParameter(100).Value);
        }

        [Fact]
        public void DeviceEditorWrapperWritesAParameterOfAProjectDevice()
        {
            var project = CorePlatform.CreateProject();
            var device = new _3S.ElreVia.DeviceObject.DeviceObject();
            // Connector id 2 holding one parameter; ParameterReference takes the connector id
            // first, then the parameter id.
            device.Connectors.Add(new _3S.ElreVia.DeviceObject.Connector { ConnectorId = 2, ModuleType = 7 }.Add(2147488000L, "FALSE"));
            var guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, System.Guid.NewGuid(), device, "Module", -1);

            var wrapper = CorePlatform.Get<CdsObjectsHelper.Editors.IDeviceEditorWrapperFactory>().Create(project.Handle, guid);
            wrapper.SetDataElementValue("TRUE", new DeviceBinding.ParameterReference(2, 2147488000L));
            // Save writes the change into the project object, which is why reading it again shows
            // "TRUE".
            wrapper.Save(true);

            var stored = (_3S.ElreVia.DeviceObject.IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, guid).Object;
            Assert.Equal("TRUE", stored.Connectors[0].HostParameterSet.GetParameter(2147488000L).Value);
            // Connector 2 has no parameter 1, so the wrapper holds no such data element.
            Assert.False(wrapper.ContainsDataElement(new DeviceBinding.ParameterReference(2, 1L)));
        }

        [Fact]
        public void EthernetDataKeepsTheErrorOfAFieldThatFailsItsCheckAndDropsAPassedOne()
        {
            // Fixed IP mode; the IP field is invalid since 300 lies above 255.
            var ethData = new Evsatro.Devices.Configurations.Helpers.EthernetData(Evsatro.Devices.Configurations.Helpers.IpMethodEnum.FixedIP, false);
            ethData.AddField(Evsatro.Devices.Configurations.Helpers.EthernetFieldsEnum.IpAActive, "IP", "192.168.0.300");
            ethData.AddField(Evsatro.Devices.Configurations.Helpers.EthernetFieldsEnum.SubnetMask, "Mask", "255.255.255.0");
            CodeBase.Helper.ErrorMessage error = null;
            System.Net.IPAddress address = null;
            Assert.False(CodeBase.Helper.NetworkHelper.CheckValidIPAddress(ethData.GetFieldValue(Evsatro.Devices.Configurations.Helpers.EthernetFieldsEnum.IpAActive), "IP", ref address, ref error));
            ethData.AddFieldErrorMessages(Evsatro.Devices.Configurations.Helpers.EthernetFieldsEnum.IpAActive, error);
            Assert.True(CodeBase.Helper.NetworkHelper.CheckValidSubnetMask(ethData.GetFieldValue(Evsatro.Devices.Configurations.Helpers.EthernetFieldsEnum.SubnetMask), ref address, ref error));
            // The subnet mask passes its check, so this call adds nothing and only the IP field's
            // message remains, prefixed with the field's label "IP".
            ethData.AddFieldErrorMessages(Evsatro.Devices.Configurations.Helpers.EthernetFieldsEnum.SubnetMask, error);
            var errors = ethData.GetAllErrorMessages;
            Assert.Single(errors);
            Assert.StartsWith("IP: ", errors[0].Value.FullMessage);
        }

        [Fact]
        public void APlcNoNextoSetDefinesIsANonNextoPlcAndAModuleIsNoPlc()
        {
            CorePlatform.Get<IEngine>();
            // Same id and version; type 4096 counts as a PLC, type 40065 does not.
            Assert.True(NonNextoDeviceHelper.IsNonNextoPlcDevice(new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = 4096, Id = "0000 0099", Version = "1.0.0.0" }));
            Assert.False(NonNextoDeviceHelper.IsNonNextoPlcDevice(new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = 40065, Id = "0000 0099", Version = "1.0.0.0" }));
        }

        [Fact]
        public void ACpuAndAModuleGetTheirParametersBoundAndABadAddressIsRefused()
        {
            var project = CorePlatform.CreateProject();
            var cpuId = Evsatro.Devices.ShapeControllers.CompactPlcs.XP315.DeviceIdentificationId;
            var moduleId = Evsatro.Devices.ShapeControllers.Modules.NX4000.DeviceIdentificationId;
            // The CPU's IP address, mask and gateway are written as byte lists, which the binding
            // reads back as dotted text.
            Install("xp315", cpuId, "<Connector ModuleType='40' Role='Child' Interface='Nexto.ETH'>" + Parameter(1, "[192, 168, 0, 10]")
                + Parameter(2, "[255, 255, 255, 0]") + Parameter(3, "[192, 168, 0, 1]") + Parameter(0x14, "FALSE") + "</Connector>");
            Install("nx4000", moduleId, "<Connector ModuleType='40' Role='Child' Interface='Nexto.CYTATRO'>" + Parameter(0x61001000, "2") + Parameter(0x61001001, "1") + "</Connector>");
            var cpuGuid = ProfibusDevices.Add(project, project.Plc, 4098, cpuId, "CPU");
            ProfibusDevices.Add(project, project.Plc, 4098, moduleId, "Rack");

            // The registry knows both kinds by their ids, with the data each keeps.
            ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(typeof(EvsatroDevicesTests).Assembly.Location)));
            Assert.Equal(typeof(Evsatro.Devices.DeviceData.CompactPlcs.XP315Data), DeviceBuilder.FindDeviceById(cpuId).DeviceDataType);
            Assert.IsType<Evsatro.Devices.ShapeControllers.Modules.NX4000>(DeviceBuilder.FindDeviceById(moduleId));

            // ScanTypesFromAssembly collects the binding types of the device assembly, and
            // LoadDevices gives a binding for each device of the project they apply to.
            var factory = CorePlatform.Get<DeviceBinding.IDeviceAdapterFactory>();
            var adapter = (CodeBase.DeviceBinding.DeviceAdapter)factory.Create(factory.ScanTypesFromAssembly(typeof(DeviceBuilder).Assembly));
            var bindings = adapter.LoadDevices(project.Handle, false, true).ToList();
            var net = bindings.OfType<Evsatro.Devices.ModuleBindings.CPUs.XP315Net1Binding>().Single();
            var rack = bindings.OfType<Evsatro.Devices.ModuleBindings.Modules.NX4000ParametersBinding>().Single();

            Assert.Equal("192.168.0.10", net.IpAddress);
            // The module's parameter 0x61001000 holds "2", read as rack number 2.
            Assert.Equal(2, rack.RackNumber);
            net.IpAddress = "192.168.0.300";
            // An octet of 300 makes the verifier refuse the binding.
            Assert.False(adapter.Verifier(net, false));
        }

        [Fact]
        public void TheModuleToolFindsAModuleOfTheRegistryByNameAndRefusesACpuAndABadSlot()
        {
            CorePlatform.Get<IEngine>();
            ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(typeof(EvsatroDevicesTests).Assembly.Location)));

            // The lower-case name still finds the module type; "305" splits into 3 and 5.
            Assert.IsType<Evsatro.Devices.ShapeControllers.Modules.NX4000>(NextoDeviceTool.GetNextoModuleByName("nx4000"));
            Assert.Equal((3, 5), NextoDeviceTool.ParseCytatroSlot("305"));
            // A CPU name is no module and "-1" is no slot, so both throw the tool's exception.
            Assert.Throws<NextoDeviceToolException>(() => NextoDeviceTool.GetNextoModuleByName("NX3030"));
            Assert.Throws<NextoDeviceToolException>(() => NextoDeviceTool.ParseCytatroSlot("-1"));
        }

        [Fact]
        public void TheRegistryMakesEachKindOfDeviceWithItsShapeAndDataAndNoneForAnUnknownId()
        {
            CorePlatform.Get<IEngine>();
            ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(typeof(EvsatroDevicesTests).Assembly.Location)));
            var configuration = Evsatro.Devices.DeviceData.Configuration.CreateEmpty();

            // Each name gives a device whose shape has that name, whose data has the given unique
            // id, and whose data the configuration holds by that id.
            foreach (var name in new[] { "NX3030", "NX4000", "NX9001", "NX9202", "NX8000" })
            {
                var id = System.Guid.NewGuid();
                var device = DeviceBuilder.CreateDeviceFromTypeName(name, id, configuration);
                Assert.Equal(name, device.Shape.Name);
                Assert.Equal(id, device.Data.UniqueId);
                Assert.Same(device.Data, configuration.GetDevice(id));
                // The device of a diagram shape is found again by the shape's name.
                Assert.Equal(device.DeviceDataType, DeviceBuilder.GetDataTypeForShape(device.Shape.ShapeObject));
            }

            // NX9202 is a cable, so its shape is a routable connector.
            var cable = (Evsatro.Devices.ShapeControllers.DevicesBase.CableBase)DeviceBuilder.CreateDeviceFromTypeName("NX9202", System.Guid.NewGuid(), configuration);
            Assert.IsType<Nevron.Diagram.NRoutableConnector>(cable.Shape.ShapeObject);
            DeviceBuilder.ProtectFromDelete(cable);
            // The device rebuilt from the same data has delete protection, so ProtectFromDelete
            // keeps the protection in the data.
            Assert.True(((Nevron.Diagram.NShape)DeviceBuilder.CreateDeviceFromData(cable.Data).Shape.ShapeObject).Protection.Delete);
            // An unknown id gives null rather than an exception.
            Assert.Null(DeviceBuilder.CreateDeviceFromId("0000 FFFF", System.Guid.NewGuid(), configuration));
        }

        [Fact]
        public void TheProductListNamesTheRackOfAModuleWithTheModulesInIt()
        {
            var project = CorePlatform.CreateProject(new _3S.ElreVia.DeviceObject.DeviceObject { DeviceInfo = new _3S.ElreVia.DeviceObject.DeviceInfo { Name = "PLC" } });
            var engine = CorePlatform.Get<IEngine>();
            // The engine is given a frame when it has none.
            engine.Frame = engine.Frame ?? new _3S.ElreVia.Frame.Frame();
            ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(typeof(EvsatroDevicesTests).Assembly.Location)));
            var configuration = Evsatro.Devices.DeviceData.Configuration.CreateEmpty();
            var rackGuid = System.Guid.NewGuid();
            var moduleId = Evsatro.Devices.ShapeControllers.Modules.NX4000.DeviceIdentificationId;
            // The description's order number "NX4000" is the name the product list shows for the
            // module.
            Install("nx4000", moduleId, "<OrderNumber>NX4000</OrderNumber><Connector ModuleType='40' Role='Child' Interface='Nexto.CYTATRO'></Connector>");
            var moduleGuid = ProfibusDevices.Add(project, project.Plc, 4098, moduleId, "Module");
            var rack = DeviceBuilder.CreateDeviceFromTypeName("NX9001", rackGuid, configuration);
            var module = DeviceBuilder.CreateDeviceFromTypeName("NX4000", moduleGuid, configuration);
            // The link goes both ways: the module's parent is the rack, and the rack's first slot
            // holds the module.
            module.Data.ParentUniqueId = rackGuid;
            ((Evsatro.Devices.DeviceData.DevicesBase.RackDataBase)rack.Data).Slots[0] = moduleGuid;

            // The configuration is kept in the project's auxiliary file, where the product list reads it.
            var file = new System.IO.MemoryStream();
            // A DiagramEditor element holding the configuration and an empty Positions element,
            // the form the product list reads from the auxiliary file of the PLC.
            using (var writer = System.Xml.XmlWriter.Create(file))
            {
                writer.WriteStartElement("DiagramEditor");
                configuration.SaveToStream(writer);
                writer.WriteElementString("Positions", string.Empty);
                writer.WriteEndElement();
            }
            file.Seek(0, System.IO.SeekOrigin.Begin);
            CorePlatform.ObjectMgr.PutAuxiliaryFileEntry(project.Handle, Evsatro.Devices.DeviceData.Configuration.GetAuxiliaryFileName(project.Plc), file);

            // Asking for the module gives one product: the rack named after its type, holding that
            // one module.
            var products = Evsatro.Devices.Products.ProductHelper.GetProducts(project.Handle, moduleGuid, Evsatro.Devices.Products.ProductOptions.None).ToList();
            var listed = Assert.IsType<Evsatro.Devices.Products.Rack>(Assert.Single(products));
            Assert.Equal("NX9001", listed.Name);
            Assert.Equal("NX4000", Assert.Single(listed.Modules).Name);
        }

        [Fact]
        public void TheProfibusProductListPlacesTheModulesOfAHeadWithoutExpansionListAndLeavesOutItsVirtualModule()
        {
            var project = CorePlatform.CreateProjectWithCpu(new _3S.ElreVia.DeviceObject.DeviceObject());
            var master = new _3S.ElreVia.DeviceObject.DeviceObject { DeviceInfo = new _3S.ElreVia.DeviceObject.DeviceInfo { Name = "Master", Categories = new[] { DeviceCategory.Profibus } } };
            // The Profibus category and master connector mark this device as the network master
            // whose heads are listed.
            master.Connectors.Add(new _3S.ElreVia.DeviceObject.Connector { ModuleType = 32, ConnectorRole = _3S.ElreVia.DeviceObject.ConnectorRole.Master });
            var masterGuid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, System.Guid.NewGuid(), master, "Master", -1);
            // A Nexto head whose rack parameters are there but whose expansion-module list (P15032) has no sub-elements.
            var slots = new _3S.ElreVia.DeviceObject.SlotAdapter(System.Guid.NewGuid(), System.Guid.NewGuid());
            // The head's parameters, with the empty one as the expansion-module list; the slot
            // adapter gives it two module slots.
            var connector = new _3S.ElreVia.DeviceObject.Connector { ModuleType = 35, ConnectorRole = _3S.ElreVia.DeviceObject.ConnectorRole.Parent }
                .Add(327681, "1").Add(2231369729, "2").Add(2147487760, string.Empty).Add(2231369728, "0");
            connector.AdapterList.Add(slots);
            var head = new _3S.ElreVia.DeviceObject.DeviceObject { DeviceInfo = new _3S.ElreVia.DeviceObject.DeviceInfo { Name = "Head", OrderNumber = "NX5110" } };
            head.Connectors.Add(connector);
            var headGuid = CorePlatform.ObjectMgr.AddObject(project.Handle, masterGuid, System.Guid.NewGuid(), head, "Head", -1);
            // NJ9999 is the Nexto-Jet virtual placeholder module.
            foreach (var (guid, order) in new[] { (slots.Modules[0], "NJ9999"), (slots.Modules[1], "NX2020") })
            {
                var module = new _3S.ElreVia.DeviceObject.DeviceObject { DeviceInfo = new _3S.ElreVia.DeviceObject.DeviceInfo { Name = order, OrderNumber = order } };
                CorePlatform.ObjectMgr.AddObject(project.Handle, headGuid, guid, module, order, -1);
            }

            var products = Evsatro.Devices.Products.ProductHelper.GetProfibusProducts(project.Handle, false, false).ToList();

            // The rack lists the head and both modules in slot order, the placeholder included.
            Assert.Equal(new[] { "NX5110", "NJ9999", "NX2020" }, Assert.IsType<Evsatro.Devices.Products.Rack>(products[0]).Modules.Select(m => m.Name));
            // The products after the rack leave the placeholder out.
            Assert.Equal(new[] { "NX5110", "NX2020" }, products.Skip(1).Select(p => p.Name));
        }

        [Fact]
        public void TheCallbackProviderBuildsItsListAndFunctionBlockWithItsMethodsAndRefusesNoApplication()
        {
            var project = CorePlatform.CreateProject();
            // The provider for the PLC stub and the application; its model is read as XML.
            var provider = (_3S.ElreVia.Core.LanguageModel.IStructuredLanguageModelProvider)Evsatro.Devices.FunctionBlocks.CallbackVfInitFactory.Create(project.Stub(project.Plc), project.ActiveApplication);

            var model = System.Xml.Linq.XElement.Parse(((_3S.ElreVia.Core.LanguageModel.ILanguageModelProvider)provider.GetStructuredLanguageModel(new _3S.ElreVia.Core.LanguageModel.LanguageModelBuilder())).GetLanguageModel());

            Assert.Contains("Callback_vfInit_FB", (string)model.Element("global-interface").Element("interface"));
            var fb = model.Elements("pou").Single(p => (string)p.Attribute("name") == "Callback_vfInit_FB");
            // The block's methods are the pous whose parent-id is the block's id, in this order.
            Assert.Equal(new[] { "EventCallback", "FB_Init", "FB_Exit", "RegisterEvent", "UnregisterEvent" },
                model.Elements("pou").Where(p => (string)p.Attribute("parent-id") == (string)fb.Attribute("id")).Select(p => (string)p.Attribute("name")));
            // An empty application guid is refused with an ArgumentException or a type derived
            // from it.
            Assert.ThrowsAny<System.ArgumentException>(() => Evsatro.Devices.FunctionBlocks.CallbackVfInitFactory.Create(project.Stub(project.Plc), System.Guid.Empty));
        }

        [Fact]
        public void TheFunctionProvidersBuildTheInitFunctionAndItsCallForTheProjectsCpuAndRefuseABadHandle()
        {
            // The CPU module below the PLC device the application stands under; its option to initialise the function blocks is on.
            var cpu = new _3S.ElreVia.DeviceObject.DeviceObject();
            cpu.Connectors.Add(new _3S.ElreVia.DeviceObject.Connector { ConnectorId = 1, ModuleType = 40 }.Add(0x8500000F, "TRUE"));
            var project = CorePlatform.CreateProjectWithCpu(cpu);

            // This provider is built from the project handle, not from a stub.
            var provider = (_3S.ElreVia.Core.LanguageModel.IStructuredLanguageModelProvider)Evsatro.Devices.FunctionBlocks.FunctionLanguageModelFactory.Create(project.Handle, project.ActiveApplication);
            var model = System.Xml.Linq.XElement.Parse(((_3S.ElreVia.Core.LanguageModel.ILanguageModelProvider)provider.GetStructuredLanguageModel(new _3S.ElreVia.Core.LanguageModel.LanguageModelBuilder())).GetLanguageModel());

            var function = model.Elements("pou").Single();
            Assert.Equal("FunctionFBInt", (string)function.Attribute("name"));
            Assert.Contains("FUNCTION FunctionFBInt : INT", (string)function.Element("interface"));

            // The init function block's method calls it, as the CPU's option asks.
            provider = (_3S.ElreVia.Core.LanguageModel.IStructuredLanguageModelProvider)Evsatro.Devices.FunctionBlocks.ExecuteAllVFInitLanguageModelFactory.Create(project.Stub(project.Plc), project.ActiveApplication);
            model = System.Xml.Linq.XElement.Parse(((_3S.ElreVia.Core.LanguageModel.ILanguageModelProvider)provider.GetStructuredLanguageModel(new _3S.ElreVia.Core.LanguageModel.LanguageModelBuilder())).GetLanguageModel());
            // Reads the body of the one pou with the given name; Single throws when there is none
            // or more than one.
            string Body(string method) => (string)model.Elements("pou").Single(p => (string)p.Attribute("name") == method).Element("body");
            Assert.Equal("FunctionFBInt();", Body("Execute_All_VFInit"));

            // FB_Init keeps each event's handles in the block, and FB_Exit hands the same ones back.
            foreach (string handles in new[] { "m_hEvent_All_VFinit_NextoRetain", "m_hEvent_All_VFinit_MemRetain" })
            {
                // FB_Init takes each event's handles as outputs (=>) into the members, and FB_Exit
                // passes the same members back as inputs (:=).
                Assert.Contains("hEventHandle => " + handles + ", hCallbackHandle => " + handles + "Callback);", Body("FB_Init"));
                Assert.Contains("UnregisterEvent(hEventHandle := " + handles + ", hCallbackHandle := " + handles + "Callback);", Body("FB_Exit"));
            }

            // A handle of -1 is refused with ArgumentOutOfRangeException.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => Evsatro.Devices.FunctionBlocks.FunctionLanguageModelFactory.Create(-1, project.ActiveApplication));
        }

        [Fact]
        public void TheInitPathsHoldAPlainInstanceOfAListedBlockInAProgram()
        {
            // A program PLC_PRG with one variable ev of type EvFB, which is on the list of blocks
            // to look for.
            var program = new Pou { OrgName = "PLC_PRG", POUType = LM.Operator.Program, All = new LM.IVariable[] { new Var("ev", "EvFB") } };
            var paths = new Evsatro.Devices.FunctionBlocks.FunctionBlockInstancesPathGetter(program, new System.Collections.Generic.List<string> { "EvFB" }, new System.Text.StringBuilder()).GetFullPath(program);
            // Each instance path ends with a dot and a new line, so one instance gives
            // "PLC_PRG.ev." and one new line.
            Assert.Equal("PLC_PRG.ev." + System.Environment.NewLine, paths.ToString());
        }

        /// <summary>A POU's signature; as the precompile context it knows no type's signature.</summary>
        private sealed class Pou : LM.ISignature, LM.IPreCompileContext
        {
            public string OrgName { get; set; }
            public string Name => OrgName;
            public LM.Operator POUType { get; set; }
            public LM.IVariable[] All { get; set; }
            public LM.IVariable[] Constant => new LM.IVariable[0];
            public System.Guid ObjectGuid => System.Guid.Empty;
            public System.Guid MessageGuid => System.Guid.Empty;
            public bool HasAttribute(string stAttribute) => false;
            public bool GetFlag(LM.SignatureFlag flag) => false;
            /// <summary>
            /// Only this POU counts among all signatures, and no GVL signatures exist.
            /// </summary>
            public LM.ISignature[] AllSignatures => new LM.ISignature[] { this };
            public LM.ISignature[] GVLSignatures => new LM.ISignature[0];
            /// <summary>
            /// A lookup by name or guid gives null, so no type's signature can be found.
            /// </summary>
            public LM.ISignature GetSignature(string name) => null;
            public LM.ISignature GetSignature(System.Guid objectGuid) => null;
            public LM.IPreCompileScope CreatePrecompileScope(System.Guid objectGuid) => null;
        }

        /// <summary>A variable of a user-defined type, neither retain nor persistent; it stands for its type and the type's name too.</summary>
        private sealed class Var : LM.IVariable, LM.IUserdefType2, LM.IVariableExpression
        {
            private readonly string _typeName;
            public Var(string name, string typeName) { OrgName = name; _typeName = typeName; }
            public string OrgName { get; }
            public string Name => OrgName;
            /// <summary>
            /// Through IVariableExpression the name is the type name, while Name gives the variable
            /// name.
            /// </summary>
            string LM.IVariableExpression.Name => _typeName;
            public override string ToString() => _typeName;
            /// <summary>
            /// Each type property returns this object, so the variable is its own type, original
            /// type and base type.
            /// </summary>
            public LM.IType Type => this;
            LM.ICompiledType LM.IExpression.Type => this;
            public LM.ICompiledType OriginalType => this;
            public LM.ICompiledType BaseType => this;
            public LM.TypeClass Class => LM.TypeClass.Userdef;
            public LM.IExpression NameExpression => this;
            public int SignatureId => 0;
            public int Size(object scope) => 0;
            public LM.IDirectVariable Address => null;
            public LM.ISourcePosition SourcePosition => null;
            public bool HasFlag(LM.VarFlag flag) => false;
            /// <summary>
            /// With no flag set, the variable is a plain instance.
            /// </summary>
            public bool GetFlag(LM.VarFlag flag) => false;
            public LM.IExpression Initial => null;
        }

        [Fact]
        public void AProfibusHeadReadsAndWritesItsGroupFlagsAsBitsOfOneByte()
        {
            var project = CorePlatform.CreateProject();
            string headId = ProfibusHelper.NX5210DeviceId;
            // The head's parameter set holds "5" in its group component.
            Install("nx5210", headId, "<Connector ModuleType='40' Role='Child' Interface='Common.DP'>" + Parameter(327681, "3") + Parameter(524288, "FALSE")
                + "<Parameter ParameterId='327680' Type='TSlavePrmSet'>" + Component("minTsdr", "11") + Component("stationStatus", "136") + Component("wdFact1", "1")
                + Component("wdFact2", "1") + Component("group", "5") + "</Parameter></Connector>");
            var head = ProfibusDevices.Add(project, project.Plc, 4098, headId, "Head");
            var factory = CorePlatform.Get<DeviceBinding.IDeviceAdapterFactory>();
            var adapter = (CodeBase.DeviceBinding.DeviceAdapter)factory.Create(new[] { typeof(Evsatro.Devices.ModuleBindings.Profibus.Heads.Nexto.NX5210DpParametersBinding) });
            var binding = (Evsatro.Devices.ModuleBindings.Profibus.Heads.Nexto.NX5210DpParametersBinding)adapter.LoadDevices(project.Handle, head, false).Single();

            // 5 is binary 0101, so groups 1 and 3 are on; turning on group 2 sets the next bit and
            // gives 0111, which is 7.
            Assert.Equal(new[] { true, false, true, false }, new[] { binding.GroupEnabled1, binding.GroupEnabled2, binding.GroupEnabled3, binding.GroupEnabled4 });
            binding.GroupEnabled2 = true;
            adapter.SaveDevice(binding);

            Assert.Equal("7", ProfibusDevices.Connector(project, head, 40).HostParameterSet.GetParameter(327680).SubElements["group"].Value);
        }

        [Fact]
        public void AnXpCpuGetsItsFastInputsBoundAndAnInterruptTheInputModeDoesNotAllowIsRefused()
        {
            var project = CorePlatform.CreateProject();
            var cpuId = Evsatro.Devices.ShapeControllers.CompactPlcs.XP325.DeviceIdentificationId;
            // FI00's configuration parameter holds "7", read as CounterQuadrature2x; the counter's
            // interrupt is on.
            Install("xp325", cpuId, "<Connector ModuleType='40' Role='Child' Interface='Nexto.IO'>" + Parameter(0x80000201, "7") + Parameter(0x80000204, "1")
                + Parameter(0x80000205, "7") + Parameter(0x80000209, "0") + Parameter(0x8000020D, "0") + "</Connector>");
            ProfibusDevices.Add(project, project.Plc, 4098, cpuId, "CPU");
            ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(typeof(EvsatroDevicesTests).Assembly.Location)));

            var factory = CorePlatform.Get<DeviceBinding.IDeviceAdapterFactory>();
            var adapter = (CodeBase.DeviceBinding.DeviceAdapter)factory.Create(factory.ScanTypesFromAssembly(typeof(DeviceBuilder).Assembly));
            var fastInputs = adapter.LoadDevices(project.Handle, false, true).OfType<Evsatro.Devices.ModuleBindings.CPUs.XP325IoFastInputsBinding>().Single();

            // A quadrature counter may raise the comparer's interrupt; a plain digital input may not.
            Assert.Equal(Evsatro.Devices.ModuleBindings.CPUs.FastInputConfiguration.CounterQuadrature2x, fastInputs.FI00Configuration);
            Assert.True(adapter.Verifier(fastInputs, false));
            fastInputs.FI00Configuration = Evsatro.Devices.ModuleBindings.CPUs.FastInputConfiguration.DigitalInput;
            fastInputs.FI01Configuration = Evsatro.Devices.ModuleBindings.CPUs.FastInputConfiguration.DigitalInput;
            // With both inputs plain digital inputs, the counter 0 interrupt is no longer allowed,
            // so the verifier refuses.
            Assert.False(adapter.Verifier(fastInputs, false));
            fastInputs.Counter00Interrupt = Evsatro.Devices.ModuleBindings.CPUs.CounterInterruptConfiguration.Disabled;
            // With the interrupt disabled, the same inputs pass.
            Assert.True(adapter.Verifier(fastInputs, false));
        }

        [Fact]
        public void ANexto3003FastInputAt200kHzLocksTheNextInputToTheSameMode()
        {
            var project = CorePlatform.CreateProject();
            var cpuId = Evsatro.Devices.ShapeControllers.Modules.NX3003.DeviceIdentificationId;
            // FI00 and FI01 both hold "3", the same mode, so the binding is valid at first.
            Install("nx3003", cpuId, "<Connector ModuleType='40' Role='Child' Interface='Nexto.IO'>" + Parameter(0x80000201, "3") + Parameter(0x80000205, "3")
                + Parameter(0x80000209, "0") + Parameter(0x8000020D, "0") + Parameter(0x80000204, "0") + Parameter(0x80000208, "0") + Parameter(0x8000020C, "0")
                + Parameter(0x80000210, "0") + "</Connector>");
            var cpu = ProfibusDevices.Add(project, project.Plc, 4098, cpuId, "CPU");
            var factory = CorePlatform.Get<DeviceBinding.IDeviceAdapterFactory>();
            var adapter = (CodeBase.DeviceBinding.DeviceAdapter)factory.Create(new[] { typeof(Evsatro.Devices.ModuleBindings.CPUs.NX3003IoFastInputsBinding) });
            var fastInputs = (Evsatro.Devices.ModuleBindings.CPUs.NX3003IoFastInputsBinding)adapter.LoadDevices(project.Handle, cpu, false).Single();

            Assert.True(adapter.Verifier(fastInputs, false));
            fastInputs.FI01Configuration = Evsatro.Devices.ModuleBindings.CPUs.FastInputConfiguration.DigitalInput;
            // FI01 alone changed to a digital input no longer matches FI00's mode, so the verifier
            // refuses.
            Assert.False(adapter.Verifier(fastInputs, false));
        }

        [Fact]
        public void AProfibusAnalogModuleReadsItsInputTypesFromTheUserParameterBytesAndWritesThemBack()
        {
            var project = CorePlatform.CreateProject();
            string headId = ProfibusHelper.NX5110DeviceId;
            // The module's user parameter bytes, with 4 in byte 3.
            Install("nx5110nx6000", headId, "<Connector ModuleType='36' Role='Child'><Parameter ParameterId='327681' Type='TModulePrm'>"
                + "<Component Identifier='userParameter' Type='std:STRING'><Default>[0, 1, 0, 4, 0, 0, 0, 0, 0, 0, 0]</Default></Component></Parameter></Connector>");
            // The module is added from the head's description and given the extra argument "6".
            var module = ProfibusDevices.Add(project, project.Plc, 4098, headId, "NX6000", "6");
            var factory = CorePlatform.Get<DeviceBinding.IDeviceAdapterFactory>();
            var adapter = (CodeBase.DeviceBinding.DeviceAdapter)factory.Create(new[] { typeof(Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5110.NX5110NX6000DpParametersGridBinding) });
            var grid = (Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5110.NX5110NX6000DpParametersGridBinding)adapter.LoadDevices(project.Handle, module, false).Single();

            // Byte 3 holds the first input's type in its low bits.
            Assert.Equal(Evsatro.Devices.ModuleBindings.Enums.InputTypeEnumReduced.Current_p4_to_p20mA, grid.Input00Type);
            grid.Input01Type = Evsatro.Devices.ModuleBindings.Enums.InputTypeEnumReduced.Voltage_n10_to_p10Vdc;
            adapter.SaveDevice(grid);

            // Input01Type was written as 2 into byte 4; every other byte is unchanged.
            Assert.Equal("[0, 1, 0, 4, 2, 0, 0, 0, 0, 0, 0]", ProfibusDevices.Connector(project, module, 36).HostParameterSet.GetParameter(327681).SubElements["userParameter"].Value);
        }

        [Fact]
        public void InstallingAProfibusSlaveWithUserParameterDataGivesItsDescriptionTheSyncBitAndTheUserParameters()
        {
            // The repository's folder of the slave's type, with the slave's GSD file (5 bytes of user
            // parameter data, sync mode) and device.xml.
            string parent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));
            // The folder layout is type, then id, then version, matching the identification used
            // below.
            string folder = System.IO.Path.Combine(parent + @"\33", "0815 0001", "1.2.3");
            System.IO.Directory.CreateDirectory(folder);
            // The GSD file declares sync mode support and 5 bytes of user parameter data.
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "slave.gsd"), "#Profibus_DP\nRevision = \"1\"\nHardware_Release = \"2\"\nSoftware_Release = \"3\"\nSync_Mode_supp = 1\nMax_User_Prm_Data_Len = 5\n");
            string xml = System.IO.Path.Combine(folder, "device.xml");
            System.IO.File.WriteAllText(xml, "<DeviceDescription><Types namespace='local'><StructType name='TSlavePrmData'><Component identifier='stationStatus' type='std:BYTE' /></StructType></Types>"
                + "<Parameter ParameterId='327680' type='local:TSlavePrmData'><Default><Element name='stationStatus'>0</Element></Default></Parameter></DeviceDescription>");
            try
            {
                var slave = new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = 33, Id = "0815 0001", Version = "1.2.3" };
                // The handler is called directly with a null sender; the source is the parent
                // folder's URI, below which it finds the slave's folder.
                Evsatro.Devices.DeviceData.DevicesBase.ProfibusDataBase.DescriptionInstalled(null, new _3S.ElreVia.DeviceObject.DeviceRepositoryEventArgs(slave, new _3S.ElreVia.DeviceObject.RepositorySource(new System.Uri(parent).AbsoluteUri)));

                var elements = System.Xml.Linq.XDocument.Load(xml).Descendants("Element").ToList();
                // stationStatus goes from 0 to 32, so only bit 5 is set; a userPrmData element is
                // added beside it.
                Assert.Equal("32", elements.Single(e => (string)e.Attribute("name") == "stationStatus").Value);
                Assert.Contains(elements, e => (string)e.Attribute("name") == "userPrmData");
            }
            finally
            {
                // Removes the type folder and everything written below it.
                System.IO.Directory.Delete(parent + @"\33", true);
            }
        }

        /// <summary>
        /// One BYTE component of a struct parameter, with its default value.
        /// </summary>
        private static string Component(string name, string value) =>
            "<Component Identifier='" + name + "' Type='std:BYTE'><Default>" + value + "</Default></Component>";

        [Fact]
        public void TheSoeBindingOfAnNx3030MapsItsAutomaticSoeVariable()
        {
            var project = CorePlatform.CreateProject();
            Install("nx3030soe", "00CE 3030", "<Connector ModuleType='40' Role='Child' Interface='Nexto.NX3030'>" + Parameter(2147484931L, "SoeEvents") + "</Connector>");
            ProfibusDevices.Add(project, project.Plc, 4098, "00CE 3030", "CPU");

            var factory = CorePlatform.Get<DeviceBinding.IDeviceAdapterFactory>();
            var adapter = (CodeBase.DeviceBinding.DeviceAdapter)factory.Create(factory.ScanTypesFromAssembly(typeof(DeviceBuilder).Assembly));
            var soe = adapter.LoadDevices(project.Handle, false, true).OfType<Evsatro.DiagramEditor.Bindings.SoeBinding>().Single();

            // The scan finds the SOE binding as the subtype for this CPU id.
            Assert.IsType<Evsatro.Devices.ModuleBindings.CPUs.SOE.SoeVariableVeltebexForNX3030>(soe);
            Assert.Equal("SoeEvents", soe.SoeVariableName);
        }

        [Fact]
        public void AnNj6005ReadsEachInputTypeFromItsOwnParameter()
        {
            var project = CorePlatform.CreateProject();
            var id = Evsatro.Devices.ShapeControllers.Modules.NJ6005.DeviceIdentificationId;
            // Input 00's type is 0x61001000 (4 to 20 mA); every other parameter of the module is 0.
            Install("nj6005", id, "<Connector ModuleType='40' Role='Child' Interface='Nexto.CYTATRO'>"
                + string.Concat(Enumerable.Range(0, 16).Select(i => Parameter(0x61001000 + i, i == 0 ? "4" : "0"))) + "</Connector>");
            var module = ProfibusDevices.Add(project, project.Plc, 4098, id, "NJ6005");
            var factory = CorePlatform.Get<DeviceBinding.IDeviceAdapterFactory>();
            var adapter = (CodeBase.DeviceBinding.DeviceAdapter)factory.Create(new[] { typeof(Evsatro.Devices.ModuleBindings.Modules.NJ6005ParametersBinding) });
            var binding = (Evsatro.Devices.ModuleBindings.Modules.NJ6005ParametersBinding)adapter.LoadDevices(project.Handle, module, false).Single();

            Assert.Equal(Evsatro.Devices.ModuleBindings.Enums.InputTypeEnumNextoJet.Current_p4_to_p20mA, binding.Input00Type);
        }

        /// <summary>
        /// The id is written in decimal, so Parameter(0x14, ...) writes ParameterId='20'.
        /// </summary>
        private static string Parameter(long id, string value) =>
            "<Parameter ParameterId='" + id + "' Type='std:STRING'><Default>" + value + "</Default></Parameter>";

        private static void Install(string file, string id, string connector)
        {
            // The Devices folder beside the test assembly; a second Install with the same file
            // name overwrites the first.
            string folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(EvsatroDevicesTests).Assembly.Location), "Devices");
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, file + ".xml"), "<DeviceDescription><DeviceIdentification><Type>4098</Type><Id>" + id
                + "</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>" + file + "</Name>" + connector + "</DeviceDescription>");
        }

        [Fact]
        public void IoMappingTakesAPlainVariableNameAndRefusesALiteral()
        {
            CorePlatform.Get<IEngine>();
            Assert.False(Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers.UtilIoMapping.IsInvalidValue("Motor_On"));
            // A plain variable name is accepted; an IEC literal such as 16#FF is refused.
            Assert.True(Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers.UtilIoMapping.IsInvalidValue("16#FF"));
        }
    }
}
