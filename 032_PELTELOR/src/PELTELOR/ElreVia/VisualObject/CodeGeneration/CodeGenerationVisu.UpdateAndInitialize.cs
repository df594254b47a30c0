/*
 * Generates the language-model code for the visu function block's Update, SetStaticState,
 * GetSurroundingRect and Initialize methods. For each element, a VarAssignGeneratorVisitor walks
 * the element's description tree and produces assignments. These are appended to the method's
 * implementation, and the visitor's assignment values are added to the caller's usedVariables
 * list. Every element loop shares LOOP_VAR and IElemArray. CreateElementLoop builds a FOR over 0
 * to element count minus 1, CreateElementAccessInLoop indexes IElemArray with LOOP_VAR, and
 * DeclareLoopVar declares that variable in each method that gets such a loop. Initialize fills
 * IElemArray in VisualElemList order before its element loop runs, and the blob-init helper filled
 * during element initialization is read afterwards by GenerateBlobInitAssignments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
    /// <summary>
    /// Zentrale Klasse für den VisuFb-Code-Generator. Im Prinzip eine Sammlung von Hilfsroutinen,
    /// die den Code für Initialize, Update, SetStaticState und GetSurroundingRect erzeugen.
    /// </summary>
    internal partial class CodeGenerationVisu
    {
        #region Update
        /// <summary>
    	/// Code-Generator für Update-Funktion.
    	/// </summary>
        /// <param name="dynamicInstances">Bisher verwendete dynamische Instanzen die per Update-Call verwendet wurden.
        /// Diese Liste kann noch modifiziert werden.</param>
    	/// <param name="usedVariables">Aktuell verwendete Symbole während des Update-Calls. Kann modifiziert werden.</param>
        /// <param name="ElemsWithRealCoordinatePainting">Elemente, die mit realen Koordinaten zeichnen.</param>
        private void GenerateUpdate(
            FindDynamicInstancesVisitor dynamicInstances,
            List<string> usedVariables,
            List<Guid> ElemsWithRealCoordinatePainting)
        {
            Debug.Assert(dynamicInstances!=null, "dynamicInstances != null");
            Debug.Assert(usedVariables!=null, "usedVariables != null");

            // The Update method must already exist on the function block; the assert only checks
            // this in debug builds.
            Method updateMethod = _visuFb.GetMethod("Update");
            Debug.Assert(updateMethod != null, "updateMethod != null");

            if (CompilerVersions.GE_V35_8)
            {
                updateMethod.AddAttribute(CompileAttributes.ATTRIBUTE_ALLOW_EXTERNAL_VAR_IN_OUT_ACCESS);
            }

            // Every later AddStatement appends to this implementation, so the order of the calls
            // below is the order of the generated code.
            var updateMethodImpl = updateMethod.AssureImplementation(LMBuilder);

        	// The Start call with 20 is closed by the End call with the same number further down,
        	// after all per-element assignments.
        	if (Common.GenerateVisuMeasurementCode)
        	{
        		AddMethodMeasurementCall(updateMethodImpl, "VisuPerformanceMeasurementStart", 20);
        	}


            // One CallerLocation serves all elements because all their assignments go into Update.
            var caller = new CallerLocation(_visuFb, updateMethod, _varNamesHelper);


            foreach (FlatVisualElementEntry actElem in _context.AllElementsFlat)
            {
                var resultBlock = _context.DescriptionTrees.GetTypeNodeTree(actElem.Element.Identification);
                IExpression elem = _instanceNameHelp.GetArrayInstanceNameExpr(actElem.Element.InstanceName);

				// Each element gets its own source position, flagged with AnyGeneratedMethod,
				// which the visitor receives for the code it emits.
				var sp = VisualSourcePosition.GetCompilePositionForElement(actElem.ElementIndexOrID);
				sp.AnyGeneratedMethod = true;
				// A linear search of the list; the result is passed as the visitor's last
				// argument.
				bool handlesRColPainting = ElemsWithRealCoordinatePainting.Contains(actElem.Element.Identification);

                // Compared with the Initialize path, this passes false as the third argument, a
                // fixed true instead of Utilities.NeedsCenter, and no blob-init helper or
                // description tree.
                VarAssignGeneratorVisitor exprGeneratorVisitor = new VarAssignGeneratorVisitor(
                    elem, dynamicInstances.UsedDynamicInstances,
                    false, caller, true, null,
                    _context, sp,
                    null, _variables, _instanceNameHelp, actElem.Element, handlesRColPainting);
        		// The visitor collects results while walking the tree, so GetAssignments,
        		// AssignmentValues and UsingInstanceLazies are only meaningful after Accept.
        		resultBlock.Accept(exprGeneratorVisitor);

                // AddRange appends without filtering, so a symbol used by several elements appears
                // several times.
                usedVariables.AddRange(exprGeneratorVisitor.AssignmentValues);

				// This can run once for each element that uses instance lazies.
				if (exprGeneratorVisitor.UsingInstanceLazies)
				{
					updateMethod.AddAttribute(CompileAttributes.ATTRIBUTE_USESINSTANCELAZIES);
				}
                ((ISequenceStatement)updateMethodImpl).AddStatement(exprGeneratorVisitor.GetAssignments());
                ((ISequenceStatement)updateMethodImpl).AddStatement(GenerateComplexInputAssignments(actElem.Element, dynamicInstances.UsedDynamicInstances, updateMethod, sp, usedVariables));
            }

        	// Included for GE_V35_5 and later, or for the range from GE_V35_3_120 up to but not
        	// including GE_V35_4. For example, with GE_V35_3_120 set and GE_V35_4 unset, the code
        	// is emitted; with GE_V35_4 set and GE_V35_5 unset, it is not.
        	if (CompilerVersions.GE_V35_5 ||
                (CompilerVersions.GE_V35_3_120 && !CompilerVersions.GE_V35_4))
            {
                ((ISequenceStatement)updateMethodImpl).AddStatement(GenerateInputFbInitializationCode(false));
            }
            // Both the compiler flag and the visualization profile flag must be set.
            if (CompilerVersions.GE_V35_9_30 && VisualizationProfileVersions.GE_V35_9_30)
            {
                ((ISequenceStatement)updateMethodImpl).AddStatement(GenerateComplexElementInitializationCode(dynamicInstances.UsedDynamicInstances));
            }
			// The same access expression is used for the plain call and for the measured
			// replacement.
			IExpression elemAccessStmt = CreateElementAccessInLoop();
			IStatement updateCallStatement = LMHelp.CreateMethodCallStatement(elemAccessStmt, "Update");
			// ReplaceElementCallByMeasuredCall may swap updateCallStatement through ref, and the
			// loop below uses whatever statement it leaves.
			if (Common.GenerateVisuElementMeasurementCode)
			{
				ReplaceElementCallByMeasuredCall(elemAccessStmt, 20, ref updateCallStatement);
			}
        	// Ending bracket 20 here and starting bracket 21 right after makes the second
        	// measurement cover only the element loop.
        	if (Common.GenerateVisuMeasurementCode)
        	{
				AddMethodMeasurementCall(updateMethodImpl, "VisuPerformanceMeasurementEnd", 20);
			}
        	if (Common.GenerateVisuMeasurementCode)
        	{
				AddMethodMeasurementCall(updateMethodImpl, "VisuPerformanceMeasurementStart", 21);
			}

            ((ISequenceStatement)updateMethodImpl).AddStatement(CreateElementLoop(updateCallStatement));

            // Without this declaration, the loop added above would reference an undeclared
            // LOOP_VAR.
            DeclareLoopVar(updateMethod);

        	if (Common.GenerateVisuMeasurementCode)
        	{
        		AddMethodMeasurementCall(updateMethodImpl, "VisuPerformanceMeasurementEnd", 21);
        	}
        }

        /// <summary>
        /// Erzeugt die Zuweisungen für die komplexen Eingänge eines Elements.
        /// </summary>
		private IStatement GenerateComplexInputAssignments(
			IVisualElem elem,
			DynamicInstancesList_Base dynamicInstances,
			Method method,
			VisualSourcePosition sourcePos,
			List<string> usedVariables)
        {
            Debug.Assert(elem!=null, "elem != null");
            Debug.Assert(dynamicInstances!=null, "dynamicInstances != null");
            Debug.Assert(method!=null, "method != null");
            Debug.Assert(sourcePos != null, "sourcePos != null");
			Debug.Assert(usedVariables != null, "usedVariables != null");
            // All complex-input assignments of the element are collected in this one sequence; it
            // stays empty when the element has no complex inputs.
            ISequenceStatement2 assign = LMHelp.CreateSequenceStatement();

            IComplexInput[] complexVars = Utilities.GetInputConfiguration(elem, _context.DescriptionTrees).ComplexInputs;

            // The CallerLocation is built for the method passed in, so this helper can serve
            // methods other than Update.
            var caller = new CallerLocation(_visuFb, method, _varNamesHelper);

            foreach (IComplexInput t in complexVars)
            {
                // The target is this element's complex-input instance for the input's
                // implementation name, reached through the GenInp variable.
                IExpression compInputInstanceExpr = _inputsGeneration.CreatedComplexInputInstances.CreateInstanceAccess(
                    LMHelp.CreateVarExpr("GenInp")
                    , elem.Identification, t.ImplementationName);

				var code = t.DescriptionTree;

                // No dynamic instance list is passed, the third argument is true, and the input's
                // own description tree is passed as code.
                VarAssignGeneratorVisitor exprGeneratorVisitor = new VarAssignGeneratorVisitor(
                    compInputInstanceExpr,
                    null, true, caller, true, null,
                    _context, sourcePos,
                    code, _variables, _instanceNameHelp, elem, false);
                code.Accept(exprGeneratorVisitor);

				if (exprGeneratorVisitor.UsingInstanceLazies)
				{
					// The attribute goes on the method passed in, not always on Update.
					method.AddAttribute(CompileAttributes.ATTRIBUTE_USESINSTANCELAZIES);
				}
                assign.AddStatement(exprGeneratorVisitor.GetAssignments());
				// These values add to those the caller already appended for the element itself.
				usedVariables.AddRange(exprGeneratorVisitor.AssignmentValues);
            }

            return assign;
        }
        #endregion//Update

        #region SetStaticState
        /// <summary>
        /// Code-Generator für Methode SetStaticState.<br/>
		/// Ruft SetStaticState für alle Elemente auf.
        /// </summary>
        private void GenerateSetStaticState()
        {
            // No per-element code is generated; the method is only a loop that calls
            // SetStaticState on every IElemArray entry.
            Method setStaticStateMethod = _visuFb.GetMethod("SetStaticState");
            Debug.Assert(setStaticStateMethod != null, "method != null");

            // LOOP_VAR must be declared here because the loop built next uses it.
            DeclareLoopVar(setStaticStateMethod);
            IStatement callElemSetStaticState = LMHelp.CreateMethodCallStatement(CreateElementAccessInLoop(), "SetStaticState");
            ISequenceStatement2 setStaticStateMethodImpl = setStaticStateMethod.AssureImplementation(LMBuilder);
            setStaticStateMethodImpl.AddStatement(CreateElementLoop(callElemSetStaticState));
        }
        #endregion

        #region GetSurroundingRect
        /// <summary>
        /// Code-Generator für Methode GetSurroundingRect.<br/>
        /// Berechnet das umschließende Rechteck aller Elemente.
        /// </summary>
        private void GenerateGetSurroundingRect()
        {
            Method getSurroundingRectMethod = _visuFb.GetMethod("GetSurroundingRect");
            Debug.Assert(getSurroundingRectMethod != null, "method != null");

            // The generated call receives ADR(IElemArray) and the element count as a literal. For
            // example, 5 elements give the arguments ADR(IElemArray), 5.
            IExpression arrayExpr = LMHelp.CreateVarExpr("IElemArray");
            IExpression statement = LMHelp.CreateFunctionCallExpression(
                _context.Identifiers.VisuFctCalculateSurroundingSimpleRectOfElemArray,
                LMBuilder.CreateOperatorExpression(null, Operator.AddressOfOperator, arrayExpr),
                LMBuilder.CreateLiteralExpression(null, _context.VisualElemList.Count));


            // In structured text, assigning to the method's own name sets its return value.
            IStatement assign = LMBuilder.CreateAssignmentStatement(
                null,
                LMHelp.CreateVarExpr("GetSurroundingRect"),
                statement);

            ISequenceStatement2 getSurroundingRectMethodImpl = getSurroundingRectMethod.AssureImplementation(LMBuilder);
            getSurroundingRectMethodImpl.AddStatement(assign);
        }
        #endregion

        #region Erzeugung von Elementschleifen
		/// <summary>
		/// Erzeuge die lokale Laufvariable.
		/// </summary>
		private void DeclareLoopVar(GeneralPOU pou)
		{
			// The variable is INT, so the loop bounds built by CreateElementLoop have to fit in
			// the INT range.
			pou.DeclareVariable(VarInfo.Create(LOOP_VAR, "INT"));
		}

		/// <summary>
		/// Erzeugt eine neue Elementeschleife.<br/>
		/// Die Schleife wird dabei über alle Elemente gezogen.
		/// </summary>
		/// <param name="controlled">Anweisung, die in der Schleife ausgeführt wird.
		/// Als Laufvariable wird <see cref="LOOP_VAR"/> verwendet.</param>
		/// <returns>Komplette Schleife.</returns>
		private IForStatement CreateElementLoop(IStatement controlled)
		{
			Debug.Assert(controlled!=null,"controlled != null");

			// FOR bounds are inclusive. For example, 3 elements give 0 TO 2; with no elements the
			// upper bound is -1, and the loop body never runs.
			return CreateRangeElementLoop(
				controlled,
				LMBuilder.CreateLiteralExpression(null, 0),
				LMBuilder.CreateLiteralExpression(null, _context.VisualElemList.Count-1),
				LMHelp.Value_1_Literal );
		}

		/// <summary>
		/// Erzeugt eine neue Elementeschleife über einen Bereich.
		/// </summary>
		/// <param name="controlled">Siehe <see cref="CreateElementLoop"/></param>
		/// <param name="startIndex">Startindex.</param>
		/// <param name="uptoIndex">End-Index.</param>
		/// <returns>Komplette Schleife mit Schrittweite 1.</returns>
		private IForStatement CreateRangeElementLoop(IStatement controlled, int startIndex, int uptoIndex)
		{
			Debug.Assert(controlled!=null,"controlled != null");

			// Convenience overload with a fixed step of 1.
			return CreateRangeElementLoop(controlled, startIndex, uptoIndex, 1);

		}

		/// <summary>
		/// Erzeugt eine neue Elementeschleife über einen Bereich.
		/// </summary>
		/// <param name="controlled">Siehe <see cref="CreateElementLoop"/></param>
		/// <param name="startIndex">Startindex.</param>
		/// <param name="uptoIndex">End-Index.</param>
		/// <param name="by">Schrittweite</param>
		/// <returns>Komplette Schleife.</returns>
		private IForStatement CreateRangeElementLoop(IStatement controlled, int startIndex, int uptoIndex, int by)
		{
			Debug.Assert(controlled!=null,"controlled != null");

			// Wraps the integer bounds and step in literal expressions and delegates to the
			// expression overload.
			return CreateRangeElementLoop(
				controlled,
				LMBuilder.CreateLiteralExpression(null, startIndex),
				LMBuilder.CreateLiteralExpression(null, uptoIndex),
				LMBuilder.CreateLiteralExpression(null, by)  );
		}

		/// <summary>
		/// Erzeugt eine neue Elementeschleife.
		/// </summary>
		/// <param name="controlled">Siehe <see cref="CreateElementLoop"/></param>
		/// <param name="startIndex">Startindex.</param>
		/// <param name="uptoIndex">End-Index.</param>
		/// <param name="by">Schrittweite</param>
		/// <returns>Komplette Schleife</returns>
		private IForStatement CreateRangeElementLoop(IStatement  controlled, IExpression  startIndex,
			IExpression  uptoIndex, IExpression by)
		{
			Debug.Assert(controlled != null, "controlled != null");
			Debug.Assert(startIndex != null, "startIndex != null");
			Debug.Assert(uptoIndex != null, "uptoIndex != null");

			// The loop is built as LOOP_VAR := startIndex TO uptoIndex BY by, around the
			// controlled statement.
			IAssignmentExpression var = LMBuilder.CreateAssignmentExpression(null,LMHelp.CreateVarExpr(LOOP_VAR), startIndex);
			return  LMBuilder.CreateForStatement(null, var, uptoIndex, by, controlled);
		}

		/// <summary>
		/// Erzeuge einen indizierten Zugriff auf <c>IElemArray</c> passend zum Schleifen-Index.
		/// </summary>
		/// <returns>Zugriff auf Array mit der lokalen Laufvariable.</returns>
		private IExpression CreateElementAccessInLoop()
		{
			// This expression is only valid inside a loop from CreateElementLoop, whose LOOP_VAR
			// it indexes.
			return LMHelp.CreateVariableArrayAccess("IElemArray", LOOP_VAR);
		}
		#endregion

		/// <summary>
		/// Dupliziert einen Ausdruck.
		/// </summary>
		private T DUP<T>(T arg) where T : IExprement
		{
			// Delegates to LMHelp.Duplicate and keeps the static type T.
			return LMHelp.Duplicate<T>(arg);
		}

		/// <summary>
		/// Erzeugt Code für Methode Initialize.
		/// </summary>
		/// <param name="dynamicInstances">Bisher verwendete dynamische Instanzen.
		/// Diese Liste kann noch modifiziert werden.</param>
		/// <param name="usedVariables">Aktuell verwendete Symbole. Kann modifiziert werden.</param>
		/// <param name="framesCounter">Hilfsobjekt zum Zählen der Elemente in Frames.</param>
		private void GenerateInit(FindDynamicInstancesVisitor dynamicInstances,
			List<string> usedVariables, FramesMaximalElementCounterHelp framesCounter)
		{
			Debug.Assert(dynamicInstances != null, "dynamicInstances != null");
			Debug.Assert(usedVariables!=null, "usedVariables != null");
			Debug.Assert(framesCounter!=null, "framesCounter != null");

			// Duplicate instance names are checked before any code is built, and the resulting
			// messages become the first statement of Initialize.
			var errors = new ErrorHelper(this);

			errors.CheckForDuplicateInstanceNames();

			Method initMethod = _visuFb.GetMethod("Initialize");
			Debug.Assert(initMethod != null, "initMethod != null");

			var initMethodImpl = initMethod.AssureImplementation(LMBuilder);

			initMethodImpl.AddStatement(errors.GetErrorMessages());
			initMethodImpl.AddStatement(GenerateAllocateClientDataCode());

			initMethodImpl.AddStatement(
				LMBuilder.CreateAssignmentStatement(
				null,
				LMHelp.CreateVarExpr(_variables.InitializationVar),
				LMBuilder.CreateLiteralExpression(null, false)));

			// Takes the name of the first variable declared on Initialize; First() throws
			// InvalidOperationException if Initialize declares none.
			initMethodImpl.AddStatement(
				LMBuilder.CreateAssignmentStatement(
				null,
				LMHelp.CreateVarExpr(_variables.ParentVisuVar),
				LMHelp.CreateVarExpr(initMethod.Variables.First().name)));


			initMethodImpl.AddStatement(
				LMBuilder.CreateAssignmentStatement(
				null,
				LMHelp.CreateVarExpr(_variables.LastFoundVersionVar),
				LMHelp.CreateFunctionCallExpression("GetInitializeVersion")));


			// Collects element ids for the ElemIdArray variable; the variable is declared later in
			// GenerateBlobInitAssignments.
			var blobinitElemIds = new VisuBlobElemIdInitialization(LMHelp, "ElemIdArray");

			// Index i is both the IElemArray slot and the later loop index. For example, the third
			// element in VisualElemList is stored in IElemArray[2].
			for (int i = 0; i < _context.VisualElemList.Count; ++i)
			{
				var ve = _context.VisualElemList[i];

				initMethodImpl.AddStatement(
					LMBuilder.CreateAssignmentStatement(
					null,
					LMHelp.CreateLiteralArrayAccess("IElemArray", i),
					_instanceNameHelp.GetArrayInstanceNameExpr(ve.InstanceName)));

				// The antialiasing flag is set only when GE_V35_12 is set, the context reports
				// inactive antialiasing, and this element index is marked inactive.
				if (CompilerVersions.GE_V35_12 &&
					_context.InactiveAntialiasing &&
					IsAntialiasingInactive(i))
				{
					initMethodImpl.AddStatement(
						LMBuilder.CreateAssignmentStatement(
						null,
						LMHelp.CreateLiteralArrayAccess("_axGenAntialisingInactive", i),
						LMBuilder.CreateLiteralExpression(null, true)));
				}
				// Elements that do not implement IVisualElem6 add no id.
				if (ve is IVisualElem6)
				{
					blobinitElemIds.AddElemId(((IVisualElem6)ve).Id);
				}
				// Any check messages for the element are appended directly into Initialize, after
				// its IElemArray assignment.
				CompileWarningsForVisuElements(ve, initMethodImpl, _context.VisualObject);
			}

			// The cast throws InvalidCastException if MultipleUsages is of another type.
			var multipleUsages = (MultipleUsageInstances)dynamicInstances.UsedDynamicInstances.MultipleUsages;

			initMethodImpl.AddStatement(multipleUsages.GetAssignments());

			// blobinit is filled during GenerateElementInitializationCode and read afterwards by
			// GenerateBlobInitAssignments, so this call order must be kept.
			var blobinit = new VisuBlobInitInitialization(_context);
			initMethodImpl.AddStatement(GenerateElementInitializationCode(
				initMethod, dynamicInstances, usedVariables, framesCounter,
				blobinit));
			initMethodImpl.AddStatement(GenerateInputFbInitializationCode(true));
			initMethodImpl.AddStatement(GenerateComplexElementInitializationCode(dynamicInstances.UsedDynamicInstances));
			initMethodImpl.AddStatement(GenerateNestedElementInitializations(dynamicInstances.UsedDynamicInstances.NestedElements));
			initMethodImpl.AddStatement(GenerateAssignElementNumbersCode());

			// Despite the variable name, this calls each element's Initialize and passes THIS^.
			var callElemSetStaticState = LMHelp.CreateMethodCallStatement(CreateElementAccessInLoop(), "Initialize", LMHelp.ThisDeref);
			// Starts as an empty statement; GenerateBlobInitAssignments may replace it through ref
			// with per-iteration code, which then runs in the loop after each element's
			// Initialize.
			IStatement invariantStmt = LMBuilder.CreateEmptyStatement(null);
			initMethodImpl.AddStatement(
				GenerateBlobInitAssignments(initMethod, blobinit, blobinitElemIds,
				dynamicInstances.UsedDynamicInstances.NestedElements, ref invariantStmt));

			DeclareLoopVar(initMethod);
			initMethodImpl.AddStatement(CreateElementLoop(
				LMHelp.CreateSequenceStatement(callElemSetStaticState,invariantStmt)));

			// The frame counter variable is declared and initialized only when the helper reports
			// it as needed.
			if (framesCounter.Necessary())
			{
				_visuFb.DeclareVariable(framesCounter.GetDeclaration());
				initMethodImpl.AddStatement(
					framesCounter.GetInitializationCode(_context.Identifiers, _instanceNameHelp));
			}
			// The after-initialize code is added last, after the element loop.
			var afterInit = new AfterInitializeHelper(this);
			initMethodImpl.AddStatement(afterInit.MethodCode);
		}

		private void CompileWarningsForVisuElements(IVisualElem elem, ISequenceStatement2 code, VisualObject visObj)
		{
			// If the element type is not found or does not implement
			// IVisualElementIdentification5, id5 is null and no checks run.
			var id5 = APEnvironment.VisualElementRepository.FindInstalledElement(elem.TypeName) as IVisualElementIdentification5;
			// Checks are numbered from 1 and read until the first missing number. For example,
			// with additionalcheck1, 2 and 4, only 1 and 2 are run.
			if (id5 != null && id5.HasAttribute("additionalcheck1"))
			{
				int checkIndex = 1;
				while (true)
				{
					var att = "additionalcheck" + checkIndex.ToString();
					if (!id5.HasAttribute(att))
					{
						break;
					}
					var attValue = id5.GetAttributeValue(att);
					// Values with fewer than three ';'-separated parts are skipped. The first part
					// is parsed as a Guid, while the whole value goes to Initialize.
					var split = attValue.Split(';');
					if (split.Length >= 3)
					{
						IVisualElemAdditionalCheck obj = null;
						bool createSucceeded = true;
						try
						{
							// new Guid throws on a malformed first part; the catch also covers
							// failures while creating the check object, and in both cases only an
							// information message is issued.
							obj = APEnvironment.CreateVisualElemAdditionalCheck(new Guid(split[0]));
						}
						catch(Exception)
						{
							createSucceeded = false;
							APEnvironment.MessageService.Information(Strings.VisuElem_WrongGuidInAttribute, "VisualObject_VisuElem_WrongGuidInAttribute_Info", new object[0]);
						}
						if (createSucceeded)
						{
							obj.Initialize(attValue, elem, visObj);
							// A null result means the check found nothing to report.
							IMessage msg = obj.Check();
							if (msg != null)
							{
								// The compiler message is attached to an empty statement at the
								// message's position, and that statement is then added to
								// Initialize.
								var statement = LMBuilder.CreateEmptyStatement(null);
								IExprementPosition exprpos = LMBuilder.CreateExprementPosition(msg.Position);
								LMBuilder.CreateCompilerMessage(exprpos, statement, msg.Text, msg.Severity, ShowAttribute.ShowAccess);
								code.AddStatement(statement);
							}
						}
					}
					checkIndex++;
				}
			}
		}

		private IStatement GenerateElementInitializationCode(
			Method initMethod,
			FindDynamicInstancesVisitor dynamicInstances,
			List<string> usedVariables,
			FramesMaximalElementCounterHelp framesCounter,
			VisuBlobInitInitialization blobinit)
		{
			var initializations = LMHelp.CreateSequenceStatement();
			if (CompilerVersions.GE_V35_9)
			{
				if (CompilerVersions.GE_V35_12)
				{
					_context.SetImplicitStatement(initializations, true);
				}
				else
				{
					initializations.AddStatement(LMBuilder.CreatePragmaStatement2(null, "implicit on"));
				}
			}
			// Starting at -1 and incrementing first gives the first element number 0, matching its
			// position in AllElementsFlat.
			int i = -1;
			CallerLocation caller = new CallerLocation(_visuFb, initMethod, _varNamesHelper);
			foreach (FlatVisualElementEntry elem in _context.AllElementsFlat)
			{
				i++;
				IExpression elem2 = _instanceNameHelp.GetArrayInstanceNameExpr(elem.Element.InstanceName);
				ITypeNodeTree code = _context.DescriptionTrees.GetTypeNodeTree(elem.Element.Identification);
				// The blob-init helper records assignments against this element number while the
				// visitor runs.
				blobinit.CurrentElementNumber = i;
				var sp = VisualSourcePosition.GetCompilePositionForElement(elem.ElementIndexOrID);
				sp.AnyGeneratedMethod = true;
				// Unlike Update, this passes true as the third argument, NeedsCenter for the
				// description tree, the blob-init helper and the tree itself.
				VarAssignGeneratorVisitor exprGeneratorVisitor = new VarAssignGeneratorVisitor(elem2,
					dynamicInstances.UsedDynamicInstances, true, caller, Utilities.NeedsCenter(code), blobinit,
					_context, sp, code, _variables, _instanceNameHelp, elem.Element, false);
				code.Accept(exprGeneratorVisitor);
				// Initialize collects AssignmentValuesInit rather than AssignmentValues.
				usedVariables.AddRange(exprGeneratorVisitor.AssignmentValuesInit);
				if (exprGeneratorVisitor.UsingInstanceLazies)
				{
					initMethod.AddAttribute(CompileAttributes.ATTRIBUTE_USESINSTANCELAZIES);
				}
				initializations.AddStatement(exprGeneratorVisitor.GetAssignments());
				initializations.AddStatement(GenerateAdditionalInitCode(dynamicInstances, elem.Element, _instanceNameHelp.GetArrayInstanceName(elem.Element.InstanceName), code));
				// Every element is counted; GenerateInit later asks the counter whether its
				// variable is needed.
				framesCounter.AddElement(elem.Element);
			}

			if (CompilerVersions.GE_V35_9)
			{
				if (CompilerVersions.GE_V35_12)
				{
					_context.SetImplicitStatement(initializations, false);
				}
				else
				{
					initializations.AddStatement(LMBuilder.CreatePragmaStatement2(null, "implicit off"));
				}
			}
			return initializations;
		}

		/// <summary>
		/// Erzeugt die Zuweisungen der Blob-Initialisierung und deklariert die zugehörigen Variablen.
		/// </summary>
		private IStatement GenerateBlobInitAssignments(
			Method initMethod, VisuBlobInitInitialization blobinit,
			VisuBlobElemIdInitialization blobinitElemIds,
			IEnumerable<NestedElementChildInfo> nestedElemInfo,
			ref IStatement optCodeForLoop)
		{
			Debug.Assert(initMethod!=null, "initMethod != null");
			Debug.Assert(blobinit!=null, "blobinit != null");
			Debug.Assert(blobinitElemIds!=null, "blobinitElemIds != null");
			Debug.Assert(nestedElemInfo != null, "nestedElemInfo != null");

			// These declarations are made even when blobinit is empty.
			_visuFb.DeclareVariables(blobinit.GetVariableDeclaration());
			_visuFb.DeclareVariable(blobinitElemIds.GetVariableDeclaration());
			foreach (var nestedEntry in nestedElemInfo)
			{
				// Nested entries without element ids are skipped; the cast throws if
				// BlobInitElemIds is of another type.
				if (nestedEntry.BlobInitElemIds != null)
				{
					_visuFb.DeclareVariable(((VisuBlobElemIdInitialization)nestedEntry.BlobInitElemIds).GetVariableDeclaration());
				}
			}
			var blobInitAssignments = LMHelp.CreateSequenceStatement();

			// When blobinit is empty, an empty sequence is returned and optCodeForLoop keeps the
			// caller's empty statement.
			if (!blobinit.Empty)
			{
				initMethod.DeclareVariable(VarInfo.Create("_visu_elementinfo_locvar",
					_context.Identifiers.Visu_StructElementInfo));

				// Without nested elements, GenerateAssignment splits the work: the per-element
				// part indexed by LOOP_VAR goes to optCodeForLoop, and the direct part is added
				// here.
				if( nestedElemInfo.IsEmpty() )
				{
					IStatement directAssign;
					optCodeForLoop = blobinit.GenerateAssignment(LMHelp.CreateVarExpr("IElemArray"),
																 LMHelp.CreateVarExpr(LOOP_VAR),
																 LMHelp.CreateVarExpr("_visu_elementinfo_locvar"), 0,
																 out directAssign);
					blobInitAssignments.AddStatement(directAssign);
				}
				else
				{
					// Add throws ArgumentException if two nested entries share an identification.
					var nestedInfoDict = new Dictionary<Guid, NestedElementChildInfo>();
					foreach (var nestedEntry in nestedElemInfo)
					{
						nestedInfoDict.Add(nestedEntry.NestedElement.Identification, nestedEntry);
					}
					{
						var elementInstances = Utilities.VisualElemList2Array(_context.VisualElemList);
						{
							int outInitIndex;
							IStatement invariantStmt;
							// With nested elements, the recursive generation starts at index 0
							// over all element instances, and optCodeForLoop stays unchanged.
							blobInitAssignments.AddStatement(GenerateBlobInitCodeRecursive(0, elementInstances,
								LMHelp.CreateVarExpr("IElemArray"), blobinit,
								nestedInfoDict, true, out outInitIndex, out invariantStmt));
							Debug.Assert(invariantStmt != null, "invariantStmt != null");

							// Inserting at position 0 makes the invariant statement run before the
							// recursive assignments.
							blobInitAssignments.InsertStatement(0, invariantStmt);
						}
					}
				}
			}
			return blobInitAssignments;
		}
	}
}
