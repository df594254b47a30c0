/*
 * Builds statement trees for generated visualisation code: a full-repaint branch for the
 * visu-flags method, and the body of the element-info method. ElementInfoHelper declares its
 * working variables in the constructor. GetResult then sets a default result and builds a CASE on
 * the requested-info field of the method's first input argument. Which cases it adds depends on
 * compiler-version checks, visualisation-profile version checks and dialog settings. Each case
 * built here writes a result code to the return value, and expressions used more than once go
 * through DUP before each further use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.BuildSystem.ApplicationInterface;
using PELTELOR.ElreVia.Core.DocumentCollector;
using PELTELOR.ElreVia.Core.LanguageModelInquire;
using PELTELOR.ElreVia.Core.Object; 
using PELTELOR.ElreVia.Core.Source;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Private;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.DocumentWorkspce;
using PELTELOR.ElreVia.VisuGenerated;
using PELTELOR.ElreVia.VisuElemRepository.HWvisu.Gauges.Level;
using System.IO;
using PELTELOR.ElreVia.OnlineCommands.OnlineCommandsEditorsInterfaces;
namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
    #region class CodeGenerationVisu

    internal partial class CodeGenerationVisu    
    {

        #region class SetVisuFlagsInternalHelper

        private partial class SetVisuFlagsInternalHelper
        {
            #region methods & properties

            /// <summary>
            /// Builds, from the inside out: IF Param1 equals Visu_Vf_SetFullRepaint THEN, IF the
            /// background client index is not -1 THEN point BoolPointer at pAdditionalData^[index]
            /// in the client data's AdditionalElementsData, and IF that pointer is not null write a
            /// flag through it. For example, Param2 = 0 writes TRUE and Param2 = 7 writes FALSE.
            /// Each call also declares BoolPointer on _method.
            /// </summary>
            private IStatement GenerateRepaintHandling()
            {
                // The pointer variable is declared on the method before any expression refers to
                // it, so the generated assignment and checks have a variable to bind to.
                _method.DeclareVariable(VarInfo.Create(BoolPointer, "POINTER TO BOOL"));

                IExpression boolPtr = _codeGen.LMHelp.CreateVarExpr(BoolPointer);
                IExpression clientIndex = _codeGen.LMHelp.CreateVarExpr(_codeGen._variables.BackgroundClientIndexVar);
                // AdditionalElementsData is reached by dereferencing the client-data variable. Its
                // pAdditionalData member is then dereferenced and indexed by the client index,
                // giving the element the BOOL pointer is set to.
                IExpression additionalElementsData = _codeGen.LMHelp.CreateDerefCompo(_codeGen.LMHelp.CreateVarExpr(_codeGen._variables.ClientDataVar), "AdditionalElementsData");
                IExpression additionalData = _codeGen.LMBuilder.CreateCompoAccessExpression(null, additionalElementsData, _codeGen.LMHelp.CreateVarExpr("pAdditionalData"));
                IExpression additionalDataDeref = _codeGen.LMBuilder.CreateDeRefAccessExpression(null, additionalData);
                IExpression indexedData = _codeGen.LMBuilder.CreateIndexAccessExpression(null, additionalDataDeref, clientIndex);
                IStatement assignPointer = _codeGen.LMBuilder.CreateAssignmentStatement(null, boolPtr, indexedData);

                // The conditional picks TRUE when Param2 equals 0 and FALSE for any other value.
                IExpression flagIsZero = _codeGen.LMBuilder.CreateOperatorExpression(null, Operator.Equal, Param2, _codeGen.LMHelp.Value_0_Literal);
                List<IExpression> operands = new List<IExpression>();
                operands.Add(flagIsZero);
                operands.Add(_codeGen.LMHelp.Value_TRUE_Literal);
                operands.Add(_codeGen.LMHelp.Value_FALSE_Literal);
                IExpression conditionalValue = _codeGen.LMBuilder.CreateOperatorExpression(null, Operator.Conditional, operands);
                
                // boolPtr is used three times in the tree: as the assignment target, inside this
                // dereference and in the null comparison. The later uses pass it through DUP.
                IExpression boolPtrDeref = _codeGen.LMBuilder.CreateDeRefAccessExpression(null, _codeGen.DUP(boolPtr));
                IStatement assignValue = _codeGen.LMBuilder.CreateAssignmentStatement(null, boolPtrDeref, conditionalValue);

                // The write through the pointer sits inside this null check, so it is only emitted
                // to run when the looked-up entry is a real pointer.
                IExpression pointerNotNull = _codeGen.LMBuilder.CreateOperatorExpression(null, Operator.NotEqual, _codeGen.DUP(boolPtr), _codeGen.LMHelp.CreateObjectExpression(_codeGen._context.Identifiers.Null));
                IStatement ifPointerNotNull = _codeGen.LMBuilder.CreateIfStatement(null, pointerNotNull, _codeGen.LMHelp.CreateSequenceStatement(new IStatement[] { assignValue }));
                ISequenceStatement2 clientBody = _codeGen.LMHelp.CreateSequenceStatement(new IStatement[] { assignPointer, ifPointerNotNull });

                // A client index of -1 skips both the pointer lookup and the write, so the array
                // is never indexed with -1.
                IExpression clientIndexValid = _codeGen.LMBuilder.CreateOperatorExpression(null, Operator.NotEqual, _codeGen.DUP(clientIndex), _codeGen.LMBuilder.CreateLiteralExpression(null, -1));
                IStatement ifClientIndexValid = _codeGen.LMBuilder.CreateIfStatement(null, clientIndexValid, clientBody);
                IExpression isFullRepaint = _codeGen.LMBuilder.CreateOperatorExpression(null, Operator.Equal, Param1, _codeGen.LMHelp.CreateObjectExpression(_codeGen._context.Identifiers.Visu_Vf_SetFullRepaint));
                // Every generated step sits under this condition, so for any other flag value the
                // returned IF does nothing.
                return _codeGen.LMBuilder.CreateIfStatement(null, isFullRepaint, _codeGen.LMHelp.CreateSequenceStatement(new IStatement[] { ifClientIndexValid }));
            }

            /// <summary>
            /// Each read goes through DUP, which is why GenerateRepaintHandling can use Param1 and
            /// Param2 directly without wrapping them itself.
            /// </summary>
            private IExpression Param1
            {
                get
                {
                    return _codeGen.DUP(_param1);
                }
            }

            /// <summary>
            /// Returns _param2 through DUP on every read, like Param1.
            /// </summary>
            private IExpression Param2
            {
                get
                {
                    return _codeGen.DUP(_param2);
                }
            }

            #endregion methods & properties

        }

        #endregion class SetVisuFlagsInternalHelper

        #region class ElementInfoHelper

        /// <summary>
        /// Helper class for generate visulib method <c>IElement.GetElementInfo</c>.
        /// </summary>
        private partial class ElementInfoHelper
        {
            #region fields

            /// <summary>
            /// Reference to the current <see cref="CodeGenerationVisu"/>.
            /// </summary>
            private readonly CodeGenerationVisu _codeGen;

            /// <summary>
            /// Reference the current calling <see cref="Method"/>
            /// </summary>
            private readonly Method _method;

            /// <summary>
            /// The names of the expected update variables after the execution of the currently 
            /// created method.
            /// </summary>
            private readonly IEnumerable<string> _updateExpressions;

            /// <summary>
            /// Helper for handling access on the element-information identifiers of configured 
            /// platform profile.
            /// </summary>
            private readonly ILibraryElementInfoIdentifiers _elemInfoIdents;

            /// <summary>
            /// Reference on the parameter-expression of the still created method.
            /// </summary>
            private readonly IExpression _paramExpr;

            #endregion fields

            #region constants

            /// <summary>
            /// Names of local variables declared on the generated method; their string values
            /// appear in the emitted code, so changing them changes what the generated code refers
            /// to.
            /// </summary>
            private const string POINTER_TO_STRING = "pst";
            private const string ITEM_STRING = "tempString";
            private const string BOOL_VAR = "bVar";
            private const string TEMP_STRUCT = "pTempStruct";
            private const string DIALOG_STRUCT_PTR = "pDialogStruct";

            #endregion constants

            #region ctor

            /// <summary>
            /// Creates a new named instance of this nested class. For more detail see <see cref="ElementInfoHelper"/>.
            /// </summary>
            /// <param name="codeGen">
            /// Reference to the <see cref="CodeGenerationVisu"/>.
            /// </param>
            /// <param name="method">
            /// Reference to the current calling <see cref="Method"/>.
            /// </param>
            /// <param name="updateExpressions">
            /// The names of the expected update variables after the execution of the currently 
            /// created method.
            /// </param>
            public ElementInfoHelper(CodeGenerationVisu codeGen, Method method, IEnumerable<string> updateExpressions)
            {
                // These checks only run in debug builds; a release build does not stop on null
                // arguments here.
                Debug.Assert(codeGen != null, "codeGen != null");
                Debug.Assert(method != null, "method != null");
                Debug.Assert(updateExpressions != null, "updateExpressions != null");

                _codeGen = codeGen;
                _method = method;
                _updateExpressions = updateExpressions;

                // The identifier set is cached once and supplies the case-label constants and
                // result codes (ResultOk, ResultServiceUnknown, ResultServiceParam) used by every
                // case builder.
                _elemInfoIdents = _codeGen._context.Identifiers.ElementInfoIdentifiers;

                // These declarations are made once per helper in the constructor, whatever cases
                // GetResult later adds.
                _method.DeclareVariable(VarInfo.Create(POINTER_TO_STRING, "POINTER TO STRING(255)"));
                _method.DeclareVariable(VarInfo.Create(ITEM_STRING, "STRING(255)"));
                _method.DeclareVariable(VarInfo.Create(BOOL_VAR, "BOOL"));               
                
                    // The temporary struct pointer is declared only when GE_V35_4 holds, the same
                    // check under which GetResult adds the nested-edit and dialog cases.
                    if (CompilerVersions.GE_V35_4)
                    {
                        _method.DeclareVariable(VarInfo.Create(TEMP_STRUCT, "POINTER TO VisuElems.Visu_StructInputDialog"));
                    }

                // The first input argument is the request record whose iRequestedInfo, dwParam1
                // and dwParam2 fields the generated cases read and write.
                _paramExpr = codeGen.GetNthInputArgument(_method, 0);
                Debug.Assert(_paramExpr != null, "_paramExpr != null");
            }

            #endregion ctor

            #region public methods

            /// <summary>
            /// Generates the complete code of the created method.
            /// </summary>
            /// <returns>
            /// The generated code.
            /// </returns>
            internal IStatement GetResult()
            {
                // Declare the default-behavior of the service-request handling:
                ISequenceStatement caseBlock = LMHelp.CreateSequenceStatement();
                // ResultServiceUnknown is assigned before the CASE statement, so it is the value
                // returned whenever the chosen branch does not assign ReturnValue.
                caseBlock.AddStatement(LMBuilder.CreateAssignmentStatement(null, 
                                                                           ReturnValue, 
                                                                           LMHelp.CreateObjectExpression(_elemInfoIdents.ResultServiceUnknown)));

                // These two cases are added unconditionally; the rest depend on the version and
                // dialog checks below.
                List<ICase> cases = new List<ICase>();
                cases.Add(GetMaxSubElementCount());
                cases.Add(GetSetFramePath());

                // The three builders under this check may return null; a null result adds no case
                // rather than a null entry.
                if (CompilerVersions.GE_V35_4)
                {
                    ICase nestEdit = GetNestedEditElement();
                    if (nestEdit != null)
                    {
                        cases.Add(nestEdit);
                    }
                    ICase caseBlockSetDialogFlags = SetDialogFlags();
                    if (caseBlockSetDialogFlags != null)
                    {
                        cases.Add(caseBlockSetDialogFlags);
                    }
                    ICase caseBlockSetDialogInterfaceValues = SetDialogInterfaceValues();
                    if (caseBlockSetDialogInterfaceValues != null)
                    {
                        cases.Add(caseBlockSetDialogInterfaceValues);
                    }
                }

                if (CompilerVersions.GE_V35_5)
                {
                    // The mouse-down case is only added when GE_V35_5 holds.
                    cases.Add(GetMouseDownHandlingInfo());
                }

                // The dialog check is computed once and reused by the default-init and opaque
                // checks below.
                bool isDialogVisualisation = Utilities.IsDialogVisualization(_codeGen._usage);

                // The default-init case needs all four conditions: a dialog visualisation,
                // non-null interface info, at least one interface variable, and profile GE_V35_6.
                // With zero interface variables the case is left out.
                if (isDialogVisualisation && _codeGen._context.InterfaceInfo != null &&
                    _codeGen._context.InterfaceInfo.Variables.Length > 0 && VisualizationProfileVersions.GE_V35_6)
                    cases.Add(GetDialogStructDefaultInit());

                if (VisualizationProfileVersions.GE_V35_11)
                {
                    // The opaque case is only added when the dialog flag is set, and it always
                    // passes true, so the emitted literal is 1.
                    if (isDialogVisualisation && _codeGen._bDialogIsOpaque)
                        cases.Add(GetDialogIsOpaque(true));
                }

                // The memory-size case is added only when GE_V35_9 holds.
                if (VisualizationProfileVersions.GE_V35_9)
                    cases.Add(GetDialogMemorySize());

                if (VisualizationProfileVersions.GE_V35_10)
                {
                    // Both paths build the same CASE on iRequestedInfo with the same case list and
                    // differ only in the else branch. Returning here means the obsolete
                    // else-branch builder is never called on GE_V35_10 profiles.
                    ISequenceStatement2 caseElse = GetVisibilityAndDatasourcesHandling();
                    IExpression helperExpr0 = LMHelp.CreateDerefCompo(Param, "iRequestedInfo");
                    caseBlock.AddStatement(LMBuilder.CreateCaseStatement(null, helperExpr0, cases, caseElse));
                    return caseBlock;
                }

                //else (VisualizationProfileVersions.GE_V35_10) -> OBSOLETE!
                ISequenceStatement2 caseElse_Obsolete = GetVisibilityAndDataserverHandling_Obsolete();
                IExpression helperExpr1 = LMHelp.CreateDerefCompo(Param, "iRequestedInfo");
                caseBlock.AddStatement(LMBuilder.CreateCaseStatement(null, helperExpr1, cases, caseElse_Obsolete));
                return caseBlock;
            }

            /// <summary>
            /// Emits dwParam1 := 1 when the flag is true and 0 when false, then sets ResultOk,
            /// under the IsDialogOpaque label.
            /// </summary>
            private ICase GetDialogIsOpaque(bool bDialogIsOpaque)
            {
                ISequenceStatement2 opaque = LMHelp.CreateSequenceStatement(
                    LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateDerefCompo(Param, "dwParam1"), LMBuilder.CreateLiteralExpression(null, (bDialogIsOpaque ? 1 : 0))),
                    LMBuilder.CreateAssignmentStatement(null, ReturnValue, LMHelp.CreateObjectExpression(_elemInfoIdents.ResultOk)));

                return CreateCase(_elemInfoIdents.IsDialogOpaque, opaque);
            }

            /// <summary>
            /// Declares the dialog-struct pointer only when this case is built, typed from
            /// DialogStructType() at that moment. If it returns "T", the declared type is "POINTER
            /// TO T".
            /// </summary>
            private ICase GetDialogStructDefaultInit()
            {
                _method.DeclareVariable(VarInfo.Create(DIALOG_STRUCT_PTR, string.Format("POINTER TO {0}", _codeGen.DialogStructType())));
                IExpression iptr_dialogstruct = LMHelp.CreateVarExpr(DIALOG_STRUCT_PTR);

                // The generated code takes the struct address from dwParam1, so the caller must
                // place a pointer to the dialog struct there before requesting this service.
                IStatement p_assignment = LMBuilder.CreateAssignmentStatement(
                    null,
                    iptr_dialogstruct,
                    LMHelp.CreateDerefCompo(Param, "dwParam1"));

                // FB_Init is called on the dereferenced pointer with TRUE and FALSE; the pointer
                // expression is reused through DUP because it was already used as the assignment
                // target.
                IStatement m_init = LMHelp.CreateMethodCallStatement(
                    LMBuilder.CreateDeRefAccessExpression(null, DUP(iptr_dialogstruct)),
                    "FB_Init",
                    new IExpression[] { LMHelp.Value_TRUE_Literal, LMHelp.Value_FALSE_Literal });

                IStatement remainSuccessAssignment = LMBuilder.CreateAssignmentStatement(null, ReturnValue, LMHelp.CreateObjectExpression(_elemInfoIdents.ResultOk));
                ISequenceStatement2 defaultInitSeq = LMHelp.CreateSequenceStatement(p_assignment, m_init, remainSuccessAssignment);

                // Like the other cases, this branch reports ResultOk after the init call.
                return CreateCase(_elemInfoIdents.DialogStructDefaultInit, defaultInitSeq);
            }

            /// <summary>
            /// Writes SIZEOF(THIS^) into dwParam1, reporting the size of the instance the generated
            /// method runs on, and then sets ResultOk.
            /// </summary>
            private ICase GetDialogMemorySize()
            {
                IStatement p1_assignment = LMBuilder.CreateAssignmentStatement(
                    null,
                    LMHelp.CreateDerefCompo(Param, "dwParam1"),
                    LMBuilder.CreateOperatorExpression(null, Operator.SizeOf, LMHelp.ThisDeref));

                IStatement p1_remainSuccessAssignment = LMBuilder.CreateAssignmentStatement(null, ReturnValue, LMHelp.CreateObjectExpression(_elemInfoIdents.ResultOk));
                ISequenceStatement2 defaultInitSeq = LMHelp.CreateSequenceStatement(p1_assignment, p1_remainSuccessAssignment);

                return CreateCase(_elemInfoIdents.GetDialogMemorySize, defaultInitSeq);
            }

            /// <summary>
            /// Emits dwParam2 := ADR(resultVar) followed by ResultOk. resultVar must name a
            /// variable that exists in the generated code, since only its name is passed here.
            /// </summary>
            private ISequenceStatement2 GetMouseDownHandlingInnerCaseContent(string resultVar)
            {
                IStatement toplevelHandling = LMBuilder.CreateAssignmentStatement(
                    null,
                    LMHelp.CreateDerefCompo(Param, "dwParam2"), // hret
                    LMHelp.CreateOperatorExpression(null, 
                                                    Operator.GetAddress, 
                                                    new IExpression[] { LMHelp.CreateVarExpr(resultVar) }));

                IStatement remainSuccessAssignment = LMBuilder.CreateAssignmentStatement(null, ReturnValue, LMHelp.CreateObjectExpression(_elemInfoIdents.ResultOk));
                ISequenceStatement2 handlingStatements = LMHelp.CreateSequenceStatement(toplevelHandling, remainSuccessAssignment);
                return handlingStatements;
            }
    
            #endregion public methods

            #region private helper methods & properties

            /// <summary>
            /// Builds an inner CASE on dwParam1 with one label per collected group, using Item2 as
            /// the label and Item1's instance name to choose the nested mouse-down variable. For
            /// example, dwParam1 equal to a group's Item2 returns that group's variable address in
            /// dwParam2. Any unmatched index falls to the else branch below.
            /// </summary>
            private ICase GetMouseDownHandlingInfo()
            {
                List<ICase> cases = new List<ICase>();

                var allGroups = _codeGen.CollectAllGroups();
                foreach (var tupleElemIndex in allGroups)
                {
                    cases.Add(CreateCase(LMBuilder.CreateLiteralExpression(null, tupleElemIndex.Item2),
                                        GetMouseDownHandlingInnerCaseContent(VisuFbVariables.HandleMouseDownNestedVariable(tupleElemIndex.Item1.InstanceName))));
                }

                // [onlytoplevel-condition]
                IOperatorExpression onlyToplevelCondition = LMBuilder.CreateOperatorExpression(
                    null,
                    Operator.Equal,
                    LMBuilder.CreateConversionExpression(
                        null,
                        TypeClass.UInt32,
                        TypeClass.Int32,
                        LMBuilder.CreateLiteralExpression(null, -1)),
                    LMHelp.CreateDerefCompo(Param, "dwParam1")); //index

                // Only that converted -1 selects the top-level variable
                // HandleMousedownInfoToplevel. Any other unmatched index sets ResultServiceParam
                // and writes nothing to dwParam2.
                IIfStatement onlyToplevelHandling = LMBuilder.CreateIfStatement(
                    null,
                    onlyToplevelCondition,
                    LMHelp.CreateSequenceStatement(GetMouseDownHandlingInnerCaseContent("HandleMousedownInfoToplevel")),
                    LMHelp.CreateSequenceStatement(LMBuilder.CreateAssignmentStatement(null, ReturnValue, LMHelp.CreateObjectExpression(_elemInfoIdents.ResultServiceParam))));

                ISequenceStatement2 caseContent = LMHelp.CreateSequenceStatement(LMBuilder.CreateCaseStatement(
                    null,
                    LMHelp.CreateDerefCompo(Param, "dwParam1"), // index
                    cases,
                    LMHelp.CreateSequenceStatement(onlyToplevelHandling)));

                return CreateCase(_elemInfoIdents.MouseDownHandlingInfo, caseContent);
            }

            /// <summary>
            /// A string label becomes an object expression and an int label becomes a literal; both
            /// overloads end in the IExpression overload, which builds the actual case.
            /// </summary>
            private ICase CreateCase(string labelConst, ISequenceStatement2 code)
            {
                Debug.Assert(labelConst != null, "labelConst != null");
                Debug.Assert(code != null, "code != null");

                return CreateCase(LMHelp.CreateObjectExpression(labelConst),
                                  code);
            }

            private ICase CreateCase(int caseValue, ISequenceStatement2 code)
            {
                Debug.Assert(code != null, "code != null");

                return CreateCase(LMBuilder.CreateLiteralExpression(null, caseValue),
                                  code);
            }

            private ICase CreateCase(IExpression labelExpr, ISequenceStatement2 code)
            {
                Debug.Assert(labelExpr != null, "labelExpr != null");
                Debug.Assert(code != null, "code != null");

                // Each case built here has exactly one label expression.
                var labelExpressions = new List<IExpression>();
                labelExpressions.Add(labelExpr);

                var caseLabel = LMBuilder.CreateCaseLabelStatement(null, labelExpressions);

                return LMBuilder.CreateCase(caseLabel, code);
            }

            /// <summary>
            /// Forwards to the outer generator's DUP so the case builders can write DUP(...)
            /// without the _codeGen prefix.
            /// </summary>
            private T DUP<T>(T expr) where T:IExprement 
            {
                return _codeGen.DUP(expr);
            }

            #endregion private helper methods & properties

        }

        #endregion class ElementInfoHelper

    }
    #endregion class CodeGenerationVisu
}
