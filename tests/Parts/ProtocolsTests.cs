/*
 * Runs xUnit tests against the started platform for the protocol parts: the IEC 104 device
 * category chain, the mapping adjuster service and its arguments, the IEC 104 address range, the
 * diagnostic variable lists written on save, and the object modification guard with its object
 * service. Each test reaches the static platform through CorePlatform and builds its own project.
 * Dispose closes everything after each test. The helper classes at the end carry TypeGuid or bind
 * attributes, and the tests expect the platform to pick them up.
 * TestDiagnosticSettings.ProjectHandle must be set before a save for the diagnostic lists of that
 * project to be written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using CodeBase.Gvl;
using _3S.ElreVia.VarDeclObject;
using Iec104.Common;
using Protocols.AdjustingMappings;
using Protocols.Categories;
using Protocols.Diagnostic;
using Protocols.PreventModification;
using DependencyInjection.Services;
using Xunit;

namespace Tests.Parts
{
    public class ProtocolsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test and disposes it afterwards, so CloseAll runs
        /// after each test and no project is left in the shared static platform for the next one.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void Iec104CategoriesHangBelowEachOtherInTheCatalogue()
        {
            // Called only for its side effect before ComponentManager.Singleton is used; the
            // returned manager is not kept.
            CorePlatform.Get<IObjectManager>();
            // Walks the chain upward: each category's ParentDeviceCategory is the type guid from
            // which the next higher category is created.
            IDeviceCategory client = ComponentManager.Singleton.CreateInstance<IDeviceCategory>(Iec104EthernetClientCategory.CategoryGuid);
            IDeviceCategory ethernet = ComponentManager.Singleton.CreateInstance<IDeviceCategory>(client.ParentDeviceCategory);
            IDeviceCategory iec104 = ComponentManager.Singleton.CreateInstance<IDeviceCategory>(ethernet.ParentDeviceCategory);

            // The category codes are compared in child-to-parent order: client, then ethernet,
            // then the IEC 104 root.
            Assert.Equal(new[] { 43415, 43410, 43400 }, new[] { client.Category, ethernet.Category, iec104.Category });
            // An empty parent guid marks the top of the chain.
            Assert.Equal(Guid.Empty, iec104.ParentDeviceCategory);
            Assert.Equal("IEC 104 Ethernet client", client.Name);
        }

        [Fact]
        public void AdjusterServiceFormatsTheArgumentsOfEachMapping()
        {
            CorePlatform.Get<IObjectManager>();
            // Looks up the implementations of the interface by its full name; Single fails the
            // test unless exactly one is registered.
            Guid serviceGuid = ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IMappingAdjusterService).FullName).Single();
            var service = ComponentManager.Singleton.CreateInstance<IMappingAdjusterService>(serviceGuid);

            // Two initializer strings give two mappings, and {0} in the template stands for the
            // expression of one mapping.
            IMappingAdjustArgs args = service.CreateArguments(AdjustingOptions.InitAtStart, new[] { "(Id := 1)", "(Id := 2)" }, "pMapping := ADR({0})");

            Assert.Equal(2, args.MappingCount);
            // Tracing the template: "pMapping := ADR({0})" with "MAP[1]" in place of {0} gives
            // "pMapping := ADR(MAP[1])".
            Assert.Equal("pMapping := ADR(MAP[1])", args.GetMappingArguments("MAP[1]"));
        }

        [Fact]
        public void AdjusterArgumentsNeedABaseTemplate()
        {
            // A base template of whitespace only is expected to be rejected; ThrowsAny also
            // accepts types derived from ArgumentException.
            Assert.ThrowsAny<ArgumentException>(() => new MappingAdjustArgs(AdjustingOptions.None, new string[0], " "));
        }

        [Fact]
        public void Iec104RangeTakesTheAddressLimitsOfTheDescription()
        {
            var project = CorePlatform.CreateProject();
            // Adds one device with two entries: parameter 102 holds address 100 and parameter 103
            // holds address 200.
            var device = TestIec104Mapping.AddDevice(project, "100", "200");
            var adapter = new DeviceAdapter(new[] { typeof(TestIec104Mapping) });
            // The second loaded binding is the entry with address 200, which is the Index the
            // range takes below.
            var second = (TestIec104Mapping)adapter.LoadDevices(project.Handle, device, false).ElementAt(1);

            var range = new Iec104AddressMapRange(second);

            // MinIndex and MaxIndex equal the MinValue "1" and MaxValue "16777215" that AddDevice
            // puts on each ObjectAddress.
            Assert.Equal(new[] { 200, 1, 1, 16777215 }, new[] { range.Index, range.RowOffset, range.MinIndex, range.MaxIndex });
            // Both sides are sorted, so the grouping is compared as a set and not in any fixed
            // order.
            Assert.Equal(Iec104.Client.Iec104ClientCommon.AllClientTypes.OrderBy(t => t), range.Grouping.OrderBy(t => t));
        }

        [Fact]
        public void SavingRewritesTheDiagnosticListsOfTheController()
        {
            var plc = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4096, Id = "TEST 0DIA", Version = "1.0.0.0" } };
            TestProject project = CorePlatform.CreateProject(plc);
            // Set before the first save so that TestDiagnosticSettings.IsMatch accepts this
            // project only. The field is static and keeps this value until another test assigns
            // it.
            TestDiagnosticSettings.ProjectHandle = project.Handle;
            var store = CorePlatform.Get<IStoreDiagnosticVariable>();
            // The variable yields DG_Pump only for this controller's stub and the System kind.
            store.Add(new TestDiagnosticVariable(project.Plc));

            CorePlatform.ObjectMgr.SaveProject(project.Handle);
            // Captured before the setting is switched, because the next save rewrites the lists.
            string diagnostics = GvlText(project, "Diagnostics");
            // Switches the store to separate lists, so the second save is expected to write
            // DG_Pump into System_Diagnostics.
            store.SetIsSeparateDiagnosticVariablesToProject(true);
            try
            {
                CorePlatform.ObjectMgr.SaveProject(project.Handle);
                Assert.Contains("DG_Pump", GvlText(project, "System_Diagnostics"));
            }
            finally
            {
                // The store is shared across the platform, so the default is restored even when
                // the assertion above fails.
                store.SetIsSeparateDiagnosticVariablesToProject(false);
            }

            // Checks the text of the first save, which used the default setting.
            Assert.Contains("DG_Pump : T_DIAG_PUMP;", diagnostics);
        }

        [Fact]
        public void TheServicesContainerHandsOutTheGuardAndTheStore()
        {
            // Execute runs the lambda with a service provider and returns the tuple. The asserts
            // check that the provider hands out the same instances as CorePlatform.Get.
            var (guard, store) = CorePlatform.Get<IRunScope>().Execute(services => (services.GetService<IPreventObjectModification>(), services.GetService<IStoreDiagnosticVariable>()));

            Assert.Same(CorePlatform.Get<IPreventObjectModification>(), guard);
            Assert.Same(CorePlatform.Get<IStoreDiagnosticVariable>(), store);
        }

        [Fact]
        public void TheGuardResumesAfterTheOutermostSuspension()
        {
            var guard = new PreventObjectModification();
            Guid gvl = Guid.NewGuid();

            // Suspensions are counted per guid. After two suspends and one resume the list is
            // still suspended, and only the second resume lifts it.
            guard.Suspend(gvl);
            guard.Suspend(gvl);
            guard.Resume(gvl);
            Assert.True(guard.IsSuspended(gvl));
            guard.Resume(gvl);
            Assert.False(guard.IsSuspended(gvl));
        }

        [Fact]
        public void PluginDevicesGetTheirDiagnosticVariableInTheList()
        {
            var plc = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 4096, Id = "TEST 0DIB", Version = "1.0.0.0" } };
            TestProject project = CorePlatform.CreateProject(plc);
            TestDiagnosticSettings.ProjectHandle = project.Handle;
            // The Id matches TestDiagnosticDrive's DeviceBind, and the connector's "Test.Diag"
            // interface matches its ConnectorBind.
            var drive = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "TEST 0D1A" } };
            // Parameter 1 starts as an empty ST string; the save is expected to fill it with the
            // path of the drive's variable.
            var connector = new Connector { Interface = "Test.Diag" }.Add(1, "''");
            ((ICustomItemList2)connector.CustomItems).Add("<DiagnosticVarType>T_DIAG_DRIVE</DiagnosticVarType>", -1);
            drive.Connectors.Add(connector);
            // Added below the controller, where the save looks for devices with diagnostics.
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), drive, "Drive", -1);

            CorePlatform.ObjectMgr.SaveProject(project.Handle);

            // The type comes from the DiagnosticVarType custom item, and the name follows the
            // object name "Drive".
            Assert.Contains("DG_Drive : T_DIAG_DRIVE;", GvlText(project, "Diagnostics"));
            // The parameter now points at the variable through the list it was written to.
            Assert.Contains("Diagnostics.DG_Drive", connector.GetParameter(1).Value);
        }

        [Fact]
        public void BuildPutsTheMappingTableOfEachAdjustedDevice()
        {
            // Without a user list, the adjuster's generated list is expected to be built.
            string gvl = BuildAdjusted(false);

            // Distinct drops a model that is stored under several keys, and Single requires
            // exactly one model to mention the list.
            string model = ComponentManager.Singleton.GetSystemInstance<LanguageModelManager>().LanguageModels.Values.Distinct().Single(m => m.Contains(gvl));
            // Two initializers give bounds 0..1, with the upper bound being the count minus one.
            Assert.Contains("MAP : ARRAY [0..1] OF IoDrvPelritoModbus.SYMBOLIC_MAPPING_SETTINGS := [\n(Id := 1),\n(Id := 2)", model);
            // The loop runs over both elements and puts gvl.MAP[count] in place of {0} in the
            // factory's "Adjust(ADR({0}))".
            Assert.Contains("FOR count := 0 TO 1 BY 1 DO\nAdjust(ADR(" + gvl + ".MAP[count]))", model);
        }

        [Fact]
        public void AUserListOfTheTableNameKeepsTheAdjusterOut()
        {
            string gvl = BuildAdjusted(true);

            // Once a user list holds the table's name, no language model mentions the list, so
            // nothing is generated for the adjuster.
            Assert.DoesNotContain(ComponentManager.Singleton.GetSystemInstance<LanguageModelManager>().LanguageModels.Values, m => m.Contains(gvl));
        }

        /// <summary>Builds a project with a device the test adjuster adjusts, its table's name taken by a list of the application or not.</summary>
        private static string BuildAdjusted(bool userList)
        {
            // The device is named TestMappingAdjusterFactory.DeviceName, so the factory returns
            // two mappings for it.
            ProfibusDevices.Install();
            TestProject project = CorePlatform.CreateProject();
            Guid head = ProfibusDevices.Add(project, project.Plc, ProfibusDevices.Slave, "PB 0003", TestMappingAdjusterFactory.DeviceName);
            // The list name is built from the device guid with dashes turned into underscores,
            // since a dash is not allowed in an identifier, for example GVL_MAP_0a1b..._....
            string gvl = "GVL_MAP_" + head.ToString().Replace('-', '_');
            // The name is lower-cased, so the test expects the clash with the table's name to be
            // found regardless of case.
            if (userList)
                CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new _3S.ElreVia.GVLObject.GVLObject(), gvl.ToLowerInvariant(), -1);
            ProfibusSlaveHostTests.Build();
            return gvl;
        }

        private static string GvlText(TestProject project, string name)
        {
            // Finds the list by name below the active application and returns the text of its
            // declaration document.
            IMetaObjectStub gvl = CodeObject.Finder.GetGvlFrom(project.Stub(project.ActiveApplication), name);
            return ((ITextVarDeclObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, gvl.ObjectGuid).Object).TextDocument.Text;
        }

        [Fact]
        public void TheRegisteredGuardKeepsTheNameAndPlaceOfAGuardedObject()
        {
            TestProject project = CorePlatform.CreateProject();
            // The task configuration is the parent object of the project's task.
            Guid taskConfig = project.Stub(project.Task).ParentObjectGuid;
            // Guards the structure of task configuration objects; the predicate limits the guard
            // to this project.
            CorePlatform.Get<IPreventObjectModification>().Add(typeof(_3S.ElreVia.TaskConfig.ITaskConfigObject), ModificationOption.ObjectStructure, stub => stub.ProjectHandle == project.Handle);

            // Rename and remove change the structure and are refused.
            Assert.ThrowsAny<Exception>(() => CorePlatform.ObjectMgr.RenameObject(project.Handle, taskConfig, "Tasks"));
            Assert.ThrowsAny<Exception>(() => CorePlatform.ObjectMgr.RemoveObject(project.Handle, taskConfig));
            // Opening the object for modification still succeeds, because only the name and place
            // are guarded, not the content.
            Assert.NotNull(CorePlatform.ObjectMgr.GetObjectToModify(project.Handle, taskConfig));
        }

        [Fact]
        public void AnObjectServiceKeepsOneGuardedListUnderEachPlc()
        {
            TestProject project = CorePlatform.CreateProject();
            // The service keeps a list named GVL_Service in a SystemGVLs folder. It is created as
            // a file, updated by attribute mark, and blocked from modification.
            IObjectService service = CorePlatform.Get<IPreventObjectModification>().CreateObjectService(Guid.NewGuid(), "#Test_Gvl", "GVL_Service", "SystemGVLs",
                ModificationOption.CreateObjectFile | ModificationOption.UpdateObjectByAttributeMark | ModificationOption.BlockObjectModification, ObjectType.Gvl);

            // The first call creates the list empty. The second replaces its text, and its
            // callback sets AddAttributeSubsequent on the object being edited.
            service.UpdateObjectFromPlc(project.Stub(project.Plc), "VAR_GLOBAL\nEND_VAR", null, null);
            service.UpdateObjectFromPlc(project.Stub(project.Plc), "VAR_GLOBAL\n\tx : INT;\nEND_VAR", null, editor => ((_3S.ElreVia.GVLObject.IGVLObject4)editor.GetObjectToModify().Object).AddAttributeSubsequent = true);

            // Single proves that the two updates kept one list instead of adding a second.
            CodeObject.ObjectRef gvl = service.GetObjects(project.Handle).Single();
            IMetaObjectStub stub = project.Stub(gvl.ObjectGuid);
            var list = (_3S.ElreVia.GVLObject.GVLObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, gvl.ObjectGuid).Object;
            Assert.Equal("SystemGVLs", project.Stub(stub.ParentObjectGuid).Name);
            Assert.Equal("VAR_GLOBAL\n\tx : INT;\nEND_VAR", list.TextDocument.Text);
            Assert.True(list.AddAttributeSubsequent);
            // BlockObjectModification makes the rename fail.
            Assert.ThrowsAny<Exception>(() => CorePlatform.ObjectMgr.RenameObject(project.Handle, gvl.ObjectGuid, "Other"));
        }
    }

    /// <summary>Claims the diagnostic lists of the test's project only.</summary>
    [TypeGuid("{4B1E7C20-5D93-4A6F-B8E2-0C7D9F3A6E15}")]
    public class TestDiagnosticSettings : IDiagnosticVariableSettings
    {
        /// <summary>
        /// -1 is held until a test assigns the handle of its project.
        /// </summary>
        internal static int ProjectHandle = -1;

        public bool IsSupported => true;

        public bool IsMatch(int projectHandle) => projectHandle == ProjectHandle;
    }

    /// <summary>The tests' plug-in whose device bindings with diagnostics get a system diagnostic variable.</summary>
    [TypeGuid("{7E3A9C15-2B64-4D08-9F1E-6C5B0A2D8E47}")]
    public class TestDiagnosticPlugin : IDiagnosticVariableFormPluginProvider
    {
        /// <summary>
        /// System is the kind that TestDiagnosticVariable answers to.
        /// </summary>
        public DiagnosticKind DiagnosticKind => DiagnosticKind.System;
    }

    /// <summary>A drive of the tests' own device type with its diagnostic variable (parameter 1 of "Test.Diag").</summary>
    [DeviceBind("TEST 0D1A")]
    [ConnectorBind("Test.Diag")]
    public class TestDiagnosticDrive : DeviceBinding.IDeviceDiagnostic
    {
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Bound to parameter 1 of the "Test.Diag" connector, which the save fills with the
        /// variable path.
        /// </summary>
        [ParameterBind(1)]
        public string DiagnosticVariable { get; set; }

        /// <summary>
        /// Stores the object this binding was loaded for.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject) => MetaObject = metaObject;
    }

    /// <summary>A system diagnostic variable of the test's controller.</summary>
    public class TestDiagnosticVariable : IDiagnosticVariable
    {
        private readonly Guid _plc;

        public TestDiagnosticVariable(Guid plc) => _plc = plc;

        public IEnumerable<IVarDeclaration> GetVariables(IMetaObjectStub targetStub, DiagnosticKind diagnosticKind, string gvlName)
        {
            // Any other target or kind yields an empty sequence.
            if (targetStub.ObjectGuid == _plc && diagnosticKind == DiagnosticKind.System)
            {
                // The name carries the list name as a prefix, joined with a dot.
                yield return new GvlVarDeclaration(gvlName + ".DG_Pump", "T_DIAG_PUMP");
            }
        }
    }

    /// <summary>The tests' adjuster factory: two mappings for each device of its name.</summary>
    [TypeGuid("{C3D5E7F9-1A2B-4C6D-8E0F-A1B2C3D4E5F6}")]
    public class TestMappingAdjusterFactory : IMappingAdjusterFactory, IMappingAdjuster
    {
        internal const string DeviceName = "Adjusted head";

        /// <summary>
        /// The same instance serves as the adjuster for every controller.
        /// </summary>
        public IMappingAdjuster CreateFromReference(IMetaObjectStub plcStub) => this;

        public IMappingAdjustArgs CreatesMappingAdjustArguments(IMetaObjectStub deviceStub)
        {
            // Gives two mappings only to a device named exactly DeviceName (an ordinal,
            // case-sensitive comparison). Any other device gets null.
            return deviceStub.Name == DeviceName ? new MappingAdjustArgs(AdjustingOptions.InitAtStart, new[] { "(Id := 1)", "(Id := 2)" }, "Adjust(ADR({0}))") : null;
        }
    }

    /// <summary>An IEC 104 mapping row of the tests' own device: list header 100, entries from 102 on.</summary>
    [DeviceBind("TEST 0104")]
    [ConnectorBind("Test.Iec104")]
    [ParametersListHeader(100)]
    public class TestIec104Mapping : IDeviceBinding, IDeviceIndexed, IIec104MappingBinding
    {
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Set by the loader for each loaded entry.
        /// </summary>
        public int Index { get; set; }

        [ParameterBind("ObjectAddress")]
        public int ObjectAddress { get; set; }

        /// <summary>
        /// Each row covers one address.
        /// </summary>
        public int Size => 1;

        public string Range => ObjectAddress.ToString();

        public void SetDeviceBinding(IMetaObject metaObject) => MetaObject = metaObject;

        /// <summary>
        /// Builds a device whose list header, parameter 100, says that entries start at parameter
        /// 102, with at most 8 of them. Entry i becomes parameter 102 + i with its address limited
        /// to 1..16777215. Returns the guid of the object added below the controller.
        /// </summary>
        internal static Guid AddDevice(TestProject project, params string[] addresses)
        {
            var connector = new Connector { Interface = "Test.Iec104" };
            var header = new Parameter { Id = 100 };
            header.AddSubElement("FirstParameterId", "DWORD", "102");
            header.AddSubElement("MaxCount", "DWORD", "8");
            connector.Add(header);
            for (int i = 0; i < addresses.Length; i++)
            {
                var entry = new Parameter { Id = 102 + i };
                Parameter address = entry.AddSubElement("ObjectAddress", "UDINT", addresses[i]);
                address.MinValue = "1";
                address.MaxValue = "16777215";
                connector.Add(entry);
            }

            var device = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "TEST 0104" } };
            device.Connectors.Add(connector);
            return CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), device, "Iec104", -1);
        }
    }
}
