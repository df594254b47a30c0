/*
 * Builds a generated global variable list of integrated I/O points and derives a flat list of
 * mapped I/O variables from its compiled signature. Once every system instance is available, the
 * instance subscribes to the before-compile event and to project creation, so
 * GenerateIntegratedIoGvl runs again each time. That method reads the CPU's explicit connector
 * parameters and feeds them to the nested Generator, which validates and collects declarations.
 * Reading Mappings walks the list's signature recursively into structure types and keeps fields of
 * accepted IEC types whose names map to an input or output channel, filtered by the fast input and
 * output configuration. Static fields hold the results and a name-to-channel table that grows at
 * runtime.
 */
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.VarDeclObject;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Collections.Concurrent;
using Evsatro.Devices.ModuleBindings.CPUs;
using CodeBase.Extensions;
using _3S.ElreVia.Core;
using VarDeclObject;
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.Plugin.Commands;
using Evsatro.Devices;
using Evsatro.Devices.ModuleBindings.CPUs.CompactCPU;
using Evsatro.Forms.Util;
using CommonInterfaces = CodeBase.CommonInterfaces;
using Verifiers = Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;
using Evsatro.Resources;
using _3S.ElreVia.DeviceObject.Configuration;
using Evsatro.Devices.Configurations.Helpers;
using System.Text.RegularExpressions;
using _3S.ElreVia.GVLObject;
using CodeBase.Guids;
using _3S.ElreVia.Core.Objects;
using CodeBase.Messages;
using _3S.ElreVia.Core.Messages;
using Protocols.PreventModification.Extensions;
using Protocols.PreventModification;
using _3S.ElreVia.DUTObject;
using CodeBase.Helper;
using TextDocument;
using _3S.ElreVia.TextDocument;

namespace Evsatro.DiagramEditor.Plugin.Specials.IOsConnector
{
    /// <summary>
    /// Main class responsible for generating the Integrated IO mappings as static global variables.
    /// </summary>
    [SystemInterface("Evsatro.DiagramEditor.Plugin.Specials.IOsConnector.UpdateIoMappings")]
    [TypeGuid("89042049-090D-47B5-8136-B45033665584")]
    public partial class UpdateIoMappings : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// IsIntegratedIoGvl compares an object's name with this exact, case-sensitive value, so
        /// the list is recognised only while it keeps this name.
        /// </summary>
        public const string IntegratedIoGvlName = "IntegratedIO";
        /// <summary>
        /// GeneratedObjectProtector cancels edits to the object with this GUID, and
        /// GenerateMappings fetches the list's signature by it.
        /// </summary>
        public static readonly Guid IntegratedIoGvlGuid = IoConnectorCommon.IntegratedIoGvlGuid;
        /// <summary>
        /// Static and shared: the Mappings getter replaces it before every regeneration, and
        /// PrepareListOfMappings appends to it while recursing.
        /// </summary>
        private static IList<IoConnectorVariable> variableMappings = new List<IoConnectorVariable>();
        /// <summary>
        /// Compared with variable.Type.ToString(); a field whose type string is not in this list
        /// (for example BOOL) is never added to the mappings.
        /// </summary>
        private static readonly IList<string> validIecTypes = new List<string> { "INT", "UINT", "WORD", "REAL", "DINT", "UDINT", "DWORD", "LREAL", "LINT", "ULINT", "LWORD" };
        /// <summary>
        /// Replaced by a new instance on every generation run, and InsertDefaultData is called on
        /// it before any connector variables are added.
        /// </summary>
        private static IntegratedIoGvl _integratedIoGvl = null;
        /// <summary>
        /// Maps a field's base name to its channel direction. PrepareListOfMappings looks names up
        /// here, and AddChannelByVariableRelation adds digital I/O names at runtime, so the table
        /// grows as projects are processed.
        /// </summary>
        private static Dictionary<string, ChannelType> _channelByVariables = new Dictionary<string, ChannelType>()
        {
            { IoStructsItems.Counter, ChannelType.Input },
            { IoStructsItems.Hold, ChannelType.Input },
            { IoStructsItems.Status, ChannelType.Input },
            { IoStructsItems.Command, ChannelType.Output },
            { IoStructsItems.Preset, ChannelType.Output },
            { IoStructsItems.Frequency, ChannelType.Output },
            { IoStructsItems.TotalPulses, ChannelType.Output },
            { IoStructsItems.RampPulses, ChannelType.Output },
            { IoStructsItems.DutyCycle, ChannelType.Output },
            { IoStructsItems.Comparer, ChannelType.Output }
        };

        /// <summary>
        /// Exception created to identify actions deemed necessary in Update IO Mappings Process.
        /// </summary>
        public class UpdateIoMappingsException : Exception
        {
            /// <summary>
            /// GenerateIntegratedIoGvl and GenerateMappings catch this type and post its message as
            /// an error compilation message.
            /// </summary>
            public UpdateIoMappingsException(String message) : base(message)
            {
            }
        }

        /// <summary>
        /// Assigned only in OnAllSystemInstancesAvailable; UpdateIntegratedIoGvl dereferences it,
        /// so that method needs this assignment to have happened first.
        /// </summary>
        public static UpdateIoMappings Instance { get; private set; }

        /// <summary>
        /// True only while GenerateVariablesToGvl runs; the finally block resets it even when
        /// generation throws.
        /// </summary>
        public bool IsUpdating { get; private set; }

        internal IList<IoConnectorVariable> Mappings
        {
            get
            {
                // The list is replaced before generation, so results never pile up across reads;
                // with no primary project or no I/O connector, the getter returns an empty list.
                variableMappings = new List<IoConnectorVariable>();
                GenerateMappings();
                return variableMappings;
            }
        }

        /// <summary>
        /// Update the generated tags
        ///     <para>This method runs only when the IO Connector is installed in the device.</para>
        /// </summary>
        public static void UpdateIntegratedIoGvl()
        {
            // Static entry point that forwards to the instance, which
            // OnAllSystemInstancesAvailable must already have registered.
            Instance.GenerateIntegratedIoGvl();
        }

        public void OnAllSystemInstancesAvailable()
        {
            // The event manager is resolved here and not in a constructor, because other system
            // instances are guaranteed to exist only once this callback runs.
            var eventManager = ComponentManager.Singleton.GetSystemInstance<CommonInterfaces.IEventManager>();

            // Both handlers ignore sender and args and rebuild the list: before every compile, and
            // right after a new project is created.
            eventManager.OnBeforeCompile += (s, e) => GenerateIntegratedIoGvl();
            CustomizedNewCommand.ProjectCreated += (s, e) => GenerateIntegratedIoGvl();

            Instance = ComponentManager.Singleton.GetSystemInstance<UpdateIoMappings>();
        }


        /// <summary>
        /// Decides whether a structure field named CounterN, VFO_PWMN or PTON is expanded, using N
        /// as an index into the fast input or fast output configuration. Any other name returns
        /// true. Example: with inputs [a mode needing 3 inputs, Disabled, Disabled], "Counter2" is
        /// not active, but the input two places back needs 3 inputs, so the method returns true.
        /// </summary>
        private static bool VariableNeedsMapping(string variableName, List<FastInputConfiguration> fastInputsConfiguration, List<FastOutputConfiguration> fastOutputsConfiguration)
        {
            // The patterns are anchored only at the end and matched ignoring case, so "Counter12"
            // matches, and so does "xCounter3".
            bool isInput = Regex.Match(variableName, IoStructsItems.CounterRegex, RegexOptions.IgnoreCase).Success;
            bool isPwm = Regex.Match(variableName, IoStructsItems.VfoPwmRegex, RegexOptions.IgnoreCase).Success;
            bool isPto = Regex.Match(variableName, IoStructsItems.PtoRegex, RegexOptions.IgnoreCase).Success;

            if (isInput)
            {
                int numberStruct = -1;

                // Replace is case-sensitive. For "counter3" or "xCounter3" the number doesn't
                // parse, the chain falls through, and the field is kept.
                if (int.TryParse(variableName.Replace(IoStructsItems.Counter, string.Empty), out numberStruct) && numberStruct >= 0)
                {
                    var inputsList = fastInputsConfiguration.ToList();
                    int configCount = inputsList.Count();

                    // An index past the configured inputs drops the field.
                    if (numberStruct < configCount)
                    {
                        // An input counts as active unless it is Disabled or MachineReference.
                        var active = inputsList[numberStruct] != FastInputConfiguration.Disabled && inputsList[numberStruct] != FastInputConfiguration.MachineReference;

                        // The input three places back is checked only to cancel prevRef1InputsMag
                        // below; it does not show the struct on its own.
                        var prevRef3Inputs = numberStruct - 3 >= 0 ? inputsList[numberStruct - 3].NumberOfInputsRequired() == 3 : false;
                        // The input two places back needing 3 inputs shows this struct. Example:
                        // Counter2 with input 0 needing 3 gives true.
                        var prevRef2Inputs = numberStruct - 2 >= 0 ? inputsList[numberStruct - 2].NumberOfInputsRequired() == 3 : false;
                        // The previous input needing more than one input shows this struct, unless
                        // the input three places back needs exactly 3.
                        var prevRef1InputsMag = numberStruct - 1 >= 0 ? inputsList[numberStruct - 1].NumberOfInputsRequired() > 1 && !prevRef3Inputs : false;
                        bool showStruct = prevRef2Inputs || prevRef1InputsMag;

                        return active || showStruct;
                    }

                    return false;
                }
            }
            else if (isPwm)
            {
                int numberStruct = -1;

                if (int.TryParse(variableName.Replace(IoStructsItems.VfoPwm, string.Empty), out numberStruct) && numberStruct >= 0)
                {
                    // N indexes the fast output list directly; the field is kept only when that
                    // output is set to PWM.
                    return fastOutputsConfiguration[numberStruct] == FastOutputConfiguration.Pwm;
                }
            }
            else if (isPto)
            {
                int numberStruct = -1;

                if (int.TryParse(variableName.Replace(IoStructsItems.Pto, string.Empty), out numberStruct) && numberStruct >= 0)
                {
                    // Same as the PWM case, except the output must be set to PTO.
                    return fastOutputsConfiguration[numberStruct] == FastOutputConfiguration.Pto;
                }
            }

            // Names that match no pattern, and matched names whose digits fail to parse, are
            // always kept.
            return true;
        }


        /// <summary>
        /// Recursively collects mapped variables under a structure signature, building each dotted
        /// path from signatureInstanceName. Implementation signatures that have initial values take
        /// their channel from the last path segment. Other signatures take it per field name, after
        /// recursing into structure fields that VariableNeedsMapping accepts.
        /// </summary>
        private static void PrepareListOfMappings(string signatureInstanceName, ISignature signature, IPreCompileContext preCompileContext, List<FastInputConfiguration> fastInputsConfiguration, List<FastOutputConfiguration> fastOutputsConfiguration)
        {
            // FindSignatureGlobal may not resolve a type, so a null signature ends this branch of
            // the recursion without adding anything.
            if (signature is null)
            {
                return;
            }

            // Pass each variable.
            if (signature.POUType == Operator.Implementation && signature.GetFlag(SignatureFlag.HasInitialValue))
            {
                // Takes the text after the last dot: "FastIn.Hold" gives "Hold". With no dot,
                // LastIndexOf returns -1, so the whole name is used.
                string typeName = signatureInstanceName.Substring(signatureInstanceName.LastIndexOf(".", StringComparison.OrdinalIgnoreCase) + 1);

                // Uses the indexer, so a last segment missing from the table throws
                // KeyNotFoundException.
                ChannelType channelType = _channelByVariables[typeName];

                foreach (var variable in signature.All)
                {
                    string variableName = signatureInstanceName + "." + variable.OrgName;

                    if (validIecTypes.Contains(variable.Type.ToString()))
                    {
                        // Filtering uses Type, but the recorded IEC type is OriginalType's string.
                        variableMappings.Add(new IoConnectorVariable(variableName, variable.OriginalType.ToString(), channelType));
                    }
                }
            }
            else
            {
                // Pass each variable.
                foreach (var variable in signature.All)
                {
                    // Paths grow one segment per recursion level, for example "FastInputs" then
                    // "FastInputs.Counter0".
                    string variableName = signatureInstanceName + "." + variable.OrgName;

                    // If variable is a structure, go deeper.
                    if (variable.Type.Class.Equals(TypeClass.Structure) && VariableNeedsMapping(variable.OrgName, fastInputsConfiguration, fastOutputsConfiguration))
                    {
                        // Check if type is a Structure to go deeper, after, pick all variables with valid type.
                        var typeSignature = preCompileContext.CreatePrecompileScope(signature.ObjectGuid).FindSignatureGlobal(variable.Type.ToString().ToUpperInvariant());
                        // Recursion passes the extended path, so nested fields end up with full
                        // dotted names such as "FastInputs.Counter0.Preset".
                        PrepareListOfMappings(variableName, typeSignature, preCompileContext, fastInputsConfiguration, fastOutputsConfiguration);
                    }
                    else if (validIecTypes.Contains(variable.Type.ToString()))
                    {
                        // Any numbered comparer field, for example "Comparer2", collapses to
                        // "Comparer", so all comparers share the Output channel.
                        var baseNameVariable = Regex.Match(variable.OrgName, IoStructsItems.ComparerRegex, RegexOptions.IgnoreCase).Success ? IoStructsItems.Comparer : variable.OrgName;

                        // A field with an accepted type but a name missing from the table is
                        // dropped silently.
                        if (_channelByVariables.TryGetValue(baseNameVariable, out var channelType))
                        {
                            variableMappings.Add(new IoConnectorVariable(variableName, variable.OriginalType.ToString(), channelType));
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Generates, based on connectors hardware, all I/Os mapped in the Integrated IO Configuration,
        /// then Update with that content the Integrated IO Global variable list.
        /// </summary>
        /// <param name="project"></param>
        private static void GenerateVariablesToGvl(IProject project)
        {
            // The constructor already queues a blank line and a header comment, so these come
            // before every variable.
            var generator = new Generator();

            var cpu = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
            // FirstOrDefault gives null when no connector matches, and that value is passed on to
            // every GetConnectorParameter call below.
            var connector = ParameterHelper.GetExplicitConnectors(cpu, 60005)
                                           .FirstOrDefault();

            // The previous static instance is discarded; each run starts from fresh default data.
            _integratedIoGvl = new IntegratedIoGvl(project);

            _integratedIoGvl.InsertDefaultData();

            // Digital
            CreateItemIfParameterById(2147483648L, "Digital Inputs structure");
            // Each block is added only if the connector has that parameter, and declarations keep
            // the order of these calls.
            CreateItemIfParameterById(2147483904L, "Digital Outputs structure");

            // Fast Inputs
            CreateItemIfParameterById(2147484160L, "Fast Inputs structure");

            // Fast Outputs
            CreateItemIfParameterById(2147484416L, "Fast Outputs structure");

            // Analog
            CreateItemIfParameterById(2147484672L, "Analog Inputs structure");
            CreateItemIfParameterById(2147484928L, "Analog Ouputs structure");

            // RTD
            CreateItemIfParameterById(2147485184L, "RTD Inputs structure");

            // Write Generated IntegrateIO.
            generator.DeclareVariables(project);

            // Local methods
            void CreateItemIfParameterById(long parameterId, string commentary)
            {
                // Find Parameter
                IParameter8 parameter = ParameterHelper.GetConnectorParameter(parameterId, connector);

                // A parameter missing from the connector is skipped without error.
                if (!(parameter is null))
                {
                    // The cast assumes the parameter implements IParameter10; if it does not, an
                    // InvalidCastException escapes, which is not the exception type the callers
                    // catch.
                    generator.AddVariableMapping((IParameter10)parameter, commentary);
                }
            }
        }

        /// <summary>
        /// Update variable declaration text content
        /// </summary>
        /// <param name="varDeclObject"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        static private bool SetVarDeclContent(IVarDeclObject varDeclObject, string content)
        {
            // The cast requires a text-based declaration; other implementations throw
            // InvalidCastException.
            ITextDocument textDocument = (((ITextVarDeclObject)varDeclObject).TextDocument);

            // Returns false when the text is already identical, so callers can skip marking the
            // interface as changed.
            if (String.CompareOrdinal(textDocument.Text, content) == 0) return false;
            textDocument.Text = content;
            return true;
        }

        /// <summary>
        /// Update (or Create) System Object in Project.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="project"></param>
        /// <param name="objectGuid"></param>
        /// <param name="objectName"></param>
        /// <param name="objectContent"></param>
        static private void ForceUpdateObject<T>(IProject project, Guid objectGuid, string objectName, string objectContent) where T : IObject
        {
            // The anonymous-type table picks the factory and the Interface accessor matching T.
            // First throws InvalidOperationException when T is neither a GVL nor a DUT type.
            var ifOpInfo = new[]
            {
                   new {
                           Type = typeof(IGVLObject),
                           FactoryGuid = CodeBase.Guids.ObjectGuids.GVLObjectFactoryGuid,
                           VarDeclAccessor = (Func<IObject, IVarDeclObject>)(obj => { return ((IGVLObject)obj).Interface; })
                   },
                   new {
                           Type = typeof(IDUTObject),
                           FactoryGuid = CodeBase.Guids.ObjectGuids.DutObjectFactoryGuid,
                           VarDeclAccessor = (Func<IObject, IVarDeclObject>)(obj => { return ((IDUTObject)obj).Interface; })
                   }
            }.First(f => f.Type.IsAssignableFrom(typeof(T)));

            // Unify all newlines to avoid unwanted diffs
            objectContent = objectContent.Replace("\r\n", "\n");

            IObject createdObject;

            // A new object gets its text before AddObject, and the factory is notified only after
            // the object is in the project.
            if (!SystemInstances.ObjectMgr.ExistsObject(project.Handle, objectGuid))
            {
                // Create Object
                IObjectFactory factory = SystemInstances.ObjectMgr.ObjectFactoryManager.GetFactory(ifOpInfo.FactoryGuid);
                createdObject = factory.Create();

                SetVarDeclContent(ifOpInfo.VarDeclAccessor(createdObject), objectContent);

                // The object is placed under the active application.
                SystemInstances.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, objectGuid, createdObject, objectName, -1);

                factory.ObjectCreated(project.Handle, objectGuid);
            }
            else
            {
                // An existing object is renamed when its name differs, then opened locked for
                // writing.
                var metaObjectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(project.Handle, objectGuid);

                if (metaObjectStub.Name != objectName)
                {
                    SystemInstances.ObjectMgr.RenameObject(project.Handle, objectGuid, objectName);
                }

                var targetObject = metaObjectStub.ToObject<T>(locked: true);

                bool didInterfaceChange = SetVarDeclContent(ifOpInfo.VarDeclAccessor(targetObject), objectContent);

                // Save runs even when the text was unchanged, with the flag telling whether the
                // interface changed.
                targetObject.MetaObject.Save(didInterfaceChange);
            }
        }

        /// <summary>
        /// Helper Method for Create Integrated IO Global List.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="gvlGuid"></param>
        /// <param name="gvlName"></param>
        /// <param name="gvlContent"></param>
        static private void CreateIntegratedIoGvl(IProject project, Guid gvlGuid, string gvlName, string gvlContent)
        {
            _3S.ElreVia.GVLObject.IGVLObject targetObject = null;
            bool interfaceChanged = false;

            // Unify all newlines to avoid unwanted diffs
            gvlContent = gvlContent.Replace("\r\n", "\n");

            // The try/finally makes protection resume even if creation or writing throws.
            try
            {
                // Suspend protection on Integrated IO GVL.
                AP.PreventObjectModification.Suspend(gvlGuid);

                if (!SystemInstances.ObjectMgr.ExistsObject(project.Handle, gvlGuid))
                {

                    var projectStructure = AP.ObjectManager.GetProjectStructure(project.Handle);

                    var applicationStructure = projectStructure.FindNode(project.ActiveApplication, true);

                    // Places the list in a folder named "SystemGVLs" among the application node's
                    // nodes if there is one; otherwise it goes under the application itself.
                    var systemGvlFolder = applicationStructure.GetNodes().Where(node => node.IsFolder && node.GetName(false) == "SystemGVLs").FirstOrDefault();

                    var parentStructure = systemGvlFolder ?? applicationStructure;

                    targetObject = (_3S.ElreVia.GVLObject.IGVLObject)GvlHelper.CreateGvl(gvlGuid, gvlName, parentStructure).GetObject(true);

                    // The modification property and the protection rule keyed by IsIntegratedIoGvl
                    // are registered only when the list is first created.
                    targetObject.MetaObject.AddProperty(AP.PreventObjectModification.CreateModificationProperty(Protocols.PreventModification.ModificationOption.NotInEditorMetaView | Protocols.PreventModification.ModificationOption.NotRenamed));

                    // Add protection on Integrated IO GVL.
                    AP.PreventObjectModification.Add(typeof(_3S.ElreVia.GVLObject.IGVLObject), ModificationOption.NotInEditorMetaView | ModificationOption.NotRenamed, IsIntegratedIoGvl);
                }
                else
                {
                    // Prevent that the objects will be locked and it has no sense here. 
                    targetObject = (_3S.ElreVia.GVLObject.IGVLObject)((IObjectManager)AP.ObjectManager).GetObjectToRead(project.Handle, gvlGuid).Object;

                    // Update Gvl Content just when required.
                    if (String.CompareOrdinal(((ITextVarDeclObject)targetObject.Interface).TextDocument.Text, gvlContent) != 0)
                    {
                        // The object is reopened for modification only when its text differs.
                        // Otherwise the read-only object is kept, and SetVarDeclContent returns
                        // false without writing.
                        targetObject = (_3S.ElreVia.GVLObject.IGVLObject)((IObjectManager)AP.ObjectManager).GetObjectToModify(project.Handle, gvlGuid).Object;
                    }
                }
                // Runs in both branches, so it decides whether the finally block saves.
                interfaceChanged = SetVarDeclContent(targetObject.Interface, gvlContent);
            }
            finally
            {
                // If an exception occurs before the content is set, interfaceChanged stays false
                // and nothing is saved.
                if (interfaceChanged && targetObject != null)
                {
                    targetObject.MetaObject.Save(interfaceChanged);
                }

                // resume protection
                AP.PreventObjectModification.Resume(gvlGuid);
            }
        }

        /// <summary>
        /// Check if <paramref name="metaObjectStub"/> is Integrated IO GVL.
        /// </summary>
        /// <param name="metaObjectStub"></param>
        /// <returns></returns>
        private static bool IsIntegratedIoGvl(IMetaObjectStub metaObjectStub)
        {
            // Both conditions must hold: the object is a GVL type, and its name matches exactly.
            return typeof(_3S.ElreVia.GVLObject.IGVLObject).IsAssignableFrom(metaObjectStub.ObjectType) && metaObjectStub.Name == IntegratedIoGvlName;
        }

        private static void AddChannelByVariableRelation(long parameterId, IConnector connector, ChannelType channelType)
        {
            string variableName = IoConnectorHelper.GetVariableName(parameterId, connector);

            // The first registration wins. Skipping existing keys lets GenerateMappings run
            // repeatedly without Add throwing on a duplicate.
            if (!_channelByVariables.ContainsKey(variableName))
            {
                _channelByVariables.Add(variableName, channelType);
            }
        }

        private void GenerateIntegratedIoGvl()
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;

            // Returns immediately when there is no primary project or no I/O connector.
            if (project is null || !project.Handle.HasIoConnector())
            {
                return;
            }

            try
            {
                IsUpdating = true;

                // Generate list of Variables.
                GenerateVariablesToGvl(project);
            }
            catch (UpdateIoMappingsException exception)
            {
                // Only UpdateIoMappingsException becomes an error message, posted with an empty
                // object GUID; other exceptions propagate to the event raiser.
                CompilationMessageStore.AddMessage(project.Handle, Guid.Empty, Severity.Error, exception.Message);
            }
            finally
            {
                IsUpdating = false;
            }
        }

        private void GenerateMappings()
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;

            if (project is null || !project.Handle.HasIoConnector())
            {
                return;
            }

            try
            {
                var cpu = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
                var connector = ParameterHelper.GetExplicitConnectors(cpu, 60005)
                                               .FirstOrDefault();

                // The fast configuration lists are indexed by the number suffix of field names in
                // VariableNeedsMapping.
                var fastInputsConfiguration = connector.GetFastInputsParameterValues().ToList();
                var fastOutputsConfiguration = connector.GetFastOutputsParameterValues().ToList();

                // Digital Inputs
                AddChannelByVariableRelation(2147483648L, connector, ChannelType.Input);
                // Digital Outputs
                AddChannelByVariableRelation(2147483904L, connector, ChannelType.Output);

                // The as cast yields null if the context does not implement IPreCompileContext12.
                IPreCompileContext12 preCompileContext = SystemInstances.LanguageModelMgr.GetPrecompileContext(project.ActiveApplication) as IPreCompileContext12;

                // Find Signature of 'IntegratedIO' GVL
                ISignature integratedIoGvlSignature = preCompileContext.GetSignature(IntegratedIoGvlGuid);

                // Pass each variable from 'IntegratedIO' GVL, if it is a Structure, take a look at it's fields.
                foreach (var variable in integratedIoGvlSignature.All)
                {
                    // Find Structure by Name/Type and check if type is a Structure
                    if (variable.Type.Class.Equals(TypeClass.Structure))
                    {
                        // For the current variable, find the Signature of the Structure.
                        var typeSignature = preCompileContext.CreatePrecompileScope(integratedIoGvlSignature.ObjectGuid).FindSignatureGlobal(variable.Type.ToString().ToUpperInvariant());

                        // Find all variables with valid type of the Structure.
                        PrepareListOfMappings(variable.OrgName, typeSignature, preCompileContext, fastInputsConfiguration, fastOutputsConfiguration);
                    }
                }
            }
            catch (UpdateIoMappingsException exception)
            {
                // Errors are reported the same way as in GenerateIntegratedIoGvl; any mappings
                // gathered before the exception stay in the list.
                CompilationMessageStore.AddMessage(project.Handle, Guid.Empty, Severity.Error, exception.Message);
            }
        }

        /// <summary>
        /// Class of implementation of Generator of Global List of Declare Variables.
        /// </summary>
        private partial class Generator
        {
            /// <summary>
            /// A variable declaration has four parts: name, type, initializer and trailing comment.
            /// </summary>
            private const int VariablePartsLength = 4;

            /// <summary>
            /// Entry shapes: an empty array is a blank line, a one-element array is a comment line,
            /// and a four-element array is a variable.
            /// </summary>
            private readonly List<string[]> _declarations = new List<string[]>();

            public Generator()
            {
                AddNewLine();
                AddCommentary("Structured tags for I/O points");
            }

            public void AddVariableMapping(IParameter10 parameter, string commentary)
            {
                var name = IoConnectorHelper.GetVariableName(parameter);
                var type = IoConnectorHelper.GetVariableType(parameter);

                // The initial value is always null here, so the initializer part becomes empty.
                AddVariable(name, type, null, commentary);
            }

            /// <summary>
            /// Add a new empty line in generated code.
            /// </summary>
            private void AddNewLine()
            {
                // A zero-length array marks a blank line.
                _declarations.Add(new string[0]);
            }

            /// <summary>
            /// Add a commentary on global list.
            /// </summary>
            /// <param name="commentary"></param>
            private void AddCommentary(string commentary)
            {
                // Commentary in single line :)
                _declarations.Add(new string[] { commentary is null ? string.Empty : "// " + commentary });
            }

            /// <summary>
            /// Add Variable in Global list.
            /// </summary>
            /// <param name="variableName"></param>
            /// <param name="type"></param>
            /// <param name="initialValue"></param>
            /// <param name="commentary"></param>
            /// <exception cref="UpdateIoMappingsException"></exception>
            private void AddVariable(string variableName, string type, string initialValue = null, string commentary = null)
            {
                // Checks run in order and the first failure throws. For a null name the exception
                // message is itself null.
                if (variableName is null)
                    throw new UpdateIoMappingsException(variableName);

                // Catches names that are empty or whitespace only.
                if (string.IsNullOrWhiteSpace(variableName))
                    throw new UpdateIoMappingsException(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' can not be empty.", variableName));

                if (Verifiers.UtilIoMapping.IsInvalidValue(variableName))
                    throw new UpdateIoMappingsException(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' is invalid.", variableName));

                if (Verifiers.UtilIoMapping.HasWhiteSpace(variableName))
                    throw new UpdateIoMappingsException(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' have white space.", variableName));

                if (Verifiers.UtilIoMapping.HasSpecialCharacter(variableName))
                    throw new UpdateIoMappingsException(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' have special character.", variableName));

                // For a null type, the message is the literal "type".
                if (type is null)
                    throw new UpdateIoMappingsException(nameof(type));

                if (string.IsNullOrWhiteSpace(type))
                    throw new UpdateIoMappingsException(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' can not be empty.", variableName));

                // Example: ("DI", "T", null, "Digital") gives parts "DI", "T", "", " // Digital".
                string[] declaration = new string[VariablePartsLength]
                {
                    variableName,
                    type,
                    initialValue is null ? string.Empty : " := " + initialValue,
                    commentary is null ? string.Empty : " // " + commentary
                };

                _declarations.Add(declaration);
            }
        }

        /// <summary>
        /// Result item for the Mappings list; values are fixed at construction because the setters
        /// are private.
        /// </summary>
        internal class IoConnectorVariable
        {
            public IoConnectorVariable(string variableName, string variableType, ChannelType channelType)
            {
                Name = variableName;
                IecType = variableType;
                ChannelType = channelType;
            }

            public string Name { get; private set; }

            public string IecType { get; private set; }

            public ChannelType ChannelType { get; private set; }
        }

        /// <summary>
        /// Field base names and patterns. Each pattern is a base name followed by one or more
        /// digits at the end of the string.
        /// </summary>
        private static class IoStructsItems
        {
            public const string Counter = "Counter";
            public const string CounterRegex = Counter + @"\d{1,}$";

            public const string Hold = "Hold";
            public const string Status = "Status";

            public const string Command = "Command";
            public const string Preset = "Preset";
            public const string Frequency = "Frequency";
            public const string TotalPulses = "TotalPulses";
            public const string RampPulses = "RampPulses";
            public const string DutyCycle = "DutyCycle";
            public const string Comparer = "Comparer";
            public const string ComparerRegex = Comparer + @"\d{1,}$";

            public const string VfoPwm = "VFO_PWM";
            public const string VfoPwmRegex = VfoPwm + @"\d{1,}$";

            public const string Pto = "PTO";
            public const string PtoRegex = Pto + @"\d{1,}$";
        }
    }
}
