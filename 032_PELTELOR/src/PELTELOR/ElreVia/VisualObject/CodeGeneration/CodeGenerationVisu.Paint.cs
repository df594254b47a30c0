/*
 * Builds the body of the visualisation function block's Paint method through the language-model
 * builder. The method first draws the background and static shapes, then runs a loop that calls
 * each element's Paint with the Paint method's own input arguments. Around each element call,
 * GeneratePaint adds optional wrappers in a fixed order: the antialiasing toggle, then per-element
 * measurement, then the deactive-look or access check. Each later wrapper encloses the earlier
 * ones. Compiler version flags and the Common switches decide which wrappers and temporary
 * variables are generated. The helpers share _visuFb, _context, LMBuilder and the loop variable
 * named by LOOP_VAR.
 */
#region Using directives

using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.ObjectManager;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using Element = PELTELOR.ElreVia.VisualElem.Element;

#endregion

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
    /// <summary>
    /// Generates visu code.
    /// </summary>
    internal partial class CodeGenerationVisu
    {
        /// <summary>
        /// Generates the Paint method.
        /// </summary>
        /// <param name="bGenerateCodeForUserManagementAccess">if set to <c>true</c>, code is generated that checks element&apos;s visibility before its paint.</param>
        void GeneratePaint(bool bGenerateCodeForUserManagementAccess)
        {
            // Paint must already exist on _visuFb; the assert is checked only in debug builds.
            Method paintMethod = _visuFb.GetMethod("Paint");
            System.Diagnostics.Debug.Assert(paintMethod != null, "paintMethod != null");
            // Statements appended to this sequence run in the generated code in the order they are
            // added below, so the order of the AddStatement calls is the execution order.
            ISequenceStatement2 sequence = paintMethod.AssureImplementation(LMBuilder);
            // measurement code
            if (Common.GenerateVisuMeasurementCode)
            {
                // This start call is added before the background code, and its matching end for
                // ident 10 is added only after the element call has been built. Measurement 10
                // therefore brackets the background drawing.
                AddMethodMeasurementCall(sequence, "VisuPerformanceMeasurementStart", 10);
            }

            // Declared under the same version check that, in PaintStatementWithDeactiveLook, saves
            // the current element look into DEACTIVEPARENT_LOOK before an element is painted
            // deactive.
            if (CompilerVersions.GE_V35_11)
                paintMethod.DeclareVariable(VarInfo.Create("xParentVisuDeactive", "BOOL"));

            // The antialiasing wrapper built further down needs this variable, and it is guarded
            // by the same V35_12 check.
            if (CompilerVersions.GE_V35_12)
                paintMethod.DeclareVariable(VarInfo.Create("xAntialiasingInactive", "BOOL"));

            // The background is added before the element loop so that elements paint over it; when
            // there is nothing to draw, an empty statement is added instead.
            sequence.AddStatement(GeneratePaintBackgroundCode(paintMethod));

            // The loop variable must be declared before the element access and loop that refer to
            // it are built.
            DeclareLoopVar(paintMethod);
            IExpression elemAccess = CreateElementAccessInLoop();
            // Each element's Paint receives the Paint method's inputs by name, in their declared
            // order, so an element is painted with the same arguments the visualisation received.
            IStatement paintCall = LMHelp.CreateMethodCallStatement(elemAccess, "Paint", this.MethodInputArguments(paintMethod));
            // AntialiasingInactive
            if (CompilerVersions.GE_V35_12 && _context.InactiveAntialiasing)
            {
                // Collects the statements that replace the bare paint call, so that later wrappers
                // can treat the result as one statement.
                List<IStatement> statements = new List<IStatement>();

                // Only from element library 3.5.12 onward is the per-element antialiasing toggle
                // generated; older libraries take the else branch.
                if (Utilities.GetCurrentVisuElemBaseVersion() >= new Version(3, 5, 12, 0))    // visu element library must be >= 3.5.12
                {
                    // Create access expression: _pCurrentClientData^.PaintBuffer
                    IExpression pDrawingContext = LMBuilder.CreateVariableExpression(null, "_pCurrentClientData");
                    // The dereferenced client data, followed by the PaintBuffer component, forms
                    // the operand whose address is passed to SetAntialiasingInactive.
                    IExpression pDrawingContextDeRef = LMBuilder.CreateDeRefAccessExpression(null, pDrawingContext);
                    IVariableExpression2 drawingContext = LMBuilder.CreateVariableExpression(null, "PaintBuffer");
                    IExpression drawingContextAccess = LMBuilder.CreateCompoAccessExpression(null, pDrawingContextDeRef, drawingContext);

                    // inner call, _axGenAntialisingInactive contains the inverted active flags of the elements
                    IExpression operatorExpr = LMBuilder.CreateOperatorExpression(null, Operator.AddressOf, drawingContextAccess);
                    // The per-element flag is read from _axGenAntialisingInactive at the current
                    // loop index, so each element applies its own setting.
                    IStatement setCurrElemAntialiasingCallInner = LMHelp.CreateFunctionCallStatement("_pCurrentClientData^.GlobalData.DrawingContext.SetAntialiasingInactive", new IExpression[] { LMHelp.CreateVariableArrayAccess("_axGenAntialisingInactive", LOOP_VAR), operatorExpr });

                    // store prev state of AA flag in xAntialiasingInactive
                    setCurrElemAntialiasingCallInner = LMBuilder.CreateAssignmentStatement(null, LMBuilder.CreateVariableExpression(null, ANTIALIASING_INACTIVE), ((IExpressionStatement)setCurrElemAntialiasingCallInner).Expr);

                    // outer call, SetAntialiasingInactive for backup / restore
                    IStatement setCurrElemAntialiasingCallOuter = LMHelp.CreateFunctionCallStatement("_pCurrentClientData^.GlobalData.DrawingContext.SetAntialiasingInactive", new IExpression[] { LMBuilder.CreateVariableExpression(null, ANTIALIASING_INACTIVE), operatorExpr });

                    // The order is: set the element's flag and keep the returned previous state,
                    // paint, then pass the kept state back. Without the last step, one element's
                    // setting would carry over to the elements after it.
                    statements.Add(setCurrElemAntialiasingCallInner);
                    statements.Add(paintCall);
                    statements.Add(setCurrElemAntialiasingCallOuter);
                }
                else
                {
                    // With an older library the element is painted without the toggle, and a
                    // warning message statement is placed after the paint call.
                    statements.Add(paintCall);

                    IStatement warning = LMHelp.CreateMessageStatement(Strings.InactiveAntialiasing_LT3_5_12_0_Warning, Severity.Warning, true);
                    statements.Add(warning);
                }

                // Packing the statements into one sequence lets measurement and the access checks
                // wrap the toggle and the paint together.
                paintCall = LMBuilder.CreateSequenceStatement(null, statements);
            }
            if (Common.GenerateVisuElementMeasurementCode)
            {
                // The measured call wraps whatever paintCall holds at this point, including the
                // antialiasing steps; the ref parameter replaces paintCall with the wrapper.
                this.ReplaceElementCallByMeasuredCall(elemAccess, 10, ref paintCall);
            }
            // The access checks are applied last, so they enclose everything built so far; an
            // element that fails the check skips its paint, measurement and antialiasing steps.
            if (bGenerateCodeForUserManagementAccess)
            {
                if (CompilerVersions.GE_V35_4) // element local active/deactive handling
                {
                    // From V35_4 on, the helper builds both the visibility check and the
                    // input-access-based deactive look.
                    paintCall = PaintStatementWithDeactiveLook(paintCall, elemAccess, true);
                }
                else
                {
                    // For older compilers only visibility is checked, passing -1 and the loop
                    // index. The paint call is nested in an IF inside a new sequence, and that
                    // sequence becomes the new paintCall.
                    IExpression hasVisibilityAccessCall = LMHelp.CreateFunctionCallExpression("HasVisibilityAccess", new IExpression[] {LMBuilder.CreateLiteralExpression(null, -1L),
                                                                                                                                      LMHelp.CreateVarExpr(LOOP_VAR)});
                    ISequenceStatement2 thenStatement = LMHelp.CreateSequenceStatement();
                    ISequenceStatement2 innerThenStatement = LMHelp.CreateSequenceStatement();
                    innerThenStatement.AddStatement(paintCall);
                    thenStatement.AddStatement(LMBuilder.CreateIfStatement(null, hasVisibilityAccessCall, innerThenStatement));
                    paintCall = thenStatement;
                }
            }
            else
            { // only for current user access
                // Without user management, older compilers leave paintCall unchanged; newer ones
                // add only the deactive-look handling, without access checks.
                if (CompilerVersions.GE_V35_4) // element local active/deactive handling
                {
                    paintCall = PaintStatementWithDeactiveLook(paintCall, elemAccess, false);
                }
            }

            // Ends measurement 10, which was started before the background code.
            if (Common.GenerateVisuMeasurementCode)
            {
                AddMethodMeasurementCall(sequence, "VisuPerformanceMeasurementEnd", 10);
            }

            if (Common.GenerateVisuMeasurementCode)
            {
                // Measurement 11 starts immediately after measurement 10 ends, so it brackets only
                // the element loop added next.
                AddMethodMeasurementCall(sequence, "VisuPerformanceMeasurementStart", 11);
            }

            // add element loop to paint method
            sequence.AddStatement(CreateElementLoop(paintCall));

            if (Common.GenerateVisuMeasurementCode)
            {
                // Closes measurement 11 after the loop, so it covers every element's paint in this
                // call.
                AddMethodMeasurementCall(sequence, "VisuPerformanceMeasurementEnd", 11);
            }
        }

        /// <summary>
        /// Generates active/inactive per element paint code.
        /// <para>For (xParentVisuDeactive == TRUE)            VisuElems.VISU_ELEMINFO_GET_DRAW_DEACTIVATED == FALSE => draw gray in light</para>
        /// <para>For (xParentVisuDeactive == TRUE)            VisuElems.VISU_ELEMINFO_GET_DRAW_DEACTIVATED == TRUE  => draw lively</para>
        /// <para>For (xParentVisuDeactive == FALSE)           VisuElems.VISU_ELEMINFO_GET_DRAW_DEACTIVATED == FALSE => draw lively</para>
        /// <para>For (xParentVisuDeactive == FALSE)           VisuElems.VISU_ELEMINFO_GET_DRAW_DEACTIVATED == TRUE  => draw lively</para>
        /// 
        /// <example>
        /// For (HasVisibilityAccess(-1, index) == FALSE)      xParentVisuDeactive == TRUE
        ///                                                        VisuElems.VISU_ELEMINFO_GET_DRAW_DEACTIVATED == FALSE => draw gray in light
        ///                                                        VisuElems.VISU_ELEMINFO_GET_DRAW_DEACTIVATED == TRUE  => draw lively
        ///                                                    xParentVisuDeactive == FALSE
        ///                                                        VisuElems.VISU_ELEMINFO_GET_DRAW_DEACTIVATED == FALSE => draw lively
        ///                                                        VisuElems.VISU_ELEMINFO_GET_DRAW_DEACTIVATED == TRUE  => draw lively
        /// For (HasInputAccess(-1, index) == FALSE ||
        ///      HasVisibilityAccess(-1, index) == FALSE)      xParentVisuDeactive == TRUE
        ///                                                        VisuElems.VISU_ELEMINFO_GET_DRAW_DEACTIVATED == FALSE => draw gray in light
        ///                                                        VisuElems.VISU_ELEMINFO_GET_DRAW_DEACTIVATED == TRUE  => draw lively
        ///                                                    xParentVisuDeactive == FALSE
        ///                                                        VisuElems.VISU_ELEMINFO_GET_DRAW_DEACTIVATED == FALSE => draw lively
        ///                                                        VisuElems.VISU_ELEMINFO_GET_DRAW_DEACTIVATED == TRUE  => draw lively
        ///</example>
        /// </summary>
        /// <param name="call">The call.</param>
        /// <param name="elemAccess">The elem access.</param>
        /// <param name="bWithUserManagement">if set to <c>true</c> [generate UserManagement code].</param>
        /// <returns>The new statement for element&apos;s paint call.</returns>
        ISequenceStatement2 PaintStatementWithDeactiveLook(IStatement call, IExpression elemAccess, bool bWithUserManagement)
        {
            // Every path returns this fresh sequence, which wraps the given call.
            ISequenceStatement2 newSequence = LMHelp.CreateSequenceStatement();

            // check visu version regarding active/deactive element look handling
            TypeClass tcBool = TypeClass.XWORD;
            // This type class is used both to write FALSE into dwParam1 and to convert dwParam1
            // back to BOOL. It is XWORD from V35_5 on and ULOGIC for older compilers.
            if (!CompilerVersions.GE_V35_5)
                tcBool = TypeClass.ULOGIC;

            // Decides whether the ElementInfo query and greyed-out painting are generated at all.
            // It stays true unless a visual manager's settings say otherwise.
            bool draw = true;
            {
                int projectHandle;
                Guid visuGuid = Guid.Empty;

                // A visualisation object with no parent takes the primary project and its single
                // application; otherwise, the application is resolved from the visualisation's own
                // project and object guid.
                if (APEnvironment.ObjectMgr.GetMetaObjectStub(_context.VisualObject.MetaObject.ProjectHandle, _context.VisualObject.MetaObject.ObjectGuid).ParentObjectGuid == Guid.Empty)
                {
                    projectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
                    visuGuid = Utilities.GetSingleApplicationGuid(projectHandle);
                }
                else
                {
                    projectHandle = _context.VisualObject.MetaObject.ProjectHandle;
                    visuGuid = Utilities.GetApplicationGuid(projectHandle, _context.VisualObject.MetaObject.ObjectGuid);
                }

                // The visual manager setting is only read if an application was found and its view
                // settings implement IVisualManagerViewSettings13; in every other case draw
                // remains true.
                if (visuGuid != Guid.Empty)
                {
                    IVisualManagerObject visuManagerObject = Utilities.FindAccordingVisualManager(projectHandle, visuGuid);
                    if (visuManagerObject != null && visuManagerObject.ViewSettings is IVisualManagerViewSettings13)
                    {
                        draw = ((IVisualManagerViewSettings13)visuManagerObject.ViewSettings).PaintDeactiveElementsGrayedOut;
                    }
                }
                else
                {
                    // With no application guid, deactive elements are drawn grayed out by default.
                    draw = true;
                }
            }

            // In this branch each element is asked through ElementInfo whether it should be drawn
            // deactive before it is painted.
            if (draw)
            {
                // add _pdata variable to _visuFb
                _visuFb.DeclareVariable(VarInfo.Create("_pdata", "VisuElems.Visu_StructElementInfo"));

                // define basic assignment statement
                IExpression assignReqInfControlActive = LMBuilder.CreateCompoAccessExpression(null, 
                    LMHelp.CreateVarExpr("_pdata"), 
                    LMHelp.CreateVarExpr("iRequestedInfo"));
                // The requested info code VisuElems.VISU_ELEMINFO_GET_DRAW_DEACTIVATED is written
                // into _pdata.iRequestedInfo before ElementInfo is called.
                IExpression assignReqInfValueActive = LMBuilder.CreateCompoAccessExpression(null, 
                    LMHelp.CreateVarExpr("VisuElems"), 
                    LMHelp.CreateVarExpr("VISU_ELEMINFO_GET_DRAW_DEACTIVATED"));
                IStatement assignReqInfActive = LMBuilder.CreateAssignmentStatement(null, assignReqInfControlActive, assignReqInfValueActive);

                // start statement for element's ElementInfo call -- general
                IExpression assignRetInfDesValActive = LMBuilder.CreateCompoAccessExpression(null,
                    LMHelp.CreateVarExpr("_pdata"),
                    LMHelp.CreateVarExpr("dwParam1"));
                // dwParam1 is reset to FALSE, converted to tcBool, before each query. This keeps
                // the condition from reading a value left by the previous element in the loop.
                IExpression castBoolActive = LMHelp.Builder.CreateConversionExpression(null, TypeClass.BOOL, tcBool, LMBuilder.CreateLiteralExpression(null, false));
                IStatement assignRetInfActive = LMBuilder.CreateAssignmentStatement(null, assignRetInfDesValActive, castBoolActive);
                // ElementInfo receives the address of _pdata, so the element can fill in the
                // fields that the condition reads next.
                IStatement elementInfoCall = LMHelp.CreateMethodCallStatement(elemAccess, "ElementInfo", LMBuilder.CreateOperatorExpression(null, Operator.AddressOf, LMHelp.CreateVarExpr("_pdata")));

                // define cast bool condition
                IExpression castBoolControlCondGen;
                // With user management the condition is NOT HasInputAccess(-1, index) OR dwParam1.
                // For example, input access granted with dwParam1 FALSE gives FALSE, so the
                // element paints normally; missing input access or a TRUE dwParam1 selects the
                // deactive path.
                if (bWithUserManagement)
                {
                    IExpression hasInputAccessCall = LMHelp.CreateFunctionCallExpression("HasInputAccess", new IExpression[] {LMBuilder.CreateLiteralExpression(null, -1L),
                                                                                                       LMHelp.CreateVarExpr(LOOP_VAR)});
                    IExpression logicNotHasInputAccessCall = LMBuilder.CreateOperatorExpression(null, Operator.LogicalNot, hasInputAccessCall);
                    IExpression iRequestedInfoExpr = LMBuilder.CreateCompoAccessExpression(null, 
                        LMHelp.CreateVarExpr("_pdata"), 
                        LMHelp.CreateVarExpr("dwParam1"));
                    IExpression convertedDwParam = LMHelp.Builder.CreateConversionExpression(null, tcBool, TypeClass.BOOL, iRequestedInfoExpr);
                    castBoolControlCondGen = LMBuilder.CreateOperatorExpression(null, Operator.LogicalOr, logicNotHasInputAccessCall, convertedDwParam);
                }
                else
                {
                    IExpression iRequestedInfoExpr = LMBuilder.CreateCompoAccessExpression(null, 
                        LMHelp.CreateVarExpr("_pdata"), 
                        LMHelp.CreateVarExpr("dwParam1"));
                    // Without user management only the element's own answer in dwParam1 decides,
                    // after conversion from tcBool back to BOOL.
                    castBoolControlCondGen = LMHelp.Builder.CreateConversionExpression(null, tcBool, TypeClass.BOOL, iRequestedInfoExpr);
                }

                // define true case for cast bool condition: paint the element with deactive look
                ISequenceStatement2 castBoolControlCondGenThen = LMHelp.CreateSequenceStatement();

                // statement _pCurrentClientData^.GlobalData.DrawingContext.SetElementLookDeactive( TRUE )
                IStatement setElementLookDeactiveTrueCall = LMHelp.CreateFunctionCallStatement("_pCurrentClientData^.GlobalData.DrawingContext.SetElementLookDeactive", new IExpression[] { LMBuilder.CreateLiteralExpression(null, true) });

                // statement _pCurrentClientData^.GlobalData.DrawingContext.SetElementLookDeactive( FALSE )
                IStatement setElementLookDeactiveFalseCall = LMHelp.CreateFunctionCallStatement("_pCurrentClientData^.GlobalData.DrawingContext.SetElementLookDeactive", new IExpression[] { LMBuilder.CreateLiteralExpression(null, false) });

                // From V35_11 on, the current look is saved before the element is switched to
                // deactive. The reset to FALSE afterwards becomes conditional: if the parent was
                // already deactive (saved TRUE), the look is left TRUE, so the parent's deactive
                // look stays in force for the following elements.
                if (CompilerVersions.GE_V35_11)
                {
                    // assignment _pCurrentClientData^.GlobalData.DrawingContext.GetElementLookDeactive return value to xParentVisuDeactive (avoid function call multiple times)
                    IExpression getElementLook = LMHelp.CreateFunctionCallExpression("_pCurrentClientData^.GlobalData.DrawingContext.GetElementLookDeactive");
                    IStatement assignParentLook = LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateVarExpr(DEACTIVEPARENT_LOOK), getElementLook);

                    castBoolControlCondGenThen.AddStatement(assignParentLook);

                    // restore the look only if the parent is not deactive
                    ISequenceStatement2 restoreLook = LMHelp.CreateSequenceStatement();
                    restoreLook.AddStatement(setElementLookDeactiveFalseCall);
                    IExpression ifRestoreActive = LMBuilder.CreateOperatorExpression(null, Operator.Eq, LMHelp.CreateVarExpr(DEACTIVEPARENT_LOOK), LMBuilder.CreateLiteralExpression(null, false));
                    setElementLookDeactiveFalseCall = LMBuilder.CreateIfStatement(null, ifRestoreActive, restoreLook);
                }

                // The deactive branch sets the look to TRUE, paints, then resets or restores it.
                // Before V35_11 the reset to FALSE is unconditional.
                castBoolControlCondGenThen.AddStatement(setElementLookDeactiveTrueCall);
                castBoolControlCondGenThen.AddStatement(call);
                castBoolControlCondGenThen.AddStatement(setElementLookDeactiveFalseCall);

                ISequenceStatement2 paintBlock = LMHelp.CreateSequenceStatement();
                // The else branch paints the element with no change of look.
                paintBlock.AddStatement(call);

                ISequenceStatement2 elseBlockCond = LMHelp.CreateSequenceStatement();
                // Builds IF condition THEN deactive paint ELSE normal paint.
                elseBlockCond.AddStatement(  LMBuilder.CreateIfStatement(null, castBoolControlCondGen, castBoolControlCondGenThen, paintBlock)  );

                ISequenceStatement2 elementInfoActiveElse = LMHelp.CreateSequenceStatement();
                elementInfoActiveElse.AddStatement(assignReqInfActive);
                elementInfoActiveElse.AddStatement(assignRetInfActive);
                elementInfoActiveElse.AddStatement(elementInfoCall);
                // The request, the reset, the ElementInfo call and the IF are added in this order,
                // so the element answers before its answer is tested.
                elementInfoActiveElse.AddStatement(elseBlockCond);

                // Without user management, the query-and-paint block is returned without a
                // visibility check.
                if (!bWithUserManagement)
                {
                    newSequence.AddStatement(elementInfoActiveElse);
                    return newSequence;
                }

                IExpression hasVisibilityAccessCall = LMHelp.CreateFunctionCallExpression("HasVisibilityAccess", new IExpression[] {LMBuilder.CreateLiteralExpression(null, -1L),
                                                                                                                                LMHelp.CreateVarExpr(LOOP_VAR)});
                // With user management the whole block sits under HasVisibilityAccess(-1, index),
                // so an invisible element is neither queried nor painted.
                newSequence.AddStatement(LMBuilder.CreateIfStatement(null, hasVisibilityAccessCall, elementInfoActiveElse));
            }
            else // deactive elements are not drawn grayed out
            {
                // With grayed-out drawing off, no ElementInfo query is generated: the call is
                // returned unchanged, or only under the visibility check.
                if (!bWithUserManagement)
                {
                    newSequence.AddStatement(call);
                    return newSequence;
                }

                IExpression hasVisibilityAccessCall = LMHelp.CreateFunctionCallExpression("HasVisibilityAccess", new IExpression[] {LMBuilder.CreateLiteralExpression(null, -1L),
                                                                                                                                LMHelp.CreateVarExpr(LOOP_VAR)});
                ISequenceStatement2 thenStatement = LMHelp.CreateSequenceStatement();
                thenStatement.AddStatement(call);
                newSequence.AddStatement(LMBuilder.CreateIfStatement(null, hasVisibilityAccessCall, thenStatement));
            }
            // Reached from both user-management paths, each of which has added exactly one IF
            // statement.
            return newSequence;
        }

        /// <summary>
        /// Add a measurement call.
        /// </summary>
        /// <param name="sequence">The sequence.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="methodIdent">The method ident.</param>
        void AddMethodMeasurementCall(ISequenceStatement2 sequence, string methodName, int methodIdent)
        {
            System.Diagnostics.Debug.Assert(sequence != null, "sequence != null");
            System.Diagnostics.Debug.Assert(methodName != null, "methodName != null");
            // Appends methodName(this, 2, methodIdent) to the current end of sequence, so its
            // position depends entirely on when GeneratePaint calls it.
            sequence.AddStatement(LMHelp.CreateFunctionCallStatement(methodName,
                this.DUP(LMHelp.ThisDeref),
                LMBuilder.CreateLiteralExpression(null, 2L),
                LMBuilder.CreateLiteralExpression(null, methodIdent)));
        }

        /// <summary>
        /// Replace a single element paint call by a measured one.
        /// </summary>
        /// <param name="elemAccess">Access to element.</param>
        /// <param name="methodIdent">The method ident.</param>
        /// <param name="call">The paint call.</param>
        void ReplaceElementCallByMeasuredCall(IExpression elemAccess, int methodIdent, ref IStatement call)
        {
            System.Diagnostics.Debug.Assert(elemAccess != null, "elemAccess != null");
            System.Diagnostics.Debug.Assert(call != null, "call != null");
            // Builds start, the call, then end, all with the same element access, the literal 1
            // and methodIdent, so the measurement brackets only this element's call.
            ISequenceStatement2 s = LMHelp.CreateSequenceStatement();
            s.AddStatement(LMHelp.CreateFunctionCallStatement("VisuPerformanceMeasurementStart",
                this.DUP(elemAccess),
                LMBuilder.CreateLiteralExpression(null, 1L),
                LMBuilder.CreateLiteralExpression(null, methodIdent)));
            s.AddStatement(call);
            s.AddStatement(LMHelp.CreateFunctionCallStatement("VisuPerformanceMeasurementEnd",
                this.DUP(elemAccess),
                LMBuilder.CreateLiteralExpression(null, 1L),
                LMBuilder.CreateLiteralExpression(null, methodIdent)));
            // The ref parameter hands the wrapping sequence back in place of the original call.
            call = s;
        }

        /// <summary>
        /// Gets the method input arguments.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <returns>Enumerable of arguments.</returns>
        IEnumerable<IExpression> MethodInputArguments(Method method)
        {
            System.Diagnostics.Debug.Assert(method != null, "method != null");
            // The iterator is lazy: method.InputVariables is read each time the result is
            // enumerated, not when this method is called.
            foreach (VarInfo input in method.InputVariables)
            {
                yield return LMHelp.CreateVarExpr(input.Name);
            }
        }

        /// <summary>
        /// Gets the nth input argument.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="index">The index.</param>
        /// <returns>Input argument.</returns>
        IExpression GetNthInputArgument(Method method, int index)
        {
            System.Diagnostics.Debug.Assert(method != null, "method != null");
            // This is a linear walk over the lazily built arguments. Index 0 yields the first
            // input; a negative index, or one at or past the number of inputs, yields null.
            int i = 0;
            foreach (IExpression arg in this.MethodInputArguments(method))
            {
                if (i == index)
                    return arg;
                ++i;
            }
            return null;
        }

        /// <summary>
        /// Written from its caller (GeneratePaint) and the names the class keeps for it: the code
        /// that draws the visualisation's background (its colour, its bitmap, a dialog's opaque
        /// face) and the static shapes collected for it, before the elements paint. The flags say
        /// what is drawn (1 colour, 2 bitmap, 4 dialog); the size is the visualisation's. Nothing
        /// is drawn where there is neither background nor static shape.
        /// </summary>
        private IStatement GeneratePaintBackgroundCode(Method paintMethod)
        {
            // Only an IVisualElemList3 provides background settings; otherwise bg is null, so the
            // colour and bitmap flags stay off, the colour argument is 0 and the bitmap id is an
            // empty string.
            IBackgroundSettings bg = _context.VisualElemList is IVisualElemList3 ? ((IVisualElemList3)_context.VisualElemList).Background : null;
            long dwFlags = 0;
            if (bg != null && bg.UseBackgroundColor)
                dwFlags |= 1;
            if (bg != null && bg.UseBackgroundBitmap)
                dwFlags |= 2;
            if (_usage != VisualUsageType.Normal && _bDialogIsOpaque)
                dwFlags |= 4;
            // With no flag set and no static shape array there is nothing to draw, so the caller
            // gets an empty statement and no temporaries are declared.
            if (dwFlags == 0 && _variables.ShapeArrayVar == null)
                return LMBuilder.CreateEmptyStatement(null);

            // The three temporaries are declared on the Paint method only when drawing code is
            // generated.
            paintMethod.DeclareVariable(VarInfo.Create(TEMP_BACKGROUND_FLAGS_VAR, "DWORD"));
            paintMethod.DeclareVariable(VarInfo.Create(TEMP_POINT_VAR, _context.Identifiers.VisuStructPoint));
            paintMethod.DeclareVariable(VarInfo.Create(TEMP_BACKGROUND_VAR, _context.Identifiers.VisuStructBackgroundAndStaticElementDrawing));

            System.Drawing.Size size = _context.VisuSize;
            // An empty configured size falls back to the size calculated from the visual object.
            if (System.Drawing.Size.Empty == size)
                size = _context.VisualObject.CalculateSize();
            ISequenceStatement2 seq = LMHelp.CreateSequenceStatement();
            // The flags are assigned to a temporary at run time, and the width and height are
            // written into the point structure's iX and iY.
            seq.AddStatement(LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateVarExpr(TEMP_BACKGROUND_FLAGS_VAR), LMBuilder.CreateLiteralExpression(null, dwFlags)));
            seq.AddStatement(LMHelp.CreateAssignStatementLiteral2Compo(TEMP_POINT_VAR, "iX", LMBuilder.CreateLiteralExpression(null, (long)size.Width)));
            seq.AddStatement(LMHelp.CreateAssignStatementLiteral2Compo(TEMP_POINT_VAR, "iY", LMBuilder.CreateLiteralExpression(null, (long)size.Height)));

            // The argument order is: the Paint method's first input, the flags, the colour, the
            // bitmap id, the size point and the address of the background temporary.
            List<IExpression> args = new List<IExpression>
            {
                GetNthInputArgument(paintMethod, 0),
                LMHelp.CreateVarExpr(TEMP_BACKGROUND_FLAGS_VAR),
                LMBuilder.CreateLiteralExpression(null, (long)(bg != null ? bg.BackgroundColor : 0)),
                LMBuilder.CreateLiteralExpression(null, bg != null && bg.BackgroundBitmapId != null ? bg.BackgroundBitmapId : string.Empty),
                LMHelp.CreateVarExpr(TEMP_POINT_VAR),
                LMBuilder.CreateOperatorExpression(null, Operator.AddressOf, LMHelp.CreateVarExpr(TEMP_BACKGROUND_VAR)),
            };
            if (_variables.ShapeArrayVar == null)
            {
                // With no static shapes, the first drawing function is called with these six
                // arguments.
                seq.AddStatement(LMHelp.CreateFunctionCallStatement(_context.Identifiers.Visu_FctDrawBackgroundAndStaticElements, args.ToArray()));
            }
            else
            {
                // With static shapes the second form also gets the shapes and their count.
                args.Add(LMBuilder.CreateOperatorExpression(null, Operator.AddressOf, LMHelp.CreateVarExpr(_variables.ShapeArrayVar)));
                // ShapeArrayVarSize is held as text and parsed here; a value that is not a number
                // makes long.Parse throw while the code is generated.
                args.Add(LMBuilder.CreateLiteralExpression(null, long.Parse(_variables.ShapeArrayVarSize)));
                seq.AddStatement(LMHelp.CreateFunctionCallStatement(_context.Identifiers.Visu_FctDrawBackgroundAndStaticElements2, args.ToArray()));
            }
            // The sequence returned to GeneratePaint holds the assignments followed by the single
            // drawing call.
            return seq;
        }
    }
}
