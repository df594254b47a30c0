/*
 * Produces a language model with a GVL named GvlVFInit holding one hidden FB_Execute_All_VFinit
 * instance, the function block itself and its child methods. Interface text is assembled with
 * CodeBuilder helpers, and bodies are joined line by line before being parsed.
 * GetStructuredLanguageModel stores the builder that all Build and Parse helpers need, adds the
 * GVL, then drains a lazy iterator of POUs into the model. In the generated code, FB_Init
 * registers two event callbacks, EventCallback forwards a posted event to the callback for its
 * provider component, and that callback runs Execute_All_VFInit when the event id matches. FB_Exit
 * releases the registrations. Whether Execute_All_VFInit does anything is fixed at build time from
 * a CPU connector parameter.
 */
namespace Evsatro.Devices.FunctionBlocks
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using CodeBase;

    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.DeviceObject;

    using Evsatro.Devices.CoDeSysDeviceExtensions;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceHelpers;

    /// <summary>
    /// Language model provider for FB_Execute_All_VFinit and its global variable list.
    /// </summary>
    public class ExecuteAllVFInitLanguageModelProviderV1 : IStructuredLanguageModelProvider
    {
        /// <summary>
        /// Holds the builder from the last GetStructuredLanguageModel call; the Build and Parse
        /// helpers dereference it, so they cannot run before that call.
        /// </summary>
        private ILanguageModelBuilder lmbuilder;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteAllVFInitLanguageModelProviderV1"/> class.
        /// </summary>
        /// <param name="projectHandle">Project handle of the project to update.</param>
        /// <param name="applicationGuid">Application GUID of VF application.</param>
        /// <param name="plcDeviceGuid">PLC device GUID of VF device.</param>
        public ExecuteAllVFInitLanguageModelProviderV1(int projectHandle, Guid applicationGuid, Guid plcDeviceGuid)
        {
            // Only stores the values; the project is first queried when GetStructuredLanguageModel
            // builds Execute_All_VFInit.
            this.ProjectHandle = projectHandle;
            this.ApplicationGuid = applicationGuid;
            this.PlcDeviceGuid = plcDeviceGuid;
        }

        /// <summary>
        /// Gets the project handle.
        /// </summary>
        /// <value>
        /// The project handle.
        /// </value>
        public int ProjectHandle { get; private set; }

        /// <summary>
        /// Gets the application guid.
        /// </summary>
        /// <value>
        /// The application guid.
        /// </value>
        public Guid ApplicationGuid { get; private set; }

        /// <summary>
        /// Gets the device id.
        /// </summary>
        /// <value>
        /// The device id.
        /// </value>
        public Guid PlcDeviceGuid { get; private set; }

        /// <summary>
        /// Gets the language model.
        /// </summary>
        /// <returns>Returns the language model.</returns>
        public string GetLanguageModel()
        {
            // This provider supports only the structured path; use GetStructuredLanguageModel.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds the language model.
        /// </summary>
        /// <param name="lmbuilder">The language model builder.</param>
        /// <returns>Returns the language model.</returns>
        public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder)
        {
            // Stored before any helper runs, because the local functions below build through this
            // field.
            this.lmbuilder = lmbuilder;
            // The model targets the stored application and PLC device; the other GUID and string
            // arguments are left empty.
            var languageModel = lmbuilder.CreateLanguageModel(this.ApplicationGuid, this.PlcDeviceGuid, Guid.Empty, string.Empty);
            // The GVL declaring the instance is added ahead of the POUs that define its type; both
            // end up in the same model.
            languageModel.AddGlobalVariableList(GlobVarlistFbExecuteAllVFInit());

            // Create FB_Execute_All_VFinit
            var fbLmPouGuid = new Guid("445038c3-201d-4af6-baed-50c85d947656");

            // Each POU, including the connector lookup behind Execute_All_VFInit, is created only
            // as this loop enumerates the iterator.
            foreach (var fbExecuteAllVfInit in FbExecuteAllVFInit(fbLmPouGuid))
            {
                languageModel.AddPou(fbExecuteAllVfInit);
            }

            return languageModel;

            // Declares one global instance under the hide attribute; this instance's FB_Init and
            // FB_Exit carry out the event registration and release.
            ILMGlobVarlist GlobVarlistFbExecuteAllVFInit()
            {
                return this.BuildGlobVarlist(
                    "GvlVFInit",
                    "b71a288a-9255-42f2-85d5-2a112982854e",
                    CodeBuilder.DeclareVariables(VarFlag.Global, new[]
                    {
                        CodeBuilder.AttributeHide,
                        "FB_Execute_All_VFinit_Instance : FB_Execute_All_VFinit;"
                    }));
            }

            // fbGuid is turned into a string for each POU. The function block uses it as its own
            // GUID, and each method uses it as its parent GUID, which BuildPou parses back.
            IEnumerable<ILMPOU> FbExecuteAllVFInit(Guid fbGuid)
            {
                // The declaration combines the no-online-change attribute, a header naming IBase
                // and ICmpEventCallback, and local handle variables shared by FB_Init and FB_Exit.
                // A constant block combines the Local and Constant flags and pairs each provider
                // component id with the event id its callback accepts. The body is empty.
                yield return this.BuildPou(
                    "FB_Execute_All_VFinit",
                    fbGuid.ToString(),
                    CodeBuilder.JoinLines(
                        CodeBuilder.AttributeNoOnlineChange,
                        CodeBuilder.DeclareFunctionBlockHeader("FB_Execute_All_VFinit", "IBase", "ICmpEventCallback"),
                        CodeBuilder.DeclareVariables(VarFlag.Local, new[]
                        {
                            "m_hEvent_All_VFinit_NextoRetain            :   __UXINT;",
                            "m_hEvent_All_VFinit_NextoRetainCallback    :   __UXINT;",
                            "m_hEvent_All_VFinit_MemRetain              :   __UXINT;",
                            "m_hEvent_All_VFinit_MemRetainCallback      :   __UXINT;"
                        }),
                        CodeBuilder.DeclareVariables(VarFlag.Local | VarFlag.Constant, new[]
                        {
                            "V                                  :   WORD := 1;",
                            "CMPID_CmpNextoRetain               :   DWORD := 16#1026300A;",
                            "CMPID_CmpMemRetain                 :   DWORD := 16#160E2010;",
                            "EVT_Execute_All_VFInitNextoRetain  :   DWORD := 16#10001;",
                            "EVT_Execute_All_VFInitMemRetain    :   DWORD := 16#10002;"
                        })),
                    string.Empty);

                // AddRef, QueryInterface and Release only have declarations; their bodies are
                // empty strings.
                yield return this.BuildPou(
                    fbGuid.ToString(),
                    "AddRef",
                    "56576831-61b5-48dc-961d-2589c578082a",
                    CodeBuilder.DeclareMethodHeader("AddRef", "DINT"),
                    string.Empty);

                yield return this.BuildPou(
                    fbGuid.ToString(),
                    "QueryInterface",
                    "74574e16-e1a0-4a17-b907-edb0339cb21e",
                    CodeBuilder.JoinLines(
                        CodeBuilder.DeclareMethodHeader("QueryInterface", "POINTER TO POINTER TO BYTE"),
                        CodeBuilder.DeclareVariables(VarFlag.Input, new[]
                        {
                            "// InterfaceID",
                            "iid       :   DWORD;",
                            "pResult   :   POINTER TO UDINT;"
                        })),
                    string.Empty);

                // Acts only on the MemRetain event id; any other event id from this component is
                // ignored.
                yield return this.BuildPou(
                    fbGuid.ToString(),
                    "CallbackCmpMemRetain",
                    "1ecd12c6-3bfd-4f4d-84e1-976e001e2979",
                    CodeBuilder.JoinLines(
                        CodeBuilder.DeclareMethodHeader("CallbackCmpMemRetain"),
                        CodeBuilder.DeclareVariables(VarFlag.Input, new[]
                        {
                            "///Pointer to the event parameters, see Struct EventParam",
                            "pEventParam: POINTER TO EventParam;"
                        })),
                    CodeBuilder.JoinLines(
                        "IF pEventParam^.EventId = EVT_Execute_All_VFInitMemRetain THEN",
                        "    Execute_All_VFInit();",
                        "END_IF"));

                // Acts only on the NextoRetain event id; any other event id from this component is
                // ignored.
                yield return this.BuildPou(
                    fbGuid.ToString(),
                    "CallbackCmpNextoRetain",
                    "ad30a216-78e2-4a32-9714-67146f4d0093",
                    CodeBuilder.JoinLines(
                        CodeBuilder.DeclareMethodHeader("CallbackCmpNextoRetain"),
                        CodeBuilder.DeclareVariables(VarFlag.Input, new[]
                        {
                            "///Pointer to the event parameters, see Struct EventParam",
                            "pEventParam: POINTER TO EventParam;"
                        })),
                    CodeBuilder.JoinLines(
                        "IF pEventParam^.EventId = EVT_Execute_All_VFInitNextoRetain THEN",
                        "    Execute_All_VFInit();",
                        "END_IF"));

                // Compares the provider component id with the two constants in turn; an event from
                // any other component reaches neither callback. Event id checks happen one level
                // down, inside the callbacks.
                yield return this.BuildPou(
                    fbGuid.ToString(),
                    "EventCallback",
                    "a12e330c-17d2-4731-b94d-5327467e662a",
                    CodeBuilder.JoinLines(
                        "/// The interface ICmpEventCallback must be registered for an event. If this event is posted, this callback method is called.",
                        CodeBuilder.DeclareMethodHeader("EventCallback", "UDINT"),
                        CodeBuilder.DeclareVariables(VarFlag.Input, new[]
                        {
                            "///Pointer to the event parameters, see Struct EventParam",
                            "pEventParam: POINTER TO CmpEventMgr.EventParam;"
                        })),
                    CodeBuilder.JoinLines(
                        "IF pEventParam^.CmpIdProvider = CMPID_CmpNextoRetain THEN",
                        "    CallbackCmpNextoRetain(pEventParam);",
                        "ELSIF pEventParam^.CmpIdProvider = CMPID_CmpMemRetain THEN",
                        "    CallbackCmpMemRetain(pEventParam);",
                        "END_IF"));

                // The body text comes from GetFunctionBlockCallInt at enumeration time, so the
                // generated method either calls FunctionFBInt once or is empty.
                yield return this.BuildPou(
                    fbGuid.ToString(),
                    "Execute_All_VFInit",
                    "f4d5b1d7-c5f8-475f-b127-0c3ef472d266",
                    CodeBuilder.DeclareMethodHeader("Execute_All_VFInit"),
                    GetFunctionBlockCallInt());

                // Passes each handle pair back to UnregisterEvent, which clears them; pairs left
                // at zero by a failed registration are skipped there.
                yield return this.BuildPou(
                    fbGuid.ToString(),
                    "FB_Exit",
                    "0a47f552-dc72-409e-8098-a8dabbb2324f",
                    CodeBuilder.JoinLines(
                        CodeBuilder.DeclareMethodHeader("FB_Exit", "BOOL"),
                        CodeBuilder.DeclareVariables(VarFlag.Input, new[]
                        {
                            "bInCopyCode: BOOL;"
                        })),
                    CodeBuilder.JoinLines(
                        "UnregisterEvent(m_hEvent_All_VFinit_NextoRetain, m_hEvent_All_VFinit_NextoRetainCallback);",
                        "UnregisterEvent(m_hEvent_All_VFinit_MemRetain, m_hEvent_All_VFinit_MemRetainCallback);"));

                // Registers THIS^ as the ICmpEventCallback once per component and event pair; the
                // in-out parameters write the handles straight into the instance variables.
                yield return this.BuildPou(
                    fbGuid.ToString(),
                    "FB_Init",
                    "3164c542-56bc-42cc-a9de-15f96c4414bf",
                    CodeBuilder.JoinLines(
                        CodeBuilder.DeclareMethodHeader("FB_Init", "BOOL"),
                        CodeBuilder.DeclareVariables(VarFlag.Input, new[]
                        {
                            "bInitRetains  :   BOOL;",
                            "bInCopyCode   :   BOOL;"
                        })),
                    CodeBuilder.JoinLines(
                        "RegisterEvent(EVT_Execute_All_VFInitNextoRetain, CMPID_CmpNextoRetain, THIS^, m_hEvent_All_VFinit_NextoRetain, m_hEvent_All_VFinit_NextoRetainCallback);",
                        "RegisterEvent(EVT_Execute_All_VFInitMemRetain, CMPID_CmpMemRetain, THIS^, m_hEvent_All_VFinit_MemRetain, m_hEvent_All_VFinit_MemRetainCallback);"));

                // Declaration only; the body is empty.
                yield return this.BuildPou(
                    fbGuid.ToString(),
                    "FB_Reinit",
                    "a43a0e3e-3434-447b-9e78-1751d60102f6",
                    CodeBuilder.DeclareMethodHeader("FB_Reinit", "BOOL"),
                    string.Empty);

                // Handles are in-out, so results land directly in the caller's instance variables.
                // A failed EventOpen zeroes the event handle and skips callback registration. A
                // failed EventRegisterCallback closes the opened event and zeroes both handles,
                // leaving nothing open for FB_Exit to release.
                yield return this.BuildPou(
                    fbGuid.ToString(),
                    "RegisterEvent",
                    "fbe80958-14a4-4669-99c0-2dbf9577a52b",
                    CodeBuilder.JoinLines(
                        CodeBuilder.DeclareMethodHeader("RegisterEvent", "BOOL"),
                        CodeBuilder.DeclareVariables(VarFlag.Input, new[]
                        {
                            "dwEventId         :   DWORD;",
                            "dwComponentId     :   DWORD;",
                            "pICallback        :   ICmpEventCallback;"
                        }),
                        CodeBuilder.DeclareVariables(VarFlag.Inout, new[]
                        {
                            "hEventHandle      :   __UXINT;",
                            "hCallbackHandle   :   __UXINT;"
                        }),
                        CodeBuilder.DeclareVariables(VarFlag.Local, new[]
                        {
                            "Result            :   UDINT;"
                        })),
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

                yield return this.BuildPou(
                    fbGuid.ToString(),
                    "Release",
                    "6445cfb1-bef8-4d43-abd1-d385db6c63e7",
                    CodeBuilder.DeclareMethodHeader("Release", "DINT"),
                    string.Empty);

                // EventUnregisterCallback takes the event handle, so the callback is released
                // before EventClose. Each handle is zeroed after release, so repeating the call
                // with the same variables does nothing.
                yield return this.BuildPou(
                    fbGuid.ToString(),
                    "UnregisterEvent",
                    "c8179f5f-1fa4-4ce5-8d9e-46f3bc9cd4c9",
                    CodeBuilder.JoinLines(
                        CodeBuilder.DeclareMethodHeader("UnregisterEvent", "BOOL"),
                        CodeBuilder.DeclareVariables(VarFlag.Inout, new[]
                        {
                            "hEventHandle      :   __UXINT;",
                            "hCallbackHandle   :   __UXINT;"
                        }),
                        CodeBuilder.DeclareVariables(VarFlag.Local, new[]
                        {
                            "Result            :   UDINT;"
                        })),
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

            // Looks up a parameter by numeric id on connector 1 of the project's CPU device. Only
            // a value equal to "True" ignoring case, such as "true" or "TRUE", makes the body
            // "FunctionFBInt();". A missing parameter or any other value, for example "False" or
            // "1", yields an empty body.
            string GetFunctionBlockCallInt()
            {
                var cpu = CoDeSysDeviceHelper.GetCpuDevice(ProjectHandle);
                var connectorParameter = ParameterHelper.GetConnectorParameter(2231369743L, (cpu.Connectors as IConnectorCollection2).GetById(1));
                if (connectorParameter != null)
                {
                    // true.ToString(...) is "True"; OrdinalIgnoreCase accepts any casing of it.
                    if (((IDataElement)connectorParameter).Value.Equals(true.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
                    {
                        return "FunctionFBInt();";
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Creates the GVL under the parsed GUID and sets its interface from the declaration text;
        /// lmbuilder must already be set.
        /// </summary>
        private ILMGlobVarlist BuildGlobVarlist(
            string gvlName,
            string gvlGuid,
            string gvlInterface)
        {
            var globVarlist = this.lmbuilder.CreateGlobVarlist(gvlName, new Guid(gvlGuid));
            globVarlist.Interface = this.ParseInterfaceSnippet(gvlInterface);
            return globVarlist;
        }

        /// <summary>
        /// Builds a top-level POU by handing name and parsed GUID to the builder, then parsing
        /// interface and body separately; an empty body string still goes through ParseSTSnippet.
        /// </summary>
        private ILMPOU BuildPou(
            string pouName,
            string pouGuid,
            string pouInterface,
            string pouBody)
        {
            var pou = this.lmbuilder.CreatePou(pouName, new Guid(pouGuid));
            pou.Interface = this.ParseInterfaceSnippet(pouInterface);
            pou.Body = this.ParseSTSnippet(pouBody);
            return pou;
        }

        /// <summary>
        /// Builds the method as an ordinary POU first and only then sets ParentObjectGuid; new Guid
        /// throws FormatException if parentGuid is not valid GUID text.
        /// </summary>
        private ILMPOU BuildPou(
            string parentGuid,
            string methodName,
            string methodGuid,
            string methodInterface,
            string methodBody)
        {
            var method = this.BuildPou(
                    methodName,
                    methodGuid,
                    methodInterface,
                    methodBody);
            method.ParentObjectGuid = new Guid(parentGuid);
            return method;
        }

        /// <summary>
        /// Both parse helpers cast the stored builder to ILanguageModelBuilder3 and pass false as
        /// the second argument; the explicit cast throws InvalidCastException if the builder does
        /// not implement that interface.
        /// </summary>
        private ISequenceStatement ParseInterfaceSnippet(string snippet)
        {
            return ((ILanguageModelBuilder3)this.lmbuilder).ParseInterfaceSnippet(snippet, false);
        }

        private ISequenceStatement ParseSTSnippet(string snippet)
        {
            return ((ILanguageModelBuilder3)this.lmbuilder).ParseSTSnippet(snippet, false);
        }
    }
}
