/*
 * Gathers cross references that come from visualization content rather than from compiled code:
 * expression strings in element properties, configured code snippets of input and hotkey actions,
 * trace and trend variables, and configured start visualizations. For each application in the
 * primary project, each visual object's flattened elements are scanned into
 * CrossReferenceCandidate entries, which pair snippet text with a VisualSourcePosition. Two
 * different collectors are used, chosen by whether the application uses integrated visualization.
 * Candidates that pass the caller's prefilter go to AddCrossReferenceNodes, which either resolves
 * each variable through AnalyzeExpression and VarVisitor or matches the whole snippet against one
 * signature. Device parameters of trace variables, trend variables and start visus are turned into
 * nodes directly. All nodes collect in one list that the public method returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

using ICrossReferenceNode = PELTELOR.ElreVia.LanguageModelUtilities.ICrossReferenceNode;
using IVariableVisitor = PELTELOR.ElreVia.LanguageModelUtilities.IVariableVisitor;
using CrossReferenceMatchType = PELTELOR.ElreVia.LanguageModelUtilities.CrossReferenceMatchType;
using CrossReferenceCandidate = PELTELOR.ElreVia.VisualObject.Refactoring.CrossReferenceCandidate;

namespace PELTELOR.ElreVia.VisualObject.Refactoring
{
    /// <summary>
    /// Holds no instance fields, only static ones, so repeated calls are independent and each call
    /// builds and returns a new list.
    /// </summary>
    [TypeGuid("{061B872E-DB9E-41A6-8709-9B058A7D6233}")]
    public sealed class VisualizationCrossReferenceProvider : ISimpleFilteredAdditionalCrossReferenceProvider
    {
        #region private members
        /// <summary>
        /// Position value given to every start-visu virtual reference built in AddStartVisu; it is
        /// static and assembly-visible, so changing it moves all start-visu references at once.
        /// </summary>
        internal static long STARTVISU_HARDCODED_POSITION = 1L;

        /// <summary>
        /// Backing field for the lazily created information service; being static, one instance is
        /// shared by every provider object.
        /// </summary>
        private static IVisualInformationService s_VisualInformationService;

        /// <summary>
        /// Creates a VisualizationInformationService on first access and returns the same object
        /// afterwards; it is only asked whether an application uses integrated visualization.
        /// </summary>
        private static IVisualInformationService VisualInformationService {
            get
            {
                if (s_VisualInformationService == null) {
                    s_VisualInformationService = new VisualizationInformationService();
                }

                return s_VisualInformationService;
            }
        }

        /// <summary>
        /// Evaluated on each access; the as-cast yields null when the utilities object lacks
        /// IPreCompileUtilities6, in which case AnalyzeExpression returns no references.
        /// </summary>
        private static IPreCompileUtilities6 PreCompileUtilities
        {
            get
            {
                return APEnvironment.LanguageModelUtilities.PreCompileUtils as IPreCompileUtilities6;
            }
        }

        /// <summary>
        /// Returns true and the first dot-separated segment of the device path when stVariable
        /// parses as a ParamLoc that has a device path; otherwise returns false with stDeviceName
        /// null. Example: a device path whose text is "Dev.Channel" gives "Dev", and a path text
        /// without a dot is returned whole.
        /// </summary>
        bool IsDeviceParameter(string stVariable, out string stDeviceName)
        {
            bool bRes = false;
            stDeviceName = null;

            // A null result from Parse, or a parsed location without a device path, leaves bRes
            // false so the variable is not treated as a device parameter.
            ParamLoc pl = ParamLoc.Parse(stVariable);
            if (null != pl) {
                DPath dp = pl.DevicePath;
                if (null != dp) {
                    // Split returns at least one element, so elem[0] exists even when the path
                    // text contains no dot.
                    string[] elem = dp.ToString().Split(new char[] {'.'});
                    stDeviceName = elem[0];
                    bRes = true;
                }
            }
            return bRes;
        }
        /// <summary>
        /// Fügt eine Trace-Variable als Kandidat hinzu.
        /// </summary>
        /// <param name="flatVisualElementEntry"></param>
        /// <param name="lstCrossReferenceCandidates"></param>
        /// <param name="eEditorPosition"></param>
        /// <param name="stVariable"></param>
        /// <param name="iVariableIndex"></param>
        private void AddTraceVariable(FlatVisualElementEntry flatVisualElementEntry, List<CrossReferenceCandidate> lstCrossReferenceCandidates, EEditorPosition eEditorPosition, string stVariable, [Optional] int iVariableIndex)
        {
            // Null or empty trace fields add nothing, so unconfigured trigger, condition or
            // visibility entries leave no candidate behind.
            if (!String.IsNullOrEmpty(stVariable)) {
                // Combines the base editor position with the index; callers pass -1 for trigger
                // and condition and the array index for packet variables. Every call in this class
                // passes the index explicitly, although [Optional] would let a C# caller omit it
                // and get 0.
                EEditorPosition eTrendVariable = APEnvironment.EditorPositionCalculator.CalculateEditorPosition(eEditorPosition, iVariableIndex);

                // Starts from the element's compile position, marks it for any generated method
                // and stores the editor position in its element-specific part, so the candidate
                // points at one trace field of one element; the ushort cast keeps the low 16 bits
                // of the enum value.
                VisualSourcePosition sourcePosition = VisualSourcePosition.GetCompilePositionForElement(flatVisualElementEntry.ElementIndexOrID);
                sourcePosition.AnyGeneratedMethod = true;
                sourcePosition.SetElementSpecificPosition((ushort)eTrendVariable);
                CrossReferenceCandidate xrc = new CrossReferenceCandidate(stVariable, sourcePosition);
                lstCrossReferenceCandidates.Add(xrc);
            }
        }

        /// <summary>
        /// Recursive depth-first walk over a type node and all its descendants. A basic type node
        /// adds candidates when its value is a non-numeric string, a trace manager packet, a
        /// variable with conversion, or a constant with an optional expression; then every child is
        /// visited whatever the node's own kind, so candidates appear in pre-order of the tree.
        /// </summary>
        private void CollectBasicTypeNodes(FlatVisualElementEntry flatVisualElementEntry, ITypeNode typeNode, List<CrossReferenceCandidate> lstCrossReferenceCandidates)
        {
            IBasicTypeNode basicTypeNode = typeNode as IBasicTypeNode;
            if (null != basicTypeNode) {
                // The value kinds are tested in a fixed order as one if/else chain, so at most one
                // branch runs per node.
                if (basicTypeNode.Value is string) {
                    string stValue = (string)basicTypeNode.Value;
                    if (!String.IsNullOrEmpty(stValue)) {
                        long lRes = 0;
                        // Strings that parse as a 64-bit integer are plain numbers and are
                        // skipped: "42" adds nothing while "bVar" or "a + 1" becomes a candidate.
                        // A number outside the long range, such as a twenty-digit one, fails
                        // TryParse and is therefore kept as a candidate.
                        if (!long.TryParse(stValue, out lRes)) {
                            //über HasAttribute() statt über GetAttribute() zu gehen - sonst entsteht dabei leider ein E_VISU_ATT_NOT_AVAILABLE: TypeNode.ErrCodeUnknownAttribute: (Attribut 'AllocateText' am TypeNode 'Expression' nicht verfügbar), was für sich nicht stört, aber
                            //die Projektdiagnose stört, die auf die verfügbarkeit aller Attribute prüft -> beim Erzeugen von Referenzen beisst es sich dann, da vorher alle Referenzen gelöscht werden und diese eingesammelt werden
                            //-> in der Sicht sähe man die references dann nicht mehr.
                            if (!basicTypeNode.Attributes.HasAttribute("AllocateText")) {
                                // The position carries the basic node's IdNumber, so a resulting
                                // reference can be traced back to the exact property that held the
                                // expression.
                                VisualSourcePosition sourcePosition = VisualSourcePosition.GetCompilePositionForElement(flatVisualElementEntry.ElementIndexOrID);
                                sourcePosition.AnyGeneratedMethod = true;
                                sourcePosition.SetTypeNodeId(basicTypeNode.IdNumber);
                                CrossReferenceCandidate xrc = new CrossReferenceCandidate(stValue, sourcePosition);
                                lstCrossReferenceCandidates.Add(xrc);
                            }
                        }
                    }
                } else // Trace Manager (oder auch nur Trace Manager Packets. Eindeutig feststellbar ist offensichtlich, dass die Eigenschaft nur auf Trace Mgr-Element angeboten wird.)
                if (basicTypeNode.Value is ITraceMgrPacketContainer) {
                    ITraceMgrPacket packet = ((ITraceMgrPacketContainer)basicTypeNode.Value).Packet;

                    // Trigger and condition are single fields rather than entries of the variable
                    // array, so they are passed index -1.
                    const int iMATCHFORVARIABLENS = -1;
                    AddTraceVariable(flatVisualElementEntry, lstCrossReferenceCandidates, EEditorPosition.TriggerVariable, packet.TriggerVariable, iMATCHFORVARIABLENS);
                    AddTraceVariable(flatVisualElementEntry, lstCrossReferenceCandidates, EEditorPosition.ConditionVariable, packet.Condition, iMATCHFORVARIABLENS);

                    // Trace Manager 2.x beinhaltet Trace Variable, die über normale VisualObject-VisualElem-Variable abgebildet werden.
                    ITraceMgrVariable[] aTraceVariables = packet.Variables;
                    // A null Variables array skips only the per-variable entries; trigger and
                    // condition have already been added by then.
                    if (null != aTraceVariables) {
                        for (int varIdx = 0; varIdx < aTraceVariables.Length; varIdx++) {
                            ITraceMgrVariable mgrVariable = aTraceVariables[varIdx];
                            // The loop index gives each array entry its own editor position; for
                            // example the third variable is passed index 2.
                            AddTraceVariable(flatVisualElementEntry, lstCrossReferenceCandidates, EEditorPosition.TraceyMgrVariable, mgrVariable.VariableName, varIdx);

                            // Trace Manager 3.x definierte neue Sichtbarkeit für einzelne Variablen ein.
                            ITraceMgrVariable3 mgrVariable3 = mgrVariable as ITraceMgrVariable3;
                            // Only variables implementing ITraceMgrVariable3 carry a visibility
                            // variable, and it reuses the index of its own variable with a
                            // different base editor position.
                            if (null != mgrVariable3) {
                                AddTraceVariable(flatVisualElementEntry, lstCrossReferenceCandidates, EEditorPosition.TraceyMgrVariableVisibility, mgrVariable3.VisibilityVariableName, varIdx);
                            }
                        }
                    }
                }
                    // Style Editor
                else if (basicTypeNode.Value is IVariableWithConversion) {
                    // Produces two candidates with the same type node id, told apart only by
                    // IsSubValueConversion: false for the variable text and true for the
                    // conversion text. AnyGeneratedMethod is not set in this branch.
                    IVariableWithConversion vwc = basicTypeNode.Value as IVariableWithConversion;
                    VisualSourcePosition sourcePosition = VisualSourcePosition.GetCompilePositionForElement(flatVisualElementEntry.ElementIndexOrID);
                    sourcePosition.SetTypeNodeId(basicTypeNode.IdNumber);
                    sourcePosition.IsSubValueConversion = false;
                    CrossReferenceCandidate xrc = new CrossReferenceCandidate(vwc.Variable, sourcePosition);
                    lstCrossReferenceCandidates.Add(xrc);

                    // The second candidate gets its own GetCompilePositionForElement call instead
                    // of changing the position already handed to the first candidate.
                    sourcePosition = VisualSourcePosition.GetCompilePositionForElement(flatVisualElementEntry.ElementIndexOrID);
                    sourcePosition.SetTypeNodeId(basicTypeNode.IdNumber);
                    sourcePosition.IsSubValueConversion = true;
                    xrc = new CrossReferenceCandidate(vwc.Conversion, sourcePosition);
                    lstCrossReferenceCandidates.Add(xrc);
                } else if (basicTypeNode.Value is IConstantWithOptionalExpression) {
                    // Only the expression part of the constant becomes a candidate, and its
                    // position is flagged with IsSubValue on top of the type node id.
                    IConstantWithOptionalExpression constWithExp = (basicTypeNode.Value as IConstantWithOptionalExpression);
                    VisualSourcePosition sourcePosition = VisualSourcePosition.GetCompilePositionForElement(flatVisualElementEntry.ElementIndexOrID);
                    sourcePosition.SetTypeNodeId(basicTypeNode.IdNumber);
                    sourcePosition.IsSubValue = true;
                    CrossReferenceCandidate xrc = new CrossReferenceCandidate(constWithExp.Expression, sourcePosition);
                    lstCrossReferenceCandidates.Add(xrc);
                }
            }

            // Children are visited even when the node is not a basic type node, so expressions
            // nested below structured nodes are found as well.
            for (int iChildIndex = 0; iChildIndex < typeNode.ChildCount; iChildIndex++) {
                ITypeNode typeNodeChild = typeNode.GetChild(iChildIndex);
                CollectBasicTypeNodes(flatVisualElementEntry, typeNodeChild, lstCrossReferenceCandidates);
            }
        }

        /// <summary>
        /// Sammelt nur configured CodeSnippets, z.B. für Input Configuration/Beahvior Editor und Bit Target.
        /// </summary>
        /// <param name="flatVisualElementEntry"></param>
        /// <param name="lstCrossReferenceCandidates"></param>
        private void CollectLiteralsFromInputConfiguration(FlatVisualElementEntry flatVisualElementEntry, List<CrossReferenceCandidate> lstCrossReferenceCandidates)
        {
            // Collector for applications without integrated visualization: only input-event
            // actions implementing IInputActionUsesCodeLiteral contribute, and the description
            // tree is used only to obtain the input configuration, never walked for expressions.
            IVisualElem visualElem = flatVisualElementEntry.Element;
            ITypeNodeTree typeTree = visualElem.DescriptionTree;

            // IVisualElem4 elements build their configuration from the description tree, here
            // passed even when it is null; other elements fall back to the InputConfiguration
            // property.
            IInputConfiguration inputConfiguration = null;
            if (visualElem is IVisualElem4) {
                inputConfiguration = ((IVisualElem4)visualElem).GetInputConfiguration(typeTree);
            } else {
                inputConfiguration = visualElem.InputConfiguration;
            }

            if (null != inputConfiguration) {
                // The check also lets through a configuration that has only complex inputs, but
                // only input events are read below, so such a configuration adds nothing in this
                // collector.
                if ((null != inputConfiguration.InputEvents) ||
                    (null != inputConfiguration.ComplexInputs)) {
                    IInputEvent[] aInputEvents = inputConfiguration.InputEvents;
                    if ((null != aInputEvents) && (0 < aInputEvents.Length)) {
                        for (int iInputEvent = 0; iInputEvent < aInputEvents.Length; iInputEvent++) {
                            if ((null != aInputEvents[iInputEvent].Actions) && (0 < aInputEvents[iInputEvent].Actions.Length)) {
                                for (int iInputAction = 0; iInputAction < aInputEvents[iInputEvent].Actions.Length; iInputAction++) {
                                    // Actions of other kinds are skipped but keep their array
                                    // slot, so ConfiguredInputActionNr is always the action's
                                    // index in the event's Actions array.
                                    if (aInputEvents[iInputEvent].Actions[iInputAction] is IInputActionUsesCodeLiteral) {
                                        foreach (IInputCodeSnippet snippet in ((IInputActionUsesCodeLiteral)aInputEvents[iInputEvent].Actions[iInputAction]).STCodeObjects) {
                                            VisualSourcePosition sourcePosition = VisualSourcePosition.GetCompilePositionForElement(flatVisualElementEntry.ElementIndexOrID);
                                            sourcePosition.AnyGeneratedMethod = true;
                                            sourcePosition.SetConfiguredInput(true);
                                            sourcePosition.ConfiguredInputEventNr = iInputEvent;
                                            sourcePosition.ConfiguredInputActionNr = iInputAction;

                                            // The snippet tag is OR-ed into a position that
                                            // already holds the event and action numbers, so
                                            // snippets of one action differ only in their tag
                                            // bits; for example a Position of 0x100 combined with
                                            // tag 0x2 gives 0x102.
                                            long lPosition = sourcePosition.Position | snippet.Tag;
                                            sourcePosition.Position = lPosition;

                                            CrossReferenceCandidate xrc = new CrossReferenceCandidate(snippet.Code, sourcePosition);
                                            lstCrossReferenceCandidates.Add(xrc);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects basic type nodes, also input event and complex input actions.
        /// </summary>
        /// <param name="flatVisualElementEntry"></param>
        /// <param name="lstCrossReferenceCandidates"></param>
        private void CollectBasicTypeNodes(FlatVisualElementEntry flatVisualElementEntry, List<CrossReferenceCandidate> lstCrossReferenceCandidates)
        {
            // Collector for integrated visualization, filling one candidate list in this order:
            // every top-level type node of the element's description tree, then IInputAction4
            // snippets of each input event, then the description tree of each complex input.
            IVisualElem visualElem = flatVisualElementEntry.Element;
            ITypeNodeTree typeTree = visualElem.DescriptionTree;

            if (typeTree != null) {
                foreach (ITypeNode typeNode in typeTree.TypeNodes) {
                    CollectBasicTypeNodes(flatVisualElementEntry, typeNode, lstCrossReferenceCandidates);
                }
            }

            IInputConfiguration inputConfiguration = null;
            // GetInputConfiguration is only called with a non-null tree; without a tree, or for
            // elements not implementing IVisualElem4, the InputConfiguration property is used.
            if (visualElem is IVisualElem4 && typeTree != null) {
                inputConfiguration = ((IVisualElem4)visualElem).GetInputConfiguration(typeTree);
            } else {
                inputConfiguration = visualElem.InputConfiguration;
            }

            if (null != inputConfiguration) {
                if ((null != inputConfiguration.InputEvents) ||
                    (null != inputConfiguration.ComplexInputs)) {
                    IInputEvent[] aInputEvents = inputConfiguration.InputEvents;
                    // Events
                    if ((null != aInputEvents) && (0 < aInputEvents.Length)) {
                        for (int iInputEvent = 0; iInputEvent < aInputEvents.Length; iInputEvent++) {
                            if ((null != aInputEvents[iInputEvent].Actions) && (0 < aInputEvents[iInputEvent].Actions.Length)) {
                                for (int iInputAction = 0; iInputAction < aInputEvents[iInputEvent].Actions.Length; iInputAction++) {
                                    // Unlike the non-integrated collector, actions are matched by
                                    // IInputAction4 and their STSnippets are read; event and
                                    // action numbers are still the array indices.
                                    if (aInputEvents[iInputEvent].Actions[iInputAction] is IInputAction4) {
                                        foreach (IInputCodeSnippet snippet in ((IInputAction4)aInputEvents[iInputEvent].Actions[iInputAction]).STSnippets) {
                                            VisualSourcePosition sourcePosition = VisualSourcePosition.GetCompilePositionForElement(flatVisualElementEntry.ElementIndexOrID);
                                            sourcePosition.AnyGeneratedMethod = true;
                                            sourcePosition.SetConfiguredInput(true);
                                            sourcePosition.ConfiguredInputEventNr = iInputEvent;
                                            sourcePosition.ConfiguredInputActionNr = iInputAction;

                                            // As in the non-integrated collector, the tag bits are
                                            // OR-ed into the position holding event and action
                                            // numbers, keeping snippets of one action apart.
                                            long lPosition = sourcePosition.Position | snippet.Tag;
                                            sourcePosition.Position = lPosition;

                                            CrossReferenceCandidate xrc = new CrossReferenceCandidate(snippet.Code, sourcePosition);
                                            lstCrossReferenceCandidates.Add(xrc);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Complex inputs
                    IComplexInput[] aComplexInputs = inputConfiguration.ComplexInputs;
                    // Each complex input's own description tree is walked with the same recursive
                    // collector; the typeTree variable is reused for it, and a complex input
                    // without a tree is skipped.
                    if ((null != aComplexInputs) && (0 < aComplexInputs.Length)) {
                        for (int iComplexInput = 0; iComplexInput < aComplexInputs.Length; iComplexInput++) {
                            typeTree = aComplexInputs[iComplexInput].DescriptionTree;
                            if (typeTree != null) {
                                foreach (ITypeNode typeNode in typeTree.TypeNodes) {
                                    CollectBasicTypeNodes(flatVisualElementEntry, typeNode, lstCrossReferenceCandidates);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects IInputAction4 snippets from the hotkeys of one visual object. A hotkey
        /// contributes only when its action is an IExecuteStandardAction whose inner action
        /// implements IInputAction4; every other hotkey is skipped.
        /// </summary>
        private void CollectInputActions(IHotkeysConfiguration hotkeys, List<CrossReferenceCandidate> lstCrossReferenceCandidates)
        {
            foreach (IHotkeyInput input in hotkeys.ConfiguredHotkeys) {
                IExecuteStandardAction execAct = input.InputAction as IExecuteStandardAction;
                if (null != execAct) {
                    IInputAction4 action4 = execAct.InputAction as IInputAction4;
                    if (null != action4) {
                        foreach (IInputCodeSnippet snippet in action4.STSnippets) {
                            // Hotkey positions are built from the hotkey's Id rather than from an
                            // element position and flagged with IsHotkeyActionPosition, then the
                            // snippet tag is OR-ed in as for element inputs.
                            VisualSourcePosition sourcePosition = new VisualSourcePosition(input.Id);
                            sourcePosition.IsHotkeyActionPosition = true;

                            long lPosition = sourcePosition.Position | snippet.Tag;
                            sourcePosition.Position = lPosition;

                            CrossReferenceCandidate xrc = new CrossReferenceCandidate(snippet.Code, sourcePosition);
                            lstCrossReferenceCandidates.Add(xrc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sammelt nur configured CodeSnippets, z.B. für Bit Target.
        /// </summary>
        /// <param name="hotkeys"></param>
        /// <param name="lstCrossReferenceCandidates"></param>
        private void CollectLiteralsFromInputActions(IHotkeysConfiguration hotkeys, List<CrossReferenceCandidate> lstCrossReferenceCandidates)
        {
            // Same walk as CollectInputActions, but matches IInputActionUsesCodeLiteral and reads
            // STCodeObjects. It runs for each visual object's hotkeys and is the only collector
            // used for the visual manager's global hotkeys.
            foreach (IHotkeyInput input in hotkeys.ConfiguredHotkeys) {
                IExecuteStandardAction execAct = input.InputAction as IExecuteStandardAction;
                if (null != execAct) {
                    IInputActionUsesCodeLiteral action = execAct.InputAction as IInputActionUsesCodeLiteral;
                    if (null != action) {
                        // A null STCodeObjects collection adds nothing for that hotkey.
                        if (null != action.STCodeObjects) {
                            foreach (IInputCodeSnippet snippet in action.STCodeObjects) {
                                VisualSourcePosition sourcePosition = new VisualSourcePosition(input.Id);
                                sourcePosition.IsHotkeyActionPosition = true;

                                // Combines the hotkey Id position with the snippet's tag bits, so
                                // several snippets of one hotkey get distinct positions.
                                long lPosition = sourcePosition.Position | snippet.Tag;
                                sourcePosition.Position = lPosition;

                                CrossReferenceCandidate xrc = new CrossReferenceCandidate(snippet.Code, sourcePosition);
                                lstCrossReferenceCandidates.Add(xrc);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Virtual Cross References
        /// <summary>
        /// Adds a virtual cross reference for the configured start visu.
        /// </summary>
        /// <param name="additionalCrossReferences"></param>
        /// <param name="stStartVisu"></param>
        /// <param name="metaObject"></param>
        /// <param name="gdApplication"></param>
        private void AddStartVisu(List<ICrossReferenceNode> additionalCrossReferences, string stStartVisu, IMetaObject metaObject, Guid gdApplication)
        {
            // An empty name adds nothing; otherwise one virtual node is created on the given
            // visualization object at STARTVISU_HARDCODED_POSITION, spanning the whole name from
            // offset 0.
            if (!string.IsNullOrEmpty(stStartVisu)) {
                ICrossReferenceNode node = CreateVirtualCrossReference(metaObject, gdApplication, stStartVisu, STARTVISU_HARDCODED_POSITION);
                additionalCrossReferences.Add(node);
            }
        }

        /// <summary>
        /// Only the first ITargetVisualizationObject that FindFirstChildObject returns for the
        /// manager's GUID is considered; its start visu is added when it is non-empty and accepted
        /// by the prefilter.
        /// </summary>
        private void AddTargetVisuStartVisu(List<ICrossReferenceNode> additionalCrossReferences, Guid gdApplication, int iProjectHandle, Predicate<string> prefiltering)
        {
            IVisualManagerObject visuManager = Utilities.FindAccordingVisualManager(iProjectHandle, gdApplication);
            ITargetVisualizationObject targetVisuObj = Utilities.FindFirstChildObject<ITargetVisualizationObject>(iProjectHandle, visuManager.MetaObject.ObjectGuid);
            if ( null != targetVisuObj) {
                string stStartVisu = targetVisuObj.ViewSettings.StartVisu;
                // The prefilter runs before any node is built; AddStartVisu then repeats the
                // emptiness check on its own.
                if (!String.IsNullOrEmpty(stStartVisu) && prefiltering(stStartVisu)) {
                    AddStartVisu(additionalCrossReferences, stStartVisu, targetVisuObj.MetaObject, gdApplication);
                }
            }
        }

        /// <summary>
        /// Opens every sub-object listed by the visual manager's stub and adds one start-visu node
        /// per web visualization found, so several web visualizations give several nodes.
        /// </summary>
        private void AddWebVisuStartVisu(List<ICrossReferenceNode> additionalCrossReferences, Guid gdApplication, int iProjectHandle, Predicate<string> prefiltering)
        {
            IVisualManagerObject visuManager = Utilities.FindAccordingVisualManager(iProjectHandle, gdApplication);
            IObjectStub managerStub = APEnvironment.ObjectMgr.GetMetaObjectStub(visuManager.MetaObject.ProjectHandle, visuManager.MetaObject.ObjectGuid);
            foreach (Guid guidChildObj in managerStub.SubObjectGuids) {
                IMetaObject childObj = APEnvironment.ObjectMgr.GetObjectToRead(iProjectHandle, guidChildObj);
                // IsAssignableFrom on the runtime type matches any object whose class implements
                // the interface.
                if (typeof(IWebVisualizationObject).IsAssignableFrom(childObj.Object.GetType())) {
                    IWebVisualizationObject webVisuObj = (IWebVisualizationObject)childObj.Object;
                    string stStartVisu = webVisuObj.ViewSettings.StartVisu;
                    if (!String.IsNullOrEmpty(stStartVisu) && prefiltering(stStartVisu)) {
                        AddStartVisu(additionalCrossReferences, stStartVisu, webVisuObj.MetaObject, gdApplication);
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as for web visualizations, but the start visu is read from CommonViewSettings
        /// of each HMI visualization.
        /// </summary>
        private void AddHMIStartVisu(List<ICrossReferenceNode> additionalCrossReferences, Guid gdApplication, int iProjectHandle, Predicate<string> prefiltering)
        {
            IVisualManagerObject visuManager = Utilities.FindAccordingVisualManager(iProjectHandle, gdApplication);
            IObjectStub managerStub = APEnvironment.ObjectMgr.GetMetaObjectStub(visuManager.MetaObject.ProjectHandle, visuManager.MetaObject.ObjectGuid);
            foreach (Guid guidChildObj in managerStub.SubObjectGuids) {
                IMetaObject childObj = APEnvironment.ObjectMgr.GetObjectToRead(iProjectHandle, guidChildObj);
                if (typeof(IHMIVisualizationObject).IsAssignableFrom(childObj.Object.GetType())) {
                    IHMIVisualizationObject hmiVisuObj = (IHMIVisualizationObject)childObj.Object;
                    string stStartVisu = hmiVisuObj.CommonViewSettings.StartVisu;
                    if (!String.IsNullOrEmpty(stStartVisu) && prefiltering(stStartVisu)) {
                        AddStartVisu(additionalCrossReferences, stStartVisu, hmiVisuObj.MetaObject, gdApplication);
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as for web visualizations; a remote target visualization whose ViewSettings is
        /// null is skipped without a node.
        /// </summary>
        private void AddRemoteTargetVisuStartVisu(List<ICrossReferenceNode> additionalCrossReferences, Guid gdApplication, int iProjectHandle, Predicate<string> prefiltering)
        {
            IVisualManagerObject visuManager = Utilities.FindAccordingVisualManager(iProjectHandle, gdApplication);
            IObjectStub managerStub = APEnvironment.ObjectMgr.GetMetaObjectStub(visuManager.MetaObject.ProjectHandle, visuManager.MetaObject.ObjectGuid);
            foreach (Guid guidChildObj in managerStub.SubObjectGuids) {
                IMetaObject childObj = APEnvironment.ObjectMgr.GetObjectToRead(iProjectHandle, guidChildObj);
                if (typeof(IRemoteTargetVisualizationObject).IsAssignableFrom(childObj.Object.GetType())) {
                    IRemoteTargetVisualizationObject remotTargetVisuObj = (IRemoteTargetVisualizationObject)childObj.Object;
                    IRemoteTargetVisualizationViewSettings viewSettings = remotTargetVisuObj.ViewSettings;
                    if (null != viewSettings) {
                        string stStartVisu = viewSettings.StartVisu;
                        if (!String.IsNullOrEmpty(stStartVisu) && prefiltering(stStartVisu)) {
                            AddStartVisu(additionalCrossReferences, stStartVisu, remotTargetVisuObj.MetaObject, gdApplication);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Collects basic type nodes for virtual cross references, like the device parameters of trace variables.
        /// </summary>
        /// <param name="flatVisualElementEntry"></param>
        /// <param name="typeNode"></param>
        /// <param name="additionalCrossReferences"></param>
        /// <param name="moVisu"></param>
        /// <param name="gdApplication"></param>
        private void TraverseBasicTypeNodesForVirtualCrossReferences(FlatVisualElementEntry flatVisualElementEntry, 
                                                                     ITypeNode typeNode, 
                                                                     List<ICrossReferenceNode> additionalCrossReferences, 
                                                                     IMetaObject moVisu, 
                                                                     Guid gdApplication)
        {
            // Mirrors the trace-packet branch of the candidate collector but emits virtual nodes
            // for device parameters directly into the result list; all other basic node values are
            // ignored, and every child is still visited.
            IBasicTypeNode basicTypeNode = typeNode as IBasicTypeNode;
            if (null != basicTypeNode) {
                // Trace Manager (oder auch nur Trace Manager Packets. Eindeutig feststellbar ist offensichtlich, dass die Eigenschaft nur auf Trace Mgr-Element angeboten wird.)
                if (basicTypeNode.Value is ITraceMgrPacketContainer) {
                    ITraceMgrPacket packet = ((ITraceMgrPacketContainer)basicTypeNode.Value).Packet;

                    // Trigger and condition again get index -1 and packet variables their array
                    // index, giving the same editor positions as the candidates built from the
                    // same packet.
                    const int iMATCHFORVARIABLENS = -1;
                    AddTraceVariableForDeviceParameter(flatVisualElementEntry, additionalCrossReferences, EEditorPosition.TriggerVariable, packet.TriggerVariable, moVisu, gdApplication, iMATCHFORVARIABLENS);
                    AddTraceVariableForDeviceParameter(flatVisualElementEntry, additionalCrossReferences, EEditorPosition.ConditionVariable, packet.Condition, moVisu, gdApplication, iMATCHFORVARIABLENS);

                    // Trace Manager 2.x beinhaltet Trace Variable, die über normale VisualObject-VisualElem-Variable abgebildet werden.
                    ITraceMgrVariable[] aTraceVariables = packet.Variables;
                    if (null != aTraceVariables) {
                        for (int varIdx = 0; varIdx < aTraceVariables.Length; varIdx++) {
                            ITraceMgrVariable mgrVariable = aTraceVariables[varIdx];
                            AddTraceVariableForDeviceParameter(flatVisualElementEntry, additionalCrossReferences, EEditorPosition.TraceyMgrVariable, mgrVariable.VariableName, moVisu, gdApplication, varIdx);

                            // Trace Manager 3.x definierte neue Sichtbarkeit für einzelne Variablen ein.
                            ITraceMgrVariable3 mgrVariable3 = mgrVariable as ITraceMgrVariable3;
                            if (null != mgrVariable3) {
                                AddTraceVariableForDeviceParameter(flatVisualElementEntry, additionalCrossReferences, EEditorPosition.TraceyMgrVariableVisibility, mgrVariable3.VisibilityVariableName, moVisu, gdApplication, varIdx);
                            }
                        }
                    }
                }
            }

            for (int iChildIndex = 0; iChildIndex < typeNode.ChildCount; iChildIndex++) {
                ITypeNode typeNodeChild = typeNode.GetChild(iChildIndex);
                TraverseBasicTypeNodesForVirtualCrossReferences(flatVisualElementEntry, typeNodeChild, additionalCrossReferences, moVisu, gdApplication);
            }
        }
        /// <summary>
        /// Per-element entry point: walks each top-level node of the element's description tree,
        /// and an element without a tree contributes nothing. These nodes are added without passing
        /// through the caller's prefilter.
        /// </summary>
        private void TraverseBasicTypeNodesForVirtualCrossReferences(FlatVisualElementEntry flatVisualElementEntry, 
                                                                     List<ICrossReferenceNode> additionalCrossReferences,
                                                                     IMetaObject moVisu, 
                                                                     Guid gdApplication)
        {
            ITypeNodeTree typeTree = flatVisualElementEntry.Element.DescriptionTree;
            if (typeTree != null) {
                foreach (ITypeNode typeNode in typeTree.TypeNodes) {
                    TraverseBasicTypeNodesForVirtualCrossReferences(flatVisualElementEntry, typeNode, additionalCrossReferences, moVisu, gdApplication);
                }
            }
        }
        #endregion

        #region Cross References, which configured Codesnippet / Alarm Group Column
        /// <summary>
        /// Builds a virtual node without a variable: the position spans the whole text from offset
        /// 0, access is Used, and the owning signature is the first one of the application's
        /// precompile context.
        /// </summary>
        private ICrossReferenceNode CreateVirtualCrossReference(IMetaObject metaObject, 
                                                                Guid gdApplication, 
                                                                string stTextualSnippet, 
                                                                long lPosition)
        {
            // The length is cast to short, so a text longer than 32767 characters would wrap to a
            // negative length.
            ISourcePosition sp = APEnvironment.CrossReferenceService.CreateSourcePosition(metaObject.ProjectHandle, metaObject.ObjectGuid, lPosition, /*bOffset*/0, (short)stTextualSnippet.Length);
            IAccessInfo2 accessInfo = APEnvironment.CrossReferenceService.CreateAccessInfo(sp, AccessFlag.Used, metaObject.ParentObjectGuid, metaObject.ObjectGuid );

            // Requires that the application's precompile context exists, implements
            // IPreCompileContext9 and holds at least one signature, since the first entry of
            // AllSignatures is taken.
            ISignature sig = ((ICompileContextCommon)(APEnvironment.LanguageModelMgr.GetPrecompileContext(gdApplication) as IPreCompileContext9)).AllSignatures[0];

            // Occurrence is always Declaration and the match type Simple; the node is found by a
            // virtual search rather than by variable.
            return APEnvironment.CrossReferenceService.CreateNode(stTextualSnippet, accessInfo, null, sig, CrossRefSearchType.Virtual, CrossRefOccurence.Declaration, CrossReferenceMatchType.Simple);
        }
        /// <summary>
        /// Adds a virtual node named after the device, the first dotted segment of the device path,
        /// rather than after the full variable text, and only when the variable parses as a device
        /// parameter.
        /// </summary>
        private void AddTraceVariableForDeviceParameter(FlatVisualElementEntry flatVisualElementEntry, 
                                                        List<ICrossReferenceNode> additionalCrossReferences, 
                                                        EEditorPosition eEditorPosition, 
                                                        string stVariable, 
                                                        IMetaObject moVisu, 
                                                        Guid gdApplication,
                                                        [Optional] int iVariableIndex)
        {
            string stDevice;
            if (!String.IsNullOrEmpty(stVariable) && IsDeviceParameter(stVariable, out stDevice)) {
                // The position is built the same way as in AddTraceVariable, from the base editor
                // position and the index.
                EEditorPosition eTrendVariable = APEnvironment.EditorPositionCalculator.CalculateEditorPosition(eEditorPosition, iVariableIndex);

                VisualSourcePosition sourcePosition = VisualSourcePosition.GetCompilePositionForElement(flatVisualElementEntry.ElementIndexOrID);
                sourcePosition.AnyGeneratedMethod = true;
                sourcePosition.SetElementSpecificPosition((ushort)eTrendVariable);

                // Only the numeric Position of the VisualSourcePosition is kept; the node covers
                // the device name's length from offset 0 on the visual object passed in as moVisu.
                ICrossReferenceNode node = CreateVirtualCrossReference(moVisu, 
                                                                       gdApplication,
                                                                       /*stName*/ stDevice,
                                                                       /*nPosition*/ sourcePosition.Position);
                additionalCrossReferences.Add(node);
            }
        }

        #region IAdditionalCrossReferenceProvider Members
        /// <summary>
        /// IAdditionalCrossReferenceProvider Members
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ICrossReferenceNode> ProvideAdditionalCrossReferences()
        {
            // Default prefiltering accepting everything.
            return ProvideAdditionalCrossReferences(delegate { return true; });
        }

        /// <summary>
        /// Validates the filter, then for each application in the primary project scans its visual
        /// objects and, when the application has a visual manager, its start visus and global
        /// hotkeys. Without a primary project the returned list is empty.
        /// </summary>
        public IEnumerable<ICrossReferenceNode> ProvideAdditionalCrossReferences(Predicate<string> prefiltering)
        {
            // A null filter is rejected before any project access; the parameterless overload
            // passes a filter that accepts every string.
            if (prefiltering == null)
                throw new ArgumentNullException("prefiltering");

            List<ICrossReferenceNode> additionalCrossReferences = new List<ICrossReferenceNode>();

            IProject prjPrimary = APEnvironment.Engine.Projects.PrimaryProject;
            if (null != prjPrimary) {
                // Each application object of the primary project is processed on its own, but the
                // nodes of all applications go into the same list.
                IObject[] aAppObjects = APEnvironment.ObjectManagerUtilities.GetAllObjects(prjPrimary.Handle, typeof(IApplicationObject));
                foreach (IObject applicationObject in aAppObjects) {
                    Guid gdApp = applicationObject.MetaObject.ObjectGuid;
                    int iProjectHandle = applicationObject.MetaObject.ProjectHandle;
                    // The flag selects the element collector and tells AddCrossReferenceNodes
                    // whether to resolve snippets variable by variable or to match each whole
                    // snippet against signatures.
                    bool bUsesIntegratedVisualization = VisualInformationService.UsesIntegratedVisualization(iProjectHandle, gdApp);

                    foreach (IObject rgSubObject in APEnvironment.ObjectManagerUtilities.GetAllObjects(prjPrimary.Handle, typeof(IVisualObject), gdApp)) {
                        IVisualObject visuObject = (IVisualObject)rgSubObject.MetaObject.Object;
                        IVisualObject4 visuObject4 = visuObject as IVisualObject4;
                        Guid gdSig = rgSubObject.MetaObject.ObjectGuid;

                        // Candidates are kept per visual object because each resulting node is
                        // owned by that object's meta object.
                        List<CrossReferenceCandidate> lstCrossReferenceCandidates = new List<CrossReferenceCandidate>();
                        foreach (FlatVisualElementEntry flatVisualElementEntry in new FlatVisualElementList(visuObject.VisualElemList)) {
                            // Each flattened element goes through exactly one of the two candidate
                            // collectors, chosen by the application's integration flag.
                            if (bUsesIntegratedVisualization) {
                                CollectBasicTypeNodes(flatVisualElementEntry, lstCrossReferenceCandidates);
                            } else {
                                CollectLiteralsFromInputConfiguration(flatVisualElementEntry, lstCrossReferenceCandidates);
                            }
                            // Device-parameter and trend references are added for every element in
                            // both modes and bypass the prefilter.
                            TraverseBasicTypeNodesForVirtualCrossReferences(flatVisualElementEntry, additionalCrossReferences, rgSubObject.MetaObject, gdApp);
                            // AddRange enumerates the lazy iterator at once, so expression
                            // analysis of the trend variables happens here, element by element.
                            additionalCrossReferences.AddRange(GetTraceSpecificVirtualCrossReferences(flatVisualElementEntry, rgSubObject.MetaObject, gdApp));
                        }
                        // Hotkeys are read only from visual objects implementing IVisualObject4,
                        // and both hotkey collectors run regardless of the integration flag.
                        if (null != visuObject4) {
                            // Hotkey Inputs
                            CollectInputActions(visuObject4.Hotkeys, lstCrossReferenceCandidates);
                            CollectLiteralsFromInputActions(visuObject4.Hotkeys, lstCrossReferenceCandidates);
                        }

                        // Candidates with an empty snippet or rejected by the prefilter are
                        // dropped before any parsing or signature lookup.
                        foreach (CrossReferenceCandidate crossReferenceCandidate in lstCrossReferenceCandidates) {
                            if (!string.IsNullOrEmpty(crossReferenceCandidate.ConfiguredCodeSnippet) &&
                                prefiltering(crossReferenceCandidate.ConfiguredCodeSnippet)) {
                                AddCrossReferenceNodes(additionalCrossReferences, gdApp, crossReferenceCandidate, rgSubObject.MetaObject, bUsesIntegratedVisualization);
                            }
                        }
                    }

                    // Virtual Cross References
                    if (Utilities.IsApplicationWithVisuManager(iProjectHandle, gdApp)) {
                        // Start Visu
                        AddTargetVisuStartVisu(additionalCrossReferences, gdApp, iProjectHandle, prefiltering);
                        // Each kind of visualization under the manager is searched separately, and
                        // each helper applies the prefilter itself.
                        AddWebVisuStartVisu(additionalCrossReferences, gdApp, iProjectHandle, prefiltering);
                        AddHMIStartVisu(additionalCrossReferences, gdApp, iProjectHandle, prefiltering);
                        AddRemoteTargetVisuStartVisu(additionalCrossReferences, gdApp, iProjectHandle, prefiltering);

                        // The manager is looked up again; global hotkeys are read only from
                        // managers implementing IVisualManagerObject2.
                        IVisualManagerObject visuManager = Utilities.FindAccordingVisualManager(iProjectHandle, gdApp);
                        IVisualManagerObject2 visuManager2 = visuManager as IVisualManagerObject2;
                        if (null != visuManager2) {
                            // Global Hotkeys
                            List<CrossReferenceCandidate> lstCrossReferenceCandidates = new List<CrossReferenceCandidate>();
                            // Global hotkeys go through only the code-literal collector, not
                            // through the IInputAction4 one.
                            CollectLiteralsFromInputActions(visuManager2.Hotkeys, lstCrossReferenceCandidates);
                            foreach (CrossReferenceCandidate crossReferenceCandidate in lstCrossReferenceCandidates) {
                                if (!string.IsNullOrEmpty(crossReferenceCandidate.ConfiguredCodeSnippet) &&
                                    prefiltering(crossReferenceCandidate.ConfiguredCodeSnippet)) {
                                    // Nodes for global hotkeys are owned by the visual manager's
                                    // meta object rather than by a visual object.
                                    AddCrossReferenceNodes(additionalCrossReferences, gdApp, crossReferenceCandidate, visuManager.MetaObject, bUsesIntegratedVisualization);
                                }
                            }
                        }
                    }
                }
            }

            // Within each application, the nodes of its visual objects come first, followed by its
            // start visus and global hotkeys.
            return additionalCrossReferences;
        }

        /// <summary>
        /// Liefert alle TraceSpecificVirtualCrossReferences.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<ICrossReferenceNode> GetTraceSpecificVirtualCrossReferences(FlatVisualElementEntry flatVisualElementEntry, IMetaObject moVisu, Guid gdApplication)
        {
            // Iterator: nothing runs until the caller enumerates. Reads the element member named
            // "Trace"; if any link down to the diagram's variable settings is missing, or the
            // diagram settings do not implement IDiagramSettings5, no nodes are yielded.
            ITraceMgrPacketContainer packetContainer = flatVisualElementEntry.Element.GetVisualElemMember("Trace")?.Value as ITraceMgrPacketContainer;
            IDiagramSettings5 diagramSettings = packetContainer?.Packet?.Appearance?.Diagram as IDiagramSettings5;
            IList<ITrendVariableDisplayInfo> trendElementsList = diagramSettings?.VariableSettings;
            if (trendElementsList != null) {
                for (int trendElementIterator = 0; trendElementIterator < trendElementsList.Count; trendElementIterator++) {
                    VisualSourcePosition sourcePosition;

                    // Each trend entry gets its own editor position from TrendElement and its list
                    // index; for example the second entry uses index 1.
                    EEditorPosition eTrendVariable = APEnvironment.EditorPositionCalculator.CalculateEditorPosition(EEditorPosition.TrendElement, trendElementIterator);

                    sourcePosition = VisualSourcePosition.GetCompilePositionForElement(flatVisualElementEntry.ElementIndexOrID);
                    sourcePosition.SetElementSpecificPosition((ushort)eTrendVariable);

                    // The trend variable name is analysed as a full expression with Guid.Empty as
                    // signature GUID, so one entry can yield several nodes, one per variable
                    // reference found.
                    foreach (VarRefInfo varRefInfo
                        in AnalyzeExpression(
                        gdApplication,
                        Guid.Empty,
                        trendElementsList[trendElementIterator].VariableName)) {

                        // References that the precompile step could not attach to a signature are
                        // skipped.
                        if (varRefInfo.sig == null) continue;

                        string variableName = varRefInfo.varExp.ToString();
                        // Length is the text length of the variable expression and the offset is
                        // its PositionOffset; all references of one trend entry share the same
                        // Position.
                        ISourcePosition sp
                            = CreateSourcePos(moVisu, sourcePosition.Position, (short)variableName.Length,
                            varRefInfo.varExp.Position.PositionOffset);

                        // A resolved variable gives a Variable search; a reference with a
                        // signature but no variable becomes Virtual.
                        CrossRefSearchType searchType;
                        if (varRefInfo.variable != null) {
                            searchType = CrossRefSearchType.Variable;
                        } else {
                            searchType = CrossRefSearchType.Virtual;
                        }

                        ICrossReferenceNode node
                            = CreateCrossReferenceNode(
                            moVisu,
                            /*name*/ varRefInfo.varExp.ToString(),
                            varRefInfo.variable,
                            varRefInfo.sig,
                            sp,
                            searchType,
                            CrossReferenceMatchType.Simple,
                            varRefInfo.access);
                        yield return node;
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Creation Helper Functions

        /// <summary>
        /// Kapselt den parsevorgang für den Ausdruck
        /// </summary>
        /// <param name="stExpression">der zu parsende Ausdruck</param>
        /// <returns>ein IExpression</returns>
        static IExpression ParseExpression(string stExpression)
        {
            // The scanner is created with all four flags false, and the parser is expected to
            // implement IParser2. Any exception here reaches AnalyzeExpression's catch, which then
            // returns no references.
            IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stExpression, false, false, false, false);
            IParser2 parser = APEnvironment.LanguageModelMgr.CreateParser(scanner) as IParser2;
            return parser.ParseExpression();
        }

        /// <summary>
        /// creates a crossreference
        /// </summary>
        /// <param name="moVisu">the metainformation about the object</param>
        /// <param name="name">the name of the place this reference points to</param>
        /// <param name="variable">if the reference points to a variable the variable object</param>
        /// <param name="signature">the relevant signature</param>
        /// <param name="pos">position of the reference</param>
        /// <param name="searchType">search type</param>
        /// <param name="matchType">match type</param>
        /// <param name="access">kind of access</param>
        /// <returns></returns>
        ICrossReferenceNode CreateCrossReferenceNode(IMetaObject moVisu,
            string name,
            IVariable variable,
            ISignature signature,
            ISourcePosition pos,
            CrossRefSearchType searchType,
            CrossReferenceMatchType matchType,
            AccessFlag access)
        {
            // projecthandle, objectGuid, parentobjectguid
            IAccessInfo2 accessInfo = APEnvironment.CrossReferenceService.CreateAccessInfo(pos, access, moVisu.ParentObjectGuid, moVisu.ObjectGuid);
            // Every node built here is a declaration occurrence with the given access, owned by
            // moVisu together with its parent GUID.
            return APEnvironment.CrossReferenceService.CreateNode(name, accessInfo, variable, signature, searchType, CrossRefOccurence.Declaration, matchType);
        }

        /// <summary>
        /// Kapselung des sourcepostionserzeugung, da nur länge und position als parameter variabel sind
        /// </summary>
        /// <param name="mosVisu"></param>
        /// <param name="lPosition">position</param>
        /// <param name="sLength">länge</param>
        /// <param name="sOffset">offset</param>
        /// <returns></returns>
        ISourcePosition CreateSourcePos(IMetaObject mosVisu, long lPosition, short sLength, short sOffset)
        {
            // Takes length before offset but passes them to CreateSourcePosition as offset then
            // length, so call sites must keep this helper's own order.
            return APEnvironment.CrossReferenceService.CreateSourcePosition(mosVisu.ProjectHandle, mosVisu.ObjectGuid, lPosition, sOffset, sLength);
        }

        /// <summary>
        /// Erzeugt die Cross References für einen konfigurierten Code Snippet.
        /// </summary>
        /// <param name="additionalCrossReferences"></param>
        /// <param name="gdApp"></param>
        /// <param name="crossReferenceCandidate"></param>
        /// <param name="moVisu"></param>
        /// <param name="bUsesIntegratedVisualization"></param>
        private void AddCrossReferenceNodes(List<ICrossReferenceNode> additionalCrossReferences, Guid gdApp, CrossReferenceCandidate crossReferenceCandidate, IMetaObject moVisu, bool bUsesIntegratedVisualization)
        {
            // Turns one candidate into zero or more nodes, all at the candidate's Position: the
            // integrated path resolves each variable in the snippet, while the other path looks up
            // the whole snippet as one signature name.
            string stSnippet = crossReferenceCandidate.ConfiguredCodeSnippet;
            // The caller has already dropped null and empty snippets, so Trim always has a string
            // here; snippets made only of whitespace stop at this check.
            if (!string.IsNullOrEmpty(stSnippet.Trim())) {
                if (bUsesIntegratedVisualization) {
                    // One node per variable reference that has a signature; for a snippet "a + b"
                    // where both names resolve, two nodes of length 1 are added at the same
                    // Position, each with its own offset.
                    foreach (VarRefInfo varRefInfo in AnalyzeExpression(gdApp, Guid.Empty, stSnippet)) {
                        short sOffset = varRefInfo.varExp.Position.PositionOffset;
                        string stName = varRefInfo.varExp.ToString();
                        short sLength = (short)stName.Length;
                        long lPosition = crossReferenceCandidate.Position.Position;
                        // A reference without a signature adds no node; one with a signature but
                        // no resolved variable is kept as a Virtual search.
                        if (varRefInfo.sig != null) {
                            CrossRefSearchType searchType = CrossRefSearchType.Variable;
                            if (varRefInfo.variable == null) {
                                searchType = CrossRefSearchType.Virtual;
                            }
                            ICrossReferenceNode node = CreateCrossReferenceNode(moVisu, stName, varRefInfo.variable, varRefInfo.sig, CreateSourcePos(moVisu, lPosition, sLength, sOffset), searchType, CrossReferenceMatchType.Simple, varRefInfo.access);
                            additionalCrossReferences.Add(node);
                        }
                    }
                } else {
                    // A missing precompile context, or one not implementing IPreCompileContext9,
                    // adds no node for this candidate.
                    IPreCompileContext9 ctx = APEnvironment.LanguageModelMgr.GetPrecompileContext(gdApp) as IPreCompileContext9;
                    if (ctx != null) {
                        ISignature[] aSignatures = ctx.FindSignature(crossReferenceCandidate.ConfiguredCodeSnippet);
                        // Exactly one match is required; no match or an ambiguous name with two or
                        // more signatures adds nothing.
                        if (aSignatures != null && 1 == aSignatures.Length) {
                            long lPosition = crossReferenceCandidate.Position.Position;
                            // The node spans the whole snippet from offset 0, carries no variable
                            // and is marked Used.
                            ISourcePosition sp = APEnvironment.CrossReferenceService.CreateSourcePosition(moVisu.ProjectHandle, moVisu.ObjectGuid, lPosition, 0, (short)crossReferenceCandidate.ConfiguredCodeSnippet.Length);
                            ICrossReferenceNode node = CreateCrossReferenceNode(moVisu, crossReferenceCandidate.ConfiguredCodeSnippet, null, aSignatures[0], sp, CrossRefSearchType.Virtual, CrossReferenceMatchType.Simple, AccessFlag.Used);
                            additionalCrossReferences.Add(node);
                        }
                    }
                }
            }
        }

        #endregion

        #region Analyze Expression
        /// <param name="gdApp"></param>
        /// <param name="gdSig"></param>
        /// <param name="stExpression"></param>
        /// <returns></returns>
        private IEnumerable<VarRefInfo> AnalyzeExpression(Guid gdApp, Guid gdSig, string stExpression)
        {
            // ApplicationObject nötigt, da deren PrecompileContext auch alle für den Code nötigen Signaturen
            // beinhaltet. Nach dem ändern einer Library besteht die gefahr das die Signatur in dieser Library
            // (die ja ein PO ist noch nicht bekannt ist. deshalb muss der PrecompileContext vom Application Object
            // genommen werden)
            IPreCompileContext9 ctx = APEnvironment.LanguageModelMgr.GetPrecompileContext(gdApp)as IPreCompileContext9;
            // Returns an empty array instead of throwing in each failure case: no precompile
            // context, no IPreCompileUtilities6, a null parse result, or any exception while
            // parsing or visiting.
            if (ctx == null)  return new VarRefInfo[0];

            IPreCompileUtilities6 pcu = PreCompileUtilities;
            if (pcu == null) return new VarRefInfo[0];

            try
            {
                IExpression exp = ParseExpression(stExpression);
                if (exp == null) return new VarRefInfo[0];
                //präkompilieren, variablen auflösen etc.
                ISignature4 sig = ctx.GetSignature(gdSig) as ISignature4;
                // A fresh visitor per call keeps references of different expressions apart; it
                // collects one VarRefInfo for each variable expression it is handed.
                VarVisitor vv = new VarVisitor();

                // The signature found for gdSig may be null, and each caller in this class passes
                // Guid.Empty; the returned references are in the order the visitor received them.
                pcu.VisitAllVariables(vv, sig, ctx, exp);
                return vv.Refs;
            }
            catch (Exception)
            {
                return new VarRefInfo[0]; 
            }
        }
        #endregion
        #region Analyze Expression
        /// <summary>
        /// Immutable record of one variable reference: the expression as written, its access kind,
        /// and the signature and variable the precompile scope resolved, either of which may be
        /// null.
        /// </summary>
        private struct VarRefInfo
        {
            public readonly IVariableExpression varExp;
            public readonly AccessFlag access;
            public readonly ISignature sig;
            public readonly IVariable variable;

            public VarRefInfo(IVariableExpression varExp_, AccessFlag access_,
                              ISignature sig_, IVariable variable_)
            {
                this.varExp = varExp_;
                this.access = access_;
                this.sig = sig_;
                this.variable = variable_;
            }
        }

        /// <summary>
        /// Visitor handed to VisitAllVariables; it only appends and never filters, so deciding what
        /// to drop is left to the callers.
        /// </summary>
        private class VarVisitor : IVariableVisitor
        {
            private List<VarRefInfo> _refs;

            /// <summary>
            /// Returns the internal list itself, typed as IEnumerable.
            /// </summary>
            public IEnumerable<VarRefInfo> Refs
            {
                get { return _refs; }
            }

            internal VarVisitor()
            {
                _refs = new List<VarRefInfo>();
            }

            public void visit(IVariableExpression varExp, AccessFlag access, IPrecompileScope5 scope)
            {
                // The hard cast throws for an expression not implementing IVariableExpression2,
                // and AnalyzeExpression's catch then discards all references of that expression.
                IVariableExpression2 var2 = (IVariableExpression2)varExp;
                IVariable vbl = var2.GetVariable(scope);
                ISignature sig = var2.GetSignature(scope);
                // Unresolved references are kept with a null signature or variable; callers decide
                // whether to skip them or turn them into virtual nodes.
                _refs.Add(new VarRefInfo(varExp, access, sig, vbl));
            }
        }
        #endregion
    }
}
