/*
 * Generates the bodies of three methods of the generated visualization function block:
 * HandleInput, SetClientData and GetUpdateRects. Each Generate method looks the method up on
 * _visuFb, makes sure it has an implementation and appends language-model statements built through
 * LMBuilder and LMHelp. HandleInput walks the element list backwards and stops at the first
 * element that handles the input, with optional access-right wrapping and a static-shape fallback.
 * SetClientData reinitializes the block when the initialize version changes, then passes the
 * client data on to every element. GetUpdateRects walks the element list forwards and moves an
 * index argument along by the number of entries each element takes; GetNestedElementCount builds
 * that count.
 */
#define DEBUG

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Permissions;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.UserManagementInterface;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
    internal partial class CodeGenerationVisu
    {
        #region private methods

        /// <summary>
        /// The emitted body runs in this order: optional measurement start, hotkey dispatch,
        /// reverse element loop, optional static-shape fallback, optional measurement end.
        /// </summary>
        private void GenerateHandleInput(bool bGenerateCodeForUserManagementAccess)
        {
            Method handleInputMethod = _visuFb.GetMethod("HandleInput");
            Debug.Assert(handleInputMethod != null, "handleInputMethod != null");
            ISequenceStatement2 statements = handleInputMethod.AssureImplementation(LMBuilder);

            // The start and end measurement calls and the per-element measured calls all pass the
            // same number, 40; GetUpdateRects uses 30 throughout.
            if (Common.GenerateVisuMeasurementCode)
                AddMethodMeasurementCall(statements, "VisuPerformanceMeasurementStart", 40);

            IExpression inputArg = GetNthInputArgument(handleInputMethod, 0);
            Debug.Assert(inputArg != null, "argument != null");
            // Hotkey dispatch is emitted only when hotkeys are configured. It runs before any
            // element sees the input and does not affect the return value.
            if (_context.VisualObject.Hotkeys.ConfiguredHotkeys.Count > 0)
            {
                statements.AddStatement(LMHelp.CreateMethodCallStatement(LMHelp.CreateVarExpr("GenInp"),
                                                                         "HandleKeyEventIf",
                                                                         inputArg,
                                                                         LMHelp.CreateVarExpr(_variables.ClientDataVar)));
            }

            // The method's own name is used as a variable, which in the generated IEC code is the
            // method's return value.
            IExpression returnVarExpr = LMHelp.CreateVarExpr("HandleInput");
            // This element-access expression is indexed by LOOP_VAR. The same object goes into the
            // plain call and into ReplaceElementCallByMeasuredCall, and it is passed through DUP
            // when it is placed again in the access-rights call.
            IExpression elemExpr = CreateElementAccessInLoop();
            IExpression handleInputExpr = LMHelp.CreateMethodCallExpression(elemExpr,
                                                                             "HandleInput",
                                                                             DUP(inputArg));
            // Builds the path _pCurrentClientData^.Inputdata.InputInfo.iIndexInElemList, which is
            // assigned the current loop index before the element's HandleInput runs.
            IExpression currentClientDataExpr = LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr("_pCurrentClientData"), LMHelp.CreateVarExpr("Inputdata"));
            IExpression inputInfoExpr = LMBuilder.CreateCompoAccessExpression(null, currentClientDataExpr, LMHelp.CreateVarExpr("InputInfo"));
            IExpression elementIndexExpr = LMBuilder.CreateCompoAccessExpression(null, inputInfoExpr, LMHelp.CreateVarExpr("iIndexInElemList"));
            IStatement setElementIndexStmt = LMBuilder.CreateAssignmentStatement(null,
                                                                                 elementIndexExpr,
                                                                                 LMHelp.CreateVarExpr(LOOP_VAR));
            IStatement callHandleInput = LMBuilder.CreateAssignmentStatement(null, returnVarExpr, handleInputExpr);
            // If the element returns TRUE, the exit ends HandleInput at once, so elements with
            // lower indices and the static-shape fallback never see that input.
            IStatement returnIfTrue = LMBuilder.CreateIfStatement(null, DUP(returnVarExpr),
                LMHelp.CreateSequenceStatement(LMBuilder.CreateExitStatement(null)));

            if (Common.GenerateVisuElementMeasurementCode)
                ReplaceElementCallByMeasuredCall(elemExpr, 40, ref callHandleInput);

            IStatement code = null;
            // With profile GE_V35_9 the loop body is: set the index, call the element, exit if
            // handled. Older profiles omit the index assignment.
            if (VisualizationProfileVersions.GE_V35_9)
                code = LMHelp.CreateSequenceStatement(setElementIndexStmt, callHandleInput, returnIfTrue);
            else
                code = LMHelp.CreateSequenceStatement(callHandleInput, returnIfTrue);

            if (bGenerateCodeForUserManagementAccess)
            {
                // From compiler GE_V35_3 the element call itself is replaced by
                // VisuFctHandleInputWithAccessRights. It receives the input, the element and
                // HasInputAccess(-1, loop index), and the new body consists only of this call and
                // the exit check.
                if (CompilerVersions.GE_V35_3)
                {
                    IExpression getInputAccessLevelExpr = LMHelp.CreateFunctionCallExpression("HasInputAccess", LMBuilder.CreateLiteralExpression(null, -1L), LMHelp.CreateVarExpr(LOOP_VAR));
                    IExpression handleInputFctExpr = LMHelp.CreateFunctionCallExpression("VisuElems.VisuFctHandleInputWithAccessRights", DUP(inputArg), DUP(elemExpr),
                        getInputAccessLevelExpr);
                    callHandleInput = LMBuilder.CreateAssignmentStatement(null, returnVarExpr, handleInputFctExpr);

                    returnIfTrue = LMBuilder.CreateIfStatement(null, DUP(returnVarExpr),
                        LMHelp.CreateSequenceStatement(LMBuilder.CreateExitStatement(null)));

                    code = LMHelp.CreateSequenceStatement(callHandleInput, returnIfTrue);
                }
                else
                {
                    // Older compilers keep the plain body but guard it with: NOT
                    // Visu_FctIsAccessRightEvent(input) OR HasInputAccess(-1, index). Input that
                    // is not an access-right event always reaches the element, while access-right
                    // events need access for that index.
                    IExpression isAccessKeyExpr = LMHelp.CreateFunctionCallExpression("VisuElems.Visu_FctIsAccessRightEvent", inputArg);
                    IExpression getInputAccessLevelExpr = LMHelp.CreateFunctionCallExpression("HasInputAccess", LMBuilder.CreateLiteralExpression(null, -1L), LMHelp.CreateVarExpr(LOOP_VAR));
                    IExpression condExpr = LMBuilder.CreateOperatorExpression(null, Operator.LogicalBinaryNOT, isAccessKeyExpr);
                    IExpression headExpr = LMBuilder.CreateOperatorExpression(null, Operator.LogicalBinaryOR, condExpr, getInputAccessLevelExpr);

                    ISequenceStatement2 elsePart = LMHelp.CreateSequenceStatement();
                    ISequenceStatement2 thenPart = LMHelp.CreateSequenceStatement();
                    thenPart.AddStatement(code);
                    elsePart.AddStatement(LMBuilder.CreateIfStatement(null, headExpr, thenPart));

                    code = elsePart;
                }
            }

            DeclareLoopVar(handleInputMethod);
            // The loop runs from the last index down to 0 in steps of -1. For three elements it
            // visits 2, 1 and 0, so later entries in the list get the input first.
            statements.AddStatement(CreateRangeElementLoop(code, _context.VisualElemList.Count - 1, 0, -1));

            // The static-shape fallback is emitted only for compiler GE_V35_8 and when a shape
            // array variable exists. It runs only if no element set HandleInput to TRUE.
            // Int16.Parse throws if ShapeArrayVarSize is not a number in the Int16 range.
            if (CompilerVersions.GE_V35_8)
            {
                if (!String.IsNullOrEmpty(_variables.ShapeArrayVar))
                {
                    IExpression stubCallExpr = LMHelp.CreateFunctionCallExpression(
                        "VisuElems.VisuFctHandleInputStaticShapes", DUP(inputArg), 
                        LMHelp.CreateVarExpr(_variables.ClientDataVar), 
                        LMBuilder.CreateOperatorExpression(null, Operator.Reference,
                            LMHelp.CreateVarExpr(_variables.ShapeArrayVar)),
                        LMBuilder.CreateLiteralExpression(null,
                            Int16.Parse(_variables.ShapeArrayVarSize), TypeClass.Data));

                    callHandleInput = LMBuilder.CreateAssignmentStatement(null, returnVarExpr, stubCallExpr);

                    ISequenceStatement2 stmtSeq = LMHelp.CreateSequenceStatement();
                    stmtSeq.AddStatement(callHandleInput);

                    IExpression condition = LMBuilder.CreateOperatorExpression(null, Operator.LogicalBinaryNOT,
                        LMHelp.CreateVarExpr("HandleInput"));
                    IIfStatement inputNotHandled = LMBuilder.CreateIfStatement(null, condition, stmtSeq);

                    statements.AddStatement(inputNotHandled);
                }
            }

            if (Common.GenerateVisuMeasurementCode)
                AddMethodMeasurementCall(statements, "VisuPerformanceMeasurementEnd", 40);
        }

        /// <summary>
        /// Returns VisuElems.VisuElemBase.g_OnlineChangeInitializeCounter. A new expression tree is
        /// built on every call, and callers call it once for each place the counter appears.
        /// </summary>
        private IExpression CreateOnlineChangeInitializeCounterExpression()
        {
            IExpression boundFBExpression = LMBuilder.CreateCompoAccessExpression(null, 
                LMBuilder.CreateVariableExpression(null, "VisuElems"), 
                LMBuilder.CreateVariableExpression(null, "VisuElemBase"));

            return LMBuilder.CreateCompoAccessExpression(null, boundFBExpression, 
                LMBuilder.CreateVariableExpression(null, "g_OnlineChangeInitializeCounter"));
        }

        private void AddOnlineChangeInitializeCounterStatements(Operator op, 
            ISequenceStatement2 workToDoOnOnlineChange)
        {
            if (CompilerVersions.GE_V35_4)
            {
                IExpression incrementExpr = LMBuilder.CreateOperatorExpression(null, op,
                    CreateOnlineChangeInitializeCounterExpression(),
                    LMBuilder.CreateLiteralExpression(null, 1));

                IExpressionStatement incrementStmt = LMBuilder.CreateAssignmentStatement(null,
                    CreateOnlineChangeInitializeCounterExpression(), incrementExpr);

                IList<IStatement> stmtList = new List<IStatement>();
                stmtList.Add(incrementStmt);

                IDefinedExpression conditionExpr = LMBuilder.CreateDefinedExpression(null,
                    LMBuilder.CreateVariableReference(null,
                    CreateOnlineChangeInitializeCounterExpression()));

                IStatement incrementCounterIfStmt = LMBuilder.CreatePragmaIfStatement(null, conditionExpr,
                    LMBuilder.CreateSequenceStatement(null, stmtList), null);

                workToDoOnOnlineChange.AddStatement(incrementCounterIfStmt);
            }
        }

        /// <summary>
        /// Emits the SetClientData body: a version-change reinitialization, an initialization-flag
        /// block, storing the client data, forwarding it to every element, and optionally caching
        /// the local user group.
        /// </summary>
        private void GenerateSetClientData(bool bGenerateCodeForUserManagementAccess, 
            bool bGenerateCodeForHotkeysWithAccessRights)
        {
            Method setClientDataMethod = _visuFb.GetMethod("SetClientData");
            Debug.Assert(setClientDataMethod != null, "setClientDataMethod != null");
            ISequenceStatement statements = setClientDataMethod.AssureImplementation(LMBuilder);

            // These statements are built ahead of time and are only placed into the version-change
            // block or the initialization block further down.
            IStatement handleOnlineChange = LMHelp.CreateFunctionCallStatement(_context.Identifiers.Visu_HandleOnlineChangeForClients);
            IStatement exitCall = LMHelp.CreateFunctionCallStatement("FB_Exit", LMHelp.Value_FALSE_Literal);
            IStatement initCall = LMHelp.CreateFunctionCallStatement("FB_Init", LMHelp.Value_TRUE_Literal, LMHelp.Value_FALSE_Literal);
            IExpression actInitVersionExpr = LMHelp.CreateFunctionCallExpression("GetInitializeVersion");

            IExpression lastFoundVersionExpr = LMHelp.CreateVarExpr(_variables.LastFoundVersionVar);
            IStatement initCtxCall = LMHelp.CreateFunctionCallStatement("Initialize", LMHelp.CreateVarExpr(_variables.ParentVisuVar));
            IStatement setStaticState = LMHelp.CreateFunctionCallStatement("SetStaticState");
            // FctInvalidateAll receives the method's first input argument, the same argument that
            // is later stored in the client data variable.
            IStatement invalidateCall = LMHelp.CreateFunctionCallStatement(_context.Identifiers.Visu_FctInvalidateAll,
                GetNthInputArgument(setClientDataMethod, 0));

            // if (_lastFoundVersion <> GetInitializeVersion())
            IExpression condExpr = LMBuilder.CreateOperatorExpression(null, Operator.NotEqual,
                    lastFoundVersionExpr,
                    actInitVersionExpr);
            // The new version is stored first, so the reinitialization runs only once for each
            // version change.
            ISequenceStatement2 condStmts = LMHelp.CreateSequenceStatement();
            condStmts.AddStatement(LMBuilder.CreateAssignmentStatement(
                            null, DUP(lastFoundVersionExpr), DUP(actInitVersionExpr)));

            // Adding before FB_Exit, FB_Init and Initialize and subtracting after them brackets
            // the reinitialization. For example, the counter goes from 0 to 1 during those calls
            // and back to 0 afterwards.
            AddOnlineChangeInitializeCounterStatements(Operator.Add, condStmts);

            condStmts.AddStatement(exitCall); // FB_Exit(FALSE)
            condStmts.AddStatement(initCall); // FB_Init(TRUE, FALSE)
            condStmts.AddStatement(initCtxCall); // Initialize(Parent)

            AddOnlineChangeInitializeCounterStatements(Operator.Sub, condStmts);

            // SetStaticState()
            condStmts.AddStatement(setStaticState);
            // FctInvalidateAll()
            condStmts.AddStatement(invalidateCall);
            // The online-change handling for clients runs last, after the static state has been
            // restored and everything has been invalidated.
            condStmts.AddStatement(handleOnlineChange);
            statements.AddStatement(LMBuilder.CreateIfStatement(null, condExpr, condStmts));

            // This block runs whenever the initialization variable is TRUE, independently of the
            // version check, so both blocks can run in the same call. setStaticState is passed
            // through DUP because it already sits in the version block.
            statements.AddStatement(LMBuilder.CreateIfStatement(
                null,
                LMHelp.CreateVarExpr(_variables.InitializationVar),
                LMHelp.CreateSequenceStatement(
                    LMHelp.CreateFunctionCallStatement("Initialize", LMHelp.Value_0_Literal), 
                    DUP(setStaticState)
                )
            ));

            // The client data variable is assigned before the element loop. HandleInput later
            // reads the same variable, both for hotkeys and for static shapes.
            statements.AddStatement(LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateVarExpr(_variables.ClientDataVar),
                                                                        GetNthInputArgument(setClientDataMethod, 0)));
            DeclareLoopVar(setClientDataMethod);
            // Each element's SetClientData receives the same input arguments as the generated
            // method.
            IStatement setClientData = LMHelp.CreateMethodCallStatement(CreateElementAccessInLoop(), "SetClientData",
                                                                        MethodInputArguments(setClientDataMethod));
            statements.AddStatement(CreateElementLoop(setClientData));
            // Either flag triggers this block. The group comes from GetLocalUsergroup applied to
            // ClientData^.GlobalData.CurrentUserGroupId and is stored in _dwLocalUserGroup after
            // all elements have been updated.
            if (bGenerateCodeForUserManagementAccess || bGenerateCodeForHotkeysWithAccessRights)
            {
                IExpression localUserGroupVarExpr = LMHelp.CreateVarExpr("_dwLocalUserGroup");

                IExpression currentUserGroupExpr = LMBuilder.CreateCompoAccessExpression(
                    null,
                    LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr(_variables.ClientDataVar), "GlobalData"),
                    LMHelp.CreateVarExpr("CurrentUserGroupId"));

                IExpression getLocalUserGroupCall = LMHelp.CreateFunctionCallExpression("GetLocalUsergroup",
                                                                                        currentUserGroupExpr);
                IStatement assignUserGroup = LMBuilder.CreateAssignmentStatement(null, localUserGroupVarExpr,
                                                                                 getLocalUserGroupCall);
                statements.AddStatement(assignUserGroup);
            }

        }

        /// <summary>
        /// Emits GetUpdateRects. The first input argument acts as a running index that every
        /// element call moves forward by the number of entries the element takes.
        /// </summary>
        private void GenerateGetUpdateRects(FramesMaximalElementCounterHelp framesCounter)
        {
            Method updateRectsMethod = _visuFb.GetMethod("GetUpdateRects");
            Debug.Assert(updateRectsMethod != null, "updateRectsMethod != null");
            ISequenceStatement2 statements = updateRectsMethod.AssureImplementation(LMBuilder);

            if (Common.GenerateVisuMeasurementCode)
                AddMethodMeasurementCall(statements, "VisuPerformanceMeasurementStart", 30);

            IExpression indexVar = GetNthInputArgument(updateRectsMethod, 0);
            Debug.Assert(indexVar != null, "indexVar != null");
            DeclareLoopVar(updateRectsMethod);

            // The do-while always runs at least once. For an empty list the run loop finds nothing
            // and the end check breaks at once, so only the measurement calls are emitted.
            int idx = 0;
            do
            {
                // -------------------------- SingleEntryElements -------------------------------------
                int startVectorIdx = idx;
                // Collects a run of consecutive single-entry elements. For the list [S, S, F, S],
                // indices 0 to 1 become one generated loop, F at index 2 gets a direct call, and
                // index 3 becomes a loop over 3 to 3.
                while (idx < _context.VisualElemList.Count && _context.VisualElemList[idx].IsSingleEntryElement())
                    ++idx;
                if (idx > startVectorIdx)
                {
                    // Generiere Schleife
                    IExpression arrayElementExpr = CreateElementAccessInLoop();
                    IStatement callCode = LMHelp.CreateMethodCallStatement(arrayElementExpr, "GetUpdateRects", DUP(indexVar));
                    if (Common.GenerateVisuElementMeasurementCode)
                        ReplaceElementCallByMeasuredCall(arrayElementExpr, 30, ref callCode);

                    IExpression incrExpr = LMBuilder.CreateOperatorExpression(null, Operator.Add, DUP(indexVar), LMHelp.Value_1_Literal);
                    IStatement incrIdxStmt = LMBuilder.CreateAssignmentStatement(null, DUP(indexVar), incrExpr);

                    // Inside the generated loop, each element call is followed by index := index +
                    // 1, because a single-entry element takes exactly one entry.
                    statements.AddStatement(
                        CreateRangeElementLoop(
                            LMHelp.CreateSequenceStatement(callCode, incrIdxStmt),
                            startVectorIdx,
                            idx - 1));
                }

                // Stops when the run reached the end of the list, so the element access below
                // never goes out of range.
                if (idx >= _context.VisualElemList.Count)
                    break;

                IVisualElem elem = _context.VisualElemList[idx];
                // When the run stopped before the end, the element at idx is not single-entry, so
                // control comes here after every run that ends early.
                if (!elem.IsSingleEntryElement())
                {
                    // Rufe direkt auf
                    IExpression indexExpr = LMBuilder.CreateIndexAccessExpression(null, LMHelp.CreateVarExpr("IElemArray"), LMBuilder.CreateLiteralExpression(null, idx));
                    IStatement statement = LMHelp.CreateMethodCallStatement(indexExpr, "GetUpdateRects", DUP(indexVar));
                    if (Common.GenerateVisuElementMeasurementCode)
                        ReplaceElementCallByMeasuredCall(indexExpr, 30, ref statement);

                    statements.AddStatement(statement);

                    // The index is moved forward by the element's full nested count, which can be
                    // a runtime expression, for example a frame's maximum element count.
                    IExpression incrExpr = GetNestedElementCount(elem, framesCounter);
                    IExpression addExpr = LMBuilder.CreateOperatorExpression(null, Operator.Add, DUP(indexVar), incrExpr);
                    IStatement incrIdxStmt = LMBuilder.CreateAssignmentStatement(null,
                                                                                 DUP(indexVar), addExpr);

                    statements.AddStatement(incrIdxStmt);
                    // Moving past the directly called element guarantees progress, so the outer
                    // loop ends.
                    idx++;
                }
            } while (idx < _context.VisualElemList.Count);
            if (Common.GenerateVisuMeasurementCode)
                AddMethodMeasurementCall(statements, "VisuPerformanceMeasurementEnd", 30);
        }

        /// <summary>
        /// Returns an expression for how many update entries an element takes. A frame uses the
        /// maximum from framesCounter, an element with nested elements counts itself plus its
        /// nested elements recursively, and any other element counts as 1.
        /// </summary>
        private IExpression GetNestedElementCount(IVisualElem elem, FramesMaximalElementCounterHelp framesCounter)
        {
            Debug.Assert(elem != null, "elem != null");
            Debug.Assert(framesCounter != null, "framesCounter != null");

            if (elem.IsFrame)
            {
                return framesCounter.GetMaxElementCount(elem);
            }
            IVisualElem5 elem5 = elem as IVisualElem5;
            IVisualElem[] nested = elem5 != null ? elem5.NestedElements : null;
            if (nested != null)
            {
                // Starts at 1 for the element itself. Each single-entry nested element adds 1 to
                // this literal, and each other nested element adds its own recursive expression.
                int singleElementCount = 1;
                List<IExpression> parts = new List<IExpression>();
                foreach (IVisualElem nestedElem in nested)
                {
                    if (nestedElem.IsSingleEntryElement())
                        ++singleElementCount;
                    else
                    {
                        parts.Add(GetNestedElementCount(nestedElem, framesCounter));
                    }
                }
                // For example, nested elements [S, S, X], where X has no nested elements, give
                // parts [1, 3], which become the expression 1 + 3.
                parts.Add(LMBuilder.CreateLiteralExpression(null, singleElementCount));
                // The literal is always added, so a single part means every nested element was
                // single-entry and no addition is needed.
                if (parts.Count == 1)
                    return parts[0];
                return LMBuilder.CreateOperatorExpression(null, Operator.Add, parts);
            }
            return LMHelp.Value_1_Literal;
        }

        #endregion
    }
}
