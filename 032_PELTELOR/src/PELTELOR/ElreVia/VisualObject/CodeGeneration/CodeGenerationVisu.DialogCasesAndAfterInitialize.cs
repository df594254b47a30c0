using System;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject.Com;
using PELTELOR.ElreVia.DeviceObject.Com;
using PELTELOR.ElreVia.ObjectManager;
using PELTELOR.ElreVia.Utilities;
using System.Diagnostics;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
    internal partial class CodeGenerationVisu
    {
        #region Helper classes
        private partial class ElementInfoHelper
        {
            /// <summary>
            /// Scans the visual element list in order and stops at the first element whose
            /// InstanceName equals "TextInputElement" (case-sensitive). The generated case writes
            /// that element's list index into Param^.dwParam1 and sets ReturnValue to ResultOk.
            /// With elements [Frame, TextInputElement, Button] the literal 1 is emitted. Returns
            /// null for non-dialog usage or when no element matches, so the caller gets no case at
            /// all.
            /// </summary>
            private ICase GetNestedEditElement()
            {
                if (_codeGen._usage == VisualUsageType.LVUSAGE_Dialog)
                {
                    var visuElems = _codeGen._context.VisualElemList;
                    int count = visuElems.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (visuElems[i].InstanceName.Equals("TextInputElement"))
                        {
                            // The index is emitted as a literal, so it is fixed at generation
                            // time; reordering the element list changes the generated value.
                            IStatement statement1 = LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateDerefCompo(Param, "dwParam1"), LMBuilder.CreateLiteralExpression(null, (long)i));
                            IStatement statement2 = LMBuilder.CreateAssignmentStatement(null, ReturnValue, LMHelp.CreateObjectExpression(_elemInfoIdents.ResultOk));
                            return CreateCase(_elemInfoIdents.NestedEditElement, LMHelp.CreateSequenceStatement(statement1, statement2));
                        }
                    }
                }
                return null;
            }
            /// <summary>
            /// Emits an IF/ELSE chain on Param^.dwParam1 that edits the generated flags variable
            /// with the ErrorMin and ErrorMax bits of VisuElems.Visu_InputFlags. A value of 1 ANDs
            /// flags with ErrorMin, 2 ANDs it with ErrorMax, and the converted -1 ORs in ErrorMin
            /// and then ErrorMax. Any other value leaves flags unchanged. Returns null for
            /// non-dialog usage.
            /// </summary>
            private ICase SetDialogFlags()
            {
                if (_codeGen._usage == VisualUsageType.LVUSAGE_Dialog)
                {
                    IExpression visuInputFlags = LMHelp.Builder.CreateCompoAccessExpression(null, LMHelp.CreateVarExpr("VisuElems"), LMHelp.CreateVarExpr("Visu_InputFlags"));
                    IExpression andError = LMBuilder.CreateOperatorExpression(null, Operator.And, LMHelp.CreateVarExpr("flags"), LMBuilder.CreateCompoAccessExpression(null, visuInputFlags, LMHelp.CreateVarExpr("ErrorMin")));
                    // Each AND or OR result is wrapped in a UDINT-to-DWORD conversion before it is
                    // stored back into flags.
                    IStatement statement1 = LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateVarExpr("flags"), LMHelp.Builder.CreateConversionExpression(null, TypeClass.UDInt, TypeClass.DWord, andError));
                    ISequenceStatement2 statement2 = LMHelp.CreateSequenceStatement();
                    statement2.AddStatement(statement1);
                    // This AND with ErrorMax becomes the body of the dwParam1 = 2 branch.
                    IExpression orError = LMBuilder.CreateOperatorExpression(null, Operator.And, LMHelp.CreateVarExpr("flags"), LMBuilder.CreateCompoAccessExpression(null, visuInputFlags, LMHelp.CreateVarExpr("ErrorMax")));
                    IStatement statement3 = LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateVarExpr("flags"), LMHelp.Builder.CreateConversionExpression(null, TypeClass.UDInt, TypeClass.DWord, orError));
                    ISequenceStatement2 statement4 = LMHelp.CreateSequenceStatement();
                    statement4.AddStatement(statement3);
                    // and2 and and3 are OR operations; statement7 runs the ErrorMin OR first and
                    // the ErrorMax OR second.
                    IExpression and2 = LMBuilder.CreateOperatorExpression(null, Operator.Or, LMHelp.CreateVarExpr("flags"), LMBuilder.CreateCompoAccessExpression(null, visuInputFlags, LMHelp.CreateVarExpr("ErrorMax")));
                    IStatement statement5 = LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateVarExpr("flags"), LMHelp.Builder.CreateConversionExpression(null, TypeClass.UDInt, TypeClass.DWord, and2));
                    IExpression and3 = LMBuilder.CreateOperatorExpression(null, Operator.Or, LMHelp.CreateVarExpr("flags"), LMBuilder.CreateCompoAccessExpression(null, visuInputFlags, LMHelp.CreateVarExpr("ErrorMin")));
                    IStatement statement6 = LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateVarExpr("flags"), LMHelp.Builder.CreateConversionExpression(null, TypeClass.UDInt, TypeClass.DWord, and3));
                    ISequenceStatement2 statement7 = LMHelp.CreateSequenceStatement();
                    statement7.AddStatement(statement6);
                    statement7.AddStatement(statement5);

                    var rightCond = LMBuilder.CreateOperatorExpression(null, Operator.Equals, LMHelp.CreateDerefCompo(Param, "dwParam1"), LMHelp.Value_1_Literal);
                    // The local zero carries the literal 2 for the middle condition and is then
                    // reassigned to -1 for the last one.
                    int zero = 2;
                    IExpression middleCond = LMBuilder.CreateOperatorExpression(null, Operator.Equals, LMHelp.CreateDerefCompo(Param, "dwParam1"), LMHelp.Builder.CreateLiteralExpression(null, (long)zero));
                    zero = -1;
                    // The -1 is emitted as a SINT literal converted to DWORD before it is compared
                    // with dwParam1.
                    IExpression leftCond = LMBuilder.CreateOperatorExpression(null, Operator.Equals, LMHelp.CreateDerefCompo(Param, "dwParam1"), LMHelp.Builder.CreateConversionExpression(null, TypeClass.SInt, TypeClass.DWord, LMHelp.Builder.CreateLiteralExpression(null, (long)zero)));
                    // The later tests sit in else branches, so at most one of the three bodies
                    // runs for a given dwParam1.
                    IStatement ifStatement3 = LMBuilder.CreateIfStatement(null, rightCond, statement2, LMHelp.CreateSequenceStatement(LMBuilder.CreateIfStatement(null, middleCond, statement4, LMHelp.CreateSequenceStatement(LMBuilder.CreateIfStatement(null, leftCond, statement7)))));
                    return CreateCase(_elemInfoIdents.SetDialogFlags, LMHelp.CreateSequenceStatement(ifStatement3));
                }
                return null;
            }

            private IStatement GetCheckedAssignmentOptionalMember(string stVariable)
            {                
                IExpression lVariableMember = LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr(TEMP_STRUCT), stVariable);
                IExpression pInterfaceMember = LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr("_pInterface"), stVariable);
                IStatement assignment = LMBuilder.CreateAssignmentStatement(null, pInterfaceMember, lVariableMember);

                var statement2 = LMHelp.CreateSequenceStatement();
                statement2.AddStatement(assignment);

                var check = LMBuilder.CreateDefinedExpression(
                    null,
                    LMBuilder.CreateVariableReference(null,
                        LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr("_pInterface"), stVariable)));

                return LMBuilder.CreatePragmaIfStatement(null, LMHelp.Duplicate(check),
                    statement2, null);
            }

            private IStatement GetCheckedAssignment(string stStringVariable, string stWStringVariable)
            {
                IStatement assignment;
                IExpression lVariableMember;
                IExpression pInterfaceMember;
                ISequenceStatement2 statement1 = null;
                ISequenceStatement2 statement2 = null;
                IExpression operatorExpression = null;
                if (CompilerVersions.GE_V35_6)
                {
                    lVariableMember = LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr(TEMP_STRUCT), stWStringVariable);
                    pInterfaceMember = LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr("_pInterface"), stWStringVariable);
                    
                    assignment = LMBuilder.CreateAssignmentStatement(
                        null, pInterfaceMember, lVariableMember);
                    
                    statement1 = LMHelp.CreateSequenceStatement();
                    statement1.AddStatement(assignment);
                    
                    lVariableMember = LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr(TEMP_STRUCT), stWStringVariable);
                    // The WSTRING-to-STRING conversion lets the same wide source fill a
                    // STRING-only interface.
                    lVariableMember = LMBuilder.CreateConversionExpression(null, TypeClass.WString, TypeClass.String, lVariableMember);
                    pInterfaceMember = LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr("_pInterface"), stStringVariable);
                    assignment = LMBuilder.CreateAssignmentStatement(
                        null, pInterfaceMember, lVariableMember);

                    statement2 = LMHelp.CreateSequenceStatement();
                    statement2.AddStatement(assignment);

                    var check = LMBuilder.CreateDefinedExpression(
                        null,
                        LMBuilder.CreateVariableReference(null,
                            LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr("_pInterface"), stWStringVariable)));

                    return LMBuilder.CreatePragmaIfStatement(null, LMHelp.Duplicate(check),
                        statement1, statement2);
                }
                else
                {
                    lVariableMember = LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr(TEMP_STRUCT), stStringVariable);
                    pInterfaceMember = LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr("_pInterface"), stStringVariable);
                    assignment = LMBuilder.CreateAssignmentStatement(
                        null, pInterfaceMember, lVariableMember);

                    statement1 = LMHelp.CreateSequenceStatement();
                    statement1.AddStatement(assignment);

                    operatorExpression = LMBuilder.CreateOperatorExpression(null, Operator.NotEquals, LMBuilder.CreateOperatorExpression(null, Operator.AddressOf, pInterfaceMember), LMHelp.Value_0_Literal);
                    return LMBuilder.CreateIfStatement(null, operatorExpression, statement1);
                }
            }
            /// <summary>
            /// Single-member variant. From V35_6 on the plain assignment is returned without a
            /// guard. Older compilers get the same ADR-not-zero guard as the STRING path of the
            /// two-member overload.
            /// </summary>
            private IStatement GetCheckedAssignment(string stMember)
            {
                IExpression lVariableMember = LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr(TEMP_STRUCT), stMember);
                IExpression pInterfaceMember = LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr("_pInterface"), stMember);
                IStatement assignment = LMBuilder.CreateAssignmentStatement(null, pInterfaceMember, lVariableMember);
                
                
                ISequenceStatement2 statement1 = null;
                IExpression operatorExpression = null;

                if (!CompilerVersions.GE_V35_6)
                {
                    statement1 = LMHelp.CreateSequenceStatement();
                    statement1.AddStatement(assignment);
                    operatorExpression = LMBuilder.CreateOperatorExpression(null, Operator.NotEquals, LMBuilder.CreateOperatorExpression(null, Operator.AddressOf, pInterfaceMember), LMHelp.Value_0_Literal);

                    assignment = LMBuilder.CreateIfStatement(null, operatorExpression, statement1);
                }
                return assignment;
            }
            /// <summary>
            /// Generates the dialog case that loads TEMP_STRUCT from Param^.dwParam1. Then, only if
            /// _pInterface is not 0, it copies the value, min, max, title, flags, init and output
            /// members into the interface in that order. Returns null for non-dialog usage.
            /// </summary>
            private ICase SetDialogInterfaceValues()
            {
                if (_codeGen._usage == VisualUsageType.LVUSAGE_Dialog)
                {
                    // TEMP_STRUCT is assigned first because every checked assignment below reads
                    // from it.
                    IStatement statement0 = LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateVarExpr(TEMP_STRUCT), LMHelp.CreateDerefCompo(Param, "dwParam1"));

                    IStatement statement1 = GetCheckedAssignment("stVariableValue", "wstVariableValue");
                    IStatement statement8 = GetCheckedAssignment("stTitle", "wstTitle");
                    IStatement statement9 = GetCheckedAssignment("stOutputValue", "wstOutputValue");
                    IStatement statement10 = GetCheckedAssignment("stMin");
                    IStatement statement11 = GetCheckedAssignment("stMax");
                    IStatement statement5 = GetCheckedAssignment("flags");
                    IStatement initStatement = GetCheckedAssignment("bInit");
                    // These three stay null unless both the compiler and the visualization profile
                    // are at least V35_9.
                    IStatement statement18 = null;
                    IStatement statement19 = null;
                    IStatement statement20 = null;
                    if (CompilerVersions.GE_V35_9 && VisualizationProfileVersions.GE_V35_9)
                    {
                        statement18 = GetCheckedAssignmentOptionalMember("iCaretPosition");
                        statement19 = GetCheckedAssignmentOptionalMember("iSelectionStart");
                        statement20 = GetCheckedAssignmentOptionalMember("iSelectionEnd");
                    }

                    // Declared as IStatement, so it is cast to ISequenceStatement to add the
                    // guarded block.
                    IStatement statement23 = LMHelp.CreateSequenceStatement();
                    IExpression nullCheck = LMBuilder.CreateOperatorExpression(null, Operator.NotEquals, LMHelp.CreateVarExpr("_pInterface"), LMHelp.Value_0_Literal);
                    // Only the compiler version is tested here; in this branch the caret and
                    // selection statements are appended after the output value.
                    if(CompilerVersions.GE_V35_9)
                    {
                        ((ISequenceStatement) statement23).AddStatement(LMBuilder.CreateIfStatement(null, nullCheck,
                            LMHelp.CreateSequenceStatement(statement1, statement10, statement11, statement8,
                                statement5, initStatement, statement9, statement18, statement19, statement20)));
                    }
                    else
                    {
                        ((ISequenceStatement) statement23).AddStatement(LMBuilder.CreateIfStatement(null,
                            nullCheck, LMHelp.CreateSequenceStatement(statement1, statement10, statement11, statement8,
                                statement5, initStatement, statement9)));
                    }
                    return CreateCase(_elemInfoIdents.SetDialogInterfaceValues, LMHelp.CreateSequenceStatement(statement0, statement23));
                }
                return null;
            }
            /// <summary>
            /// Generates a case for every usage type. It calls Visu_FctGetMaximalElementsInList
            /// with the address of IElemArray and the element count fixed at generation time,
            /// stores the result in Param^.dwParam1 and sets ReturnValue to ResultOk. With 5 visual
            /// elements the literal 5 is passed.
            /// </summary>
            private ICase GetMaxSubElementCount()
            {
                IExpression functionCallExpression = LMHelp.CreateFunctionCallExpression(_codeGen._context.Identifiers.Visu_FctGetMaximalElementsInList, 
                    new IExpression[] { LMBuilder.CreateOperatorExpression(null, Operator.AddressOf, LMHelp.CreateVarExpr("IElemArray")),
                    LMBuilder.CreateLiteralExpression(null, (long)_codeGen._context.VisualElemList.Count)});
                
                IStatement statement1 = LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateDerefCompo(Param, "dwParam1"), functionCallExpression);
                IStatement statement2 = LMBuilder.CreateAssignmentStatement(null, ReturnValue, LMHelp.CreateObjectExpression(_elemInfoIdents.ResultOk));

                return CreateCase(_elemInfoIdents.MaxSubElemCount, LMHelp.CreateSequenceStatement(statement1, statement2));
            }

            /// <summary>
            /// Shortcuts to the generation context's helper and its builder, read through
            /// _codeGen._context on each access.
            /// </summary>
            private LanguageModelHelper LMHelp => _codeGen._context.LMHelp;

            private ILanguageModelBuilder3 LMBuilder => _codeGen._context.LMHelp.Builder;
        }
        private partial class AfterInitializeHelper
        {
            /// <summary>
            /// Owning generator, set once by the constructor; it supplies the builder, the helper
            /// and the name of the parent visualization variable.
            /// </summary>
            CodeGenerationVisu _codeGen;

            /// <summary>
            /// Reads SetFramePath on every access. An empty sequence is returned as it is, so no IF
            /// is generated around nothing. Otherwise the statements are wrapped in IF
            /// ParentVisuVar = 0, so they run only when the parent variable is 0.
            /// </summary>
            public IStatement MethodCode
            {                
                get
                {
                    ISequenceStatement2 controlled = SetFramePath;
                    // Debug.Assert only checks this in debug builds.
                    System.Diagnostics.Debug.Assert(controlled != null, "controlled != null");
                    if (controlled.Statements.Length == 0)
                    {
                        return controlled; // if it is useless
                    }
                    else
                    {
                        IExpression condition = _codeGen.LMBuilder.CreateOperatorExpression(null, Operator.Equals, _codeGen.LMHelp.CreateVarExpr(_codeGen._variables.ParentVisuVar), _codeGen.LMHelp.Value_0_Literal);
                        return _codeGen.LMBuilder.CreateIfStatement(null, condition, controlled);
                    }
                }
            }

            public AfterInitializeHelper(CodeGenerationVisu codeGen)
            {
                // The argument is checked only by Debug.Assert, which is compiled out of release
                // builds.
                System.Diagnostics.Debug.Assert(codeGen != null, "codeGen != null");
                _codeGen = codeGen;
            }
        }
        #endregion
    }
}
