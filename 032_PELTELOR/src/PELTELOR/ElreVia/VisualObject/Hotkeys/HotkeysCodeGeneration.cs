using System;
using System.Collections.Generic;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.CheckerMessages;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualEditor.Hotkeys;
using PELTELOR.ElreVia.VisualObject.ActionPouObject;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using static PELTELOR.ElreVia.VisualObject.CodeGeneration.FunctionBlockTemplates;
using PELTELOR.ElreVia.VisualObject.StringList;
using PELTELOR.ElreVia.VisualObject.VisualElements;
using PELTELOR.ElreVia.VisualObject.VisualStyles;


using System.Windows.Forms;
namespace PELTELOR.ElreVia.VisualObject.Hotkeys
{
    /// <summary>
    /// Fills in the hooks of HotkeysCodeGeneration_Base with concrete tables, action data and
    /// statement generation; _varDeclTable and _idents come from the base.
    /// </summary>
    internal class HotkeysCodeGeneration : HotkeysCodeGeneration_Base
    {
        #region Attributes
        /// <summary>
        /// Function block whose methods receive the generated hotkey bodies and variable
        /// declarations; set only in the constructor.
        /// </summary>
        private InputHandlingFB _inputsFb;
        private LanguageModelHelper _lmHelp;

        /// <summary>
        /// Access-right gating is generated only when this is true and a key group has at least one
        /// operable group id.
        /// </summary>
        private bool _bHasAccessRights;

        private const string GVL_3 = "Visu__VisualManager__GVL__3";
        private const string USERMGMT_EXIST = "__VisuUserMgmt_Exist";
        /// <summary>
        /// Pointer to the parent visualization; its _dwLocalUserGroup supplies the current user
        /// group at run time.
        /// </summary>
        private const string parentVisuVariable = "_pParentVisu";

        #endregion

        #region Constructor
        /// <summary>
        /// The major language model version is cast to int for the base, which also receives the
        /// context identifiers used later as _idents.
        /// </summary>
        internal HotkeysCodeGeneration(IHotkeysConfiguration configuration,
            IMetaObject moProviding,
            InputHandlingFB inputsFb,
            InputActionsCodeOncePerVisuTable optSingletonCode,
            IEnumerable<VarInfo> optVisuItfVariables,
            List<string> lstUsedVariables,
            CodeGenContext context,
            bool HasAccessRights)
            : base(configuration, moProviding, optSingletonCode, optVisuItfVariables, lstUsedVariables, (int)context.MajorLanguageModelVersion, context.Identifiers)
        {
            _inputsFb = inputsFb;

            _lmHelp = context.LMHelp;
            _bHasAccessRights = HasAccessRights;
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Shorthand for the builder of the shared language model helper.
        /// </summary>
        private ILanguageModelBuilder3 LMBuilder
        {
            get { return _lmHelp.Builder; }
        }

        //Duplicate a LMExpression
        private T DUP<T>(T expr) where T : IExprement
        {
            // Used wherever an expression already placed in the tree must appear again, e.g. the
            // modifiers parameter reused in every modifier group's condition.
            return _lmHelp.Duplicate<T>(expr);
        }
        #endregion

        /// <summary>
        /// Generated shape per key group: {IF defined(keyVar)} [IF userGroup matches THEN] IF
        /// KeyCodeParam = keyVar THEN one IF per modifier group, each ending in RETURN; {ELSE}
        /// key-not-defined warning {END_IF}.
        /// </summary>
        protected override void GenerateHotkeyMethodCode(
            ICollection<SameKeyGroup> lstKeyInputs,
            bool bReactToKeyDown)
        {
            // With no key groups, nothing is added to the method, not even the _dwUserGroup
            // declaration.
            if (lstKeyInputs.Count == 0)
                return;



            // Set once any group is gated by access rights, so _dwUserGroup is declared and
            // initialised only when some condition reads it.
            bool bGenerateAccessRightCode = false;

            //create the body
            ISequenceStatement2 body = _lmHelp.CreateSequenceStatement();
            //for each hotkey input we have an IF statement
            foreach (SameKeyGroup group in lstKeyInputs)
            {
                //Access the input parameter
                IExpression paramModifiersVar = _lmHelp.CreateVarExpr(InputHandlingTemplate.KeyModifiersParamVar);

                //create the sth like this:
                //IF MethodCommonParam1 = 1 AND KeyModifiersParam = MOD_ALT THEN ... ELSE IF MethadCommonParam = 3 AND KeyModifiersParam = MOD_SHIFT THEN ...
                //ModifiersParam have been cut (out other bits the CTRL-bit has been deleted)	

                ISequenceStatement2 ifElseStatements = _lmHelp.CreateSequenceStatement();

                // Each modifier group yields one IF in ifElseStatements; because every branch ends
                // with RETURN, the first matching modifier combination ends the method.
                foreach (SameKeyModifiersGroup modifiersGroup in group.SameModifierHotkeyInputs)
                {
                    // On new enough profile and compiler, an unmodified RETURN_KEY, TAB or arrow
                    // key gets a warning that is emitted only when g_bUseStandardKeyboardHandling
                    // is defined in the GVL.
                    if (VisualizationProfileVersions.GE_V35_8 && CompilerVersions.GE_V35_8)
                    {
                        if (group.CanonicalKeyName == "RETURN_KEY"
                            ||//bug 22983, generate message if return key is used

                            //bug 18256, generate message if an obsoleted key is used
                            group.CanonicalKeyName == "TAB" ||
                            group.CanonicalKeyName == "UP" ||
                            group.CanonicalKeyName == "DOWN" ||
                            group.CanonicalKeyName == "LEFT" ||
                            group.CanonicalKeyName == "RIGHT")

                        {
                            // Only the no-modifier case is reported; the same keys combined with a
                            // modifier pass without this warning.
                            if (modifiersGroup.Modifier == HotkeyModifiers.None)
                            {

                                AllStandardKeysHotkeyProvider standardkeysProvider = new AllStandardKeysHotkeyProvider();
                                IExpression visuGVLExpr = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, _lmHelp.CreateObjectExpression(
                                   GVL_3 + ".g_bUseStandardKeyboardHandling")));


                                VisualSourcePosition hotkeyPosition = new VisualSourcePosition(group.FirstKeyId);
                                hotkeyPosition.IsHotkeyKeyPosition = true;
                                // The warning names the key through its localized name from
                                // AllStandardKeysHotkeyProvider and points at the group's first
                                // key.
                                IStatement codeMessageStandardKeyboardHandlingActivated = _lmHelp.CreateMessageStatement(string.Format(Strings.StandardKeyboardHandlingIsActivated_Warning, standardkeysProvider.GetLocalizedKeyName(group.CanonicalKeyName)), Severity.Warning, hotkeyPosition, true);
                                IStatement pragmaIfStandardKeyboadrHandlingIsActivated = LMBuilder.CreatePragmaIfStatement(null, visuGVLExpr, _lmHelp.CreateSequenceStatement(codeMessageStandardKeyboardHandlingActivated), null);
                                ifElseStatements.AddStatement(pragmaIfStandardKeyboadrHandlingIsActivated);
                            }




                        }
                    }
                    //generate the condition of the Modifiers
                    IExpression operatorBitAnd1 = LMBuilder.CreateOperatorExpression(null, Operator.BitAnd, DUP(paramModifiersVar), LMBuilder.CreateLiteralExpression(null, 7L));
                    // The modifiers parameter is masked with 7 before comparison, so higher bits
                    // are ignored; e.g. a parameter of 12 gives 12 AND 7 = 4 and matches only a
                    // group whose Modifier value is 4.
                    IExpression expModifiers = LMBuilder.CreateOperatorExpression(null, Operator.Equal,
                        operatorBitAnd1, LMBuilder.CreateLiteralExpression(null, (long)modifiersGroup.Modifier));

                    // Collects the statements of every snippet bound to this key and modifier
                    // combination, in the order they appear in CodeSnippets.
                    ISequenceStatement2 codeForModifier = _lmHelp.CreateSequenceStatement();
                    foreach (HotkeyCode hotkeyCode in modifiersGroup.CodeSnippets)
                    {
                        codeForModifier.AddStatement(hotkeyCode.Code);
                    }

                    // The RETURN keeps later groups and later keys from also firing for the same
                    // key event.
                    codeForModifier.AddStatement(LMBuilder.CreateReturnStatement(null, null));
                    ifElseStatements.AddStatement(LMBuilder.CreateIfStatement(null, expModifiers, codeForModifier));
                }

                VisualSourcePosition posHotkeyKey = new VisualSourcePosition(group.FirstKeyId);
                posHotkeyKey.IsHotkeyKeyPosition = true;

                // Warning used when the key's variable is not defined, attached to the group's
                // first key.
                string sMsgKeyNotDefined = string.Format(Strings.Hotkey_KeyNotDefined_Message, group.CanonicalKeyName);
                IStatement lmMsgKeyNotDefined = _lmHelp.CreateMessageStatement(sMsgKeyNotDefined, Severity.Warning, posHotkeyKey, true);

                IStatement notDefinedIndependentlyPoolObjects;
                // Compilers from 3.5.7 emit the warning only if not all pool objects are defined;
                // older ones emit it unconditionally in the ELSE branch.
                if (CompilerVersions.GE_V35_7)
                {
                    IExpression expPoolObjectsNotDefined = LMBuilder.CreatePragmaOperatorExpression(null, Operator.Not, _lmHelp.CreateCheckAllPoolObjectsDefined(), null);
                    notDefinedIndependentlyPoolObjects = LMBuilder.CreatePragmaIfStatement(null, expPoolObjectsNotDefined, _lmHelp.CreateSequenceStatement(lmMsgKeyNotDefined), null);
                }
                else
                {
                    notDefinedIndependentlyPoolObjects = lmMsgKeyNotDefined;
                }

                IExpression expKeyCodesAssigned = HotkeysMappingTable.GetQualifiedKeyVariableExpr(group.CanonicalKeyName, _lmHelp);
                IExpression condition1 = _lmHelp.CreateVarExpr(InputHandlingTemplate.KeyCodeParamVar);
                IExpression operatorBitAnd2 = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, expKeyCodesAssigned));
                IExpression expKeyCodes = LMBuilder.CreateOperatorExpression(null, Operator.Equal, condition1, DUP(expKeyCodesAssigned));
                IStatement stmtKeyCodes = LMBuilder.CreateIfStatement(null, expKeyCodes, ifElseStatements);

                IStatement stmtPragma;
                // Gating applies only when access rights are enabled for this generator and the
                // group lists operable user groups.
                if (_bHasAccessRights && group.OperableGroupIds.Count > 0)
                {
                    bGenerateAccessRightCode = true;
                    IExpression userGroupVar = _lmHelp.CreateVarExpr("_dwUserGroup");
                    IStatement stmtAccessRights = null;
                    List<IExpression> lstGroupConditions = new List<IExpression>();
                    int iGroupId = -1;
                    int iNextGroupIndex;
                    IExpression expAnyGroup;
                    // The first OR term matches the value _dwUserGroup is initialised to,
                    // uint.MaxValue (4294967295) on newer compilers and -1 on older ones, so the
                    // hotkey still runs when user management is not defined and the variable is
                    // never overwritten.
                    if (CompilerVersions.GE_V35_5)
                    {
                        uint uiMaxValue = uint.MaxValue;
                        IExpression expMaxValue = LMBuilder.CreateOperatorExpression(null, Operator.Equal, userGroupVar, LMBuilder.CreateLiteralExpression(null, (long)uiMaxValue));
                        lstGroupConditions.Add(expMaxValue);
                    }
                    else
                    {
                        IExpression expResetValue = LMBuilder.CreateOperatorExpression(null, Operator.Equal, userGroupVar, LMBuilder.CreateLiteralExpression(null, (long)iGroupId));
                        lstGroupConditions.Add(expResetValue);
                    }
                    iNextGroupIndex = 0;
                    // On 3.5.5+ compilers, ids of -1 are replaced by consecutive indices in order;
                    // e.g. ids [-1, 5, -1] produce comparisons with 0, 5 and 1.
                    foreach (int iOperableGroupId in group.OperableGroupIds)
                    {
                        iGroupId = iOperableGroupId;
                        if (CompilerVersions.GE_V35_5 && iGroupId == -1)
                        {
                            iGroupId = iNextGroupIndex;
                            iNextGroupIndex++;
                        }
                        IExpression expGroup = LMBuilder.CreateOperatorExpression(null, Operator.Equal, userGroupVar, LMBuilder.CreateLiteralExpression(null, (long)iGroupId));
                        lstGroupConditions.Add(expGroup);
                    }
                    // A single OR joins the reset-value test with one equality test per operable
                    // group.
                    expAnyGroup = LMBuilder.CreateOperatorExpression(null, Operator.Or, lstGroupConditions);
                    stmtAccessRights = LMBuilder.CreateIfStatement(null, expAnyGroup, _lmHelp.CreateSequenceStatement(stmtKeyCodes));
                    stmtPragma = LMBuilder.CreatePragmaIfStatement(null, operatorBitAnd2, _lmHelp.CreateSequenceStatement(stmtAccessRights), _lmHelp.CreateSequenceStatement(notDefinedIndependentlyPoolObjects));
                }
                else
                {
                    stmtPragma = LMBuilder.CreatePragmaIfStatement(null, operatorBitAnd2, _lmHelp.CreateSequenceStatement(stmtKeyCodes), _lmHelp.CreateSequenceStatement(notDefinedIndependentlyPoolObjects));
                }

                body.AddStatement(stmtPragma);
            }
            //add the method to the FunctionBlock
            string strMethod = InputHandlingTemplate.MethodByHotkeyDirection(bReactToKeyDown);
            // The target method depends only on the key direction; the assert checks it exists in
            // debug builds only.
            InputHandlingFBMethod method = _inputsFb.GetMethod(strMethod);
            Debug.Assert(method != null, "method != null");

            // Declares _dwUserGroup and prepends its initialisation to the method implementation,
            // so the value is set before the key checks in body read it.
            if (_bHasAccessRights && bGenerateAccessRightCode)
            {
                // Statements added to this sequence run first in the method implementation, ahead
                // of the generated hotkey body.
                ISequenceStatement2 declAccessRights = method.Method.AssureImplementation(LMBuilder);
                method.Method.DeclareVariable(VarInfo.Create("_dwUserGroup", "DWORD"));
                IExpression optionalAccessRights = _lmHelp.CreateVarExpr("_dwUserGroup");

                // bug22190: G\E-Version region

                if (CompilerVersions.GE_V35_5)
                {
                    uint uiMaxValue = uint.MaxValue;
                    // Must match the reset value tested in the group conditions above; changing
                    // one without the other would block gated hotkeys when user management is
                    // absent.
                    IStatement assAccessRightsMaxValue = LMBuilder.CreateAssignmentStatement(null, optionalAccessRights, LMBuilder.CreateLiteralExpression(null, (long)uiMaxValue));
                    declAccessRights.AddStatement(assAccessRightsMaxValue);
                }
                else
                {
                    int iResetValue = -1;

                    IStatement assAccessRightsReset = LMBuilder.CreateAssignmentStatement(null, optionalAccessRights, LMBuilder.CreateLiteralExpression(null, (long)iResetValue));
                    declAccessRights.AddStatement(assAccessRightsReset);
                }

                // Reads _pParentVisu^._dwLocalUserGroup, the current user group of the parent
                // visualization.
                IExpression expRightsVisu = _lmHelp.CreateDerefCompo(_lmHelp.CreateVarExpr(parentVisuVariable), "_dwLocalUserGroup");

                IStatement assAccessRights = LMBuilder.CreateAssignmentStatement(null, optionalAccessRights, expRightsVisu);
                ISequenceStatement2 seqAssAccessRights = _lmHelp.CreateSequenceStatement();
                seqAssAccessRights.AddStatement(assAccessRights);



                IExpression expUserMgmt = LMBuilder.CreateCompoAccessExpression(null, _lmHelp.CreateVarExpr(GVL_3), _lmHelp.CreateVarExpr(USERMGMT_EXIST));
                IDefinedExpression condition = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, expUserMgmt));

                // The real user group is copied only if the GVL defines __VisuUserMgmt_Exist;
                // otherwise the reset value stays in place.
                declAccessRights.AddStatement(LMBuilder.CreatePragmaIfStatement(null, condition, seqAssAccessRights, null));
            }

            // The body is handed to the method first, and then the variables that _varDeclTable
            // recorded for that method are declared on it.
            method.AddCodeForAllElements(body);
            method.DeclareVariables(_varDeclTable[strMethod]);
        }

        protected override InputHandlingVariableDeclarationTable_Base CreateInputVariableDeclarationTable(
            IEnumerable<VarInfo> optVisuItfVariables)
        {
            // Supplies the concrete declaration table that _varDeclTable is built from.
            return new InputHandlingVariableDeclarationTable(optVisuItfVariables);
        }

        protected override InputActionsCodeOncePerVisuTableBase CreateSingletonTable()
        {
            // Singleton table built on the same language model builder as the rest of the
            // generated code.
            return new InputActionsCodeOncePerVisuTable(LMBuilder);
        }

        protected override InputActionCodeGenerationDataBase CreateInputActionData(
            int projectHandle, Guid objectGuid, long basePos, IVisualElem elem,
            IHotkey hotkey, IInputAction inputAction, int lmVersion)
        {
            // Variables come from two places: the per-method table selected by the hotkey's
            // method, and the once-per-visualization table; both are handed to the action data.
            InputHandlingMethodVariables method =
                _varDeclTable[InputHandlingTemplate.MethodByHotkey(hotkey)];
            Debug.Assert(method != null);
            IVariableToDeclare[] itfVars = method.GetVariablesToDeclare(inputAction);
            IVariableToDeclare[] singletonvars = _varDeclTable.GetVariablesToDeclare(inputAction);

            return new InputActionCodeGenerationData(projectHandle, objectGuid, basePos, elem, itfVars, singletonvars, lmVersion);
        }

        protected override void GenerateCodeForHotkey(IHotkeyInput hotkey, List<HotkeyCode_Base> lstSnippets,
            VisualElementForHotkeysFinder finder)
        {
            Debug.Assert(hotkey != null);
            Debug.Assert(lstSnippets != null);
            Debug.Assert(finder != null);

            // Messages about the action point at the hotkey's action; the no-action branch also
            // marks the key position.
            VisualSourcePosition hotkeyPosition = new VisualSourcePosition(hotkey.Id);
            hotkeyPosition.IsHotkeyActionPosition = true;

            //There are 3 possible Types IExecuteMouseAction, IExecuteStandardAction and null for the Inputaction
            IExecuteMouseAction mouseAction = hotkey.InputAction as IExecuteMouseAction;
            IExecuteStandardAction standardAction = hotkey.InputAction as IExecuteStandardAction;

            //create the body for this snippet
            ISequenceStatement2 body = _lmHelp.CreateSequenceStatement();
            // A standard action is rendered as ST text and parsed back into a statement; an
            // executor with no inner action falls through to the mouse test.
            if (standardAction != null && standardAction.InputAction != null)
            {
                string sActionCode = GenerateStandardActionCodeSnippet(hotkey, finder, standardAction.InputAction, hotkeyPosition.Position);
                body.AddStatement(LMBuilder.ParseSTSnippet(sActionCode, true));
            }
            else if (mouseAction != null)
            {
                //ExecuteMouseInputAction
                body.AddStatement(GenerateMouseActionCode(hotkey, finder));

            }
            else
            {
                //no inputaction configured
                hotkeyPosition.IsHotkeyKeyPosition = true;
                // A hotkey with neither kind of action still yields a snippet, containing only
                // this warning.
                string sNoInputAction = string.Format(Strings.Hotkey_NoInputActionConfigured, hotkey.Hotkey.CanonicalKeyName);
                body.AddStatement(_lmHelp.CreateMessageStatement(sNoInputAction, Severity.Warning, hotkeyPosition, true));
            }

            // Only IHotkeyInput2 carries access rights; plain inputs pass null to HotkeyCode.
            if (hotkey is IHotkeyInput2)
            {
                IHotkeyInput2 h2 = hotkey as IHotkeyInput2;
                lstSnippets.Add(new HotkeyCode(h2.Hotkey, h2.Id, body, h2.AccessRights));
            }
            else
            {
                lstSnippets.Add(new HotkeyCode(hotkey.Hotkey, hotkey.Id, body, null));
            }
        }

        /// <summary>
        /// Builds the mouse event for the element a hotkey targets; a message returned by
        /// DetermineElementInstanceOrAddError is added as information even if no element was found.
        /// </summary>
        private IStatement GenerateMouseActionCode(IHotkeyInput hotkeyInput, VisualElementForHotkeysFinder finder)
        {
            ISequenceStatement2 sequence = _lmHelp.CreateSequenceStatement();
            bool bRequiresElement;
            string sMessage;
            IVisualElem element = DetermineElementInstanceOrAddError(hotkeyInput, finder, out bRequiresElement, out sMessage);
            if (sMessage != null)
            {
                sequence.AddStatement(_lmHelp.CreateMessageStatement(sMessage, Severity.Information, true));
            }

            //mouse event part:
            // - call method VisuElemHandleInput.FB_init_Mouse
            // - call elementinstance.HandleInput(pMouseEvent)
            ExecuteMouseInputAction mouseAction = hotkeyInput.InputAction as ExecuteMouseInputAction;
            // Code is generated only when an element was found and the action is the concrete
            // ExecuteMouseInputAction; otherwise the sequence holds at most the message.
            if (element != null && mouseAction != null)
            {
                Debug.Assert(bRequiresElement, "bRequiresElement");
                InputHandlingMethodVariables methodVariables = _varDeclTable[InputHandlingTemplate.MethodByHotkey(hotkeyInput.Hotkey)];
                Debug.Assert(methodVariables != null);
                IVariableToDeclare[] varsToDeclare =
                    methodVariables.GetVariablesToDeclare(mouseAction.CodeGenerationHelp);
                // The helper must declare exactly two single-name variables: index 0 is the mouse
                // event, index 1 the parent visualization pointer.
                Debug.Assert(varsToDeclare.Length == 2);
                Debug.Assert(varsToDeclare[0].VariableNames.Length == 1);
                Debug.Assert(varsToDeclare[1].VariableNames.Length == 1);



                // Assigning _pParentVisu into this local lets the element be addressed as
                // pointer^.InstanceName.
                string varParentVisu = varsToDeclare[1].VariableNames[0];
                IExpression eventVariableName = LMBuilder.ParseExpression(varsToDeclare[0].VariableNames[0], true);
                IExpression parentVisuVarName = LMBuilder.ParseExpression(varParentVisu, true);

                //assign the pointer to the parent visu p = _pParentVisu;
                IExpression parentVisuVar = _lmHelp.CreateVarExpr(InputHandlingTemplate.ParentVisuVar);
                sequence.AddStatement(LMBuilder.CreateAssignmentStatement(null, parentVisuVarName, parentVisuVar));

                //create the mouse handling code
                IExpression elementInstanceExpr = LMBuilder.ParseExpression(string.Format("{0}^.{1}", varParentVisu, element.InstanceName), true);
                // A hotkey that reacts to key-up produces a mouse-up event (bUp true), one that
                // reacts to key-down produces the opposite.
                sequence.AddStatement(GenerateHandleMouseEvent(elementInstanceExpr, eventVariableName, !hotkeyInput.Hotkey.ReactToKeyDown,hotkeyInput.Id));
            }
            return sequence;
        }

        /// <summary>
        /// Emits a call to the mouse event builder with the element, FALSE, the up flag and the
        /// event variable, then calls the element's HandleInput with a reference to that event.
        /// </summary>
        private IStatement GenerateHandleMouseEvent(IExpression elementInstance, IExpression tempEventVar, bool bUp,long HotkeyId)
        {
            Debug.Assert(elementInstance != null, "elementInstance != null");
            Debug.Assert(tempEventVar != null, "tempEventVar != null");

            ISequenceStatement2 sequence = _lmHelp.CreateSequenceStatement();

            sequence.AddStatement(_lmHelp.CreateFunctionCallStatement(_idents.Visu_FctBuildMouseEventOnElem,
                elementInstance, _lmHelp.Value_FALSE_Literal, bUp ? _lmHelp.Value_TRUE_Literal : _lmHelp.Value_FALSE_Literal, tempEventVar));
            sequence.AddStatement(_lmHelp.CreateMethodCallStatement(DUP(elementInstance), "HandleInput",
                LMBuilder.CreateOperatorExpression(null, Operator.Ref, DUP(tempEventVar))));

            //Bug 28656: Create object exists condition
            if (CompilerVersions.GE_V35_6)
            {
                IExpression operatorDefined = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, elementInstance));
                ISequenceStatement2 sequenceMsg = _lmHelp.CreateSequenceStatement();
                ISequenceStatement2 seqOriginal = _lmHelp.CreateSequenceStatement();
                seqOriginal = sequence;
                sequence = _lmHelp.CreateSequenceStatement();


                VisualSourcePosition hotkeyPosition = new VisualSourcePosition(HotkeyId);
                hotkeyPosition.IsHotkeyKeyPosition = true;
                sequenceMsg.AddStatement(_lmHelp.CreateMessageStatement(Strings.Hotkey_NoElementInputAction, Severity.Warning, hotkeyPosition.Position, true));

                //Create Ifstatement
                sequence.AddStatement(LMBuilder.CreatePragmaIfStatement(null, operatorDefined, seqOriginal, sequenceMsg));
            }


            return sequence;
        }

        /// <summary>
        /// Pairs the generated statement with the hotkey, its id and access rights;
        /// GenerateHotkeyMethodCode reads Code back from each key and modifier group.
        /// </summary>
        protected class HotkeyCode : HotkeyCode_Base
        {
            private IStatement _code;

            public HotkeyCode(IHotkey hotkey, long lId, IStatement code, List<IVisuAccessRightHotkeyInfo> AccessRights)
                : base(hotkey, lId, AccessRights)
            {
                // The snippet is added directly into the generated method, so a null statement is
                // rejected in debug builds.
                Debug.Assert(code != null, "code != null");
                _code = code;
            }

            public IStatement Code
            {
                get { return _code; }
            }
        }
    }
}
