/*
 * Generates the integrated I/O global variable list from the CPU's I/O connector parameters and
 * derives the list of mapped I/O variables from its compiled signatures. Before each compile and
 * after project creation, GenerateIntegratedIoGvl has a Generator collect one structured
 * declaration per connector parameter, plus optional direct reference tags. It formats them as
 * aligned VAR_GLOBAL text and hands it to CreateIntegratedIoGvl, which creates or rewrites the
 * protected GVL. The Mappings getter walks the GVL's signatures recursively and keeps members of
 * listed IEC types with their direction. Static fields carry state between steps, so
 * _integratedIoGvl must be set before direct tags are added.
 */
using System.Globalization;
using System.Linq;
using Evsatro.Devices.Configurations;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.Specials.IOsConnector
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Messages;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;

    using CodeBase;
    using CodeBase.Extensions;
    using CodeBase.Helper;
    using CodeBase.Messages;


    using Evsatro.DiagramEditor.Commands;
    using Evsatro.Devices;
    using Evsatro.Devices.ModuleBindings.CPUs;


    using Protocols.PreventModification;

    using _3S.ElreVia.VarDeclObject;
    using _3S.ElreVia.GVLObject;
    using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;
    using Evsatro.Forms.Util;
    using AP = Evsatro.DiagramEditor.AP;

    [SystemInterface("Evsatro.DiagramEditor.Specials.IOsConnector.UpdateIoMappings")]
    [TypeGuid("89042049-090D-47B5-8136-B45033665584")]
    public partial class UpdateIoMappings : ISystemInstanceRequiresInitialization
    {
        #region Constants and Fields

        /// <summary>
        /// Taken from IoConnectorCommon. The same guid names the GVL that CreateIntegratedIoGvl
        /// writes, the signature GenerateMappings reads, and the object GeneratedObjectProtector
        /// refuses to let editors modify.
        /// </summary>
        public static readonly Guid IntegratedIoGvlGuid = IoConnectorCommon.IntegratedIoGvlGuid;
        /// <summary>
        /// Name given to a newly created GVL; IsIntegratedIoGvl also matches GVLs by this name
        /// rather than by guid.
        /// </summary>
        public const string IntegratedIoGvlName = "IntegratedIO";

        /// <summary>
        /// Used both for the property attached to a new GVL and for registering IsIntegratedIoGvl,
        /// so the two stay in step.
        /// </summary>
        private const ModificationOption DeletePreventionOption = ModificationOption.All;

        /// <summary>
        /// Filled by PrepareListOfMappings, which only appends to it; the Mappings getter assigns a
        /// fresh list before every walk so results of earlier reads do not accumulate.
        /// </summary>
        private static IList<IoConnectorVariable> variableMappings = new List<IoConnectorVariable>();

        /// <summary>
        /// Member types kept as mappings, compared by exact, case-sensitive equality with the
        /// type's text; members of any other type, e.g. BOOL, are skipped.
        /// </summary>
        private static IList<string> validIecTypes = new List<string>
        {
            "INT",
            "UINT",
            "WORD",
            "REAL",
            "DINT",
            "UDINT",
            "DWORD",
            "LREAL",
            "LINT",
            "ULINT",
            "LWORD",
        };

        #endregion

        #region Properties

        /// <summary>
        /// Assigned only in OnAllSystemInstancesAvailable; until then UpdateIntegratedIoGvl
        /// dereferences null.
        /// </summary>
        public static UpdateIoMappings Instance { get; private set; }

        /// <summary>
        /// True only while GenerateVariablesToGvl runs; the finally block resets it even when
        /// generation throws.
        /// </summary>
        public bool IsUpdating { get; private set; }

        /// <summary>
        /// MULTI-TARGET
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        internal IList<IoConnectorVariable> Mappings
        {
            get
            {
                // Each read rebuilds the mappings from the current primary project. A caller
                // holding a list from an earlier read keeps it, because a new list is assigned
                // rather than the old one cleared.
                variableMappings = new List<IoConnectorVariable>();
                this.GenerateMappings();
                return variableMappings;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// MULTI-TARGET
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        public static void UpdateIntegratedIoGvl()
        {
            Instance.GenerateIntegratedIoGvl();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Hooks regeneration of the GVL to the compile and project-creation events, then records
        /// the system instance that the static entry point uses.
        /// </summary>
        public void OnAllSystemInstancesAvailable()
        {
            // The event arguments are ignored; each event regenerates from whichever project is
            // primary at that moment.
            AP.Deps.EventMgr.BeforeCompile += (s, e) => { this.GenerateIntegratedIoGvl(); };
            CustomizedNewCommand.ProjectCreated += (s, e) => { this.GenerateIntegratedIoGvl(); };
            Instance = ComponentManager.Singleton.GetSystemInstance<UpdateIoMappings>();
        }

        /// <summary>
        /// Decides whether a user-defined member named Counter&lt;n&gt;, VFO_PWM&lt;n&gt; or
        /// PTO&lt;n&gt; is descended into, judged by the fast-input or fast-output configuration at
        /// index n. Names matching none of the patterns, and pattern names whose number does not
        /// parse, reach the final return true.
        /// </summary>
        private static bool VariableNeedsMapping(string variableName,
            List<FastInputConfiguration> fastInputsConfiguration,
            List<FastOutputConfiguration> fastOutputsConfiguration)
        {
            // Each pattern needs its prefix followed by one or more digits at the end of the name;
            // the start of the name is not anchored.
            var isCounterVariable = Regex.Match(variableName, IoStructsItems.CounterRegex, RegexOptions.IgnoreCase).Success;
            var isVfoPwmVariable = Regex.Match(variableName, IoStructsItems.VfoPwmRegex, RegexOptions.IgnoreCase).Success;
            var isPtoVariable = Regex.Match(variableName, IoStructsItems.PtoRegex, RegexOptions.IgnoreCase).Success;

            if (isCounterVariable)
            {
                var variableIndex = -1;
                // Removing the prefix leaves the channel number, e.g. "Counter12" gives 12.
                if (int.TryParse(variableName.Replace(IoStructsItems.Counter, string.Empty), out variableIndex) && variableIndex >= 0)
                {
                    var lastIndex = fastInputsConfiguration.Count;
                    // An index past the configured fast inputs returns false below, so that
                    // counter struct is not mapped.
                    if (variableIndex < lastIndex)
                    {
                        // True for any fast-input mode other than DigitalInput, CounterQuadrature4x or the two
                        // Counter2X channels, so counter modes that are not 4X or 2X always get
                        // their struct mapped.
                        var isCounter4XOrHsCounter = fastInputsConfiguration[variableIndex] != FastInputConfiguration.DigitalInput && fastInputsConfiguration[variableIndex] != FastInputConfiguration.CounterQuadrature4x && fastInputsConfiguration[variableIndex] != FastInputConfiguration.Counter2XChannelA && fastInputsConfiguration[variableIndex] != FastInputConfiguration.Counter2XChannelB;

                        // Looks three positions back for an input that requires three inputs, e.g.
                        // index 3 when input 0 requires 3.
                        var isPreviousHsCounter = variableIndex - 3 >= 0 ? IoConnectorHelper.NumberOfInputsRequired(fastInputsConfiguration[variableIndex - 3]) == 3 : false;

                        // True when the input two back requires three inputs, or when the input
                        // just before requires more than one and the three-back check is false.
                        // Example: at index 5, with input 4 requiring 2 and input 2 not requiring
                        // 3, this is true.
                        var isPrevious2XorPrevious4XOrPrevious2XC =
                                (variableIndex - 2 >= 0 ? IoConnectorHelper.NumberOfInputsRequired(fastInputsConfiguration[variableIndex - 2]) == 3 : false)
                                || (variableIndex - 1 >= 0 ? IoConnectorHelper.NumberOfInputsRequired(fastInputsConfiguration[variableIndex - 1]) > 1 && !isPreviousHsCounter : false);

                        return isCounter4XOrHsCounter || isPrevious2XorPrevious4XOrPrevious2XC;
                    }

                    return false;
                }
            }
            else if (isVfoPwmVariable)
            {
                var variableIndex = -1;
                if (int.TryParse(variableName.Replace(IoStructsItems.VfoPwm, string.Empty), out variableIndex) && variableIndex >= 0)
                {
                    // Mapped only when output n is configured as VfoPwm, e.g. "VFO_PWM1" checks
                    // fastOutputsConfiguration[1].
                    return fastOutputsConfiguration[variableIndex] == FastOutputConfiguration.VfoPwm;
                }
            }
            else if (isPtoVariable)
            {
                var variableIndex = -1;
                if (int.TryParse(variableName.Replace(IoStructsItems.Pto, string.Empty), out variableIndex) && variableIndex >= 0)
                {
                    // Mapped only when output n is configured as Pto.
                    return fastOutputsConfiguration[variableIndex] == FastOutputConfiguration.Pto;
                }
            }

            // Reached for names outside the three patterns and for pattern names whose remainder
            // does not parse. One example is a prefix in a different case: the patterns ignore
            // case but Replace does not, so the prefix is not removed and parsing fails.
            return true;
        }

        /// <summary>
        /// Appends an IoConnectorVariable for each mappable member under signatureInstanceName,
        /// recursing into user-defined members with the dotted path extended by one segment. A null
        /// signature, as when a type is not found, adds nothing.
        /// </summary>
        private static void PrepareListOfMappings(string signatureInstanceName, ISignature signature, IPreCompileContext preCompileContext,
            List<FastInputConfiguration> fastInputsConfiguration, List<FastOutputConfiguration> fastOutputsConfiguration)
        {
            if (signature == null)
            {
                return;
            }

            // A struct flagged as an I/O point is flattened in one step. Each member of a listed
            // type takes the direction of the struct instance itself, and nothing deeper is
            // visited.
            if (signature.POUType == Operator.Struct && signature.GetFlag(SignatureFlag.FlagStructIoPoint))
            {
                // The direction comes from the last path segment, e.g. "Fast.Hold" looks up "Hold"
                // (Input); a name without a dot is used whole. A segment that is not a key makes
                // the indexer throw KeyNotFoundException, which is not an
                // UpdateIoMappingsException and so is not turned into a compile message.
                var channel = _channelByVariables[signatureInstanceName.Substring(signatureInstanceName.LastIndexOf(".", System.StringComparison.OrdinalIgnoreCase) + 1)];
                foreach (IVariable memberVariaable in signature.All)
                {
                    var variableName = signatureInstanceName + "." + memberVariaable.OrgName;
                    if (validIecTypes.Contains(memberVariaable.Type.ToString()))
                    {
                        // Filtering uses Type, while the stored type text comes from OriginalType.
                        variableMappings.Add(new IoConnectorVariable(variableName, memberVariaable.OriginalType.ToString(), channel));
                    }
                }

                return;
            }

            foreach (IVariable variableInstance in signature.All)
            {
                string variableName = signatureInstanceName + "." + variableInstance.OrgName;

                // User-defined members go deeper only when VariableNeedsMapping agrees. One it
                // rejects falls to the next branch, where its type name is not in the list, so it
                // is dropped.
                if (variableInstance.Type.Class.Equals(TypeClass.Userdef) && VariableNeedsMapping(variableInstance.OrgName, fastInputsConfiguration, fastOutputsConfiguration))
                {
                    // Continue digging
                    var structSignature = preCompileContext.CreatePrecompileScope(signature.ObjectGuid).FindSignatureGlobal(variableInstance.Type.ToString().ToUpperInvariant());

                    PrepareListOfMappings(variableName, structSignature, preCompileContext, fastInputsConfiguration, fastOutputsConfiguration);
                }
                else if (validIecTypes.Contains(variableInstance.Type.ToString()))
                {
                    // Numbered comparer members such as "Comparer2" all map through the single
                    // "Comparer" key (Output). Other names must match a key exactly or are
                    // skipped, e.g. a DINT member "Counter" maps as Input.
                    var isCounterVariable = Regex.Match(variableInstance.OrgName, IoStructsItems.ComparerRegex, RegexOptions.IgnoreCase).Success;
                    var originalName = isCounterVariable ? IoStructsItems.Comparer : variableInstance.OrgName;

                    ChannelType channelType;
                    if (_channelByVariables.TryGetValue(originalName, out channelType))
                    {
                        variableMappings.Add(new IoConnectorVariable(variableName, variableInstance.OriginalType.ToString(), channelType));
                    }
                }
            }
        }

        /// <summary>
        /// MULTI-TARGET
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private static void GenerateVariablesToGvl(IProject project)
        {
            // A fresh Generator gets one structured declaration per connector parameter found, in
            // the fixed order below, which is their order in the GVL. Direct tags come after them
            // because AddDirectTags scans the declarations already present.
            var generator = new Generator();

            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
            // When this connector is explicit, the first explicit connector with the same id is
            // used instead, and that may be null.
            IConnector connector = ParameterHelper.GetConnector(cpuDevice, 60005);

            if (connector?.IsExplicit ?? false)
            {
                connector = ParameterHelper.GetExplicitConnectors(cpuDevice, 60005).FirstOrDefault();
            }

            // Stored statically because Generator.AddDirectTags reads its binding queries; it must
            // be set before AddDirectTags runs.
            _integratedIoGvl = new IntegratedIoGvl(project);
            _integratedIoGvl.InsertDefaultData();

            /* 
             * Digital Inputs structure 
             */
            AddVariableMapping(2147483648L, "Digital Inputs structure");

            /* 
             * Digital Outputs structure 
             */
            AddVariableMapping(2147483904L, "Digital Outputs structure");

            /*
             * Fast Inputs Structure
             */
            AddVariableMapping(2147484160L, "Fast Inputs structure");

            /*
             * Fast Outputs Structure
             */
            AddVariableMapping(2147484416L, "Fast Outputs structure");

            /* 
             * Analog Inputs structure 
             */
            AddVariableMapping(2147484672L, "Analog Inputs structure");

            /* 
             * Analog Ouputs structure 
             */
            AddVariableMapping(2147484928L, "Analog Ouputs structure");

            /* 
             * RTD Inputs structure 
             */
            AddVariableMapping(2147485184L, "RTD Inputs structure");

            // Whether direct tags are added is decided by the IntegratedIoGvl built above.
            if (_integratedIoGvl.ShouldCreateDirectTags)
            {
                generator.AddDirectTags(project);
            }

            // The GVL is written only here. An UpdateIoMappingsException from any AddVariable
            // above ends the method first, so an invalid name leaves the existing GVL text
            // untouched.
            generator.FormatIntegratedIoGvl(project);

            // Captures generator and connector. A parameter absent from the connector is skipped
            // without a message, and a found one must implement IParameter10 or the cast throws.
            void AddVariableMapping(long parameterId, string commentary)
            {
                var parameter = ParameterHelper.GetConnectorParameter(parameterId, connector);
                if (!(parameter is null))
                {
                    generator.AddVariableMapping((IParameter10)parameter, commentary);
                }
            }
        }

        /// <summary>
        /// Returns whether the text changed, which the caller uses to decide on saving; identical
        /// text, compared ordinally, is left as is.
        /// </summary>
        private static bool SetVarDeclContent(IVarDeclObject varDeclObject, string content)
        {
            var textDocument = ((ITextVarDeclObject)varDeclObject).TextDocument;
            if (string.CompareOrdinal(textDocument.Text, content) == 0)
            {
                return false;
            }

            textDocument.Text = content;

            return true;
        }

        /// <summary>
        /// MULTI-TARGET
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private static void CreateIntegratedIoGvl(IProject project, Guid gvlGuid, string gvlName, string gvlContent)
        {
            IGVLObject gvlObject = null;
            var doSave = false;
            // Line endings are made LF-only so the ordinal comparisons below match text built with
            // "\n" joins.
            gvlContent = gvlContent.Replace("\r\n", "\n");
            try
            {
                // Lifts modification prevention for this guid only while writing; the finally
                // block resumes it even if creating or writing throws.
                AP.Deps.PreventObjectModification.Suspend(gvlGuid);

                if (!AP.Deps.ObjectMgr.ExistsObject(project.Handle, gvlGuid))
                {
                    // A new GVL goes under the active application's SystemGVLs folder when one is
                    // found among its nodes, otherwise directly under the application node.
                    var projectStructure = AP.GetProjectStructure(project.Handle).FindNode(project.ActiveApplication, true);
                    var systemGVLsFolder = projectStructure.GetNodes().Where(node => node.IsFolder && node.GetName(false) == "SystemGVLs").FirstOrDefault();
                    var parentNode = systemGVLsFolder ?? projectStructure;
                    gvlObject = (IGVLObject)CodeBase.Gvl.GvlHelper.CreateGvl(gvlGuid, gvlName, parentNode).GetObject(true);
                    // The protection is attached and IsIntegratedIoGvl registered only when the
                    // GVL is created, not when it already exists.
                    gvlObject.MetaObject.AddProperty(AP.Deps.PreventObjectModification.CreateModificationProperty(DeletePreventionOption));

                    AP.Deps.PreventObjectModification.Add(typeof(IGVLObject), DeletePreventionOption, IsIntegratedIoGvl);
                }
                else
                {
                    // The object is opened for reading first and reopened for modification only
                    // when its text differs, so an unchanged GVL is never taken for editing.
                    gvlObject = (IGVLObject)AP.ObjectManager.GetObjectToRead(project.Handle, gvlGuid).Object;
                    if (string.CompareOrdinal(((ITextVarDeclObject)gvlObject.Interface).TextDocument.Text, gvlContent) != 0)
                    {
                        gvlObject = (IGVLObject)AP.ObjectManager.GetObjectToModify(project.Handle, gvlGuid).Object;
                    }
                }

                // When the text already matched, this returns false and nothing is saved.
                doSave = SetVarDeclContent(gvlObject.Interface, gvlContent);
            }
            finally
            {
                // Saves only a changed object that was obtained; an exception before the
                // assignment leaves doSave false.
                if (doSave && !(gvlObject is null))
                {
                    gvlObject.MetaObject.Save(doSave, null);
                }

                AP.Deps.PreventObjectModification.Resume(gvlGuid);
            }
        }

        /// <summary>
        /// Protection predicate: matches any GVL whose name equals IntegratedIoGvlName, whatever
        /// its guid.
        /// </summary>
        private static bool IsIntegratedIoGvl(IMetaObjectStub metaObjectStub)
        {
            return typeof(IGVLObject).IsAssignableFrom(metaObjectStub.ObjectType)
                && metaObjectStub.Name == UpdateIoMappings.IntegratedIoGvlName;
        }

        /// <summary>
        /// Registers the connector's variable name for a parameter with a direction. An existing
        /// key keeps its first direction, so repeated Mappings reads add nothing and never throw on
        /// duplicates.
        /// </summary>
        private static void AddChannelByVariableRelation(long parameterId, IConnector connector, ChannelType channelType)
        {
            var variableName = IoConnectorHelper.GetVariableName(parameterId, connector);

            if (!_channelByVariables.ContainsKey(variableName))
            {
                _channelByVariables.Add(variableName, channelType);
            }
        }

        /// <summary>
        /// MULTI-TARGET
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private void GenerateIntegratedIoGvl()
        {
            // Regenerates only for a primary project that has an I/O connector; otherwise the call
            // does nothing.
            var project = AP.Deps.Engine.Projects.PrimaryProject;

            if (project != null && IoConnectorHelper.HasIoConnector(project.Handle))
            {
                try
                {
                    this.IsUpdating = true;
                    GenerateVariablesToGvl(project);

                    return;
                }
                catch (UpdateIoMappingsException exception)
                {
                    // Validation failures become a compile error for the project, with an empty
                    // object guid. Any other exception propagates, with IsUpdating still reset by
                    // the finally block.
                    CompilationMessageStore.AddMessage(
                        project.Handle,
                        Guid.Empty,
                        Severity.Error,
                        exception.Message);
                }
                finally
                {
                    this.IsUpdating = false;
                }
            }
        }

        /// <summary>
        /// MULTI-TARGET
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private void GenerateMappings()
        {
            // Builds the mappings from the compiled GVL rather than from connector parameters. The
            // connector supplies only the fast-I/O configuration and the two direction entries
            // added below.
            var project = AP.Deps.Engine.Projects.PrimaryProject;

            if (project != null && IoConnectorHelper.HasIoConnector(project.Handle))
            {
                try
                {
                    // Uses the first explicit connector directly, without the non-explicit lookup
                    // that GenerateVariablesToGvl tries first.
                    var connector = ParameterHelper.GetExplicitConnectors(CoDeSysDeviceHelper.GetCpuDevice(project.Handle), 60005).FirstOrDefault();
                    // Made into lists because VariableNeedsMapping indexes them by the channel
                    // number in member names.
                    var fastInputsConfiguration = IoConnectorHelper.GetFastInputsParameterValues(connector).ToList();
                    var fastOutputsConfiguration = IoConnectorHelper.GetFastOutputsParameterValues(connector).ToList();

                    // Adds the connector's variable names for these two parameters to
                    // _channelByVariables, so members or I/O-point instances with those names
                    // resolve to Input and Output in PrepareListOfMappings.
                    AddChannelByVariableRelation(2147483648L, connector, ChannelType.Input);
                    AddChannelByVariableRelation(2147483904L, connector, ChannelType.Output);
                    var preCompileContext = AP.Deps.LanguageModelMgr.GetPrecompileContext(project.ActiveApplication) as IPreCompileContext12;
                    var integratedIoGvlSignature = preCompileContext.GetSignature(IntegratedIoGvlGuid);
                    // Only user-defined top-level variables are walked; top-level scalars are
                    // ignored, and VariableNeedsMapping is not consulted at this level.
                    foreach (IVariable variableInstance in integratedIoGvlSignature.All)
                    {
                        if (variableInstance.Type.Class.Equals(TypeClass.Userdef))
                        {
                            var structSignature = preCompileContext.CreatePrecompileScope(integratedIoGvlSignature.ObjectGuid).FindSignatureGlobal(variableInstance.Type.ToString().ToUpperInvariant());

                            PrepareListOfMappings(variableInstance.OrgName, structSignature, preCompileContext, fastInputsConfiguration, fastOutputsConfiguration);
                        }
                    }
                }
                catch (UpdateIoMappingsException exception)
                {
                    CompilationMessageStore.AddMessage(
                        project.Handle,
                        Guid.Empty,
                        Severity.Error,
                        exception.Message);
                }
            }
        }

        #endregion

        /// <summary>
        /// Maps a member name to its direction. It starts with the fixed fast-I/O member names and
        /// grows with connector variable names through AddChannelByVariableRelation; being static,
        /// additions stay for later calls.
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
        /// Set by GenerateVariablesToGvl and read by Generator.AddDirectTags; null until the first
        /// generation.
        /// </summary>
        private static IntegratedIoGvl _integratedIoGvl = null;

       /// <summary>
       /// The exception type that GenerateIntegratedIoGvl and GenerateMappings catch and report as
       /// compile errors.
       /// </summary>
       public class UpdateIoMappingsException : Exception
        {
            public UpdateIoMappingsException(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// One mapped member: its full dotted path, type text and direction, fixed at construction.
        /// </summary>
        internal class IoConnectorVariable
        {
            #region Constructors and Destructors

            public IoConnectorVariable(string variableName, string variableType, ChannelType channelType)
            {
                this.Name = variableName;
                this.IecType = variableType;
                this.ChannelType = channelType;
            }

            #endregion

            #region Public Properties

            public string Name { get; private set; }

            public string IecType { get; private set; }

            public ChannelType ChannelType { get; private set; }

            #endregion
        }

        private partial class Generator
        {
            #region Static Fields

            /// <summary>
            /// A declaration row holds name, type, initializer and comment; rows of length 1 are
            /// comment lines and rows of length 0 are blank lines.
            /// </summary>
            private const int VariablePartsLength = 4;

            #endregion

            #region Fields

            /// <summary>
            /// Rows in output order, mixing the three shapes; AddDirectTags appends to it while
            /// reading a snapshot.
            /// </summary>
            private readonly List<string[]> _declarations = new List<string[]>();

            #endregion

            #region Constructors and Destructors

            public Generator()
            {
                // The header comment is always the first row.
                this.AddCommentary("Structured tags for I/O points");
            }

            #endregion

            #region Public Methods
            /// <summary>
            /// Turns one connector parameter into a declaration whose trailing comment is the
            /// label; AddVariable's validation may throw.
            /// </summary>
            public void AddVariableMapping(IParameter10 parameter, string commentary)             
            {
                var name = IoConnectorHelper.GetVariableName(parameter);
                var type = IoConnectorHelper.GetVariableType(parameter);
                this.AddVariable(name, type, commentary: commentary);
            }

            /// <summary>
            /// MULTI-TARGET
            /// </summary>
            [Obsolete("MULTI-TARGET.")]
            public void FormatIntegratedIoGvl(IProject project)
            {
                // First pass: finds the widest name, type and initializer over all declaration
                // rows. The comment column is left out, so columnWidths[3] stays 0.
                var columnWidths = new int[VariablePartsLength];
                foreach (var parts in _declarations)
                {
                    if (parts.Length == VariablePartsLength)
                    {
                        foreach (var i in Enumerable.Range(0, columnWidths.Length - 1)) // Except last column
                        {
                            columnWidths[i] = Math.Max(columnWidths[i], parts[i].Length);
                        }
                    }
                }

                var iecGvlContent = new List<string>();
                iecGvlContent.Add("VAR_GLOBAL");
                foreach (var parts in _declarations)
                {
                    if (parts.Length == VariablePartsLength)
                    {
                        var name = parts[0];
                        var type = parts[1];
                        var initialValue = parts[2];
                        var commentary = parts[3];

                        var initDefined = !string.IsNullOrEmpty(initialValue);
                        var nameWidth = columnWidths[0];
                        // The type is padded only when an initializer follows; without one, the
                        // semicolon follows the type directly.
                        var typeWidth = initDefined ? columnWidths[1] : type.Length;
                        var declaration = string.Format(CultureInfo.InvariantCulture, "{0} : {1}{2};", name.PadRight(nameWidth), type.PadRight(typeWidth), initialValue);
                        // This works out to the sum of the three widths plus 4 (for " : " and
                        // ";"), so every comment starts in the same column. Example: with widths
                        // 10, 15 and 0, the row "DI", "T_X" gives a 17-character declaration,
                        // padded to 29 before the comment.
                        var commentaryWidth = columnWidths.Take(3).Sum() + declaration.Length - nameWidth - typeWidth - initialValue.Length;
                        var declarationLine = string.Format(CultureInfo.InvariantCulture, "\t{0}{1}", declaration.PadRight(commentaryWidth), commentary);

                        iecGvlContent.Add(declarationLine);
                    }
                    else if (parts.Length == 1)
                    {
                        // Comment rows are indented like declarations; a null commentary was
                        // stored as an empty string, giving a lone tab.
                        iecGvlContent.Add(string.Format(CultureInfo.InvariantCulture, "\t{0}", parts[0]));
                    }
                    else if (parts.Length == 0)
                    {
                        iecGvlContent.Add(string.Empty);
                    }
                }

                iecGvlContent.Add("END_VAR");

                // The LF joins match the normalization in CreateIntegratedIoGvl, which receives
                // this text for comparing and writing.
                var joinedContent = string.Join("\n", iecGvlContent);
                CreateIntegratedIoGvl(
                    project,
                    IntegratedIoGvlGuid,
                    IntegratedIoGvlName,
                    joinedContent);
            }

            #endregion

            #region Methods

            private void AddNewLine()
            {
                // An empty row prints as a blank line.
                this._declarations.Add(new string[0]);
            }

            private void AddCommentary(string commentary)
            {
                this._declarations.Add(new[] { commentary != null ? "// " + commentary : string.Empty });
            }
            private void AddVariable(
                string variableName,
                string type,
                string initialValue = null,
                string commentary = null)
            {
                // The checks run in this order and throw UpdateIoMappingsException, which aborts
                // the whole generation before any GVL text is written. A null name reports only
                // the parameter's name as its message.
                if (variableName == null)
                {
                    throw new UpdateIoMappingsException(nameof(variableName));
                }

                if (string.IsNullOrWhiteSpace(variableName))
                {
                    throw new UpdateIoMappingsException(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' can not be empty.", variableName));
                }

                if (UtilIoMapping.IsInvalidValue(variableName))
                {
                    throw new UpdateIoMappingsException(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' is invalid.", variableName));
                }

                if (UtilIoMapping.HasWhiteSpace(variableName))
                {
                    throw new UpdateIoMappingsException(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' have white space.", variableName));
                }

                if (UtilIoMapping.HasSpecialCharacter(variableName))
                {
                    throw new UpdateIoMappingsException(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' have special character.", variableName));
                }

                if (type == null)
                {
                    throw new UpdateIoMappingsException(nameof(type));
                }

                if (string.IsNullOrWhiteSpace(type))
                {
                    throw new UpdateIoMappingsException(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' can not be empty.", variableName));
                }

                // Separators and markers are built into the parts so the formatter only pads and
                // concatenates; absent values become empty strings, never null.
                var parts = new[]
                {
                    variableName,
                    type,
                    initialValue != null ? " := " + initialValue : string.Empty,
                    commentary != null ? " // " + commentary : string.Empty};

                this._declarations.Add(parts);
            }
            #endregion

            /// <summary>
            /// Adds below the structured tags a direct tag of each I/O mapping of the integrated I/O
            /// (the bindings its defaults hold), a reference to that point's member of its structure,
            /// as the integrated I/O GVL declares them.
            /// </summary>
            public void AddDirectTags(IProject project)
            {
                this.AddNewLine();
                this.AddCommentary("Direct tags for I/O points");
                // Iterates a snapshot because the calls below append to _declarations; enumerating
                // the live list while adding would throw InvalidOperationException.
                foreach (var parts in this._declarations.ToArray())
                {
                    if (parts.Length == VariablePartsLength)
                    {
                        var type = parts[1];
                        // Prefixes are matched ordinally. Other structures, such as the fast-I/O
                        // ones, and the REFERENCE TO rows added here get no direct tags.
                        if (type.StartsWith("T_DIGITAL_INPUTS", StringComparison.Ordinal))
                        {
                            this.AddDirectTags(_integratedIoGvl.DeviceBindingsDigitalInputsQuery, parts[0], "I");
                        }
                        else if (type.StartsWith("T_DIGITAL_OUTPUTS", StringComparison.Ordinal))
                        {
                            this.AddDirectTags(_integratedIoGvl.DeviceBindingsDigitalOutputsQuery, parts[0], "Q");
                        }
                        else if (type.StartsWith("T_ANALOG_INPUTS", StringComparison.Ordinal))
                        {
                            this.AddDirectTags(_integratedIoGvl.DeviceBindingsAnalogInputsQuery, parts[0], "AI");
                        }
                        else if (type.StartsWith("T_ANALOG_OUTPUTS", StringComparison.Ordinal))
                        {
                            this.AddDirectTags(_integratedIoGvl.DeviceBindingsAnalogOutputsQuery, parts[0], "AO");
                        }
                        else if (type.StartsWith("T_RTD_INPUTS", StringComparison.Ordinal))
                        {
                            this.AddDirectTags(_integratedIoGvl.DeviceBindingsRtdInputsQuery, parts[0], "RI");
                        }
                    }
                }
            }

            /// <summary>
            /// Adds one tag per recognised binding, then a blank line; a null query adds nothing at
            /// all, and bindings of other types are skipped. Analog and RTD indexes always go
            /// through octal, and digital ones do unless the binding is one of the two excluded
            /// subtypes.
            /// </summary>
            private void AddDirectTags(IEnumerable<CodeBase.DeviceBinding.IDeviceBinding> deviceBindings, string structureName, string member)
            {
                if (deviceBindings == null)
                {
                    return;
                }

                foreach (var deviceBinding in deviceBindings)
                {
                    switch (deviceBinding)
                    {
                        case CommonIoMappingsDigitalInputsBinding b:
                            this.AddDirectTag(structureName, member, !(b is NX3003IoMappingsDigitalInputsBinding), b.Index, b.VariableName, b.DataType, b.Description);
                            break;
                        case CommonIoMappingsDigitalOutputsBinding b:
                            this.AddDirectTag(structureName, member, !(b is NX3003IoMappingsDigitalOutputsBinding), b.Index, b.VariableName, b.DataType, b.Description);
                            break;
                        case CommonIoMappingsAnalogInputsBinding b:
                            this.AddDirectTag(structureName, member, true, b.Index, b.VariableName, b.DataType, b.Description);
                            break;
                        case CommonIoMappingsAnalogOutputsBinding b:
                            this.AddDirectTag(structureName, member, true, b.Index, b.VariableName, b.DataType, b.Description);
                            break;
                        case CommonIoMappingsRtdInputsBinding b:
                            this.AddDirectTag(structureName, member, true, b.Index, b.VariableName, b.DataType, b.Description);
                            break;
                    }
                }

                this.AddNewLine();
            }

            /// <summary>
            /// The member's number is the index in octal digits (a digital point of an NX3003 keeps it
            /// decimal); a digital member has two digits at least, e.g. index 9 gives "I11".
            /// </summary>
            private void AddDirectTag(string structureName, string member, bool octalIndex, int index, string variableName, string dataType, string description)
            {
                // Octal is produced by formatting in base 8 and reading the digits back as
                // decimal, e.g. index 8 gives 10; the non-octal path keeps 8.
                var number = octalIndex ? int.Parse(Convert.ToString(index, 8), CultureInfo.InvariantCulture) : index;
                // Only single-letter members are padded to two digits. For a structure "S", index
                // 8 of an AI member gives "S.AI10" and index 3 gives "S.AI3", while digital input
                // index 3 gives "S.I03".
                var initialValue = string.Format(CultureInfo.InvariantCulture, member.Length == 1 ? "{0}.{1}{2:D2}" : "{0}.{1}{2}", structureName, member, number);
                // The declared type is a reference to the binding's data type, initialized with
                // the struct member; an empty description leaves no comment. The binding's
                // variable name goes through AddVariable's checks, so a blank or invalid one
                // aborts generation.
                this.AddVariable(variableName, "REFERENCE TO " + dataType, initialValue, string.IsNullOrEmpty(description) ? null : description);
            }
        }
        /// <summary>
        /// Member-name prefixes and their patterns; each pattern is the prefix followed by one or
        /// more digits at the end of the name.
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
