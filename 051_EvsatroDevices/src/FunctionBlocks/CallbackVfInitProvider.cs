namespace Evsatro.Devices.FunctionBlocks
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using global::_3S.ElreVia.Core.LanguageModel;

    /// <summary>
    /// ILanguageModelProvider implementation that generates the CODESYS LM code for the Callback_vfInit_FB managed FB.
    /// </summary>
    public class CallbackVfInitProvider : IStructuredLanguageModelProvider, ILanguageModelProvider
    {
        /// <summary>The name of the callbackVfInit GVL.</summary>
        public const string CallbackVfInitGvlName = "Callback_vfInit_GVL";

        /// <summary>The name of the callbackVfInit FB.</summary>
        public const string CallbackVfInitFbName = "Callback_vfInit_FB";

        /// <summary>The GUID of the callbackVfInit GVL.</summary>
        private static readonly Guid CallbackVfInitGvlGuid = new Guid("{b2c80a62-40a8-43f8-88b8-4096b31dd674}");

        /// <summary>The GUID of the callbackVfInit FB.</summary>
        private static readonly Guid CallbackVfInitFbGuid = new Guid("{5faf0f77-0632-4ff3-acd6-e7b24149fda4}");

        /// <summary>Initializes a new instance of the <see cref="CallbackVfInitProvider"/> class.</summary>
        /// <param name="projectHandle">The handle to the project in which the provider is being used.</param>
        /// <param name="applicationGuid">The guid of the application that will contain the generated code.</param>
        /// <param name="plcDeviceGuid">The guid of the PLC-device that will contain the generated code.</param>
        public CallbackVfInitProvider(int projectHandle, Guid applicationGuid, Guid plcDeviceGuid)
        {
            // These are only stored here and are used when the language model is built.
            this.ProjectHandle = projectHandle;
            this.ApplicationGuid = applicationGuid;
            this.PlcDeviceGuid = plcDeviceGuid;
        }

        /// <summary>Gets the handle to the project in which the provider is being used.</summary>
        public int ProjectHandle { get; private set; }

        /// <summary>Gets the GUID of the application that will contain the generated code.</summary>
        public Guid ApplicationGuid { get; private set; }

        /// <summary>Gets the GUID of the PLC-device that will contain the generated code.</summary>
        public Guid PlcDeviceGuid { get; private set; }

        /// <inheritdoc cref="ILanguageModelProvider.GetLanguageModel"/>
        public string GetLanguageModel()
        {
            // Only the structured model is provided; callers must use GetStructuredLanguageModel.
            throw new NotSupportedException();
        }

        /// <inheritdoc cref="IStructuredLanguageModelProvider.GetStructuredLanguageModel"/>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "TODO: Fix and remove this when possible.")]
        public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder)
        {
            // The model is bound to the stored application and PLC device, with an empty GUID and
            // empty name for the remaining arguments.
            var callbackVfInitLanguageModel = lmbuilder.CreateLanguageModel(this.ApplicationGuid, this.PlcDeviceGuid, Guid.Empty, string.Empty);

            // The GVL interface template receives the FB name as argument {0}.
            callbackVfInitLanguageModel.AddGlobalVariableList(
                InitGvl(
                    CallbackVfInitGvlName,
                    CallbackVfInitGvlGuid,
                    Format(Files.FunctionBlockMethodsInitializations_CallbackVfInitGVL_Interface, new object[] { CallbackVfInitFbName }),
                    lmbuilder));

            // The FB must use CallbackVfInitFbGuid, because every method below names that GUID as
            // its parent.
            callbackVfInitLanguageModel.AddPou(
                InitPou(
                    CallbackVfInitFbName,
                    CallbackVfInitFbGuid,
                    Format(Files.FunctionBlockMethodsInitializations_CallbackVfInitFB_Interface, new object[] { CallbackVfInitFbName }),
                    Files.FunctionBlockMethodsInitializations_CallbackVfInitFB_Body,
                    lmbuilder));

            // Each method has a fixed GUID, so the same object is produced each time the model is
            // generated.
            callbackVfInitLanguageModel.AddPou(
                InitMethod(
                    "EventCallback",
                    "{d045e5f5-b5f2-4dba-92e1-55f2f620a707}",
                    Files.FunctionBlockMethodsInitializations_CallbackVfInitFB_EventCallback_Interface,
                    Files.FunctionBlockMethodsInitializations_CallbackVfInitFB_EventCallback_Body,
                    lmbuilder));

            // FB_Init and FB_Exit are added as ordinary methods of the FB, parsed from their own
            // interface and body resources.
            callbackVfInitLanguageModel.AddPou(
                InitMethod(
                    "FB_Init",
                    "{c93c04d7-ec7c-45f9-8f69-99b140b3b84a}",
                    Files.FunctionBlockMethodsInitializations_CallbackVfInitFB_FbInit_Interface,
                    Files.FunctionBlockMethodsInitializations_CallbackVfInitFB_FbInit_Body,
                    lmbuilder));

            callbackVfInitLanguageModel.AddPou(
                InitMethod(
                    "FB_Exit",
                    "{645ed4a7-016e-4af0-8f1e-b32aa0297016}",
                    Files.FunctionBlockMethodsInitializations_CallbackVfInitFB_FbExit_Interface,
                    Files.FunctionBlockMethodsInitializations_CallbackVfInitFB_FbExit_Body,
                    lmbuilder));

            callbackVfInitLanguageModel.AddPou(
                InitMethod(
                    "RegisterEvent",
                    "{99722aad-bf1b-4da9-aa2f-0751e5f62e5d}",
                    Files.FunctionBlockMethodsInitializations_CallbackVfInitFB_RegisterEvent_Interface,
                    Files.FunctionBlockMethodsInitializations_CallbackVfInitFB_RegisterEvent_Body,
                    lmbuilder));

            callbackVfInitLanguageModel.AddPou(
                InitMethod(
                    "UnregisterEvent",
                    "{b9412008-439d-405b-acda-ce23bcfc7cfc}",
                    Files.FunctionBlockMethodsInitializations_CallbackVfInitFB_UnregisterEvent_Interface,
                    Files.FunctionBlockMethodsInitializations_CallbackVfInitFB_UnregisterEvent_Body,
                    lmbuilder));

            return callbackVfInitLanguageModel;
        }

        /// <summary>
        /// Applies formatting according to invariant culture.
        /// </summary>
        /// <param name="format">The formatting template.</param>
        /// <param name="args">Arguments for the template.</param>
        /// <returns>The string.</returns>
        internal static string Format(string format, object[] args)
        {
            // Invariant culture keeps the generated code the same whatever the user's locale.
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>
        /// Parses the file and initializes a CODESYS LM Gvl.
        /// </summary>
        /// <param name="gvlName">The name of the GVL.</param>
        /// <param name="gvlGuid">The GUID of the GVL.</param>
        /// <param name="gvlInterface">Instance of GVL file.</param>
        /// <param name="lmbuilder">The language model builder.</param>
        /// <returns>An <see cref="ILMGlobVarlist"/> instance that contains CODESYS LM Gvl.</returns>
        private static ILMGlobVarlist InitGvl(string gvlName, Guid gvlGuid, string gvlInterface, ILanguageModelBuilder lmbuilder)
        {
            var gvl = lmbuilder.CreateGlobVarlist(gvlName, gvlGuid);
            gvl.Interface = ParseSnippet(gvlInterface, lmbuilder);

            return gvl;
        }

        /// <summary>
        /// Parses a FileLike instance and initializes a CODESYS LM POU.
        /// </summary>
        /// <param name="pouName">The name of the POU.</param>
        /// <param name="pouGuid">The GUID of the POU.</param>
        /// <param name="pouInterface">The POU interface.</param>
        /// <param name="pouBody">The POU body.</param>
        /// <param name="lmbuilder">The language model builder.</param>
        /// <returns>An <see cref="ILMPOU"/> instance that contains CODESYS LM POU.</returns>
        private static ILMPOU InitPou(string pouName, Guid pouGuid, string pouInterface, string pouBody, ILanguageModelBuilder lmbuilder)
        {
            var pou = lmbuilder.CreatePou(pouName, pouGuid);
            pou.Interface = ParseSnippet(pouInterface, lmbuilder);
            pou.Body = ParseSnippetST(pouBody, lmbuilder);

            return pou;
        }

        /// <summary>
        /// Parses a FileLike instance and initializes a CODESYS LM POU.
        /// </summary>
        /// <param name="methodName">The name of the POU.</param>
        /// <param name="methodGuid">The GUID of the POU.</param>
        /// <param name="methodInterface">The POU interface.</param>
        /// <param name="methodBody">The POU body.</param>
        /// <param name="lmbuilder">The language model builder.</param>
        /// <returns>An <see cref="ILMPOU"/> instance that contains CODESYS LM POU.</returns>
        private static ILMPOU InitMethod(string methodName, string methodGuid, string methodInterface, string methodBody, ILanguageModelBuilder lmbuilder)
        {
            // Throws FormatException if the GUID text is not a valid GUID.
            var method = InitPou(methodName, new Guid(methodGuid), methodInterface, methodBody, lmbuilder);
            // This makes the POU a method of Callback_vfInit_FB rather than a separate top-level
            // POU.
            method.ParentObjectGuid = CallbackVfInitFbGuid;

            return method;
        }

        /// <summary>
        /// Parses ST code snippet and converts it to SequenceStatement.
        /// </summary>
        /// <param name="snippet">ST or IEC code snippet.</param>
        /// <param name="lmbuilder">Instance of the language model builder.</param>
        /// <returns>CODESYS LM declarations.</returns>
        private static ISequenceStatement ParseSnippet(string snippet, ILanguageModelBuilder lmbuilder)
        {
            // The cast throws InvalidCastException if the builder does not implement
            // ILanguageModelBuilder3.
            return ((ILanguageModelBuilder3)lmbuilder).ParseInterfaceSnippet(snippet, false);
        }

        /// <summary>
        /// Parses ST code snippet and converts it to SequenceStatement.
        /// </summary>
        /// <param name="snippet">ST or IEC code snippet.</param>
        /// <param name="lmbuilder">Instance of the language model builder.</param>
        /// <returns>CODESYS LM declarations.</returns>
        private static ISequenceStatement ParseSnippetST(string snippet, ILanguageModelBuilder lmbuilder)
        {
            // The body is parsed as Structured Text; the cast has the same ILanguageModelBuilder3
            // requirement as the interface parser.
            return ((ILanguageModelBuilder3)lmbuilder).ParseSTSnippet(snippet, false);
        }
    }
}
