/*
 * Builds a structured language model holding one global variable list and one function block,
 * together with its methods, all written as Structured Text snippets that the builder parses. The
 * constructor stores the project handle, application GUID and device GUID.
 * GetStructuredLanguageModel passes the two GUIDs to CreateLanguageModel and uses the project
 * handle to read a device parameter that decides the body of Execute_All_VFInit. The generated
 * function block registers two event callbacks in FB_Init and releases them in FB_Exit. Incoming
 * events are routed by provider component ID and then by event ID to Execute_All_VFInit. The
 * static RemoveVFInitPouAndGvl deletes project objects carrying the same two names, and
 * GetLanguageModel only throws NotSupportedException.
 */
namespace Evsatro.Devices.FunctionBlocks
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.DeviceObject;
    using AP = _3S.ElreVia.Utilities.AP;

    using Configurations.Helpers;

    /// <summary>
    /// Provides the LanguageModel for the offline download of the FB_Execute_All_VFinit and GvlVFInit
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "TODO: Fix and remove thiw when possible")]
    public class ExecuteAllVFInitLanguageModelProvider : IStructuredLanguageModelProvider
    {
        /// <summary>
        /// These two names match the GVL and function block names that GetStructuredLanguageModel
        /// generates, so RemoveVFInitPouAndGvl targets exactly the objects this provider produces.
        /// </summary>
        private static readonly IReadOnlyCollection<string> OldObjectsToRemove = new[] { "FB_Execute_All_VFinit", "GvlVFInit" };

        /// <summary>
        /// Gets the project handle
        /// </summary>
        public int ProjectHandle { get; private set; }

        /// <summary>
        /// Gets the application GUID
        /// </summary>
        public Guid ApplicationGuid { get; private set; }

        /// <summary>
        /// Gets the plc device GUID
        /// </summary>
        public Guid PlcDeviceGuid { get; private set; }

        /// <summary>
        /// Gets the language model string
        /// </summary>
        /// <returns>The language model string</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1616:ElementReturnValueDocumentationMustHaveText", Justification = "TODO: Fix and remove this when possible.")]
        public string GetLanguageModel()
        {
            // Not used.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Nothing is removed when GetCpuDevice returns null for the project. Otherwise at most one
        /// object per name is deleted, namely the first GUID that GetAllObjects returns for it.
        /// </summary>
        public static void RemoveVFInitPouAndGvl(int projectHandle)
        {
            if (CoDeSysDeviceHelper.GetCpuDevice(projectHandle) != null)
            {
                foreach (var oldObjectName in OldObjectsToRemove)
                {
                    // FirstOrDefault yields default(Guid), which equals Guid.Empty, when no object
                    // has this name, and the check below then skips the removal. If several
                    // objects share the name, only the first one is removed.
                    var objectGuid = AP.ObjectMgr.GetAllObjects(projectHandle, oldObjectName).FirstOrDefault();
                    if (objectGuid != Guid.Empty)
                    {
                        AP.ObjectMgr.RemoveObject(projectHandle, objectGuid);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteAllVFInitLanguageModelProvider" /> class.
        /// </summary>
        /// <param name="projectHandle">The device's <see cref="_3S.CoDeSys.Core.Projects.IProject" /> handle</param>
        /// <param name="applicationGuid">The device's application unique id</param>
        /// <param name="plcDeviceGuid">The device's unique id</param>
        public ExecuteAllVFInitLanguageModelProvider(int projectHandle, Guid applicationGuid, Guid plcDeviceGuid)
        {
            // The class never changes these values afterwards. ApplicationGuid and PlcDeviceGuid
            // key the model built in GetStructuredLanguageModel, while ProjectHandle is read only
            // when the Execute_All_VFInit body is chosen.
            this.ProjectHandle = projectHandle;
            this.ApplicationGuid = applicationGuid;
            this.PlcDeviceGuid = plcDeviceGuid;
        }

        /// <summary>
        /// Returns the language model structure
        /// </summary>
        /// <param name="lmbuilder">instance of the <see cref="T:_3S.CoDeSys.Core.LanguageModel.ILanguageModelBuilder" /></param>
        /// <returns>The current device's language model</returns>
        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1001:CommasMustBeSpacedCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1115:ParameterMustFollowComma", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1118:ParameterMustNotSpanMultipleLines", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "TODO: Fix and remove this when possible.")]
        public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder)
        {
            // The GVL and every POU produced below are attached to this one model, which is then
            // returned to the caller.
            var lm = lmbuilder.CreateLanguageModel(this.ApplicationGuid, this.PlcDeviceGuid, Guid.Empty, string.Empty);

            // The GVL declares the single hidden global instance of FB_Execute_All_VFinit, and
            // that instance is the object whose FB_Init registers the event callbacks.
            lm.AddGlobalVariableList(CreateGVL_GvlVFInit());

            // CreatePou_FB_Execute_All_VFinit is a lazy iterator, so each POU is built and its
            // snippets parsed only as this loop pulls it. The device parameter read in
            // GetExecuteAllVFInitBody therefore happens during the loop, not earlier. The function
            // block is yielded first and its methods after it.
            foreach (var pou in CreatePou_FB_Execute_All_VFinit())
            {
                lm.AddPou(pou);
            }

            return lm;

            // Like the helpers below, this local function captures lmbuilder and this, so it can
            // only run inside GetStructuredLanguageModel.
            ILMGlobVarlist CreateGVL_GvlVFInit()
            {
                // The GVL GUID is a fixed literal, so every call produces a list with the same
                // identity and the same single hidden instance declaration.
                return CreateGvl(
                    "GvlVFInit",
                    "b71a288a-9255-42f2-85d5-2a112982854e",
                    "\r\nVAR_GLOBAL" +
                    "\r\n    {attribute 'hide'}" +
                    "\r\n    FB_Execute_All_VFinit_Instance : FB_Execute_All_VFinit;" +
                    "\r\nEND_VAR");
            }

            IEnumerable<ILMPOU> CreatePou_FB_Execute_All_VFinit()
            {
                // The same GUID serves as the function block's own identity and as the parent GUID
                // of every method yielded below; that shared value is what ties the methods to the
                // block.
                var fbGuid = "445038c3-201d-4af6-baed-50c85d947656";

                // The block's four member variables hold the event and callback handles that
                // RegisterEvent fills and UnregisterEvent clears. Its constants are the component
                // IDs and event IDs that the callback methods compare against. The block body
                // itself is empty.
                yield return CreatePou(
                    "FB_Execute_All_VFinit",
                    fbGuid,
                    "\r\nFUNCTION_BLOCK FB_Execute_All_VFinit IMPLEMENTS IBase, ICmpEventCallback" +
                    "\r\nVAR" +
                    "\r\n\tm_hEvent_All_VFinit_NextoRetain: UDINT;" +
                    "\r\n\tm_hEvent_All_VFinit_NextoRetainCallback: UDINT;" +
                    "\r\n\tm_hEvent_All_VFinit_MemRetain: UDINT;" +
                    "\r\n\tm_hEvent_All_VFinit_MemRetainCallback: UDINT;" +
                    "\r\nEND_VAR" +
                    "\r\nVAR CONSTANT" +
                    "\r\n\tCMPID_CmpNextoRetain: DWORD := 16#1026300A;" +
                    "\r\n\tCMPID_CmpMemRetain: DWORD := 16#160E2010;" +
                    "\r\n\tEVT_Execute_All_VFInitNextoRetain: DWORD := 16#10001;" +
                    "\r\n\tEVT_Execute_All_VFInitMemRetain: DWORD := 16#10002;" +
                    "\r\nEND_VAR",
                    string.Empty);

                // AddRef, Release, QueryInterface and FB_Reinit are emitted with empty
                // bodies to satisfy the declared interfaces and function block methods.
                yield return CreateMethod(fbGuid, "AddRef", "56576831-61b5-48dc-961d-2589c578082a", "METHOD AddRef : DINT", string.Empty);

                // Execute_All_VFInit runs only when the event ID equals
                // EVT_Execute_All_VFInitMemRetain; any other event ID from this provider matches
                // no CASE branch and does nothing.
                yield return CreateMethod(
                    fbGuid,
                    "CallbackCmpMemRetain",
                    "1ecd12c6-3bfd-4f4d-84e1-976e001e2979",
                    "\r\nMETHOD CallbackCmpMemRetain" +
                    "\r\nVAR_INPUT" +
                    "\r\n\t///Pointer to the event parameters, see Struct EventParam" +
                    "\r\n\tpEventParam: POINTER TO EventParam;" +
                    "\r\nEND_VAR",
                    "\r\nCASE pEventParam^.EventId OF" +
                    "\r\nEVT_Execute_All_VFInitMemRetain:" +
                    "\r\n    Execute_All_VFInit();" +
                    "\r\nEND_CASE");

                // This mirrors CallbackCmpMemRetain for the other provider and reacts only to
                // EVT_Execute_All_VFInitNextoRetain.
                yield return CreateMethod(
                    fbGuid,
                    "CallbackCmpNextoRetain",
                    "ad30a216-78e2-4a32-9714-67146f4d0093",
                    "\r\nMETHOD CallbackCmpNextoRetain" +
                    "\r\nVAR_INPUT" +
                    "\r\n\t///Pointer to the event parameters, see Struct EventParam" +
                    "\r\n\tpEventParam: POINTER TO EventParam;" +
                    "\r\nEND_VAR",
                    "\r\nCASE pEventParam^.EventId OF" +
                    "\r\nEVT_Execute_All_VFInitNextoRetain:" +
                    "\r\n    Execute_All_VFInit();" +
                    "\r\nEND_CASE");

                // Filtering happens in two stages: this method selects the handler by the
                // provider's component ID, and that handler then checks the event ID. Events from
                // any other provider are ignored.
                yield return CreateMethod(
                    fbGuid,
                    "EventCallback",
                    "a12e330c-17d2-4731-b94d-5327467e662a",
                    "\r\n/// The interface ICmpEventCallback must be registered for an event. If this event is posted, this callback method is called." +
                    "\r\nMETHOD EventCallback : UDINT" +
                    "\r\nVAR_INPUT" +
                    "\r\n\t///Pointer to the event parameters, see Struct EventParam" +
                    "\r\n\tpEventParam: POINTER TO CmpEventMgr.EventParam;" +
                    "\r\nEND_VAR",
                    "\r\nCASE pEventParam^.CmpIdProvider OF" +
                    "\r\nCMPID_CmpNextoRetain:" +
                    "\r\n    CallbackCmpNextoRetain(pEventParam);" +
                    "\r\n" +
                    "\r\nCMPID_CmpMemRetain:" +
                    "\r\n    CallbackCmpMemRetain(pEventParam);" +
                    "\r\nEND_CASE" +
                    "\r\n");

                // The body is whatever GetExecuteAllVFInitBody returns, so when it returns an
                // empty string this method compiles to a method that does nothing.
                yield return CreateMethod(fbGuid, "Execute_All_VFInit", "f4d5b1d7-c5f8-475f-b127-0c3ef472d266", "METHOD Execute_All_VFInit", GetExecuteAllVFInitBody());

                // FB_Exit releases both registrations that FB_Init made. Because UnregisterEvent
                // zeroes the handles it releases, a registration that failed or was already
                // released is skipped.
                yield return CreateMethod(
                    fbGuid,
                    "FB_Exit",
                    "0a47f552-dc72-409e-8098-a8dabbb2324f",
                    "\r\nMETHOD FB_Exit : BOOL" +
                    "\r\nVAR_INPUT" +
                    "\r\n\tbInCopyCode: BOOL;" +
                    "\r\nEND_VAR",
                    "\r\nUnregisterEvent(m_hEvent_All_VFinit_NextoRetain, m_hEvent_All_VFinit_NextoRetainCallback);" +
                    "\r\nUnregisterEvent(m_hEvent_All_VFinit_MemRetain, m_hEvent_All_VFinit_MemRetainCallback);");

                // THIS^ is passed as the ICmpEventCallback, so posted events reach this instance's
                // EventCallback. The resulting handles are stored in the member variables so that
                // FB_Exit can release them later.
                yield return CreateMethod(
                    fbGuid,
                    "FB_Init",
                    "3164c542-56bc-42cc-a9de-15f96c4414bf",
                    "\r\nMETHOD FB_Init : BOOL" +
                    "\r\nVAR_INPUT" +
                    "\r\n\tbInitRetains: BOOL;" +
                    "\r\n\tbInCopyCode: BOOL;" +
                    "\r\nEND_VAR",
                    "\r\nRegisterEvent(EVT_Execute_All_VFInitNextoRetain, CMPID_CmpNextoRetain, THIS^, m_hEvent_All_VFinit_NextoRetain, m_hEvent_All_VFinit_NextoRetainCallback);" +
                    "\r\nRegisterEvent(EVT_Execute_All_VFInitMemRetain, CMPID_CmpMemRetain, THIS^, m_hEvent_All_VFinit_MemRetain, m_hEvent_All_VFinit_MemRetainCallback);");

                // Like AddRef and Release, FB_Reinit gets an empty body.
                yield return CreateMethod(
                    fbGuid,
                    "FB_Reinit",
                    "a43a0e3e-3434-447b-9e78-1751d60102f6",
                    "\r\nMETHOD FB_Reinit : BOOL" +
                    "\r\nVAR_INPUT" +
                    "\r\nEND_VAR",
                    string.Empty);

                // QueryInterface is emitted with an empty body.
                yield return CreateMethod(
                    fbGuid,
                    "QueryInterface",
                    "74574e16-e1a0-4a17-b907-edb0339cb21e",
                    "\r\nMETHOD QueryInterface : POINTER TO POINTER TO BYTE" +
                    "\r\nVAR_INPUT" +
                    "\r\n\t/// InterfaceID " +
                    "\r\n\tiid: DWORD;" +
                    "\r\n\tpResult: POINTER TO UDINT;" +
                    "\r\nEND_VAR",
                    string.Empty);

                // The event is opened first, and its handle is forced to 0 if EventOpen reports an
                // error. The callback is registered only for a nonzero event handle. If that
                // registration fails, the event is closed again and both handles are zeroed. After
                // any failure hEventHandle is therefore 0, which UnregisterEvent treats as nothing
                // to close.
                yield return CreateMethod(
                    fbGuid,
                    "RegisterEvent",
                    "fbe80958-14a4-4669-99c0-2dbf9577a52b",
                    "\r\nMETHOD RegisterEvent : BOOL" +
                    "\r\nVAR_INPUT" +
                    "\r\n\tdwEventId: DWORD;" +
                    "\r\n\tdwComponentId: DWORD;" +
                    "\r\n\tpICallback: ICmpEventCallback;" +
                    "\r\nEND_VAR" +
                    "\r\nVAR_IN_OUT" +
                    "\r\n\thEventHandle: UDINT;" +
                    "\r\n\thCallbackHandle: UDINT;" +
                    "\r\nEND_VAR" +
                    "\r\nVAR" +
                    "\r\n\tResult: UDINT;" +
                    "\r\nEND_VAR",
                    "\r\nhEventHandle := EventOpen(dwEventId, dwComponentId, Result);" +
                    "\r\nIF Result <> Errors.ERR_OK THEN" +
                    "\r\n    hEventHandle := 0;" +
                    "\r\nEND_IF" +
                    "\r\n" +
                    "\r\nIF hEventHandle <> 0 THEN" +
                    "\r\n    hCallbackHandle := EventRegisterCallback(hEventHandle, pICallback, Result);" +
                    "\r\n    " +
                    "\r\n    IF Result <> Errors.ERR_OK THEN" +
                    "\r\n        EventClose(hEventHandle, Result);" +
                    "\r\n        hEventHandle := 0;" +
                    "\r\n        hCallbackHandle := 0;" +
                    "\r\n    END_IF" +
                    "\r\nEND_IF");

                // Release is emitted with an empty body, matching AddRef.
                yield return CreateMethod(fbGuid, "Release", "6445cfb1-bef8-4d43-abd1-d385db6c63e7", "METHOD Release : DINT", string.Empty);

                // Each handle is checked and zeroed on its own, so calling this twice, or after a
                // partly failed RegisterEvent, performs no second unregister or close.
                yield return CreateMethod(
                    fbGuid,
                    "UnregisterEvent",
                    "c8179f5f-1fa4-4ce5-8d9e-46f3bc9cd4c9",
                    "\r\nMETHOD UnregisterEvent : BOOL" +
                    "\r\nVAR_IN_OUT" +
                    "\r\n\thEventHandle: UDINT;" +
                    "\r\n\thCallbackHandle: UDINT;" +
                    "\r\nEND_VAR" +
                    "\r\nVAR" +
                    "\r\n\tResult: UDINT;" +
                    "\r\nEND_VAR",
                    "\r\n//Unregister callback" +
                    "\r\nIF hCallbackHandle <> 0 THEN" +
                    "\r\n    Result := EventUnregisterCallback(hEventHandle, hCallbackHandle);" +
                    "\r\n    hCallbackHandle := 0;" +
                    "\r\nEND_IF" +
                    "\r\n" +
                    "\r\n//Close event" +
                    "\r\nIF hEventHandle <> 0 THEN" +
                    "\r\n    EventClose(hEventHandle, Result);" +
                    "\r\n    hEventHandle := 0;" +
                    "\r\nEND_IF");
            }

            // This reads the parameter with the given ID from the connector with ID 1 on the
            // project's CPU device. It returns a call to FunctionFBInt only when that value reads
            // as true, and returns an empty body when the parameter is missing or has any other
            // value.
            string GetExecuteAllVFInitBody()
            {
                var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(this.ProjectHandle);
                var connector = (cpuDevice.Connectors as IConnectorCollection2).GetById(1);
                IParameter8 parameter = ParameterHelper.GetConnectorParameter(2231369743L, connector);

                // true.ToString with the invariant culture gives "True", and the comparison
                // ignores case. For example, "true" or "TRUE" selects the call, while "1" or
                // "False" falls through to an empty body.
                if (parameter != null
                    && ((IDataElement)parameter).Value.Equals(true.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
                {
                    return "FunctionFBInt();";
                }

                return string.Empty;
            }

            // new Guid(string) throws FormatException for a malformed GUID literal. The interface
            // snippet is parsed once and assigned to the list.
            ILMGlobVarlist CreateGvl(string gvlName, string gvlGuid, string gvlInterface)
            {
                var gvl = lmbuilder.CreateGlobVarlist(gvlName, new Guid(gvlGuid));
                gvl.Interface = ParseInterface(gvlInterface);
                return gvl;
            }

            // Both the interface and the body are parsed into statement sequences. An empty body
            // string, as used for several methods, is passed to the parser unchanged.
            ILMPOU CreatePou(string pouName, string pouGuid, string pouInterface, string pouBody)
            {
                var pou = lmbuilder.CreatePou(pouName, new Guid(pouGuid));
                pou.Interface = ParseInterface(pouInterface);
                pou.Body = ParseBody(pouBody);
                return pou;
            }

            // This differs from CreatePou only by setting ParentObjectGuid, which turns the POU
            // into a method of the function block identified by parentGuid.
            ILMPOU CreateMethod(string parentGuid, string methodName, string methodGuid, string methodInterface, string methodBody)
            {
                var method = CreatePou(methodName, methodGuid, methodInterface, methodBody);
                method.ParentObjectGuid = new Guid(parentGuid);
                return method;
            }

            // The cast requires lmbuilder to implement ILanguageModelBuilder3; if it does not, the
            // cast throws InvalidCastException during model building.
            ISequenceStatement ParseInterface(string snippet)
            {
                return ((ILanguageModelBuilder3)lmbuilder).ParseInterfaceSnippet(snippet, false);
            }

            // Bodies go through ParseSTSnippet under the same ILanguageModelBuilder3 requirement
            // as ParseInterface, which uses the interface parser instead.
            ISequenceStatement ParseBody(string snippet)
            {
                return ((ILanguageModelBuilder3)lmbuilder).ParseSTSnippet(snippet, false);
            }
        }
    }
}
