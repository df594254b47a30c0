/*
 * Builds language-model statement trees for generated code that answers an element-info request,
 * read through the structure that Param dereferences. GetVisibilityAndDatasourcesHandling and its
 * obsolete dataserver twin each produce two blocks. The first is a conditionally compiled CASE on
 * dwParam1 that begins or ends data configuration on a global instance. The second is a visibility
 * branch that sets a flag, activates each variable collected from _updateExpressions with that
 * flag, and then forwards the request with the element array and its size. GetSetFramePath builds
 * one CASE branch that stores a string pointer from dwParam1 and, when bRecursive is set, hands it
 * to every frame element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.ST;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
    partial class CodeGenerationVisu
    {
        private partial class ElementInfoHelper
        {
            #region Method GetVisibilityAndDatasourcesHandling

            /// <summary>
            /// Returns the datasources configuration block followed by the visibility block; the
            /// first runs only for a DataSourcesConfiguration request and the second only for a
            /// VisuVisibility request.
            /// </summary>
            private ISequenceStatement2 GetVisibilityAndDatasourcesHandling()
            {
                //identifier g_Datasources
                IExpression datasourcesTempVarExpr = LMBuilder.CreateCompoAccessExpression(null, LMHelp.CreateVarExpr(Common.GVL_DATASOURCESINTERN), LMHelp.CreateVarExpr("g_Datasources"));
                //building expression: defined(g_Datasources)
                IExpression isDefinedExpr = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, datasourcesTempVarExpr));

                // dwParam1 is the CASE selector here, and in the visibility branch it feeds the
                // 1..3 range test; those later uses go through DUP instead of reusing this node.
                IExpression refCompoExpr = LMHelp.CreateDerefCompo(Param, "dwParam1");

                // Selector values 0 and 1 both start configuration and differ only in the boolean
                // argument; value 2 ends it.
                List<ICase> cases = new List<ICase>();

                IStatement begin1 = LMHelp.CreateMethodCallStatement(this.DUP(datasourcesTempVarExpr), "BeginDataConfiguration",
                    LMHelp.Value_TRUE_Literal);
                cases.Add(CreateCase(0, LMHelp.CreateSequenceStatement(begin1)));

                IStatement begin2 = LMHelp.CreateMethodCallStatement(this.DUP(datasourcesTempVarExpr), "BeginDataConfiguration",
                    LMHelp.Value_FALSE_Literal);
                cases.Add(CreateCase(1, LMHelp.CreateSequenceStatement(begin2)));

                IStatement endConfig = LMHelp.CreateMethodCallStatement(this.DUP(datasourcesTempVarExpr), "EndDataConfiguration");
                cases.Add(CreateCase(2, LMHelp.CreateSequenceStatement(endConfig)));

                // The else part is null, so a dwParam1 outside 0..2, such as 3, runs no statement.
                IStatement caseStm = LMBuilder.CreateCaseStatement(null, refCompoExpr, cases, null);

                IExpression belongsToDatasourcesConfigExpr = LMBuilder.CreateOperatorExpression(null, Operator.Equal,
                    LMHelp.CreateDerefCompo(Param, "iRequestedInfo"),
                    LMHelp.CreateObjectExpression(_elemInfoIdents.DataSourcesConfiguration));

                IStatement dataserverConfigIfStm = LMBuilder.CreateIfStatement(null, belongsToDatasourcesConfigExpr,
                    LMHelp.CreateSequenceStatement(caseStm));
                IStatement dataserverIfStm = LMBuilder.CreatePragmaIfStatement(null, isDefinedExpr,
                    LMHelp.CreateSequenceStatement(dataserverConfigIfStm), null);

                ISequenceStatement2 updateExpressionModificationSeq = LMHelp.CreateSequenceStatement();

                // Together with the next line this forms dwParam1 >= 1 AND dwParam1 <= 3: for
                // example 2 gives TRUE, while 0 or 4 give FALSE.
                IExpression minExpr = LMBuilder.CreateOperatorExpression(null, Operator.GreaterEqual,
                        DUP(refCompoExpr), LMHelp.Value_1_Literal);
                IExpression maxExpr = LMBuilder.CreateOperatorExpression(null, Operator.LessEqual,
                        DUP(refCompoExpr), LMBuilder.CreateLiteralExpression(null, 3L));
                IExpression rangeExpr = LMBuilder.CreateOperatorExpression(null, Operator.And, minExpr, maxExpr);

                // The flag expression joins the range test and a FALSE literal with the ParallelOr
                // operator, so its value equals the range test.
                List<IExpression> orMembers = new List<IExpression>();
                orMembers.Add(rangeExpr);
                orMembers.Add(LMHelp.Value_FALSE_Literal);

                IExpression boolVarExpr = LMHelp.CreateVarExpr(BOOL_VAR);

                // The assignment to BOOL_VAR goes first in the sequence so every activation call
                // added below reads the fresh flag.
                updateExpressionModificationSeq.AddStatement(LMBuilder.CreateAssignmentStatement(null, boolVarExpr,
                    LMBuilder.CreateOperatorExpression(null, Operator.ParallelOr, orMembers)));

                // Collect must run before CollectedExpressions is read in the loop below.
                VariableExpressionCollector collector = new VariableExpressionCollector(_updateExpressions);
                collector.Collect();

                // ITEM_STRING is one shared temporary; each non-input interface variable
                // overwrites it just before its own path lookup.
                IExpression itemTempVarExpr = LMHelp.CreateVarExpr(ITEM_STRING);

                IExpression datasourcesFarameManagerExp = LMBuilder.CreateCompoAccessExpression(null,
                    LMHelp.CreateVarExpr(Common.GVL_DATASOURCESINTERN), LMHelp.CreateVarExpr("g_DatasourcesFrameManager"));

                foreach (string item in collector.CollectedExpressions)
                {
                    // Every space is removed, so "a . b" becomes "a.b"; the stripped text is used
                    // both for the interface lookup and as the emitted literal.
                    string itemWS = item.Replace(" ", "");
                    bool isInput;
                    // There are three outcomes: a non-input interface variable gets a path lookup,
                    // an interface input gets no statement, and any other variable gets a direct
                    // activation.
                    if (Utilities.IsInterfaceVar(_codeGen._context.InterfaceInfo, itemWS, out isInput))
                    {
                        if (isInput == false)
                        {
                            // GetReplacedPath takes the address of ITEM_STRING plus dwParam2, so
                            // the name must be stored there before the call emitted next.
                            updateExpressionModificationSeq.AddStatement(LMBuilder.CreateAssignmentStatement(null,
                                DUP(itemTempVarExpr), LMBuilder.CreateLiteralExpression(null, itemWS)));
                            updateExpressionModificationSeq.AddStatement(LMHelp.CreateFunctionCallStatement(_codeGen._context.Identifiers.Visu_FctActivateDataSourcesVar,
                                LMHelp.CreateMethodCallExpression(DUP(datasourcesFarameManagerExp), "GetReplacedPath",
                                    LMBuilder.CreateOperatorExpression(null, Operator.AddressOf, DUP(itemTempVarExpr)),
                                    LMHelp.CreateDerefCompo(Param, "dwParam2")), DUP(boolVarExpr)));
                        }
                    }
                    else //normal variable
                    {
                        // For a variable outside the interface, the address of the name literal is
                        // passed unchanged; no path replacement happens and dwParam2 is not used.
                        updateExpressionModificationSeq.AddStatement(LMHelp.CreateFunctionCallStatement(_codeGen._context.Identifiers.Visu_FctActivateDataSourcesVar,
                            LMBuilder.CreateOperatorExpression(null, Operator.AddressOf, LMBuilder.CreateLiteralExpression(null, itemWS)), DUP(boolVarExpr)));
                    }
                }

                // The same defined() condition guards the update sequence through a DUP of
                // isDefinedExpr, because the original node already sits in the configuration
                // block.
                IStatement updateIfStm = LMBuilder.CreatePragmaIfStatement(null, DUP(isDefinedExpr), updateExpressionModificationSeq, null);

                //handover pointers to the interpreter for them to be resolvable via the ElementInfo
                IStatement fixElementPtrStm = LMHelp.CreateFunctionCallStatement(_codeGen._context.Identifiers.Visu_FctForwardElementInfoCall,
                    Param, LMBuilder.CreateOperatorExpression(null, Operator.AddressOf, LMHelp.CreateVarExpr("IElemArray")),
                    LMBuilder.CreateLiteralExpression(null, (long)_codeGen._context.VisualElemList.Count));

                // The forward call follows the guarded update and is compiled whether or not
                // g_Datasources is defined; the count literal is fixed at generation time, so 12
                // visual elements emit 12.
                ISequenceStatement2 updateAndHandoverSeq = LMHelp.CreateSequenceStatement(updateIfStm, fixElementPtrStm);

                IExpression globalVisitilyExpr = LMBuilder.CreateOperatorExpression(null, Operator.Equal,
                    LMHelp.CreateDerefCompo(Param, "iRequestedInfo"),
                    LMHelp.CreateObjectExpression(_elemInfoIdents.VisuVisibility));

                IStatement globalVisibilityIfStm = LMBuilder.CreateIfStatement(null,
                    globalVisitilyExpr, updateAndHandoverSeq);

                // The configuration block comes first, so a request that matches neither
                // identifier falls through both IF statements and does nothing.
                return LMHelp.CreateSequenceStatement(dataserverIfStm, globalVisibilityIfStm);
            }

            #endregion

            #region Method GetVisibilityAndDataserverHandling
            /// <summary>
            /// Same structure as GetVisibilityAndDatasourcesHandling, but it uses g_Dataserver in
            /// GVL_DATASERVERINTERN, the DataServerConfiguration identifier,
            /// Visu_FctActivateDataServerVar and g_DataServerFrameManager.
            /// </summary>
            [Obsolete("Use GetVisibilityAndDatasourcesHandling() instead.")]
            private ISequenceStatement2 GetVisibilityAndDataserverHandling_Obsolete()
            {
                //identifier g_Dataserver
                IExpression dataserverTempVarExpr = LMBuilder.CreateCompoAccessExpression(null, LMHelp.CreateVarExpr(Common.GVL_DATASERVERINTERN), LMHelp.CreateVarExpr("g_Dataserver"));
                //building expression: defined(g_Dataserver) combined with hasattribute(g_Dataserver, DataServerInstance)
                IExpression isDefinedExpr = LMBuilder.CreatePragmaOperatorExpression(null, Operator.PragmaIf,
                    LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, dataserverTempVarExpr)),
                    LMBuilder.CreateHasAttributeExpression(null, LMBuilder.CreateVariableReference(null, DUP(dataserverTempVarExpr)), "DataServerInstance"));

                // dwParam1 plays the same two roles as in the datasources variant: CASE selector
                // for configuration and range input for the flag.
                IExpression refCompoExpr = LMHelp.CreateDerefCompo(Param, "dwParam1");

                List<ICase> cases = new List<ICase>();

                IStatement begin1 = LMHelp.CreateMethodCallStatement(this.DUP(dataserverTempVarExpr), "BeginDataConfiguration",
                    LMHelp.Value_TRUE_Literal);
                cases.Add(CreateCase(0, LMHelp.CreateSequenceStatement(begin1)));

                IStatement begin2 = LMHelp.CreateMethodCallStatement(this.DUP(dataserverTempVarExpr), "BeginDataConfiguration",
                    LMHelp.Value_FALSE_Literal);
                cases.Add(CreateCase(1, LMHelp.CreateSequenceStatement(begin2)));

                IStatement endConfig = LMHelp.CreateMethodCallStatement(this.DUP(dataserverTempVarExpr), "EndDataConfiguration");
                cases.Add(CreateCase(2, LMHelp.CreateSequenceStatement(endConfig)));

                // As in the datasources variant, selector values other than 0..2 run nothing
                // because the else part is null.
                IStatement caseStm = LMBuilder.CreateCaseStatement(null, refCompoExpr, cases, null);

                IExpression belongsToDatasourcesConfigExpr = LMBuilder.CreateOperatorExpression(null, Operator.Equal,
                    LMHelp.CreateDerefCompo(Param, "iRequestedInfo"),
                    LMHelp.CreateObjectExpression(_elemInfoIdents.DataServerConfiguration));

                IStatement dataserverConfigIfStm = LMBuilder.CreateIfStatement(null, belongsToDatasourcesConfigExpr,
                    LMHelp.CreateSequenceStatement(caseStm));
                // The guard combines defined(g_Dataserver) with a hasattribute check for
                // DataServerInstance, so both must hold at compile time for the configuration IF
                // to be kept.
                IStatement dataserverIfStm = LMBuilder.CreatePragmaIfStatement(null, isDefinedExpr,
                    LMHelp.CreateSequenceStatement(dataserverConfigIfStm), null);

                ISequenceStatement2 updateExpressionModificationSeq = LMHelp.CreateSequenceStatement();

                IExpression minExpr = LMBuilder.CreateOperatorExpression(null, Operator.GreaterEqual,
                        DUP(refCompoExpr), LMHelp.Value_1_Literal);
                IExpression maxExpr = LMBuilder.CreateOperatorExpression(null, Operator.LessEqual,
                        DUP(refCompoExpr), LMBuilder.CreateLiteralExpression(null, 3L)); 
                IExpression rangeExpr = LMBuilder.CreateOperatorExpression(null, Operator.And, minExpr, maxExpr);

                List<IExpression> orMembers = new List<IExpression>();
                orMembers.Add(rangeExpr);
                orMembers.Add(LMHelp.Value_FALSE_Literal);

                IExpression boolVarExpr = LMHelp.CreateVarExpr(BOOL_VAR);

                updateExpressionModificationSeq.AddStatement(LMBuilder.CreateAssignmentStatement(null, boolVarExpr,
                    LMBuilder.CreateOperatorExpression(null, Operator.ParallelOr, orMembers)));

                VariableExpressionCollector collector = new VariableExpressionCollector(_updateExpressions);
                collector.Collect();

                IExpression itemTempVarExpr = LMHelp.CreateVarExpr(ITEM_STRING);

                IExpression dataserverFarameManagerExp = LMBuilder.CreateCompoAccessExpression(null,
                    LMHelp.CreateVarExpr(Common.GVL_DATASERVERINTERN), LMHelp.CreateVarExpr("g_DataServerFrameManager"));

                // The item handling matches the datasources variant: spaces are stripped,
                // interface inputs are skipped, outputs go through GetReplacedPath and other names
                // are activated directly.
                foreach (string item in collector.CollectedExpressions)
                {
                    string itemWS = item.Replace(" ", "");
                    bool isInput;
                    if (Utilities.IsInterfaceVar(_codeGen._context.InterfaceInfo, itemWS, out isInput))
                    {
                        if (isInput == false)
                        {
                            updateExpressionModificationSeq.AddStatement(LMBuilder.CreateAssignmentStatement(null,
                                DUP(itemTempVarExpr), LMBuilder.CreateLiteralExpression(null, itemWS)));
                            updateExpressionModificationSeq.AddStatement(LMHelp.CreateFunctionCallStatement(_codeGen._context.Identifiers.Visu_FctActivateDataServerVar,
                                LMHelp.CreateMethodCallExpression(DUP(dataserverFarameManagerExp), "GetReplacedPath",
                                    LMBuilder.CreateOperatorExpression(null, Operator.AddressOf, DUP(itemTempVarExpr)),
                                    LMHelp.CreateDerefCompo(Param, "dwParam2")), DUP(boolVarExpr)));
                        }
                    }
                    else //normal variable
                    {
                        updateExpressionModificationSeq.AddStatement(LMHelp.CreateFunctionCallStatement(_codeGen._context.Identifiers.Visu_FctActivateDataServerVar,
                            LMBuilder.CreateOperatorExpression(null, Operator.AddressOf, LMBuilder.CreateLiteralExpression(null, itemWS)), DUP(boolVarExpr)));
                    }
                }

                // The combined defined/hasattribute condition is reused through DUP for the update
                // sequence; the forward call added after it stays unguarded.
                IStatement updateIfStm = LMBuilder.CreatePragmaIfStatement(null, DUP(isDefinedExpr), updateExpressionModificationSeq, null);

                //handover pointers to the interpreter for them to be resolvable via the ElementInfo
                IStatement fixElementPtrStm = LMHelp.CreateFunctionCallStatement(_codeGen._context.Identifiers.Visu_FctForwardElementInfoCall,
                    Param, LMBuilder.CreateOperatorExpression(null, Operator.AddressOf, LMHelp.CreateVarExpr("IElemArray")),
                    LMBuilder.CreateLiteralExpression(null, (long)_codeGen._context.VisualElemList.Count));

                ISequenceStatement2 updateAndHandoverSeq = LMHelp.CreateSequenceStatement(updateIfStm, fixElementPtrStm);

                IExpression globalVisitilyExpr = LMBuilder.CreateOperatorExpression(null, Operator.Equal,
                    LMHelp.CreateDerefCompo(Param, "iRequestedInfo"),
                    LMHelp.CreateObjectExpression(_elemInfoIdents.VisuVisibility));

                IStatement globalVisibilityIfStm = LMBuilder.CreateIfStatement(null,
                    globalVisitilyExpr, updateAndHandoverSeq);

                return LMHelp.CreateSequenceStatement(dataserverIfStm, globalVisibilityIfStm);
            }

            #endregion

            #region Method GetSetFramePath

            /// <summary>
            /// Each read returns _codeGen.DUP(_paramExpr), so every use in a tree gets its own node
            /// built from the same parameter expression.
            /// </summary>
            private IExpression Param
            {
                get { return _codeGen.DUP(_paramExpr); }
            }

            /// <summary>
            /// Expression naming the ElementInfo variable; it is built anew on each access.
            /// </summary>
            private IExpression ReturnValue
            {
                get { return LMHelp.CreateVarExpr("ElementInfo"); }
            }

            /// <summary>
            /// Expression naming the POINTER_TO_STRING variable; GetSetFramePath writes it and then
            /// dereferences it in every frame call.
            /// </summary>
            private IExpression PointerToString
            {
                get { return LMHelp.CreateVarExpr(POINTER_TO_STRING); }
            }

            /// <summary>
            /// Builds the CASE branch selected by the SetFramePath identifier and returns it for
            /// the caller to add to its CASE statement.
            /// </summary>
            private ICase GetSetFramePath()
            {
                // Stores dwParam1 into POINTER_TO_STRING; because this assignment opens
                // frameCallSeq, it also runs only when bRecursive is TRUE.
                IStatement initialPathWriteStm = LMBuilder.CreateAssignmentStatement(null, PointerToString, LMHelp.CreateDerefCompo(Param, "dwParam1"));

                ISequenceStatement2 frameCallSeq = LMHelp.CreateSequenceStatement(initialPathWriteStm);

                // AllElementsFlat is walked in order and only frame elements get a call, so three
                // frames give three calls after the assignment and no frames leave just the
                // assignment.
                foreach (FlatVisualElementEntry flatEntry in _codeGen._context.AllElementsFlat)
                {
                    if (flatEntry.Element.IsFrame)
                    {
                        // The element is addressed through the instance-name helper, which turns
                        // InstanceName into an array instance expression.
                        IExpression elementInstanceNameExpr = _codeGen._instanceNameHelp.GetArrayInstanceNameExpr(flatEntry.Element.InstanceName);

                        // Each call receives the frame instance, THIS^, the instance name as a
                        // string literal, the dereferenced path pointer and dwParam2.
                        frameCallSeq.AddStatement(LMHelp.CreateFunctionCallStatement(_codeGen._context.Identifiers.Visu_FctCallFrameSetPathElementInfo, 
                                    elementInstanceNameExpr, LMHelp.ThisDeref, LMBuilder.CreateLiteralExpression(null, flatEntry.Element.InstanceName),
                                    LMBuilder.CreateDeRefAccessExpression(null, PointerToString), LMHelp.CreateDerefCompo(Param, "dwParam2")));

                    }
                }

                // bRecursive guards the whole sequence, so when it is FALSE the branch neither
                // stores the pointer nor reaches any frame.
                IStatement recursiveIfStm = LMBuilder.CreateIfStatement(null, LMHelp.CreateDerefCompo(Param, "bRecursive"), frameCallSeq);

                return CreateCase(_elemInfoIdents.SetFramePath, LMHelp.CreateSequenceStatement(recursiveIfStm));
            }

            #endregion
        }
    }
}
