/*
 * Builds a structured language model with one global variable list and one function block, then
 * attaches five methods to that block, all parsed from text templates in Files. The block name is
 * formatted into the GVL and block interface templates with the invariant culture, so both
 * declarations use the same name. Each object gets a fixed GUID, so regenerating the model gives
 * the same identities, and every method is linked to the block through its ParentObjectGuid.
 */
namespace Evsatro.Devices.FunctionBlocks
{
    using System;
    using System.Globalization;

    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Objects;

    using CodeBase;


    public class CallbackVfInitProviderV1 : IStructuredLanguageModelProvider
    {
        /// <summary>
        /// Public so other code can refer to the generated objects by name. The block name is also
        /// substituted into both interface templates, so changing it changes the generated
        /// declarations.
        /// </summary>
        public const string CallbackVfInitGvlName = "Callback_vfInit_GVL";
        public const string CallbackVfInitFbName = "Callback_vfInit_FB";
        private static readonly Guid CallbackVfInitGvlGuid = new Guid("{b2c80a62-40a8-43f8-88b8-4096b31dd674}");
        /// <summary>
        /// This GUID is both the block's identity and the parent GUID that GenerateMethodImpl gives
        /// every method.
        /// </summary>
        private static readonly Guid CallbackVfInitFbGuid = new Guid("{5faf0f77-0632-4ff3-acd6-e7b24149fda4}");

        public CallbackVfInitProviderV1(int projectHandle, Guid applicationGuid, Guid plcDeviceGuid)
        {
            this.ProjectHandle = projectHandle;
            this.ApplicationGuid = applicationGuid;
            this.PlcDeviceGuid = plcDeviceGuid;
        }

        public int ProjectHandle { get; private set; }

        public Guid ApplicationGuid { get; private set; }

        public Guid PlcDeviceGuid { get; private set; }

        public string GetLanguageModel()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Creates the model for the stored application and device GUIDs, then adds the GVL, the
        /// block and the methods in that order. Each method is parented by the block's fixed GUID,
        /// not by a reference to the block's POU object.
        /// </summary>
        public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder)
        {
            var lm = lmbuilder.CreateLanguageModel(this.ApplicationGuid, this.PlcDeviceGuid);

            lm.AddGlobalVariableList(this.GenerateGlobVarList(CallbackVfInitGvlName, CallbackVfInitGvlGuid, string.Format(CultureInfo.InvariantCulture, Files.FunctionBlockMethodsInitializations_CallbackVfInitGVLV1_Interface, CallbackVfInitFbName), lmbuilder));
            lm.AddPou(this.GeneratePou(CallbackVfInitFbName, CallbackVfInitFbGuid, string.Format(CultureInfo.InvariantCulture, Files.FunctionBlockMethodsInitializations_CallbackVfInitFBV1_Interface, CallbackVfInitFbName), Files.FunctionBlockMethodsInitializations_CallbackVfInitFBV1_Body, lmbuilder));
            // Method GUIDs are string literals parsed on every call, so a malformed one throws
            // FormatException while the model is built.
            lm.AddPou(this.GenerateMethodImpl("EventCallback", "{d045e5f5-b5f2-4dba-92e1-55f2f620a707}", Files.FunctionBlockMethodsInitializations_CallbackVfInitFBV1_EventCallback_Interface, Files.FunctionBlockMethodsInitializations_CallbackVfInitFBV1_EventCallback_Body, lmbuilder));
            lm.AddPou(this.GenerateMethodImpl("FB_Init", "{c93c04d7-ec7c-45f9-8f69-99b140b3b84a}", Files.FunctionBlockMethodsInitializations_CallbackVfInitFBV1_FbInit_Interface, Files.FunctionBlockMethodsInitializations_CallbackVfInitFBV1_FbInit_Body, lmbuilder));
            lm.AddPou(this.GenerateMethodImpl("FB_Exit", "{645ed4a7-016e-4af0-8f1e-b32aa0297016}", Files.FunctionBlockMethodsInitializations_CallbackVfInitFBV1_FbExit_Interface, Files.FunctionBlockMethodsInitializations_CallbackVfInitFBV1_FbExit_Body, lmbuilder));
            lm.AddPou(this.GenerateMethodImpl("RegisterEvent", "{99722aad-bf1b-4da9-aa2f-0751e5f62e5d}", Files.FunctionBlockMethodsInitializations_CallbackVfInitFBV1_RegisterEvent_Interface, Files.FunctionBlockMethodsInitializations_CallbackVfInitFBV1_RegisterEvent_Body, lmbuilder));
            lm.AddPou(this.GenerateMethodImpl("UnregisterEvent", "{b9412008-439d-405b-acda-ce23bcfc7cfc}", Files.FunctionBlockMethodsInitializations_CallbackVfInitFBV1_UnregisterEvent_Interface, Files.FunctionBlockMethodsInitializations_CallbackVfInitFBV1_UnregisterEvent_Body, lmbuilder));
            return lm;
        }

        private ILMGlobVarlist GenerateGlobVarList(string gvlName, Guid gvlGuid, string gvlInterface, ILanguageModelBuilder lmbuilder)
        {
            var instancesGvl = lmbuilder.CreateGlobVarlist(gvlName, gvlGuid);
            instancesGvl.Interface = ParseInterfaceSnippet(gvlInterface, lmbuilder);
            return instancesGvl;
        }

        /// <summary>
        /// Shared by the block and its methods: creates the POU through the builder, then parses
        /// the interface and ST body snippets into it.
        /// </summary>
        private ILMPOU GeneratePou(string pouName, Guid pouGuid, string pouInterface, string pouBody, ILanguageModelBuilder lmbuilder)
        {
            var pou = lmbuilder.CreatePou(pouName, pouGuid);
            pou.Interface = ParseInterfaceSnippet(pouInterface, lmbuilder);
            pou.Body = ParseStSnippet(pouBody, lmbuilder);
            return pou;
        }

        /// <summary>
        /// Builds the method as an ordinary POU, then marks it as a child of the block by setting
        /// ParentObjectGuid.
        /// </summary>
        private ILMPOU GenerateMethodImpl(string methodName, string methodGuid, string methodInterface, string methodBody, ILanguageModelBuilder lmbuilder)
        {
            var method = this.GeneratePou(methodName, new Guid(methodGuid), methodInterface, methodBody, lmbuilder);
            method.ParentObjectGuid = CallbackVfInitFbGuid;
            return method;
        }

        /// <summary>
        /// Both parse helpers need the builder to implement ILanguageModelBuilder3. A builder that
        /// does not makes the cast throw InvalidCastException.
        /// </summary>
        private ISequenceStatement ParseInterfaceSnippet(string snippet, ILanguageModelBuilder lmbuilder)
        {
            return ((ILanguageModelBuilder3)lmbuilder).ParseInterfaceSnippet(snippet, mergeVars: false);
        }

        private ISequenceStatement ParseStSnippet(string snippet, ILanguageModelBuilder lmbuilder)
        {
            return ((ILanguageModelBuilder3)lmbuilder).ParseSTSnippet(snippet, mergeVars: false);
        }
    }
}
