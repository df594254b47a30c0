using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Object;
using PELTELOR.ElreVia.ImagePoolInterface;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.TextListServices;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.NestedElements;
using PELTELOR.ElreVia.VisualObject.Declarations;
using static PELTELOR.ElreVia.VisualObject.CodeGeneration.Attributes;
using PELTELOR.ElreVia.VisualObject.DynamicInit;
using PELTELOR.ElreVia.StatementVisitor;
using VisualElemRepository;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	internal partial class CodeGenerationVisu
	{
		/// <param name="numInitialized">out-Parameter: the number of visual elements initialized (top-level and nested ones)</param>
		/// <param name="topLevel">true, if 'elements' are visu elements of top level, otherwise false (no top level)</param>
		/// <param name="invariantStmt">Part of the generated code that is invariant and could be moved outside of the loop. So far only used at top level</param>
		IStatement GenerateBlobInitCodeRecursive(int loopStartIndex, IVisualElem[] elements, IExpression itfArray, 
			VisuBlobInitInitialization blobinit, Dictionary<Guid, NestedElementChildInfo> dictNestedElems, bool topLevel, out int numInitialized,
			out IStatement invariantStmt)
		{
			Debug.Assert(elements != null, "elements != null");
			Debug.Assert(blobinit != null, "blobinit != null");
			Debug.Assert(dictNestedElems != null, "dictNestedElems != null");

			var loopCount = loopStartIndex;

			// we need to remember insides of a loop to combine initialization in one loop if more than one elements are grouped.
			// Even more nasty: we might have to return to a loop after initialization of a nested element!!!!!!
			// That means we need a look-ahead to check if we have to proceed after recursing into a nested element!
			IVisualElem5 nestedElem;
			IVisualElem[] nestedElems;
			var i = 0;
			var afterNestedElem = false;

			// 'numInitialized' determines from the outside, if at least one element had to be initialized.
			// This must not depend on the loop callback because the loop might get optimized away even 
			// if there have been elements to initialize. 
			numInitialized = 0;

			int initializedTopLevelElements = 0;

			invariantStmt = LMBuilder.CreateEmptyStatement();

			IExpression compVariable = LMHelp.CreateVarExpr(LOOP_VAR);
			IExpression elemInfoVariable = LMHelp.CreateVarExpr("_visu_elementinfo_locvar");
			
			ISequenceStatement2 seq = LMHelp.CreateSequenceStatement();
			
			// Each pass of this loop turns one run of plain elements into a single for-loop and
			// then, if the run stopped at a nested element, recurses into that element's children.
			// The afterNestedElem flag carries over to the next pass so the nested element itself
			// is counted in the following run without recursing into it a second time.
			while (i < elements.Length)
			{
				// At top level the index starts at zero and counts only what has been advanced at
				// this level. In nested calls it is offset by loopStartIndex.
				int elemIndex = topLevel ? initializedTopLevelElements : loopStartIndex + initializedTopLevelElements;

				IStatement assignStatement = blobinit.GenerateAssignment(
					DUP(itfArray), 
					DUP(compVariable),
					DUP(elemInfoVariable),
					elemIndex,
					out invariantStmt);

				nestedElem = null;
				nestedElems = null;
				
				int groupCount = 0;

				for(; i < elements.Length; i++)
				{
					// A nested element ends the current run unless it is the one just recursed
					// into. It is left unconsumed, so the next pass counts it with afterNestedElem
					// set.
					if(Utilities.IsNestedElement(elements[i], out nestedElem, out nestedElems))
					{
						if(!afterNestedElem)
						{
							break;
						}
					}
					
					groupCount++;

					// Clearing nestedElems here keeps the check after the loop from recursing
					// again for the nested element whose children were already generated.
					if(afterNestedElem)
					{
						nestedElems = null;   // Don't call the recursion after the nested element, this has been done before already
					}

				    // Only the first element of a run may be the already handled nested element. A
				    // later nested element breaks the run again.
				    afterNestedElem = false;
				}

				numInitialized += groupCount;

				if(groupCount > 0)
				{
					// The range is inclusive. With loopCount 3 and groupCount 4, the loop covers
					// elements 3..6 and loopCount then becomes 7.
					IForStatement loop = CreateRangeElementLoop(assignStatement, loopCount, loopCount + groupCount - 1); // the for-loop over visual elements
					seq.AddStatement(loop);

					loopCount += groupCount;
				}

				if(nestedElems != null)
				{
					Debug.Assert(nestedElem != null, "nestedElem != null");

					// The dictionary indexer throws KeyNotFoundException if the nested element has
					// no entry, so every nested element reached here must have been registered
					// beforehand.
					var nestedChildrenInfo = dictNestedElems[nestedElem.Identification];
					Debug.Assert(nestedChildrenInfo != null, "childrenInfo != null");

					IStatement invariantNestedStmt;
					int nestedNumInitialized;
					seq.AddStatement(GenerateBlobInitCodeRecursive(
						loopCount,
						nestedElems,
						LMHelp.CreateVarExpr(nestedChildrenInfo.InterfaceArrayName),
						blobinit,
						dictNestedElems,
						false,
						out nestedNumInitialized,
						out invariantNestedStmt
						));

					// Children initialized by the recursion shift the element index and loop range
					// for the elements that follow at this level.
					initializedTopLevelElements += nestedNumInitialized;
					numInitialized += nestedNumInitialized;
					loopCount += nestedNumInitialized;

					afterNestedElem = true;
				}
			}

			return seq;
		}
		
		IStatement GenerateAssignElementNumbersCode()
		{
			IExpression first = LMBuilder.CreateOperatorExpression(null, Operator.GetAdr, (IExpression)LMHelp.CreateVarExpr("IElemArray"));

			// The element count passed is that of the top-level list, matching the bounds of
			// IElemArray.
			IExpression second = LMBuilder.CreateLiteralExpression(null, _context.VisualElemList.Count);
			IExpression third = LMBuilder.CreateLiteralExpression(null, 0);

			return LMHelp.CreateFunctionCallStatement(_context.Identifiers.Visu_FctAssignElemNumbers, first, second, third);
		}
		
		IStatement GenerateNestedElementInitializations(IEnumerable<NestedElementChildInfo> nestedElementChildInfo)
		{
			Debug.Assert(nestedElementChildInfo != null, "nestedElementChildInfo != null");
			ISequenceStatement2 seq = LMHelp.CreateSequenceStatement();

			bool first = true;

			foreach (NestedElementChildInfo childInfo in nestedElementChildInfo)
			{
				if (first)
				{
					// The implicit on/off bracket is emitted only when at least one child info
					// exists, which is why the opening is tied to the first iteration and the
					// closing to !first.
					if (CompilerVersions.GE_V35_12)
						_context.SetImplicitStatement(seq, true);
					else
						seq.AddStatement(LMBuilder.CreatePragmaStatement2(null, "implicit on"));

					first = false;
				}

				// initialize interface with all child instance names ...
				int i = 0;
				// The literal index i follows the order of ChildInstanceNames. Three children fill
				// indices 0..2, and iCount below is then set to 3.
				foreach (string childName in childInfo.ChildInstanceNames)
				{
					IExpression assignArray = _instanceNameHelp.GetArrayInstanceNameExpr(childName);
					// non-constant array indexing not yet supported by overrun detection !!!
					IExpression pElemInstancesExpr = LMHelp.CreateLiteralArrayAccess(childInfo.InterfaceArrayName, i); 

					seq.AddStatement(LMBuilder.CreateAssignmentStatement(null, pElemInstancesExpr, assignArray));
					i++;
				}

				// initialize nested visualization info
				IExpression nestedInstance = _instanceNameHelp.GetArrayInstanceNameExpr(childInfo.NestedElement.InstanceName);
				IExpression rdStructExpr = LMBuilder.CreateCompoAccessExpression(null, nestedInstance, LMHelp.CreateVarExpr(childInfo.ChildrenStructureVarName));
				IExpression pReferencesExpr = LMBuilder.CreateCompoAccessExpression(null, rdStructExpr, LMHelp.CreateVarExpr("pReferences"));
				// pReferences and pElemIds point at the interface array and element id variable of
				// this child info, so both must be declared under exactly these names.
				seq.AddStatement(LMHelp.CreateAddressAssignStatment(pReferencesExpr, LMHelp.CreateVarExpr(childInfo.InterfaceArrayName), false));

				IExpression pElemIdsExpr = LMBuilder.CreateCompoAccessExpression(null, DUP(rdStructExpr), LMHelp.CreateVarExpr("pElemIds"));
				seq.AddStatement(LMHelp.CreateAddressAssignStatment(pElemIdsExpr, LMHelp.CreateVarExpr(childInfo.ChildrenElemIdsVarName), false));


				IExpression iCountExpr = LMBuilder.CreateCompoAccessExpression(null, DUP(rdStructExpr), LMHelp.CreateVarExpr("iCount"));
				seq.AddStatement(LMBuilder.CreateAssignmentStatement(null, iCountExpr, LMBuilder.CreateLiteralExpression(null, childInfo.ChildInstanceNames.Count)));
			}

			if (!first)
			{
				if (CompilerVersions.GE_V35_12)
					_context.SetImplicitStatement(seq, false);
				else
					seq.AddStatement(LMBuilder.CreatePragmaStatement2(null, "implicit off"));
			}

			return seq;
		}
		
		IStatement GenerateInputFbInitializationCode(bool bWithInitCall)
		{
			ISequenceStatement2 seq = LMHelp.CreateSequenceStatement();

			if (bWithInitCall)
			{
				IVariableExpression2 varGenInput = LMHelp.CreateVarExpr("GenInp");
				IStatement initCall = LMHelp.CreateMethodCallStatement(varGenInput, "Initialize", LMBuilder.CreateThisExpression());
				seq.AddStatement(initCall);
			}

			if (_context.InterfaceInfo != null && _context.InterfaceInfo.Variables != null)
			{
				// now for redirected variables
				foreach (VarInfo varInfo in _context.InterfaceInfo.Variables)
				{
					if (_context.InterfaceInfo.IsRedirectedVariable(varInfo))  // redirected variable
					{
						// Only redirected variables receive the address assignment. All other
						// interface variables are left untouched.
						seq.AddStatement(LMHelp.CreateAssignStatementVar2Compo("GenInp", varInfo.name, varInfo.name, Operator.Adr));
					}
				}
			}

			return seq;
		}

		/// <summary>
		/// Generates code for the initialization of complex elements
		/// </summary>
		IStatement GenerateComplexElementInitializationCode(DynamicInstancesList_Base dynamicInstances)
		{
			Debug.Assert(dynamicInstances != null, "dynamicInstances != null");
			ISequenceStatement2 seq = LMHelp.CreateSequenceStatement();

			if (_context.InterfaceInfo != null && _context.InterfaceInfo.VariablesWithVarInOutAsPointer != null)
			{				
				foreach (FlatVisualElementEntry entry in _context.AllElementsFlat)
				{
					string[] generalyDynamicInstances = dynamicInstances.GetComplexInitInstances(entry.Element);

					if (generalyDynamicInstances != null && generalyDynamicInstances.Length > 0)
					{
						foreach (string instanceName in generalyDynamicInstances)
						{
							if (!string.IsNullOrEmpty(instanceName))
							{
								foreach (VarInfo varInfo in _context.InterfaceInfo.VariablesWithVarInOutAsPointer)
								{
									// The address of each redirected variable is assigned into
									// every complex-init instance of every element.
									if (_context.InterfaceInfo.IsRedirectedVariable(varInfo))
									{
										// element[5].pInput := ADR(input_counter1);	// we need this for "FB_Counter"							
										seq.AddStatement(LMHelp.CreateAssignStatementVar2Compo(instanceName, varInfo.name, varInfo.name, Operator.Adr));
									}
								}
							}
						}
					}
				}
			}

			return seq;
		}

		IStatement GenerateAdditionalInitCode(
			FindDynamicInstancesVisitor dynamicInstances,
			IVisualElem elem,
			string elemInstance,
			ITypeNodeTree descriptionTree)
		{
			Debug.Assert(dynamicInstances != null, "dynamicInstances != null");
			Debug.Assert(elem != null, "elem != null");
			Debug.Assert(elemInstance != null, "elemInstance != null");
			Debug.Assert(descriptionTree != null, "descriptionTree != null");

			List<IAdditionalGeneration> additionalGeneration = new List<IAdditionalGeneration>(2)
			{
				new InputTypeNodeInitialisationGenerator()
			};

			if (dynamicInstances.UsedDynamicInstances.HasComplexInitInstances())
				additionalGeneration.Add(new ComplexElementInitializationGenerator());
			
			AdditionalCodeGeneratorVisitor visitor = new AdditionalCodeGeneratorVisitor(_context, elem, elemInstance, additionalGeneration, dynamicInstances.UsedDynamicInstances);
			descriptionTree.Accept(visitor);

			var resultStringBuilder = new System.Text.StringBuilder();

			foreach (string genExpr in visitor.GeneratedExpressions)
				resultStringBuilder.Append(genExpr);

			// An empty StringBuilder means no generator produced text, and an empty statement is
			// returned instead of parsing an empty snippet.
			if (resultStringBuilder.Length > 0)
				return LMBuilder.ParseSTSnippet(resultStringBuilder.ToString(), true);

			return LMBuilder.CreateEmptyStatement();
		}
		
		IStatement GenerateAllocateClientDataCode()
		{
			Debug.Assert(_variables.BackgroundClientIndexVar != null, "_variables.BackgroundClientIndexVar != null");

			IStatement warningLog;

			// The visualization name is embedded so the log entry identifies which visu failed.
			var errInfo = string.Format("Visu <{0}> was not able to allocate data for the handling of the background", _context.VisualObject.MetaObject.Name);

			IStatement directLogStatement = LMHelp.CreateFunctionCallStatement("LogAdd", LMHelp.CreateVarExpr("LOG_STD_LOGGER"), LMBuilder.CreateLiteralExpression(null, ""),
				LMHelp.CreateVarExpr("LOG_WARNING"), LMHelp.Value_0_Literal, LMHelp.Value_0_Literal, LMBuilder.CreateLiteralExpression(null, errInfo));

			var logLevelCast =
				LMBuilder.CreateConversionExpression(null,
					TypeClass.USINT,
					TypeClass.DWORD,
					LMBuilder.CreateCompoAccessExpression(null, LMHelp.CreateVarExpr("LogClass"),
						LMHelp.CreateVarExpr("LOG_WARNING")));

			IStatement alternateLogStatement = LMHelp.CreateFunctionCallStatement("LogAdd", LMHelp.CreateVarExpr("LOG_STD_LOGGER"), LMBuilder.CreateLiteralExpression(null, ""),
				logLevelCast, LMHelp.Value_0_Literal, LMHelp.Value_0_Literal, LMBuilder.CreateLiteralExpression(null, errInfo));

			IDefinedExpression isDefinedWarning = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, LMHelp.CreateVarExpr("LOG_WARNING")));

			IDefinedExpression isDefinedWarningFallback = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreateVariableReference(null, LMBuilder.CreateCompoAccessExpression(null,
				LMHelp.CreateVarExpr("LogClass"), LMHelp.CreateVarExpr("LOG_WARNING"))));

			IStatement pragmaIfDef = LMBuilder.CreatePragmaIfStatement(null, isDefinedWarningFallback, LMHelp.CreateSequenceStatement(alternateLogStatement), null);

			IStatement pragmaIfDefSequence = LMBuilder.CreatePragmaIfStatement(null, isDefinedWarning,
				LMHelp.CreateSequenceStatement(directLogStatement), LMHelp.CreateSequenceStatement(pragmaIfDef));

			IDefinedExpression isDefinedLogAdd = LMBuilder.CreateDefinedExpression(null, LMBuilder.CreatePouReference(null, LMHelp.CreateVarExpr("LogAdd")));

			warningLog = LMBuilder.CreatePragmaIfStatement(null, isDefinedLogAdd, LMHelp.CreateSequenceStatement(pragmaIfDefSequence), null);

			// _context.AddtionalClientDataManager.RegisterClientData(1);
			IExpression initAdditionalClientMethCall = LMHelp.CreateMethodCallExpression(LMHelp.CreateObjectExpression(_context.Identifiers.AddtionalClientDataManagerInst),
				"RegisterClientData", LMHelp.Value_1_Literal);

			// _bg_clientIndex := _context.AddtionalClientDataManager.RegisterClientData(1);
			IStatement initAdditionalClient = LMBuilder.CreateAssignmentStatement(null, LMHelp.CreateVarExpr(_variables.BackgroundClientIndexVar), initAdditionalClientMethCall);

			// _bg_clientIndex < -1
			IExpression condition = LMBuilder.CreateOperatorExpression(null, Operator.Less, LMHelp.CreateVarExpr(_variables.BackgroundClientIndexVar), LMBuilder.CreateLiteralExpression(null, -1));

			// IF _bg_clientIndex < -1 THEN 
			//    (warningLog)
			// END_IF
			IStatement checkFailure = LMBuilder.CreateIfStatement(null, condition, LMHelp.CreateSequenceStatement(warningLog), null);

			// IF _bg_clientIndex < -1 THEN 
			//    _bg_clientIndex := _context.AddtionalClientDataManager.RegisterClientData(1);
			//    (checkFailure)
			// END_IF

			IExpression condition2 = DUP(condition);

			// Registration runs only while the client index is still below -1, so it happens at
			// most until the first successful call. The inner check repeats the same condition
			// after the call and logs a warning only if the index is still below -1.
			return LMBuilder.CreateIfStatement(null, condition2, LMHelp.CreateSequenceStatement(
				initAdditionalClient,
				checkFailure));
		}
		
		/// <summary> Add attributes to function block </summary>
		void AddFunctionblockAttributes()
		{
			_visuFb.AddAttribute("visuattr_hasinterfacechecksum");

			if(_context.InterfaceInfo != null)
				_visuFb.AddAttribute(GeneratedVisuAttributes.GetInterfaceChecksumAttribute(_context.InterfaceInfo.Checksum));
			else
				_visuFb.AddAttribute("visuattr_emptyinterface");

			// A negative profile compatibility id means no compatibility attributes are added.
			if(_context.VisualObject.ProfileCompatibilityId >= 0)
			{
				_visuFb.AddAttribute("visuattr_hasprofilecompatibility");
				_visuFb.AddAttribute(GeneratedVisuAttributes.GetProfileCompatibilityAttribute(_context.VisualObject.ProfileCompatibilityId));
			}

			if (CompilerVersions.GE_V35_8)
				_visuFb.AddAttribute(CompileAttributes.ATTRIBUTE_ALLOW_EXTERNAL_VAR_IN_OUT_ACCESS);
		}
		
		bool IsAntialiasingInactive(int iWhichVisuElement)
		{
			bool bInactive = false;

			// An index outside the element list counts as antialiasing active instead of throwing.
			if(iWhichVisuElement < _context.VisualElemList.Count)
			{
				IVisualElem ive = _context.VisualElemList[iWhichVisuElement];

				bInactive = IsAntialiasingInactive(ive);
			}

			return bInactive;
		}

		bool IsAntialiasingInactive(IVisualElem ive)
		{
			bool bInactive = false;

			IVisualElemMember vem = ive.GetVisualElemMember("AntialiasedDrawing:");

			// A missing member or a null value counts as active. Only a value that converts to
			// false marks the element inactive.
			if(vem != null && vem.Value != null && !Convert.ToBoolean(vem.Value))
			{
				bInactive = true;
			}

			return bInactive;
		}


		/// <summary>
		/// Collect antialiasing information for the visu elements of <paramref name="group"/> and its
		/// nested elements. 
		/// </summary>
		/// <param name="group">The containing group of these elements whose info is to be collected.</param>
		/// <param name="lstAntialiasingInactive">The list of booleans to which 'antialiasing inactive' flags are to 
		/// be added.</param>
		/// <returns><c>true</c> if at least one element in <paramref name="group"/> is antialiasing-inactive; 
		/// otherwise <c>false</c>.</returns>
		bool CollectAntialiasingInfo(IVisualElem5 group, List<bool> lstAntialiasingInactive)
		{
			bool bChildInactive = false;

			foreach(IVisualElem5 ve in group.NestedElements)
			{
				bool bInactive = false;

				// For a subgroup, the flag records whether any of its children is inactive. The
				// per-child list of the subgroup is not kept here.
				if(ve.NestedElements == null)
				{
					bInactive = IsAntialiasingInactive(ve);
				}
				else
				{
					List<bool> lstNested = new List<bool>();
					bInactive = CollectAntialiasingInfo(ve, lstNested);
				}

				lstAntialiasingInactive.Add(bInactive);

				if(bInactive)
					bChildInactive = true;
			}

			return bChildInactive;
		}

		void CreateDeclarations(FindDynamicInstancesVisitor dynamicInstances, List<Guid> ElemsWithRealCoordinatePainting)
		{
			Debug.Assert(dynamicInstances != null, "dynamicInstances != null");

			AddDialogSpecialVariablesIfNecessary();

			// --------
			// declaration of the element instances
			// for the top-level elements, as well as nested ones
			// --------
			DeclareElemInstanceArrays();

			CollectDynamicInstancesAndGroupedElements(dynamicInstances, ElemsWithRealCoordinatePainting);

			// --------
			// pointer to visu element array for GenInstances = IElemArray
			// --------
			_visuFb.DeclareVariable(VarInfo.Create("IElemArray",
				string.Format("ARRAY[0..{0}] OF {1}", _context.VisualElemList.Count - 1, _context.Identifiers.Interfaces.IVisualElement)));
			
			// --------
			// antialiasing-inactive flags
			// --------
			// 'IsAntialiasingInactive' uses the (old) string methods, thus we must split the code for both compiler versions
			if (CompilerVersions.GE_V35_12)
			{
				// is the feature used at all?
				bool bAnyInactive = false;
				// The scan stops at the first inactive element, since one is enough to need the
				// array.
				for (var i = 0; i < _context.VisualElemList.Count && !bAnyInactive; ++i)
					bAnyInactive = IsAntialiasingInactive(i);

				if (bAnyInactive)
				{
					_visuFb.DeclareStaticVariable(
						VarInfo.Create("_axGenAntialisingInactive",
							string.Format("ARRAY[0..{0}] OF BOOL", _context.VisualElemList.Count - 1)));

					_context.InactiveAntialiasing = true;
				}

				// do we have to declare group variables?
				List<Tuple<IVisualElem5, int>> lstGroupsInvolved = new List<Tuple<IVisualElem5, int>>();

				foreach(var pair in CollectAllGroups())
				{
					List<bool> lstAntialiasingInactive = new List<bool>();

					// Only groups with at least one inactive child get an array and are recorded
					// in GroupsWithInactiveAntialiasing.
					if(CollectAntialiasingInfo(pair.Item1, lstAntialiasingInactive))
					{
						lstGroupsInvolved.Add(pair);

						StringBuilder sbldInitialization = new StringBuilder();
						sbldInitialization.Append("[");

						for(int i = 0; i < lstAntialiasingInactive.Count; i++)
						{
							if(0 < i)
								sbldInitialization.Append(",");

							// StringBuilder.Append(bool) writes "True" or "False", so two children
							// give an initializer such as "[False,True]".
							sbldInitialization.Append(lstAntialiasingInactive[i]);
						}

						sbldInitialization.Append("]");
						string stInitialization = sbldInitialization.ToString();

						// The group index from CollectAllGroups is used as the name suffix, for
						// example _axGenAntialisingInactive_0. Readers must use the same index to
						// find the array.
						_visuFb.DeclareStaticVariable(
							VarInfo.Create(string.Format("{0}_{1}", "_axGenAntialisingInactive", pair.Item2),
								string.Format("ARRAY[0..{0}] OF BOOL", pair.Item1.NestedElements.Length - 1), stInitialization));
					}
				}

				_context.GroupsWithInactiveAntialiasing = lstGroupsInvolved;
			}
			// --------
			// declaration of the interface members
			//  Generated interface or visu members were declared before to fit the interface types
			// --------
			foreach (VarInfo varInfo in dynamicInstances.UsedDynamicInstances.GetDeclarations())
			{
				_visuFb.DeclareVariable(varInfo);
			}

			// --------
			// local variables that are needed for internal use in the generated class FB_Visu_<visu-obj>
			// --------
			AddCodegenInternalVariables(Utilities.IsDialogVisualization(_usage));

			if (CompilerVersions.GE_V35_5)
				DeclareHandleMouseDownInfos();

			if (_context.InterfaceInfo != null)
			{

				// iterate over interface-info, do not iterate over variables of _dictInterOuterInstances due to unknown order
				// otherwise, uniquing of variable names gets less reproducable
				foreach (VarInfo varInfo in _context.InterfaceInfo.VariablesForInterfaceDeclaration)
				{
					_visuFb.DeclareVariable(varInfo);
					// The declared name is invalidated so later generated variables are made
					// unique against it.
					_varNamesHelper.InvalidateVarName(varInfo.name);
				}

				// this should be the last one
				foreach (IStatement stmt in _context.InterfaceInfo.MessageStatements(_context.LMHelp))
				{
					_visuFb.AddDeclarationMessage(stmt);
				}
			}
		}

		void DeclareHandleMouseDownInfos()
		{
			DeclareSingleHandleMouseDownInfo("HandleMousedownInfoToplevel", _context.VisualElemList.Cast<IVisualElem>());

			foreach (var pair in CollectAllGroups())
			{
				// There is one table per group, named after the group's instance name, and the
				// top-level table comes first.
				DeclareSingleHandleMouseDownInfo(VisuFbVariables.HandleMouseDownNestedVariable(pair.Item1.InstanceName), pair.Item1.NestedElements);
			}
		}

		void DeclareSingleHandleMouseDownInfo(string variableName, IEnumerable<IVisualElem> elems)
		{
			Debug.Assert(variableName != null, "variableName != null");
			Debug.Assert(elems != null, "elems != null");

			var info = GetHandleMouseDownDeclarationInfo(elems);

			// Item1 is the table length, so a length of 5 gives ARRAY[0..4] OF BYTE. The variable
			// is declared as a constant with the initializer taken from Item2.
			VarInfo varInfo = VarInfo.Create(variableName, string.Format("ARRAY[0..{0}] OF BYTE", info.Item1 - 1));
			varInfo.InitValueExpr = info.Item2;
			varInfo.vartype = Operator.Constant;
			_visuFb.DeclareVariable(varInfo);
		}

		/// <summary>
		/// Collects all group elements of the visualization.
		/// </summary>
		/// <returns>A sequence of Tuples where IVisualElem5 represents a group and the group index of this group.</returns>
		IEnumerable<Tuple<IVisualElem5, int>> CollectAllGroups()
		{
			// The first group receives index 0, and each later group the next integer. Groups are
			// numbered root by root, with each root's subgroups taken depth first from a stack.
			// Because of this, every caller sees the same pairing of group and index as long as
			// VisualElemList does not change.
			int groupIndex = -1; // will become base element

			foreach (IVisualElem5 rootElem in _context.VisualElemList.Cast<IVisualElem5>())
			{
				if (rootElem.NestedElements != null)
				{
					yield return new Tuple<IVisualElem5, int>(rootElem, ++groupIndex);

					Stack<IVisualElem5> nestedGroups = new Stack<IVisualElem5>();
					nestedGroups.Push((IVisualElem5)rootElem);

					do
					{
						var current = nestedGroups.Pop();
						foreach (IVisualElem5 nestedElem in current.NestedElements)
						{
							if (nestedElem.NestedElements != null)
							{
								// A subgroup is pushed so that its own subgroups are numbered
								// before those of siblings pushed earlier.
								yield return new Tuple<IVisualElem5, int>(nestedElem, ++groupIndex);  // nested stuff, not supported yet!!
								nestedGroups.Push((IVisualElem5)nestedElem);
							}
						}
					} while (nestedGroups.Count > 0);
				}
			}
		}
	}
}
