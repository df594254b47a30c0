/*
 * Regenerates the Modbus TCP head's I/O setup before each compile and device login. It checks that
 * the rack holds only I/O modules, forces the main task interval, adds a hidden global variable
 * list to the language model, and rewrites two data types, a mapped global variable list and each
 * I/O channel's variable mapping. A nested Generator walks the CPU module and then each I/O
 * channel in rack, slot and channel-type order. As it goes it builds declaration rows and Modbus
 * holding-register mappings and advances a per-area address counter, so the order of calls fixes
 * every address. The collected rows are written once into a GVL at the end, and the mappings go to
 * a Modbus server device that is found or created on the CPU, while IsUpdating stays raised for
 * the update.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using CodeBase.Extensions;
using CodeBase.Guids;
using CodeBase.Helper;
using CodeBase.Messages;
using CodeBase.Objects;
using CodeObject;
using DeviceBinding;
using Modbus.Server;
using Protocols.PreventModification;
using Evsatro.Devices;
using Evsatro.Devices.Configurations;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.DiagramEditor.Specials.IOsConnector;
using Evsatro.Resources;
using Evsatro.Utilities.IecVar;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DutObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.STObject;
using _3S.ElreVia.TaskConfig;
using _3S.ElreVia.VarDeclObject;

#pragma warning disable 618

namespace Evsatro.DiagramEditor.Specials.ModbusTcpHeads
{
    /// <summary>
    /// Registered as a system instance; initialization hooks the update into the compile and login
    /// events and publishes the component manager's instance through Instance.
    /// </summary>
    [TypeGuid("51fa9e7b-3f96-444a-a38f-8d73ca043629")]
    [SystemInterface("Evsatro.DiagramEditor.Specials.ModbusTcpHeads.UpdateIoMappings")]
    public class UpdateIoMappings: ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Carries a message that UpdateMappings turns into a project-level compile error instead
        /// of letting it propagate.
        /// </summary>
        public class UpdateIoMappingsException : Exception
        {
            public UpdateIoMappingsException(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// Null until OnAllSystemInstancesAvailable runs, so UpdateTcpHead may only be called after
        /// initialization.
        /// </summary>
        public static UpdateIoMappings Instance { get; private set; }

        /// <summary>
        /// Union type name used as the declared type of byte-sized channels; AddVariable maps such
        /// variables to Modbus through their IoWord member and the channel mappings address their
        /// IoBytes bytes.
        /// </summary>
        public const string UnionTypeName = "IO_WORD_BYTES";
        /// <summary>
        /// Fixed object GUIDs let ForceUpdateObject find the same objects on every run and update
        /// them in place rather than adding new ones.
        /// </summary>
        public static readonly Guid UnionTypeGuid = new Guid("c9e910c4-e8bf-4b16-a5f2-28981403e474");

        public const string BytesStructTypeName = "IO_BYTES";
        public static readonly Guid BytesStructTypeGuid = new Guid("72829229-9e72-43d8-9f4d-ca8c4793ca62");

        /// <summary>
        /// Name and GUID of the generated global variable list holding every mapped variable;
        /// DeclareVariables rewrites its whole text on each update.
        /// </summary>
        public const string MappedGvlName = "IoModbusMapped";
        public static readonly Guid MappedGvlGuid = new Guid("006591b1-7038-4860-8a66-ee23f7e715ec");

        /// <summary>
        /// Name given to the Modbus server device when CreateModbusServer has to add one.
        /// </summary>
        private const string ModbusServerName = "MODBUS_Symbol_Server";
        /// <summary>
        /// Identity of the hidden list added through LanguageModelProvider rather than as a project
        /// object; HasGVL checks this GUID so the list is added at most once.
        /// </summary>
        private static readonly Guid GlobalGvlGuid = new Guid("0f9b8cfb-9da6-40f7-8e5b-e05ef2fe513a");
        private const string GlobalGvlName = "IoModbusGlobal";
        /// <summary>
        /// UpdateMainTask forces the task named MainTask to this interval and unit, giving T#10ms.
        /// </summary>
        private const int MainTaskInterval = 10;
        private const string MainTaskIntervalUnit = "ms";

        /// <summary>
        /// Parameter type suffixes of bit-string channels; GetVariableMapping maps such a channel
        /// into one byte of the union, picked by the last character of the variable name.
        /// </summary>
        private static readonly string[] BitStringTypes = { "TBitStringInputByte0", "TBitStringInputByte1", "TBitStringOutputByte0", "TBitStringOutputByte1" };

        /// <summary>
        /// Declaration text for the hidden list, parsed as an interface snippet by
        /// CreateGlobalVariableList.
        /// </summary>
        private const string GlobalGvlContent =
            @"
            VAR_GLOBAL
                HeadMbusMappedDiagUpdate: UpdateDiagsToMODBUS;
            END_VAR";

        /// <summary>
        /// True only while UpdateMappings runs its update steps; the finally block clears it even
        /// when an exception escapes.
        /// </summary>
        public bool IsUpdating { get; private set; }

        /// <summary>
        /// Both handlers call UpdateMappings, which returns at once unless the primary project has
        /// a Modbus TCP head working as fieldbus head.
        /// </summary>
        public void OnAllSystemInstancesAvailable ()
        {
            AP.Deps.EventMgr.BeforeCompile += (s, e) => { UpdateMappings(); };
            AP.Deps.OnlineMgr.BeforeDeviceLogin += (s, e) => { UpdateMappings(); };

            Instance = ComponentManager.Singleton.GetSystemInstance<UpdateIoMappings>();
        }

        [Obsolete("MULTI-TARGET.")]
        public static void UpdateTcpHead()
        {
            Instance.UpdateMappings();
        }

        /// <summary>
        /// Registers LanguageModelProvider so the hidden IoModbusGlobal list becomes part of the
        /// active application's language model.
        /// </summary>
        private static void AddGvlForHiddenVariables (IProject project)
        {
            AP.Deps.LanguageModelMgr.PutLanguageModel(new LanguageModelProvider(project), true);
        }
        
        /// <summary>
        /// Runs the whole regeneration for one project: data types, Generator passes over the CPU
        /// and every channel, per-device mapping writes, and finally the mapped GVL and the Modbus
        /// server.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private static void UpdateAllIoMappings (IProject project)
        {
            // The bytes struct is written before the union type, and both exist before
            // DeclareVariables writes a GVL that uses IO_WORD_BYTES.
            ForceUpdateObject<IDUTObject>(project, BytesStructTypeGuid, BytesStructTypeName, Files.UpdateIoMappings_DutIoBytesContent);
            ForceUpdateObject<IDUTObject>(project, UnionTypeGuid, UnionTypeName, Files.UpdateIoMappings_DutIoWordBytesContent);
            
            string applicationName = AP.Deps.ObjectMgr.GetMetaObjectStub(project.Handle, project.ActiveApplication).Name;

            // One Generator gathers all declarations, mappings and address counters for this run,
            // so its methods must be called in the order below.
            var generator = new Generator();
            // IO connector variables get their Modbus mappings first, so they take the lowest
            // input and output register addresses.
            generator.IncludeIoConnectorMappings(project.Handle);

            // Called with a null parameter, GetVariableMapping only emits the CPU head's
            // diagnostic array and returns null, which puts the head diagnostics at the first
            // diagnostic register, 20001.
            var cpuModule = (ModuleDataBase)Configuration.FindDevice (CoDeSysDeviceHelper.GetCpuDevice(project.Handle).MetaObject);
            generator.GetVariableMapping(applicationName, cpuModule, null);
            
            // Flattens each I/O module into its connectors' input and output host parameters,
            // sorts them by rack, slot and channel type, and computes each mapping inside Select.
            // GetVariableMapping is stateful, so the sort order fixes all addresses and headers;
            // GroupBy reads the whole sequence before yielding its first group, so every mapping
            // is generated before any device is edited.
            foreach (var m in AP.Deps.ObjectMgr
                .GetAllDevices(project.Handle)
                .Select(device => new {device, moduleData = Configuration.FindDevice(device.MetaObject) as ModuleDataBase})
                .Where(a => a.moduleData != null && CoDeSysDeviceHelper.IsIoModule(a.device))
                .SelectMany(a => a.device.Connectors.Cast<IConnector>(), (a, connector) => new { a, connector })
                .SelectMany(a1 => a1.connector.HostParameterSet.Cast<IParameter10>(), (a1, parameter) => new { a1, parameter })
                .Where(a2 => a2.parameter.ChannelType == ChannelType.Input || a2.parameter.ChannelType == ChannelType.Output)
                .OrderBy (a2 => a2.a1.a.moduleData.RackNum)
                .ThenBy(a2 => a2.a1.a.moduleData.RackSlot)
                .ThenBy(a2 => a2.parameter.ChannelType)
                .Select(a2 => new { a2.a1.a.device.MetaObject, ConnectorId = a2.a1.connector.ConnectorId, ParameterId = a2.parameter.Id, VariableMapping = generator.GetVariableMapping(applicationName, a2.a1.a.moduleData, a2.parameter) })
                .GroupBy(mapping => mapping.MetaObject)
                .Select(g => new { MetaObject = g.Key, Mappings = g }))
            {
                // One editor per device; all its channels are written before a single Save.
                var deviceEditor = new DeviceEditor (m.MetaObject);
                // Collects whether any channel's mapping actually changed; a single change is kept
                // through later unchanged channels by the |= below.
                var storeValue = false;
                foreach (var mapping in m.Mappings)
                {
                    storeValue |= StoreIoMappingData(deviceEditor.GetDataElement(mapping.ConnectorId, mapping.ParameterId, null, true), mapping.VariableMapping);
                }
                deviceEditor.Save(storeValue);
            }

            // Must run last, because declarations are padded to the maximum name and address
            // lengths collected across all earlier calls.
            generator.DeclareVariables(project);
        }

        /// <summary>
        /// Leaves exactly one variable mapping pointing at the given name with CreateVariable off,
        /// and reports whether anything differed. For example, with three existing mappings the
        /// last two are removed (a change) and the first is rewritten; an empty list gets one new
        /// mapping, which also counts as a change.
        /// </summary>
        private static bool StoreIoMappingData(IDataElement dataElement, string variableMappingName)
        {
            var dataChanged = false;

            // Removes trailing entries until one remains; each removal counts as a change.
            while (dataElement.IoMapping.VariableMappings.Count > 1)
            {
                dataElement.IoMapping.VariableMappings.RemoveAt(dataElement.IoMapping.VariableMappings.Count - 1);
                dataChanged = true;
            }

            if (dataElement.IoMapping.VariableMappings.Count == 1)
            {
                var variableMapping = dataElement.IoMapping.VariableMappings[0];
                // The case-sensitive name check and the CreateVariable check both run before the
                // values are overwritten.
                dataChanged |= variableMapping.Variable != variableMappingName;
                dataChanged |= variableMapping.CreateVariable;
                variableMapping.Variable = variableMappingName;
                variableMapping.CreateVariable = false;
            }
            else
            {
                dataElement.IoMapping.VariableMappings.AddMapping(variableMappingName, false);
                dataChanged = true;
            }

            return dataChanged;
        }

        /// <summary>
        /// Writes the text only when it differs ordinally from the current document, so an
        /// identical rewrite returns false and the caller can save without flagging a change.
        /// </summary>
        private static bool SetVarDeclContent(IVarDeclObject varDeclObject, string content)
        {
            var textDocument = ((ITextVarDeclObject)varDeclObject).TextDocument;
            if (string.CompareOrdinal(textDocument.Text, content) == 0)
                return false;

            textDocument.Text = content;
            return true;
        }
        
        /// <summary>
        /// Makes sure a GVL or DUT with a fixed GUID exists with the given name and exact text,
        /// either creating it in the active application or renaming and overwriting it in place.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private static void ForceUpdateObject<T> (IProject project, Guid objectGuid, string objectName, string objectContent) where T: class, IObject
        {
            // The table picks the factory and the way to reach the declaration part by T; First
            // throws if T is neither IGVLObject nor IDUTObject.
            var factoryInfo = new[]
            {
                new
                {
                    Type = typeof(IGVLObject),
                    FactoryGuid = ObjectGuids.GVLObjectFactoryGuid,
                    GetVarDeclarations = new Func<IObject, IVarDeclObject>(obj => ((IGVLObject)obj).Interface)
                },
                new
                {
                    Type = typeof(IDUTObject),
                    FactoryGuid = ObjectGuids.DutObjectFactoryGuid,
                    GetVarDeclarations = new Func<IObject, IVarDeclObject>(obj => ((IDUTObject)obj).Interface)
                }
            }.First(f => f.Type.IsAssignableFrom(typeof(T)));

            // Line endings are turned into LF so content from a CRLF source compares equal to text
            // that was stored from normalized content and does not count as a change on each run.
            objectContent = objectContent.Replace("\r\n", "\n");
            if (!AP.Deps.ObjectMgr.ExistsObject(project.Handle, objectGuid))
            {
                // A new object gets its text before AddObject adds it under the active
                // application, and the factory is notified afterwards.
                var factory = AP.Deps.ObjectMgr.ObjectFactoryManager.GetFactory(factoryInfo.FactoryGuid);
                var newObject = factory.Create();
                SetVarDeclContent(factoryInfo.GetVarDeclarations(newObject), objectContent);
                AP.Deps.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, objectGuid, newObject, objectName, -1);
                factory.ObjectCreated(project.Handle, objectGuid);
            }
            else
            {
                // For an existing object, a differing name is reset to objectName, then the
                // content is replaced and the object saved, flagged changed only if the text
                // differed.
                var metaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(project.Handle, objectGuid);
                if (metaObjectStub.Name != objectName)
                {
                    AP.Deps.ObjectMgr.RenameObject(project.Handle, objectGuid, objectName);
                }

                var metaObjectObject = metaObjectStub.ToObject<T> (true);
                var isChanged = SetVarDeclContent(factoryInfo.GetVarDeclarations(metaObjectObject), objectContent);
                metaObjectObject.MetaObject.Save (isChanged);
            }
        }

        /// <summary>
        /// Reports an error against each distinct module in the CPU's rack that is not an I/O
        /// module, skipping empty entries (Guid.Empty) and the CPU itself. Nothing happens when the
        /// project has no CPU device.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private static void VerifyErrors (int projectHandle)
        {
            var cpuModule = CoDeSysDeviceHelper.GetCpuDevice (projectHandle);

            if (cpuModule != null)
            {
                var cpuModbusHeadModule = (CpuDataBase)Configuration.FindDevice (cpuModule.MetaObject);
                foreach (var moduleGuid in cpuModbusHeadModule.Rack.GetDeviceList().Where(moduleGuid => moduleGuid != Guid.Empty && moduleGuid != cpuModbusHeadModule.UniqueId).Distinct())
                {
                    var moduleObject = (IDeviceObject)AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, moduleGuid).Object;

                    if (!CoDeSysDeviceHelper.IsIoModule(moduleObject))
                    {
                        CompilationMessageStore.AddMessage(projectHandle, moduleGuid, Severity.Error, Strings.UpdateIoMappings_SupportOnlyIoModules, cpuModule.DeviceInfo.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Forces the task named MainTask to a 10 ms interval. The current interval and unit are
        /// rebuilt as an IEC duration literal and converted: Interval 20 with unit ms gives T#20ms,
        /// which differs from MainTaskInterval, so a modify copy is saved with 10 and ms. A task
        /// already at 10 is left untouched, and without a MainTask nothing changes.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private static void UpdateMainTask (int projectHandle)
        {
            var taskObject = AP.Deps.ObjectMgr.GetFirstObject<ITaskObject> (projectHandle, "MainTask");
            if (taskObject == null)
                return;

            var convertFromIEC = AP.Deps.LanguageModelMgr.GetConverterFromIEC();
            var durationInMs = convertFromIEC.GetDuration (string.Format (CultureInfo.InvariantCulture, "T#{0}{1}", taskObject.Interval, taskObject.IntervalUnit));
            if (durationInMs == MainTaskInterval)
                return;

            var modifyTaskObject = (ITaskObject)taskObject.MetaObject.GetModifyCopy().Object;
            modifyTaskObject.Interval = MainTaskInterval.ToString(CultureInfo.InvariantCulture);
            modifyTaskObject.IntervalUnit = MainTaskIntervalUnit;
            modifyTaskObject.MetaObject.Save(true);
        }

        /// <summary>
        /// Entry point for both event handlers. VerifyErrors records its errors before the update
        /// and does not stop it; inside the try only UpdateIoMappingsException becomes a compile
        /// error, and other exceptions propagate after IsUpdating is reset.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private void UpdateMappings()
        {
            var primaryProject = AP.Deps.Engine.Projects.PrimaryProject;
            // default(IProject) is null, so a missing primary project is caught before the
            // extension check is called.
            if (primaryProject == default(IProject) || !primaryProject.HasModbusTcpHeadTargetWorkingAsFieldbusHead ())
                return;

            VerifyErrors(primaryProject.Handle);

            try
            {
                IsUpdating = true;

                UpdateMainTask(primaryProject.Handle);
                AddGvlForHiddenVariables(primaryProject);
                UpdateAllIoMappings(primaryProject);
            }
            catch (UpdateIoMappingsException ex)
            {
                CompilationMessageStore.AddMessage(primaryProject.Handle, Guid.Empty, Severity.Error, ex.Message);
            }
            finally
            {
                IsUpdating = false;
            }
        }

        /// <summary>
        /// Supplies a structured language model that adds the hidden IoModbusGlobal list to the
        /// active application.
        /// </summary>
        private class LanguageModelProvider : IStructuredLanguageModelProvider
        {
            private readonly IProject _project;

            public LanguageModelProvider (IProject project)
            {
                _project = project;
            }

            /// <summary>
            /// Builds a model for the active application, passing the parent of the application's
            /// parent object as the second argument. The list is added only when the precompile
            /// context has no GVL signature with its GUID, so it is not added twice.
            /// </summary>
            public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder)
            {
                var builder = (ILanguageModelBuilder6)lmbuilder;

                var nextoApplicationContainerGuid = AP.Deps.ObjectMgr.GetMetaObjectStub(_project.Handle, _project.ActiveApplication).ParentObjectGuid;
                var enginePhysicalModelGuid = AP.Deps.ObjectMgr.GetMetaObjectStub(_project.Handle, nextoApplicationContainerGuid).ParentObjectGuid;

                var languageModel = builder.CreateLanguageModel(_project.ActiveApplication, enginePhysicalModelGuid, Guid.Empty, string.Empty);

                if (!this.HasGVL (GlobalGvlGuid))
                {
                    languageModel.AddGlobalVariableList(CreateGlobalVariableList (builder, GlobalGvlGuid, GlobalGvlName, GlobalGvlContent));
                }

                return languageModel;
            }

            /// <summary>
            /// Returns null; only the structured model is supplied.
            /// </summary>
            public string GetLanguageModel()
            {
                return null;
            }

            /// <summary>
            /// Wraps the given declaration text, parsed as an interface snippet, in a new global
            /// variable list with the given name and GUID.
            /// </summary>
            private static ILMGlobVarlist CreateGlobalVariableList(ILanguageModelBuilder6 builder, Guid gvlGuid, string gvlName, string gvlContent)
            {
                var globVarlist = builder.CreateGlobVarlist(gvlName, gvlGuid);
                globVarlist.Interface = builder.ParseInterfaceSnippet(gvlContent, false);

                return globVarlist;
            }

            /// <summary>
            /// Searches the active application's precompile context for a GVL signature with the
            /// given GUID.
            /// </summary>
            private bool HasGVL(Guid gvlGuid)
            {
                var signatureContext = AP.Deps.LanguageModelMgr.GetPrecompileContext(_project.ActiveApplication);
                return signatureContext.GVLSignatures.Where(g => g.ObjectGuid == gvlGuid).Any();
            }
        }

        /// <summary>
        /// Accumulates one run's output: declaration rows for the mapped GVL, Modbus
        /// holding-register mappings and the next free address per area. It depends on call order,
        /// because headers and repeated names are checked against the previous call only and every
        /// added variable advances its area's offset.
        /// </summary>
        private class Generator
        {
            /// <summary>
            /// Each entry is a row for DeclareVariables: three items are name, address clause and
            /// type, one item is a comment header, and zero items give an empty line.
            /// </summary>
            private readonly List<string[]> _declarations = new List<string[]>();
            /// <summary>
            /// Longest name and address clause seen so far, used to align the declaration columns.
            /// </summary>
            private int _maxVarNameLength;
            private int _maxVarAddressLength;

            /// <summary>
            /// Maps a channel type to its register area; only Input and Output are keys, so looking
            /// up any other channel type throws.
            /// </summary>
            private readonly Dictionary<ChannelType, ModbusAllocation> _modbusAllocations =
                new Dictionary<ChannelType, ModbusAllocation>
                {
                    {ChannelType.Input, ModbusAllocation.Input},
                    {ChannelType.Output, ModbusAllocation.Output}
                };
            /// <summary>
            /// Next free holding-register address per area: inputs start at 1, outputs at 10001 and
            /// diagnostics at 20001, and each added mapping advances its area.
            /// </summary>
            private readonly Dictionary<ModbusAllocation, int> _modbusOffsets =
                new Dictionary<ModbusAllocation, int>
                {
                    {ModbusAllocation.Input, 1},
                    {ModbusAllocation.Output, 10001},
                    {ModbusAllocation.Diagnostic, 20001}
                };

            private enum ModbusAllocation
            {
                Input,
                Output,
                Diagnostic
            }

            /// <summary>
            /// Three separate change detectors: the module name for diagnostics, the variable name
            /// for skipping repeats, and the header text for group comments.
            /// </summary>
            private readonly ValueChange _moduleChange = new ValueChange();
            private readonly ValueChange _variableNameChange = new ValueChange();
            private readonly ValueChange _headerChange = new ValueChange();

            private readonly List<ModbusMapping> _mappings = new List<ModbusMapping>();

            /// <summary>
            /// Remembers the last value and returns true only when a new value differs
            /// case-insensitively, so the first non-null value returns true. It catches only
            /// consecutive repeats: A, B, A returns true three times.
            /// </summary>
            private class ValueChange
            {
                private string _oldValue;
                public bool SetValue(string newValue)
                {
                    if (!string.Equals(newValue, _oldValue, StringComparison.OrdinalIgnoreCase))
                    {
                        _oldValue = newValue;
                        return true;
                    }
                    else
                        return false;
                }
            }

            /// <summary>
            /// When the project has an IO connector, adds a mapping-only entry with one element for
            /// each IO connector mapping, in the area of its channel type.
            /// </summary>
            [Obsolete("MULTI-TARGET.")]
            public void IncludeIoConnectorMappings (int projectHandle)
            {
                if (IoConnectorHelper.HasIoConnector (projectHandle))
                {
                    foreach (var ioMapping in IOsConnector.UpdateIoMappings.Instance.Mappings)
                    {
                        AddModbusMappingOnly (ioMapping.Name, ioMapping.IecType, 1, this._modbusAllocations[ioMapping.ChannelType]);
                    }
                }
            }

            /// <summary>
            /// Returns the mapping path application.variable for one channel. As side effects it
            /// adds the module's diagnostics when the module changes, a group header when the
            /// header changes, and the channel's variable and Modbus mapping. With a null parameter
            /// only the diagnostic part runs and null is returned.
            /// </summary>
            public string GetVariableMapping(string applicationName, ModuleDataBase moduleData, IParameter10 parameter)
            {
                var moduleName = moduleData.DeviceObject.DeviceInfo.Name;
                // Gives a prefix such as SLOT03_DI-16_ for slot 3 of a module named DI-16; the
                // slot is padded to two digits.
                var variableNamePrefix = string.Format(CultureInfo.InvariantCulture, "SLOT{0:00}_{1}_", moduleData.RackSlot, moduleName);

                var project = AP.Deps.Engine.Projects.PrimaryProject;
                var cpu = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
                var nextoPlc = CoDeSysDeviceHelper.GetNextoPlcDevice (project.Handle, false);
                _ = nextoPlc.MetaObject.ObjectGuid;
                {
                    // Diagnostics are emitted only when the module's object name differs from the
                    // previous call, that is once per consecutive run of one module's channels.
                    if (_moduleChange.SetValue (moduleData.MetaObject.Name))
                    {
                        var diagnosticRange = GetDiagnosticAddress (moduleData);
                        if (diagnosticRange != null && diagnosticRange.Count > 0)
                        {
                            _declarations.Add(new[] { string.Format(CultureInfo.InvariantCulture, "// {0} - Diagnostics", moduleName) });

                            var diagnosticVariableName = variableNamePrefix + "Diagnostic";
                            // The range count is halved to get WORD elements: a count of 10 gives
                            // ARRAY [0..4] OF WORD and reserves 5 diagnostic registers.
                            this.AddVariable(diagnosticVariableName, diagnosticRange.Start.ToString(), "WORD", diagnosticRange.Count / 2, ModbusAllocation.Diagnostic);

                            // A module whose device identification equals
                            // NX5101.DeviceIdentificationId also gets WORD variables for digital
                            // inputs and outputs, without an AT address, taking the next input and
                            // output register.
                            if (moduleData?.DeviceObject?.DeviceIdentification?.Id.Equals(NX5101.DeviceIdentificationId) == true)
                            {
                                diagnosticVariableName = variableNamePrefix + "DigitalInputs";
                                this.AddVariable(diagnosticVariableName, null, "WORD", 1, ModbusAllocation.Input);
                                diagnosticVariableName = variableNamePrefix + "DigitalOutputs";
                                this.AddVariable(diagnosticVariableName, null, "WORD", 1, ModbusAllocation.Output);
                            }
                        }
                    }
                }

                // Runs on every call, but changes nothing unless the CPU matches NX5101.
                UpdateDigitalIoForNX5101(cpu);

                if (parameter == null)
                {
                    return null;
                }

                // Joins the prefix and the channel's visible name, turns hyphens and spaces into
                // underscores and collapses doubled underscores. For example, SLOT03_DI-16_ plus
                // Input 1 gives SLOT03_DI-16__Input 1, then SLOT03_DI_16__Input_1, then
                // SLOT03_DI_16_Input_1.
                var variableName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", variableNamePrefix, parameter.VisibleName).Replace("-", "_").Replace(" ", "_");
                while (variableName.IndexOf("__", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    variableName = variableName.Replace("__", "_");
                }
                
                var variableMapping = string.Join(".", new[] {applicationName, variableName});

                var baseType = parameter.BaseType;
                // For a bit-string channel, the last character of the name picks the union byte,
                // and a suffix the length of _Byte_ plus that character is cut off. For example,
                // SLOT03_X_Input_Byte_1 becomes variable SLOT03_X_Input of type IO_WORD_BYTES,
                // mapped as App.SLOT03_X_Input.IoBytes.Byte1. A Byte_0 sibling reduces to the same
                // name, and AddVariable skips it when it comes right after.
                if (BitStringTypes.Where(bitStringType => parameter.ParamType.EndsWith(bitStringType, StringComparison.OrdinalIgnoreCase)).Any())
                {
                    var lastVariableNameChar = variableName.Last();
                    var lastVariableNameCharSuffix = "_Byte_" + lastVariableNameChar;
                    var mappingUnionStructBytesReplacement = ".IoBytes.Byte" + lastVariableNameChar;

                    variableName = variableName.Substring(0, variableName.Length - lastVariableNameCharSuffix.Length);

                    baseType = UnionTypeName;
                    variableMapping = string.Format(CultureInfo.InvariantCulture, "{0}.{1}{2}", applicationName, variableName, mappingUnionStructBytesReplacement);
                }
                else if (baseType == "BYTE")
                {
                    baseType = UnionTypeName;
                    variableMapping = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.IoBytes.Byte0", applicationName, variableName);
                }

                // A header such as // DI-16 - Inputs is added only when it differs from the
                // previous header.
                var newHeader = string.Format(CultureInfo.InvariantCulture, "// {0} - {1}", moduleData.DeviceObject.DeviceInfo.Name, parameter.ChannelType + "s");
                if (_headerChange.SetValue (newHeader))
                    _declarations.Add( new[] { newHeader } );


                // Channel variables carry no AT address; their register area comes from the
                // channel type.
                AddVariable(variableName, string.Empty, baseType, 1, this._modbusAllocations[parameter.ChannelType]);
                return variableMapping;
            }
            
            /// <summary>
            /// Renders all collected rows into one VAR_GLOBAL block and writes it to the
            /// IoModbusMapped GVL. It then registers the Modbus mappings on the server device and
            /// sets that device to keep running when the CPU stops.
            /// </summary>
            [Obsolete("MULTI-TARGET.")]
            public void DeclareVariables(IProject project)
            {
                var lines = new List<string> ();
                lines.Add("VAR_GLOBAL");
                foreach (var declaration in this._declarations)
                {
                    if (declaration.Length > 1)
                    {
                        // Name and address clause are padded to the widest seen so the columns
                        // line up; with a 12-character maximum, a name A gets 11 trailing spaces.
                        lines.Add(string.Format(
                            CultureInfo.InvariantCulture,
                            "\t{0} {1}\t: {2};",
                            declaration[0].PadRight(_maxVarNameLength),
                            declaration[1].PadRight(_maxVarAddressLength),
                            declaration[2]));
                    }
                    else if (declaration.Length == 1)
                    {
                        // The leading line feed puts an empty line before each header in the
                        // joined text.
                        lines.Add(string.Format(
                            CultureInfo.InvariantCulture,
                            "\n\t{0}",
                            declaration[0]));
                    }
                    else if (declaration.Length == 0)
                    {
                        lines.Add(string.Empty);
                    }
                }

                lines.Add("END_VAR");

                var globalVariables = string.Join("\n", lines);

                // The GVL text is compared after LF normalization, so an unchanged set of mappings
                // does not modify the GVL.
                UpdateIoMappings.ForceUpdateObject<IGVLObject>(project, MappedGvlGuid, MappedGvlName, globalVariables);

                int projectHandle = project.Handle;
                // Uses the existing Modbus server device or adds one; CreateModbusServer looks it
                // up again, so both paths return a stub from GetModbusServer.
                var modbusServer = GetModbusServer(projectHandle) ?? CreateModbusServer(projectHandle);

                var modbusServerService = ComponentManager.Singleton.GetSystemInstance<IModbusServerService>();
                modbusServerService.AddMappings(modbusServer.ObjectGuid, this._mappings);

                var adapter = modbusServerService.GetDeviceAdapter(true, false, false, false);
                // Takes the first Modbus binding loaded for the server device; First throws if the
                // adapter loads none.
                var deviceBinding = adapter.LoadDevices (modbusServer.ProjectHandle, modbusServer.ObjectGuid, false).OfType<IModbusBaseDeviceBinding>().First();
                deviceBinding.KeepRunningOnCpuStop = true;
                adapter.SaveDevice(deviceBinding);
            }

            /// <summary>
            /// Finds a module's diagnostic area. A CPU uses its head-specific layout, and other
            /// modules use their declaration's address with DiagInfoSize as the count; a module
            /// without an address yields null, and its diagnostics are skipped.
            /// </summary>
            private static IecVariableRange GetDiagnosticAddress(ModuleDataBase moduleData)
            {
                var cpuDataBase = moduleData as CpuDataBase;
                if (cpuDataBase != null)
                {
                    return GetDiagnosticAddressForModbusHead(cpuDataBase);
                }

                var varDeclaration = moduleData.GetVarDeclaration();
                if (!string.IsNullOrEmpty(varDeclaration.Address))
                {
                    return new IecVariableRange(varDeclaration.Address, moduleData.DiagInfoSize);
                }

                return null;
            }

            #region Diagnostics for NX5101

            /// <summary>
            /// Acts only for a CPU with the NX5101 identification. It creates the locked program
            /// Pous.UpdateDigitalIo if missing and makes sure MainPrg calls it. MainPrg's
            /// modification lock is suspended around the edit and resumed afterwards, and MainPrg
            /// is written back on each call even when its text is unchanged.
            /// </summary>
            public static void UpdateDigitalIoForNX5101(IDeviceObject cpu)
            {
                if (cpu.DeviceIdentification.Id == NX5101.DeviceIdentificationId)
                {
                    var preventObjectModification = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();

                    if (CodeBase.Helper.PouHelper.ExistsPou(cpu.MetaObject.ProjectHandle, Pous.UpdateDigitalIo.pouName) == false)
                    {
                        // The declaration carries the readwrite symbol attribute; the body comes
                        // from Pous.UpdateDigitalIo.pouBody.
                        var varDeclaration = new[]
                        {
                                        "{attribute 'symbol' := 'readwrite'}",
                                        "PROGRAM " + Pous.UpdateDigitalIo.pouName,
                                        "VAR",
                                        "END_VAR"
                                    };
                        var declarationText = string.Join("\n", varDeclaration);

                        var pouNode = PouHelper.CreatePou(Pous.UpdateDigitalIo.pouName, declarationText, Pous.UpdateDigitalIo.pouBody);
                        // Registers the lock for the new POU's object type, then resumes
                        // protection on the new object.
                        preventObjectModification.Add(pouNode.ObjectType, ModificationOption.Locked, Pous.UpdateDigitalIo.IsUpdateDigitalIO);
                        preventObjectModification.Resume(pouNode.ObjectGuid);
                    }

                    var mainPrgMetaObject = CodeBase.Helper.PouHelper.GetPOUObject("MainPrg").MetaObject;
                    preventObjectModification.Suspend(mainPrgMetaObject.ObjectGuid);

                    var mainPrgObject = (IPOUObject)AP.Deps.ObjectMgr.GetObjectToModify(mainPrgMetaObject).Object;
                    var implementationText = (mainPrgObject.Implementation as ISTImplementationObject).TextDocument.Text;
                    // The call is appended on a new CRLF line only if the exact text name(); is
                    // not already present, so repeated runs add it once.
                    if (implementationText.Contains(string.Format("{0}();", Pous.UpdateDigitalIo.pouName)) == false)
                    {
                        (mainPrgObject.Implementation as ISTImplementationObject).TextDocument.Text = implementationText + String.Format("\r\n{0}();", Pous.UpdateDigitalIo.pouName);
                    }
                    AP.Deps.ObjectMgr.SetObject(mainPrgObject.MetaObject, true, null);

                    preventObjectModification.Resume(mainPrgMetaObject.ObjectGuid);
                }
            }
            #endregion

            /// <summary>
            /// Computes the head diagnostics range from three integers read on the CPU connector
            /// whose module type matches CPUConnectorModuleType; First throws if there is none. The
            /// start is DiagInfo.Start moved by the detail start offset and the ethernet
            /// diagnostics start, and the size is the detail size. If any value is missing or not
            /// an integer, null is returned.
            /// </summary>
            private static IecVariableRange GetDiagnosticAddressForModbusHead(CpuDataBase cpuModbusHeadData)
            {
                var cpuDeviceEditor = new DeviceEditor(cpuModbusHeadData.MetaObject);

                var stDiagnosticsEthernetConnectorId = cpuModbusHeadData.DeviceObject.Connectors.Cast<IConnector>().Where(c => c.ModuleType == cpuModbusHeadData.CPUConnectorModuleType).Select(c => c.ConnectorId).First();

                // Add the ethernet adapter diagnostics offset to diagnostics start address
                var ethernetDiagnosticsStartAddress = GetIntegerValue(cpuDeviceEditor, stDiagnosticsEthernetConnectorId, 2147483730, null, -1);
                var diagnosticsStartAddress = GetIntegerValue(cpuDeviceEditor, stDiagnosticsEthernetConnectorId, 2147484713, "DetailOffsetStartAddress", -1);
                var diagnosticsSize = GetIntegerValue(cpuDeviceEditor, stDiagnosticsEthernetConnectorId, 2147484713, "DetailSizeOfData", -1);
                if (ethernetDiagnosticsStartAddress != -1 && diagnosticsStartAddress != -1 && diagnosticsSize != -1)
                {
                    var startIecVariable = new IecVariable(cpuModbusHeadData.DiagInfo.Start);
                    return new IecVariableRange(startIecVariable + diagnosticsStartAddress + ethernetDiagnosticsStartAddress, diagnosticsSize);
                }

                return null;
            }

            /// <summary>
            /// Reads a device parameter, or a named sub-element of it, as an Int32. A missing
            /// element or text that does not parse returns defaultValue, so -1 marks absence for
            /// the caller.
            /// </summary>
            private static int GetIntegerValue(DeviceEditor deviceEditor, int connectorId, long parameterId, string subElementName, int defaultValue)
            {
                var dataElement = deviceEditor.GetDataElement(connectorId, parameterId, subElementName, false);
                int value = 0;

                if (dataElement != null && Int32.TryParse(dataElement.Value, out value))
                {
                    return value;
                }
                return defaultValue;
            }

            /// <summary>
            /// Returns the first device stub matching the given type and id string, or null when
            /// there is none.
            /// </summary>
            [Obsolete("MULTI-TARGET.")]
            private static IMetaObjectStub GetModbusServer(int projectHandle)
            {
                return AP.Deps.ObjectMgr.GetAllDevicesAsStub(projectHandle, "1026 G001", null).FirstOrDefault();
            }

            /// <summary>
            /// Adds the server under the CPU's second Ethernet channel using the newest matching
            /// device description, then looks it up again to return its stub.
            /// </summary>
            [Obsolete("MULTI-TARGET.")]
            private static IMetaObjectStub CreateModbusServer(int projectHandle)
            {
                var ethernetConnector = CoDeSysDeviceHelper.GetCpuDevice(projectHandle).GetEthernetConnector(EthernetChannelId.Channel2);
                var deviceIdentification = CoDeSysDeviceHelper.GetNewestDeviceDescription(43111, "1026 G001").DeviceIdentification;
                CoDeSysDeviceHelper.CreateAndAddDeviceToProject (projectHandle, ethernetConnector.MetaObject.ObjectGuid, deviceIdentification, ModbusServerName, Guid.Empty, null);
                return GetModbusServer(projectHandle);
            }

            /// <summary>
            /// Counts the 16-bit holding registers per value: 16-bit types take 1, 32-bit types 2
            /// and 64-bit types 4. Any other name returns 0, so such a variable does not advance
            /// its area's address.
            /// </summary>
            private static int GetHoldingRegisterCount (string variableType)
            {
                switch (variableType)
                {
                    case "INT":
                    case "UINT":
                    case "WORD":
                        return 1;

                    case "DINT":
                    case "REAL":
                    case "UDINT":
                    case "DWORD":
                        return 2;

                    case "LINT":
                    case "LWORD":
                    case "ULINT":
                    case "LREAL":
                        return 4;

                    default:
                        return 0;
                }
            }

            /// <summary>
            /// Declares a variable and maps it unless its name matches the previous call's name,
            /// ignoring case. The mapping starts at the area's current offset, which then moves by
            /// registers times count: a first output WORD gets 10001 and the next output 10002, and
            /// a 5-element WORD diagnostic array at 20001 moves diagnostics on to 20006. A union
            /// variable is mapped through its IoWord member and counted as one WORD.
            /// </summary>
            private void AddVariable (string variableName, string variableAddress, string baseType, int count, ModbusAllocation modbusAllocation)
            {
                if (_variableNameChange.SetValue (variableName))
                {
                    variableAddress = !string.IsNullOrEmpty(variableAddress) ? "AT " + variableAddress : string.Empty;
                    this._maxVarNameLength = Math.Max(this._maxVarNameLength, variableName.Length);
                    this._maxVarAddressLength = Math.Max(this._maxVarAddressLength, variableAddress.Length);

                    var type = count > 1
                        ? string.Format(CultureInfo.InvariantCulture, "ARRAY [0..{0}] OF {1}", count - 1, baseType)
                        : baseType;

                    this._declarations.Add(new[] { variableName, variableAddress, type });

                    var modbusVariableName = variableName;
                    if (string.Equals(type, UnionTypeName))
                    {
                        baseType = "WORD";
                        modbusVariableName = string.Join(".", variableName, "IoWord");
                    }

                    var modbusAllocationOffset = this._modbusOffsets[modbusAllocation];
                    this._mappings.Add(new ModbusMapping
                    {
                        VarName = modbusVariableName,
                        ModbusDataType = ModbusServerDataType.Holding,
                        StartAddress = modbusAllocationOffset
                    });
                    this._modbusOffsets[modbusAllocation] += GetHoldingRegisterCount(baseType) * count;
                }
            }

            /// <summary>
            /// Adds a Modbus mapping without a declaration, for variables declared elsewhere. It
            /// shares the repeated-name check and the area offsets with AddVariable, so the order
            /// of calls still decides the addresses.
            /// </summary>
            private void AddModbusMappingOnly (string variableName, string baseType, int count, ModbusAllocation modbusAllocation)
            {
                if (_variableNameChange.SetValue (variableName))
                {
                    var type = variableName;

                    var modbusAllocationOffset = this._modbusOffsets[modbusAllocation];
                    this._mappings.Add (new ModbusMapping
                    {
                        VarName = type,
                        ModbusDataType = ModbusServerDataType.Holding,
                        StartAddress = modbusAllocationOffset
                    });
                    this._modbusOffsets[modbusAllocation] += GetHoldingRegisterCount (baseType) * count;
                }
            }
        }
    }

#pragma warning restore 618
}
