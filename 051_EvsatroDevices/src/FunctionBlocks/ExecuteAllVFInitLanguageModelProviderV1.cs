/*
 * Generates the model for a function block that runs the VF init code when either of two runtime
 * events is posted, plus a hidden global list that holds the block's only instance. The block text
 * is assembled with CodeBuilder and parsed by the supplied builder, and every method is parented
 * to the block's fixed GUID. FB_Init opens one event per component ID and registers the instance
 * as its callback, storing the handles in output variables, and FB_Exit releases them through
 * UnregisterEvent. EventCallback routes by providing component to a per-component method that
 * checks the event ID and calls Execute_All_VFInit, whose body depends on a project parameter read
 * at generation time.
 */
namespace Evsatro.Devices.FunctionBlocks
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.DeviceObject;

    using CodeBase;

    using Evsatro.Devices.Configurations.Helpers;

    public class ExecuteAllVFInitLanguageModelProviderV1 : IStructuredLanguageModelProvider
    {
        public ExecuteAllVFInitLanguageModelProviderV1(int projectHandle, Guid applicationGuid, Guid plcDeviceGuid)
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
        /// All helpers are local functions that capture lmbuilder. CreateFunctionBlock is an
        /// iterator, so each POU, including the project lookup behind Execute_All_VFInit, is built
        /// only when the foreach below reaches it.
        /// </summary>
        public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder)
        {
            var lm = lmbuilder.CreateLanguageModel(this.ApplicationGuid, this.PlcDeviceGuid);

            // The GVL is added before the block POUs. It declares the instance by the type name
            // FB_Execute_All_VFinit, which must match the name given to CreatePou below.
            lm.AddGlobalVariableList(CreateGvl());
            foreach (ILMPOU item in CreateFunctionBlock())
            {
                lm.AddPou(item);
            }

            return lm;

            ILMGlobVarlist CreateGvl()
            {
                return CreateGlobVarlist("GvlVFInit", "b71a288a-9255-42f2-85d5-2a112982854e", CodeBuilder.DeclareVariables(VarFlag.Global, CodeBuilder.AttributeHide, "FB_Execute_All_VFinit_Instance : FB_Execute_All_VFinit;"));
            }

            IEnumerable<ILMPOU> CreateFunctionBlock()
            {
                // One GUID for the block, reused as the ParentObjectGuid of every method that
                // follows.
                const string fbGuid = "445038c3-201d-4af6-baed-50c85d947656";

                // The block has an empty body. Its output variables hold the event and callback
                // handles that FB_Init fills and FB_Exit reads. Its constants supply the component
                // and event IDs that FB_Init registers with and that the callback methods compare
                // against.
                yield return CreatePou(
                    "FB_Execute_All_VFinit",
                    fbGuid,
                    CodeBuilder.JoinLines(
                        CodeBuilder.AttributeNoOnlineChange,
                        CodeBuilder.DeclareFunctionBlockHeader("FB_Execute_All_VFinit", "IBase", "ICmpEventCallback"),
                        CodeBuilder.DeclareVariables(
                            VarFlag.Output,
                            "m_hEvent_All_VFinit_NextoRetain            :   __UXINT;",
                            "m_hEvent_All_VFinit_NextoRetainCallback    :   __UXINT;",
                            "m_hEvent_All_VFinit_MemRetain              :   __UXINT;",
                            "m_hEvent_All_VFinit_MemRetainCallback      :   __UXINT;"),
                        CodeBuilder.DeclareVariables(
                            VarFlag.Output | VarFlag.Constant,
                            "V                                  :   WORD := 1;",
                            "CMPID_CmpNextoRetain               :   DWORD := 16#1026300A;",
                            "CMPID_CmpMemRetain                 :   DWORD := 16#160E2010;",
                            "EVT_Execute_All_VFInitNextoRetain  :   DWORD := 16#10001;",
                            "EVT_Execute_All_VFInitMemRetain    :   DWORD := 16#10002;")),
                    string.Empty);

                yield return CreateFunctionBlockMethod(fbGuid, "AddRef", "56576831-61b5-48dc-961d-2589c578082a", CodeBuilder.DeclareMethodHeader("AddRef", "DINT"), string.Empty);

                yield return CreateFunctionBlockMethod(fbGuid, "QueryInterface", "74574e16-e1a0-4a17-b907-edb0339cb21e", CodeBuilder.JoinLines(CodeBuilder.DeclareMethodHeader("QueryInterface", "POINTER TO POINTER TO BYTE"), CodeBuilder.DeclareVariables(VarFlag.Input, "// InterfaceID", "iid       :   DWORD;", "pResult   :   POINTER TO UDINT;")), string.Empty);

                // Both per-component callbacks have the same shape: each calls Execute_All_VFInit
                // only when the event ID matches the event registered for its component, and
                // ignores any other event from that component.
                yield return CreateFunctionBlockMethod(
                    fbGuid,
                    "CallbackCmpMemRetain",
                    "1ecd12c6-3bfd-4f4d-84e1-976e001e2979",
                    CodeBuilder.JoinLines(CodeBuilder.DeclareMethodHeader("CallbackCmpMemRetain", null), CodeBuilder.DeclareVariables(VarFlag.Input, "///Pointer to the event parameters, see Struct EventParam", "pEventParam: POINTER TO EventParam;")),
                    CodeBuilder.JoinLines(
                        "IF pEventParam^.EventId = EVT_Execute_All_VFInitMemRetain THEN",
                        "    Execute_All_VFInit();",
                        "END_IF"));

                yield return CreateFunctionBlockMethod(
                    fbGuid,
                    "CallbackCmpNextoRetain",
                    "ad30a216-78e2-4a32-9714-67146f4d0093",
                    CodeBuilder.JoinLines(CodeBuilder.DeclareMethodHeader("CallbackCmpNextoRetain", null), CodeBuilder.DeclareVariables(VarFlag.Input, "///Pointer to the event parameters, see Struct EventParam", "pEventParam: POINTER TO EventParam;")),
                    CodeBuilder.JoinLines(
                        "IF pEventParam^.EventId = EVT_Execute_All_VFInitNextoRetain THEN",
                        "    Execute_All_VFInit();",
                        "END_IF"));

                // Routes each posted event by the component that provides it. Events from
                // CMPID_CmpNextoRetain go to CallbackCmpNextoRetain and events from
                // CMPID_CmpMemRetain go to CallbackCmpMemRetain; events from any other component
                // are dropped.
                yield return CreateFunctionBlockMethod(
                    fbGuid,
                    "EventCallback",
                    "a12e330c-17d2-4731-b94d-5327467e662a",
                    CodeBuilder.JoinLines(
                        "/// The interface ICmpEventCallback must be registered for an event. If this event is posted, this callback method is called.",
                        CodeBuilder.DeclareMethodHeader("EventCallback", "UDINT"),
                        CodeBuilder.DeclareVariables(VarFlag.Input, "///Pointer to the event parameters, see Struct EventParam", "pEventParam: POINTER TO CmpEventMgr.EventParam;")),
                    CodeBuilder.JoinLines(
                        "IF pEventParam^.CmpIdProvider = CMPID_CmpNextoRetain THEN",
                        "    CallbackCmpNextoRetain(pEventParam);",
                        "ELSIF pEventParam^.CmpIdProvider = CMPID_CmpMemRetain THEN",
                        "    CallbackCmpMemRetain(pEventParam);",
                        "END_IF"));

                // The body is whatever CreateVFInitLanguageModel returns, so the method is empty
                // unless the CPU parameter enables it.
                yield return CreateFunctionBlockMethod(fbGuid, "Execute_All_VFInit", "f4d5b1d7-c5f8-475f-b127-0c3ef472d266", CodeBuilder.DeclareMethodHeader("Execute_All_VFInit", null), CreateVFInitLanguageModel());

                // Releases both registrations made in FB_Init using the handles it stored.
                // UnregisterEvent skips zero handles, so a registration that failed and left zeros
                // makes no runtime calls here.
                yield return CreateFunctionBlockMethod(
                    fbGuid,
                    "FB_Exit",
                    "0a47f552-dc72-409e-8098-a8dabbb2324f",
                    CodeBuilder.JoinLines(CodeBuilder.DeclareMethodHeader("FB_Exit", "BOOL"), CodeBuilder.DeclareVariables(VarFlag.Input, "bInCopyCode: BOOL;")),
                    CodeBuilder.JoinLines(
                        "UnregisterEvent(hEventHandle := m_hEvent_All_VFinit_NextoRetain, hCallbackHandle := m_hEvent_All_VFinit_NextoRetainCallback);",
                        "UnregisterEvent(hEventHandle := m_hEvent_All_VFinit_MemRetain, hCallbackHandle := m_hEvent_All_VFinit_MemRetainCallback);"));

                // Registers the instance itself (THIS^) as the callback for both events, one per
                // component. Each returned event and callback handle is kept in the block's
                // outputs for FB_Exit.
                yield return CreateFunctionBlockMethod(
                    fbGuid,
                    "FB_Init",
                    "3164c542-56bc-42cc-a9de-15f96c4414bf",
                    CodeBuilder.JoinLines(CodeBuilder.DeclareMethodHeader("FB_Init", "BOOL"), CodeBuilder.DeclareVariables(VarFlag.Input, "bInitRetains  :   BOOL;", "bInCopyCode   :   BOOL;")),
                    CodeBuilder.JoinLines(
                        "RegisterEvent(dwEventId := EVT_Execute_All_VFInitNextoRetain, dwComponentId := CMPID_CmpNextoRetain, pICallback := THIS^, hEventHandle => m_hEvent_All_VFinit_NextoRetain, hCallbackHandle => m_hEvent_All_VFinit_NextoRetainCallback);",
                        "RegisterEvent(dwEventId := EVT_Execute_All_VFInitMemRetain, dwComponentId := CMPID_CmpMemRetain, pICallback := THIS^, hEventHandle => m_hEvent_All_VFinit_MemRetain, hCallbackHandle => m_hEvent_All_VFinit_MemRetainCallback);"));

                yield return CreateFunctionBlockMethod(fbGuid, "FB_Reinit", "a43a0e3e-3434-447b-9e78-1751d60102f6", CodeBuilder.DeclareMethodHeader("FB_Reinit", "BOOL"), string.Empty);

                // Opens the event, then registers the callback, treating 0 as the no-handle value.
                // If EventOpen reports an error, the event handle becomes 0 and no callback is
                // registered. If registering the callback fails, the event just opened is closed
                // and both handles are set to 0; Result then holds the code of the failing call.
                yield return CreateFunctionBlockMethod(
                    fbGuid,
                    "RegisterEvent",
                    "fbe80958-14a4-4669-99c0-2dbf9577a52b",
                    CodeBuilder.JoinLines(
                        CodeBuilder.DeclareMethodHeader("RegisterEvent", "BOOL"),
                        CodeBuilder.DeclareVariables(VarFlag.Input, "dwEventId         :   DWORD;", "dwComponentId     :   DWORD;", "pICallback        :   ICmpEventCallback;"),
                        CodeBuilder.DeclareVariables(VarFlag.Output, "hEventHandle      :   __UXINT;", "hCallbackHandle   :   __UXINT;"),
                        CodeBuilder.DeclareVariables(VarFlag.Output, "Result            :   UDINT;")),
                    CodeBuilder.JoinLines(
                        "hEventHandle := EventOpen(dwEventId, dwComponentId, Result);",
                        "IF Result <> Errors.ERR_OK THEN",
                        "    hEventHandle := 0;",
                        "END_IF",
                        string.Empty,
                        "IF hEventHandle <> 0 THEN",
                        "    hCallbackHandle := EventRegisterCallback(hEventHandle, pICallback, Result);",
                        string.Empty,
                        "    IF Result <> Errors.ERR_OK THEN",
                        "        EventClose(hEventHandle, Result);",
                        "        hEventHandle := 0;",
                        "        hCallbackHandle := 0;",
                        "    END_IF",
                        "END_IF"));

                yield return CreateFunctionBlockMethod(fbGuid, "Release", "6445cfb1-bef8-4d43-abd1-d385db6c63e7", CodeBuilder.DeclareMethodHeader("Release", "DINT"), string.Empty);

                // Undoes RegisterEvent in reverse order: the callback is unregistered before the
                // event is closed. Each step runs only for a non-zero handle, so it can be called
                // with the zeros left by a failed registration. Result holds the result of the
                // last call made.
                yield return CreateFunctionBlockMethod(
                    fbGuid,
                    "UnregisterEvent",
                    "c8179f5f-1fa4-4ce5-8d9e-46f3bc9cd4c9",
                    CodeBuilder.JoinLines(
                        CodeBuilder.DeclareMethodHeader("UnregisterEvent", "BOOL"),
                        CodeBuilder.DeclareVariables(VarFlag.Input, "hEventHandle      :   __UXINT;", "hCallbackHandle   :   __UXINT;"),
                        CodeBuilder.DeclareVariables(VarFlag.Output, "Result            :   UDINT;")),
                    CodeBuilder.JoinLines(
                        "//Unregister callback",
                        "IF hCallbackHandle <> 0 THEN",
                        "    Result := EventUnregisterCallback(hEventHandle, hCallbackHandle);",
                        "    hCallbackHandle := 0;",
                        "END_IF",
                        string.Empty,
                        "//Close event",
                        "IF hEventHandle <> 0 THEN",
                        "    EventClose(hEventHandle, Result);",
                        "    hEventHandle := 0;",
                        "END_IF"));
            }

            // Decides the Execute_All_VFInit body while the model is built. It reads the parameter
            // with this ID from connector 1 of the project's CPU device. It returns a call to
            // FunctionFBInt() only when the parameter exists and its value equals the invariant
            // text of true ignoring case; a missing parameter or any other value gives an empty
            // body.
            string CreateVFInitLanguageModel()
            {
                var deviceguid = CoDeSysDeviceHelper.GetCpuDevice(this.ProjectHandle);
                // The cast requires the connector collection to implement IConnectorCollection2;
                // otherwise it throws InvalidCastException.
                var parametro = ParameterHelper.GetConnectorParameter(2231369743, ((IConnectorCollection2)deviceguid.Connectors).GetById(1));
                if (parametro != null && parametro.Value.Equals(true.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
                {
                    return $"FunctionFBInt();";
                }

                return string.Empty;
            }

            // The helpers below take GUIDs as strings and parse them with new Guid, which throws
            // FormatException for a malformed literal.
            ILMGlobVarlist CreateGlobVarlist(string gvlName, string gvlGuid, string gvlInterface)
            {
                var instancesGvl = lmbuilder.CreateGlobVarlist(gvlName, new Guid(gvlGuid));
                instancesGvl.Interface = ParseInterfaceSnippet(gvlInterface);
                return instancesGvl;
            }

            // Used for the block and, through CreateFunctionBlockMethod, for every method. An
            // empty body string is passed to the ST parser like any other snippet.
            ILMPOU CreatePou(string pouName, string pouGuid, string pouInterface, string pouBody)
            {
                var instancesPou = lmbuilder.CreatePou(pouName, new Guid(pouGuid));
                instancesPou.Interface = ParseInterfaceSnippet(pouInterface);
                instancesPou.Body = ParseStSnippet(pouBody);
                return instancesPou;
            }

            // Builds the method as a POU and links it to its block by ParentObjectGuid. Every call
            // here passes fbGuid as parentGuid.
            ILMPOU CreateFunctionBlockMethod(string parentGuid, string methodName, string methodGuid, string methodInterface, string methodBody)
            {
                var negate = CreatePou(methodName, methodGuid, methodInterface, methodBody);
                negate.ParentObjectGuid = new Guid(parentGuid);
                return negate;
            }

            // Both parse helpers cast lmbuilder to ILanguageModelBuilder3 on every call, so a
            // builder without that interface fails on the first snippet parsed.
            ISequenceStatement ParseInterfaceSnippet(string snippet)
            {
                return ((ILanguageModelBuilder3)lmbuilder).ParseInterfaceSnippet(snippet, mergeVars: false);
            }

            ISequenceStatement ParseStSnippet(string snippet)
            {
                return ((ILanguageModelBuilder3)lmbuilder).ParseSTSnippet(snippet, mergeVars: false);
            }
        }
    }
}
