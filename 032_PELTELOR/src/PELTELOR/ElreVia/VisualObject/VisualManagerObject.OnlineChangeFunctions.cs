/*
 * Builds, through the language-model builder, the generated functions that the visualization runs
 * around an online change and within the global init and exit slots. One function runs in a
 * concurrent slot before an online change. It sets the visu task's should-block flag and sleeps in
 * a loop while the task's active flag is set. It then sends the before-notification and runs the
 * explicit global exits. Other functions, one per init/exit key, either run that key's global exit
 * or run its global init followed by after-init statements, such as datasource and data server
 * assignments, keyboard selection mode and codegen feature support. Compiler and
 * visualization-profile version flags decide which statements are emitted. All parts share
 * _lmHelp, LMBuilder, _taskingInfo, _idents and the owning _vmo.
 */
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Communication;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualObject.PropTreeServerExtension;
using PELTELOR.ElreVia.VisualObject.Commands;
using PELTELOR.ElreVia.RevisionControlSystemHooks;
using PELTELOR.ElreVia.Core.DeclarationNodeModel;
using PELTELOR.ElreVia.VisualObject.DeclarationModel;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualPaintCommands;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.VisualStyle;
using PELTELOR.ElreVia.Core.Documents;
using System;
using PELTELOR.ElreVia.Utilities;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.LanguageModel.Compositions;
using System.Windows.Forms;
using PELTELOR.ElreVia.VisualElem.StructuredObjects;
using PELTELOR.ElreVia.VisualObject.Resources;
using PELTELOR.ElreVia.Core.Onlinecommands;
using PELTELOR.ElreVia.Utilities.ViewFacilities;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.VersionCompatibility;
using PELTELOR.ElreVia.Core.Project;
using PELTELOR.ElreVia.LibmanObject;
using PELTELOR.ElreVia.Core.Reporting;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.Core.Library;
using PELTELOR.ElreVia.Core.Parsing;
using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core.UnitConversion;
using PELTELOR.ElreVia.UnitConversionObject;
using PELTELOR.ElreVia.Compression;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.VisualEditor;
using PELTELOR.ElreVia.Core.ApplicationState;
using PELTELOR.ElreVia.DeclarationEditor;
using PELTELOR.ElreVia.TrendRecordingObjects;
using PELTELOR.ElreVia.ApplicationUserInterface;

namespace PELTELOR.ElreVia.VisualObject
{  
    public partial class VisualManagerObject : GenericObject2, IVisualManagerObject10 , IVisualManagerObject9, IVisualManagerObject8, IVisualManagerObject7, IVisualManagerObject6, IVisualManagerObject5, IVisualManagerObject4, IVisualManagerObject3, IVisualManagerObject2, IVisualManagerObject, IStructuredLanguageModelProvider
    {
        #region Inner Classes
        private partial class OnlineChangeWithFullInitHelp
        {
            private Function CreateBeforeOnlineChangePou()
            {
                // The slot is passed as the string "500" together with the concurrent slot
                // attribute name and the stored GUID from _vmo.
                Function bOCConcurrent = CreateGloballyCalledFunction(
                    "Visu__VisualManager__BeforeOnlinechangeConcurrent",
                    _vmo._guidBeforeOCPOU,
                    "call_before_online_change_concurrent_slot",
                    "500");
                // Declares the code-only-changed variable tested by CreateNotCodeOnlyChangedIf,
                // and a ULINT local that holds the sleep argument for the wait loop.
                DeclareCodeOnlyChangedVar(bOCConcurrent);
                DeclareLocalVar(bOCConcurrent, WaitTimeVar, "ULINT");

                // Statements built below are appended to this implementation sequence in the order
                // they are added.
                ISequenceStatement2 bodyConcurrent = bOCConcurrent.AssureImplementation(LMBuilder);

                if (CompilerVersions.GE_V35_9)
                {
                    // Sets the task's should-block flag TRUE before the wait loop below starts, so
                    // the loop can only end once the task has cleared its active flag.
                    IStatement assignShouldBlock = LMBuilder.CreateAssignmentStatement(
                        null,
                        TaskVariable(TaskShouldBlockVar),
                        _lmHelp.Value_TRUE_Literal);

                    // Stores the literal 2000 in the wait-time local, which each loop iteration
                    // passes to SchedWaitSleep.
                    IStatement assignWaitTime = LMBuilder.CreateAssignmentStatement(
                        null,
                        _lmHelp.CreateVarExpr(WaitTimeVar),
                        LMBuilder.CreateLiteralExpression(null, 2000L));

                    IExpression conditionBocBlocks = TaskVariable(TaskIsActiveVar);
                    IExpression sleepFcExpr = _lmHelp.CreateCompoAccess("VisuElems", "VisuElemBase", "CmpSchedule", "SchedWaitSleep");

                    // The loop body is one SchedWaitSleep call, built by
                    // CreateConditionalCallIfPouDefined with the wait-time variable as its
                    // argument.
                    IStatement blockLoopStmt = CreateConditionalCallIfPouDefined(sleepFcExpr, _lmHelp.CreateVarExpr(WaitTimeVar));

                    // Generated form: WHILE <TaskPOUName>.<TaskIsActiveVar> DO <sleep call>
                    // END_WHILE.
                    IStatement whileBlocksStmt = LMBuilder.CreateWhileStatement(null, conditionBocBlocks, _lmHelp.CreateSequenceStatement(blockLoopStmt));

                    IStatement notifyBefore = CallOnlineChangeNotify(true);

                    // init-exit explicit keys in concurrent
                    IStatement cnc1exit = CreateLateCallStatment($"__explicit__globalexit__{DEFAULT_VISU_DIR}(FALSE)");

                    // init-exit explicit keys in late
                    IStatement l1exit = CreateLateCallStatment("__explicit__globalexit__visu_late(FALSE)");

                    // With GE_V35_10 the generated-key exit is put in front of the default-dir
                    // exit. Because l1exit comes first in conceBody, the exits then run in the
                    // order late, generated, default dir.
                    if (CompilerVersions.GE_V35_10)
                    {
                        // init-exit explicit keys in generated
                        IStatement cg1exit = CreateLateCallStatment("__explicit__globalexit__visu_generated(FALSE)");
                        cnc1exit = _lmHelp.CreateSequenceStatement(cg1exit, cnc1exit);
                    }

                    // The three log statements mark entry, the point just before the exits, and
                    // the exit from the block. Each is produced by ConditionallyLog.
                    IStatement beforeEnter = ConditionallyLog("Before visu onlinechange enter");
                    IStatement beforeException = ConditionallyLog("Before visu onlinechange calling exit");
                    IStatement beforeLeave = ConditionallyLog("Before visu onlinechange leave");

                    // The order is required: block flag, wait time, wait loop, notification, then
                    // exits. The global exits therefore run only after the wait loop has finished.
                    ISequenceStatement2 conceBody = _lmHelp.CreateSequenceStatement(
                        beforeEnter,
                        assignShouldBlock,
                        assignWaitTime,
                        whileBlocksStmt,
                        notifyBefore,
                        beforeException,
                        l1exit,
                        cnc1exit,
                        beforeLeave);
                    // The whole block is skipped at run time when the code-only-changed variable
                    // is TRUE.
                    IStatement conceNotOnlyChangedIf = CreateNotCodeOnlyChangedIf(conceBody);

                    // In this branch a missing task POU is reported with Severity.Error. The
                    // older-compiler branch uses Warning for the same message pattern.
                    IStatement warnIfTaskNotDefined = _lmHelp.CreateMessageStatement(
                        string.Format(Strings.VisuCallExpectedInTask_Pattern, _taskingInfo.TaskName),
                        Severity.Error,
                        true);

                    // Compile-time test defined(<TaskPOUName>). It chooses between the real body
                    // and the message.
                    IExpression isTaskDefinedCond = LMBuilder.CreateDefinedExpression(null,
                        LMBuilder.CreateVariableReference(null,
                        _lmHelp.CreateVarExpr(_taskingInfo.TaskPOUName)));

                    var conceNotOnlyChangedIfSeq = _lmHelp.CreateSequenceStatement(conceNotOnlyChangedIf);
                    var warnIfTaskNotDefinedSeq = _lmHelp.CreateSequenceStatement(warnIfTaskNotDefined);

                    // Only one of the two sequences is compiled in. If the task POU is defined you
                    // get the guarded body, and otherwise you get only the error message.
                    bodyConcurrent.AddStatement(
                        LMBuilder.CreatePragmaIfStatement(
                            null,
                            isTaskDefinedCond,
                            conceNotOnlyChangedIfSeq,
                            warnIfTaskNotDefinedSeq));
                }
                else
                {
                    // Older-compiler path: the same blocking, notification and exit statements,
                    // but without the generated-key exit.
                    IStatement assignShouldBlock = LMBuilder.CreateAssignmentStatement(
                        null,
                        TaskVariable(TaskShouldBlockVar),
                        _lmHelp.Value_TRUE_Literal);

                    IStatement assignWaitTime = LMBuilder.CreateAssignmentStatement(
                        null,
                        _lmHelp.CreateVarExpr(WaitTimeVar),
                        LMBuilder.CreateLiteralExpression(null, 2000L));

                    IExpression conditionBocBlocks = TaskVariable(TaskIsActiveVar);
                    IExpression sleepFcExpr = _lmHelp.CreateCompoAccess("VisuElems", "VisuElemBase", "CmpSchedule", "SchedWaitSleep");

                    IStatement blockLoopStmt = CreateConditionalCallIfPouDefined(sleepFcExpr, _lmHelp.CreateVarExpr(WaitTimeVar));

                    IStatement whileBlocksStmt = LMBuilder.CreateWhileStatement(null, conditionBocBlocks, _lmHelp.CreateSequenceStatement(blockLoopStmt));
                    
                    IStatement notifyBefore = CallOnlineChangeNotify(true);

                    // init-exit explicit keys in concurrent
                    IStatement cnc1exit = CreateLateCallStatment($"__explicit__globalexit__{DEFAULT_VISU_DIR}(FALSE)");

                    // init-exit explicit keys in late
                    IStatement l1exit = CreateLateCallStatment("__explicit__globalexit__visu_late(FALSE)");

                    IStatement beforeEnter = ConditionallyLog("Before visu onlinechange enter");
                    IStatement beforeException = ConditionallyLog("Before visu onlinechange calling exit");
                    IStatement beforeLeave = ConditionallyLog("Before visu onlinechange leave");

                    ISequenceStatement2 conceBody = _lmHelp.CreateSequenceStatement(
                        beforeEnter,
                        assignShouldBlock,
                        assignWaitTime,
                        whileBlocksStmt,
                        notifyBefore,
                        beforeException,
                        l1exit,
                        cnc1exit,
                        beforeLeave);
                    IStatement conceNotOnlyChangedIf = CreateNotCodeOnlyChangedIf(conceBody);
                    bodyConcurrent.AddStatement(conceNotOnlyChangedIf);

                    IExpression isTaskDefinedCond
                        = LMBuilder.CreatePragmaOperatorExpression(
                        null,
                        Operator.Not,
                        LMBuilder.CreateVariableReference(null,
                            _lmHelp.CreateVarExpr(_taskingInfo.TaskPOUName)),
                        null);

                    IStatement warnIfTaskNotDefined = _lmHelp.CreateMessageStatement(
                        string.Format(Strings.VisuCallExpectedInTask_Pattern, _taskingInfo.TaskName),
                        Severity.Warning,
                        true);

                    bodyConcurrent.AddStatement(
                        LMBuilder.CreatePragmaIfStatement(
                            null,
                            isTaskDefinedCond,
                            _lmHelp.CreateSequenceStatement(warnIfTaskNotDefined),
                            null));
                }

                return bOCConcurrent;
            }

            /// <summary>
            /// Wraps the given sequence as IF NOT &lt;CodeOnlyChangedVar&gt; THEN … END_IF. The
            /// variable must already be declared in the target function, as
            /// CreateBeforeOnlineChangePou does.
            /// </summary>
            private IStatement CreateNotCodeOnlyChangedIf(ISequenceStatement2 conditionalContent)
            {
                Debug.Assert(conditionalContent != null, "conditionalContent != null");

                IExpression notCodeOnlyChanged = LMBuilder.CreateOperatorExpression(
                    null,
                    Operator.Not,
                    _lmHelp.CreateVarExpr(CodeOnlyChangedVar));

                return LMBuilder.CreateIfStatement(null, notCodeOnlyChanged, conditionalContent);
            }

            /// <summary>
            /// Default-dir key, slot "25000", using the GUID stored on _vmo.
            /// </summary>
            private Function CreateWithinInitExitPou()
            {
                return CreateWithinInitExitPou(
                    DEFAULT_VISU_DIR,
                    "25000",
                    _vmo._guidInitExitCallingPOU);
            }

            /// <summary>
            /// Late key, slot "70000", using the GUID stored on _vmo for the late variant.
            /// </summary>
            private Function CreateWithinInitExitPouLate()
            {
                return CreateWithinInitExitPou(
                    "visu_late",
                    "70000",
                    _vmo._guidInitExitCallingPOULate);
            }

            /// <summary>
            /// The generated-key GUID is name-based, derived from the plugin GUID, the object GUID
            /// and the function name. The same object therefore gets the same GUID on every build,
            /// with no stored field needed. Its slot is "25100".
            /// </summary>
            private Function CreateWithinInitExitPouGenerated()
            {
                var guid = GuidHelper.CreateNameBasedGuid(
                    MyPluginGuid,
                    _vmo.MetaObject.ObjectGuid,
                    "Visu__VisualManager__WithinInitAndExit__visu_generated");
                return CreateWithinInitExitPou(
                    "visu_generated",
                    "25100",
                    guid);
            }

            /// <summary>
            /// Produces the component access &lt;TaskPOUName&gt;.&lt;name&gt;, used for the task's
            /// block and active flags.
            /// </summary>
            private IExpression TaskVariable(string name)
            {
                return _lmHelp.CreateCompoAccess(_taskingInfo.TaskPOUName, name);
            }
   
            /// <summary>
            /// Builds a function named with the prefix plus the key, for example "visu_late" gives
            /// Visu__VisualManager__WithinInitAndExit__visu_late, and attributes it to the global
            /// init/exit slot. Its body is IF InExit THEN global exit ELSE global init with or
            /// without retains, followed by the after-init statements. Both arguments must be
            /// non-empty, as the asserts check.
            /// </summary>
            private Function CreateWithinInitExitPou(string explicitInitExitKey, string slot, Guid lmGuid)
            {
                Debug.Assert(!string.IsNullOrEmpty(explicitInitExitKey), "!string.IsNullOrEmpty(explicitInitExitKey)");
                Debug.Assert(!string.IsNullOrEmpty(slot), "!string.IsNullOrEmpty(slot)");

                Function f = CreateGloballyCalledFunction(
                    "Visu__VisualManager__WithinInitAndExit__" + explicitInitExitKey,
                    lmGuid,
                    CompileAttributes.ATTRIBUTE_CALL_WITHIN_GLOBAL_INIT_EXIT_SLOT,
                    slot);
                // Two BOOL inputs set by the caller of the slot. InExitVar picks exit versus init,
                // and InitRetainsVar picks the first argument of the global init call.
                DeclareBoolVarInput(f, InitRetainsVar);
                DeclareBoolVarInput(f, InExitVar);

                ISequenceStatement2 initCallSequence = f.AssureImplementation(LMBuilder);

                // logInit carries the "global exit" text and is used in the exit branch. logExit
                // carries the "global init" text and is used in the init branch, so each message
                // matches the branch it runs in.
                IStatement logInit = ConditionallyLog($"Calling visu global exit ({explicitInitExitKey})");
                IStatement init_exit = CreateLateCallStatment($"__explicit__globalexit__{explicitInitExitKey}(FALSE)");

                IStatement logExit = ConditionallyLog($"Calling visu global init ({explicitInitExitKey})");
                // The first argument follows InitRetainsVar: TRUE when retains are initialised,
                // FALSE otherwise. The second argument is FALSE in both calls.
                IStatement init_init_retains = CreateLateCallStatment($"__explicit__globalinit__{explicitInitExitKey}(TRUE, FALSE)");
                IStatement init_init_noretains = CreateLateCallStatment($"__explicit__globalinit__{explicitInitExitKey}(FALSE, FALSE)");

                IExpression isExitExpr = _lmHelp.CreateVarExpr(InExitVar);
                IExpression withRetainsExpre = _lmHelp.CreateVarExpr(InitRetainsVar);

                {
                    // Init branch: log, then global init, then the after-init statements. The
                    // after-init statements run only on the init path and never after an exit.
                    ISequenceStatement2 callAfterInit_seq = _lmHelp.CreateSequenceStatement
                    (
                        logExit,
                        LMBuilder.CreateIfStatement
                        (
                            null,
                            withRetainsExpre,
                            _lmHelp.CreateSequenceStatement(init_init_retains),
                            _lmHelp.CreateSequenceStatement(init_init_noretains)
                        ),
                        GetStatementsToCallAfterInit()
                    );

                    
                    // The single IF built here is the whole function body. Exit runs only the exit
                    // log and the global exit call.
                    initCallSequence.AddStatement(LMBuilder.CreateIfStatement(
                        // position
                        null,
                        // condition
                        isExitExpr,
                        // thenIfStatement
                        _lmHelp.CreateSequenceStatement(
                            logInit,
                            init_exit),
                        // elseIfStatement
                        callAfterInit_seq));
                }

                return f;
            }

            /// <summary>
            /// Collects additional init calls to make after visualization exit and init.
            /// </summary>
            /// <returns>The statements.</returns>
            private IStatement GetStatementsToCallAfterInit()
            {
                // Starts from the datasource/data server sequence. Everything added below runs
                // after those assignments.
                ISequenceStatement2 afterInitSequence = GetDatasourcesStatementsToCallAfterInit();

                // call Visu_SetCodegenFeatureSupport
                if (VisualizationProfileVersions.GE_V35_8 && CompilerVersions.GE_V35_8)
                {
                    // Compile-time test of whether g_bUseStandardKeyboardHandling exists in
                    // Visu__VisualManager__GVL__3. If it exists, EnabledSelectionType is set to
                    // VISU_SELECTION_ENABLED_KEY_INPUT, and otherwise to
                    // VISU_SELECTION_ENABLED_NONE. Each assignment gets its own Duplicate of the
                    // target expression.
                    IExpression useStandardKeysDefined = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null,
                        _lmHelp.CreateObjectExpression("Visu__VisualManager__GVL__3.g_bUseStandardKeyboardHandling")));
                    IExpression enabledSelectionType = _lmHelp.CreateObjectExpression("VisuElems.VisuElemBase.Visu_Globals.g_SelectionManager.EnabledSelectionType");
                    var changeStandardKeysDisabledness = LMBuilder.CreatePragmaIfStatement(
                        null,
                        useStandardKeysDefined,
                        _lmHelp.CreateSequenceStatement(
                            LMBuilder.CreateAssignmentStatement(
                                null,
                                _lmHelp.Duplicate(enabledSelectionType),
                                _lmHelp.CreateObjectExpression("VisuElems.VisuElemBase.Visu_Selection_Constants.VISU_SELECTION_ENABLED_KEY_INPUT")
                            )
                        ),
                        _lmHelp.CreateSequenceStatement(
                            LMBuilder.CreateAssignmentStatement(
                                null,
                                _lmHelp.Duplicate(enabledSelectionType),
                                _lmHelp.CreateObjectExpression("VisuElems.VisuElemBase.Visu_Selection_Constants.VISU_SELECTION_ENABLED_NONE")
                            )
                        )
                    );
                    afterInitSequence.AddStatement(changeStandardKeysDisabledness);
                }

                // Added for every profile and compiler version: a call to
                // Visu_SetCodegenFeatureSupport with the literal 1. It comes after any
                // selection-mode assignment.
                afterInitSequence.AddStatement(_lmHelp.CreateCallInputsOnly(
                    _lmHelp.CreateObjectExpression(_idents.Visu_SetCodegenFeatureSupport),
                    LMBuilder.CreateLiteralExpression(null, (long)1)));

                return afterInitSequence;
            }


            private ISequenceStatement2 GetDatasourcesStatementsToCallAfterInit()
            {
                // With profile GE_V35_10 the datasources assignment comes first and the data
                // server assignment is appended after it. Older profiles get only the data server
                // assignment.
                if (VisualizationProfileVersions.GE_V35_10) 
                {
                    ISequenceStatement2 dsseq = DoGetDatasourcesStatementsToCallAfterInit();
                    dsseq.AddSequenceStatement(DoGetDataServerStatementsToCallAfterInit_Obsolete());
                    return dsseq;
                } else {
                    return DoGetDataServerStatementsToCallAfterInit_Obsolete();
                }
            }
            
            [Obsolete("Use DoGetDatasourcesStatementsToCallAfterInit instead.")]
            private ISequenceStatement2 DoGetDataServerStatementsToCallAfterInit_Obsolete()
            {
                IExpression dataServerOptExpr = _lmHelp.CreateObjectExpression(
                    $"{_idents.Visu_OtherComponents}.OptionalDataServer");

                IExpression targetExpression;
                IExpression sourceExpression;

                if (VisualizationProfileVersions.GE_V35_10) 
                {
                    targetExpression = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, _lmHelp.CreateVarExpr("g_DataServer")));
                    sourceExpression = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, dataServerOptExpr));
                }
                else
                {
                    targetExpression = LMBuilder.CreateVariableReference(null, _lmHelp.CreateVarExpr("g_DataServer"));
                    sourceExpression = LMBuilder.CreateVariableReference(null, dataServerOptExpr);
                }

                IStatement assignDataServerStmnt = LMBuilder.CreateAssignmentStatement(
                    null,
                    _lmHelp.Duplicate(dataServerOptExpr),
                    _lmHelp.CreateVarExpr("g_DataServer"));

                // Returns a fresh sequence so that callers can append further statements to it, as
                // GetStatementsToCallAfterInit does.
                ISequenceStatement2 assignDataServerStmntSeq = LMBuilder.CreateSequenceStatement(null);
                assignDataServerStmntSeq.AddStatement(
                    LMBuilder.CreatePragmaIfStatement(
                        null,
                        LMBuilder.CreatePragmaOperatorExpression(
                            null,
                            Operator.And,
                            targetExpression,
                            sourceExpression),
                        _lmHelp.CreateSequenceStatement(assignDataServerStmnt),
                        null));

                return assignDataServerStmntSeq;
            }

            private ISequenceStatement2 DoGetDatasourcesStatementsToCallAfterInit()
            {
                // Same pattern for datasources: OptionalDatasources := g_Datasources is compiled
                // only when both defined(...) tests hold.
                IExpression dsGvlExpr = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, _lmHelp.CreateVarExpr("g_Datasources")));
                IExpression dsOptExpr = _lmHelp.CreateObjectExpression(
                    $"{_idents.Visu_OtherComponents}.OptionalDatasources");
                
                IExpression targetExpression = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, dsOptExpr));

                IStatement assignDataServerStmnt = LMBuilder.CreateAssignmentStatement(
                    null,
                    _lmHelp.Duplicate(dsOptExpr),
                    _lmHelp.CreateVarExpr("g_Datasources"));

                ISequenceStatement2 assignDataServerStmntSeq = LMBuilder.CreateSequenceStatement(null);
                assignDataServerStmntSeq.AddStatement(
                    LMBuilder.CreatePragmaIfStatement(
                        null,
                        LMBuilder.CreatePragmaOperatorExpression(
                            null,
                            Operator.And,
                            dsGvlExpr,
                            targetExpression),
                        _lmHelp.CreateSequenceStatement(assignDataServerStmnt),
                        null));

                return assignDataServerStmntSeq;
            }


            /// <summary>
            /// Turns the text into a string literal under Operator.Late and returns it as an
            /// expression statement. The text goes through string.Format with DEFAULT_VISU_DIR as
            /// argument {0}, so any literal brace in lateExpr would be read as a format item.
            /// </summary>
            private IStatement CreateLateCallStatment(string lateExpr)
            {
                Debug.Assert(!string.IsNullOrEmpty(lateExpr), "!string.IsNullOrEmpty(lateExpr)");

                IExpression literalLateExpr = LMBuilder.CreateLiteralExpression(null, string.Format(lateExpr, DEFAULT_VISU_DIR));
                IExpression exprEqSpace = LMBuilder.CreateOperatorExpression(null, Operator.Late, literalLateExpr);
                return LMBuilder.CreateExpressionStatement(exprEqSpace);
            }

            /// <summary>
            /// Calls Visu_OnlinechangeNotify with a BOOL literal. CreateBeforeOnlineChangePou
            /// passes true, after the wait loop and before the exits.
            /// </summary>
            private IStatement CallOnlineChangeNotify(bool before)
            {
                return _lmHelp.CreateCallInputsOnly(
                    _lmHelp.CreateObjectExpression(_idents.Visu_OnlinechangeNotify),
                    LMBuilder.CreateLiteralExpression(null, before));
            }
        }
        #endregion
    }
}
