/*
 * Builds a visualization function block in the language model and fills in its method bodies as
 * statement trees. The constructor picks a normal or dialog template from the derived usage type
 * and adds compile attributes that depend on the compiler version. Generate is the single entry
 * point: with no global errors it declares variables and emits every method body in a fixed order,
 * otherwise it emits error code, and in both cases the finished block is added to the language
 * model. The block being built, the shared variable names and the helper objects live in instance
 * fields, so one instance serves one generation pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.OnlineExpressionInterpreter;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
    internal partial class CodeGenerationVisu
    {
        // "temp" is a reserved keyword (one case-insesitive letter must be upper case)
        private const string LOOP_VAR = "_visu_localloop_element_index";
        /// <summary>
        /// Second loop index name, used where two nested loops in generated code need separate
        /// counters.
        /// </summary>
        private const string LOOP_VAR2 = "_visu_localloop_element_index2";
        private const string TEMP_POINT_VAR = "ptTemp";
        private const string TEMP_BACKGROUND_FLAGS_VAR = "dwBgFlagsTemp";
        private const string TEMP_BACKGROUND_VAR = "dwBgStructTemp";
        private const string DEACTIVEPARENT_LOOK = "xParentVisuDeactive";
        private const string ANTIALIASING_INACTIVE = "xAntialiasingInactive";

        /// <summary>
        /// Source of the visual object, language model helpers, identifiers and element list that
        /// every generation step reads.
        /// </summary>
        private readonly CodeGenContext _context;
        private readonly ComplexElementInitialization _complexElemInit = new ComplexElementInitialization();
        private readonly UniqueVarNameHelper _varNamesHelper = new UniqueVarNameHelper();
        /// <summary>
        /// Names of the variables declared in the generated block, later referenced by the method
        /// bodies, for example the background client index and parent visu variables used in
        /// FB_Exit.
        /// </summary>
        private readonly GeneratedVisuFbVariables _variables = new GeneratedVisuFbVariables();
        private readonly CodeGenerationInputs _inputsGeneration;
        private readonly FunctionBlock _visuFb;
        /// <summary>
        /// Decides between the normal and dialog templates and whether the dialog-only methods are
        /// generated.
        /// </summary>
        private readonly VisualUsageType _usage;
        /// <summary>
        /// Set together with _usage through the out parameter of Utilities.DeriveUsageType.
        /// </summary>
        private readonly bool _bDialogIsOpaque;
        private readonly ElementInstanceNameHelper _instanceNameHelp;

		/// <summary>
		/// Both arguments are required and throw ArgumentNullException when null; the block itself
		/// is created here, so every later method can rely on _visuFb being set.
		/// </summary>
		internal CodeGenerationVisu(CodeGenContext context, CodeGenerationInputs inputsGeneration)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (inputsGeneration == null)
            {
                throw new ArgumentNullException(nameof(inputsGeneration));
            }

            _context = context;
            _inputsGeneration = inputsGeneration;
            // Built before the usage is derived, so it exists for the FindDynamicInstancesVisitor
            // created in GenerateCode.
            _instanceNameHelp = new ElementInstanceNameHelper(_context.LMHelp, _context.AllElementsFlat);
            var visuObj = _context.VisualObject;

            // Derives the usage and the dialog opacity flag in one call from the object's meta
            // data.
            _usage = Utilities.DeriveUsageType(visuObj.MetaObject, out _bDialogIsOpaque);
            string visuTypename = Common.GetVisuTypename(visuObj.MetaObject.Name);

            // Only VisualUsageType.Normal gets the plain block; any other usage value takes the
            // dialog template, which has no trailing boolean argument.
            if (_usage == VisualUsageType.Normal)
            {
                // The object GUID is passed for two separate GUID parameters of the template.
                _visuFb = (FunctionBlockTemplates.CreateVisuFb(context.LMHelp.Builder,
                    visuTypename, visuObj.LanguageModelEntries.VisuFbDescription,
                    visuObj.MetaObject.ObjectGuid, visuObj.MetaObject.ObjectGuid,
                    _context.MajorLanguageModelVersion, false));
            }
            else
            {
                _visuFb = (FunctionBlockTemplates.CreateVisuDialogFb(context.LMHelp.Builder,
                    visuTypename, visuObj.LanguageModelEntries.VisuFbDescription,
                    visuObj.MetaObject.ObjectGuid, visuObj.MetaObject.ObjectGuid,
                    _context.MajorLanguageModelVersion));
            }

            // Must run after _visuFb is assigned because every attribute is attached to it.
            AddCompileAttributes();
        }

        /// <summary>
        /// Each version gate is checked independently, so a newer compiler receives every attribute
        /// whose gate it passes.
        /// </summary>
        private void AddCompileAttributes()
        {
            // The hide attribute is added only when interface info exists and reports
            // HasAttributeHide; missing interface info adds nothing.
            if ((_visuFb != null) && (_context.InterfaceInfo != null) && _context.InterfaceInfo.HasAttributeHide)
            {
                _visuFb.AddAttribute(CompileAttributes.ATTRIBUTE_HIDE);
            }

            if (CompilerVersions.GE_V35_6)
            {
                _visuFb.AddAttribute(CompileAttributes.ATTRIBUTE_SKIP_IMPLEMENTED_ITF_CHECK);
                // The explicit init/exit attribute carries a value that comes from Constants
                // rather than being a bare flag.
                _visuFb.AddAttribute(CompileAttributes.ATTRIBUTE_EXPLICIT_INIT_EXIT_HANDLING, Constants.VisuGeneratedExplicitInitExitKeyCmpVerDependent);
            }

            // The dialog marker is limited to non-normal usage, matching the dialog template
            // chosen in the constructor.
            if ((CompilerVersions.GE_V35_7) && _usage != VisualUsageType.Normal)
            {
                _visuFb.AddAttribute("dialogvisualization"); 
            }

            if (CompilerVersions.GE_V35_9)
            {
                // Applies only under GE_V35_9; with older compilers the block keeps its default
                // link behaviour.
                _visuFb.IgnoreLinkAlways = true;
            }
        }

        /// <summary>
        /// The asserts only act in debug builds; in a release build a null globalErrorChecks fails
        /// at the NoErrors read instead.
        /// </summary>
        internal void Generate(GlobalErrorChecks globalErrorChecks, IEnumerable<string> usedInputVariables)
        {
            Debug.Assert((globalErrorChecks != null), "globalErrorChecks != null");
            Debug.Assert((usedInputVariables != null), "usedInputVariables != null");
            // Full code and error code are mutually exclusive, but the block is added to the
            // language model on both paths.
            if (globalErrorChecks.NoErrors)
            {
                GenerateCode(usedInputVariables);
                // Complex element code is emitted after the main methods, so it can use
                // declarations made by GenerateCode.
                GenerateComplexElementsCode();
            }
            else
            {
                GenerateErrorCode(globalErrorChecks);
            }

            _visuFb.AddToLanguageModel(LMBuilder, LMHelp.LanguageModel, _context.OmitUpToDateCheck);
        }

		/// <summary>
		/// The order below matters: declarations come first, the shared helpers and flags are set
		/// up next, and the per-method generators then consume them.
		/// </summary>
		private void GenerateCode(IEnumerable<string> usedInputVariables)
        {
            Debug.Assert((usedInputVariables != null), "usedInputVariables != null");
            // Filled before the visitor is built because the visitor receives this same instance.
            _complexElemInit.Fill(_context);
            FindDynamicInstancesVisitor visitor = new FindDynamicInstancesVisitor(_context, _complexElemInit, _inputsGeneration, _instanceNameHelp);
            // Passed to CreateDeclarations and then to GenerateUpdate, so both work on the same
            // list.
            List<Guid> elementOffset = new List<Guid>();
            CreateDeclarations(visitor, elementOffset);
            AddFunctionblockAttributes();
            // Shared by GenerateInit and GenerateGetUpdateRects so that both use one frames
            // counter array.
            FramesMaximalElementCounterHelp framesCounter = new FramesMaximalElementCounterHelp(_variables.FramesCountArrayVar, _context.LMHelp);
            List<string> usedVariables = new List<string>();
            // A fresh list receives the caller's names so later additions from complex elements
            // never touch the caller's sequence.
            usedVariables.AddRange(usedInputVariables);

            // These flags stay false unless GenerateUserManagementAccess sets them, which only
            // happens under GE_V35_2.
            bool bIf2DCallRequired = false;
            // Runs unconditionally so the group list is ready even if the user management step
            // below is skipped.
            bool bUserGroupsRequired = CheckForHotkeysAndGroups(out var userGroupIdAndName);
            bool bManageVisuInputConvert = false;
            bool bServerGroups = VisualizationProfileVersions.GE_V35_6;

            if (CompilerVersions.GE_V35_2)
            {
                GenerateUserManagementAccess(out bIf2DCallRequired, out bManageVisuInputConvert, bUserGroupsRequired, userGroupIdAndName, bServerGroups);
            }

            // The access rights interface is added only when user management generation reported
            // that the call is needed.
            if (bIf2DCallRequired)
            {
                _visuFb.AddInterface(LMBuilder.CreateCompoAccessExpression(null, LMHelp.CreateVarExpr("VisuElems"), LMHelp.CreateVarExpr("IVisualisationAccessRights")));
            }

            // Because of short-circuit evaluation the antialiasing generator runs only when
            // GE_V35_12 holds, and the interface is added only if that generator returns true.
            if (CompilerVersions.GE_V35_12 && GenerateIsAntialiasingInactiveIfNeeded())
            {
                _visuFb.AddInterface(LMBuilder.CreateCompoAccessExpression(null, LMHelp.CreateVarExpr("VisuElems"), LMHelp.CreateVarExpr("IVisualisationAntialiasingSupport")));
            }

            if (_context.OmitUpToDateCheck)
            {
                // Stores the object's version as a checksum attribute, used only when the
                // up-to-date check is omitted.
                _visuFb.AddAttribute("uptodate_check_checksum", _context.VisualObjectVersion.ToString());
            }

            GenerateInit(visitor, usedVariables, framesCounter);
            GenerateUpdate(visitor, usedVariables, elementOffset);
            GenerateSetStaticState();
            GenerateGetSurroundingRect();
            GeneratePaint(bIf2DCallRequired);
            GenerateGetUpdateRects(framesCounter);
            GenerateSetClientData(bIf2DCallRequired, bManageVisuInputConvert);
            GenerateHandleInput(bIf2DCallRequired);
            GenerateGetSize();
            // Complex element variables are appended after all method bodies and right before
            // GenerateElementInfo, which needs the complete list.
            usedVariables.AddRange(_complexElemInit.GetUsedVariables(_context.VisualObject));
            GenerateElementInfo(usedVariables);
            GenerateGetTranslator();
            GenerateGetArbitraryArrayHelp("GetElementArray", "IElemArray");
            GenerateGetArbitraryArrayHelp("GetElementIdArray", "ElemIdArray");
            GenerateSetVisuFlagsInternal();
            GenerateGetName();
            GenerateGetNamespace();
            GenerateReinit();
            GenerateGetInitializeVersion();
            GenerateExit();

            // The six dialog methods exist only on the dialog template, so they are generated only
            // for dialog usage.
            if (Utilities.IsDialogVisualization(this._usage))
            {
                GenerateDialogGetInterface();
                GenerateDialogSetInterface();
                GenerateDialogGetInterfaceSize();
                GenerateDialogGetInstance();
                GenerateDialogGetResult();
                GenerateDialogSetResult();
            }
        }

        /// <summary>
        /// Assigns each element a slot in one flat array where nested children follow all of their
        /// parent's siblings, and records for each group its flat index and where its children
        /// start. Example: top list [A, B, C], B with children [x, y]: arrayLength starts at 3, A
        /// gets 0, B gets 1 and adds group (index of B, 3), then x gets 3 and y gets 4, and C gets
        /// 2.
        /// </summary>
        private void FillGroupIDAndOffsetList(List<GroupIdAndOffset> groupIDAndOffset, Hashtable htElementToFlatIndex, Hashtable htElementIndexAndOffset, IVisualElemList elemList)
        {
            int baseOffset = 0;
            int arrayLength = elemList.Count;
            foreach (IVisualElem elem in elemList)
            {
                // Each element is expected to implement IVisualElem14, because NestedElements is
                // read from the cast result directly.
                var elem2 = elem as IVisualElem14;
                // Hashtable.Add throws ArgumentException if the same element is added twice.
                htElementIndexAndOffset.Add(elem, baseOffset);
                if ((elem2.NestedElements != null) && (elem2.NestedElements.Length > 0))
                {
                    // The group's children start at the current end of the array, which is the
                    // top-level count before any nesting is placed.
                    groupIDAndOffset.Add(new GroupIdAndOffset((int)htElementToFlatIndex[elem], arrayLength));
                    // arrayLength is advanced by the recursive call, so the next group's children
                    // start after everything placed so far.
                    FillGroupIDAndOffsetList(groupIDAndOffset, htElementToFlatIndex, htElementIndexAndOffset, elem2.NestedElements, ref arrayLength);
                }
                ++baseOffset;
            }
        }

        /// <summary>
        /// Recursive level: reserves a block for the whole list at iCurrentOffset before visiting
        /// it, so deeper children go after this block. Example: called with iCurrentOffset 3 and
        /// two elements, originalOffset is 3, the offset moves to 5, and the elements get 3 and 4.
        /// </summary>
        private void FillGroupIDAndOffsetList(List<GroupIdAndOffset> groupIDAndOffset, Hashtable htElementToFlatIndex, Hashtable htElementIndexAndOffset, IVisualElem[] elemList, ref int iCurrentOffset)
        {
            int baseOffset = 0;
            int originalOffset = iCurrentOffset;
            // Advancing before the loop is what keeps a nested group's children from overlapping
            // its own siblings.
            iCurrentOffset += elemList.Length;
            foreach (IVisualElem elem in elemList)
            {
                var elem2 = elem as IVisualElem14;
                htElementIndexAndOffset.Add(elem, baseOffset + originalOffset);
                if ((elem2.NestedElements != null) && (elem2.NestedElements.Length > 0))
                {
                    // iCurrentOffset already includes every block placed earlier, including deeper
                    // descendants of previous siblings.
                    groupIDAndOffset.Add(new GroupIdAndOffset((int)htElementToFlatIndex[elem], iCurrentOffset));
                    FillGroupIDAndOffsetList(groupIDAndOffset, htElementToFlatIndex, htElementIndexAndOffset, elem2.NestedElements, ref iCurrentOffset);
                }
                ++baseOffset;
            }
        }

        /// <summary>
        /// Returns true as soon as any configured hotkey implements IHotkeyInput2, even one without
        /// access rights, and collects the distinct groups from their access rights.
        /// </summary>
        private bool CheckForHotkeysAndGroups(out List<GroupIdAndName> GroupIdAndName)
        {
            bool bUserGroups = false;
            GroupIdAndName = new List<GroupIdAndName>();
            // Counter for groups with no assigned ID; it only advances under GE_V35_5.
            int groupId = 0;

            foreach (IHotkeyInput hotkey in _context.VisualObject.Hotkeys.ConfiguredHotkeys)
            {
                if (hotkey is IHotkeyInput2)
                {
                    bUserGroups = true;
                    var hotkey2 = hotkey as IHotkeyInput2;
                    if (hotkey2.AccessRights != null)
                    {
                        foreach (IVisuAccessRightHotkeyInfo GroupEntry in hotkey2.AccessRights)
                        {
                            if (CompilerVersions.GE_V35_5)
                            {
                                GroupIdAndName GroupEntry2;
                                // Under GE_V35_5, an ID of -1 gets the next sequential number from
                                // 0. Example: entries (-1, A), (-1, B), (-1, A) yield A as 0 and B
                                // as 1, while the third gets 2 but is dropped because A exists.
                                if (GroupEntry.GroupId == -1)
                                {
                                    GroupEntry2 = new GroupIdAndName(groupId, GroupEntry.GroupName);
                                    ++groupId;
                                }
                                else
                                {
                                    GroupEntry2 = new GroupIdAndName(GroupEntry.GroupId, GroupEntry.GroupName);
                                }
                                // Deduplicates by group name only, so the first entry seen for a
                                // name keeps its ID.
                                if (!GroupIdAndName.Exists(Group => GroupEntry2.GroupName == Group.GroupName))
                                {
                                    GroupIdAndName.Add(GroupEntry2);
                                }
                            }
                            else
                            {
                                // Old compilers must supply an unused group ID
                                var GroupEntry2 = new GroupIdAndName(GroupEntry.GroupId, GroupEntry.GroupName);
                                // For older compilers the ID is taken as given, and deduplication
                                // relies on GroupIdAndName equality rather than on the name alone.
                                if (!GroupIdAndName.Contains(GroupEntry2))
                                {
                                    GroupIdAndName.Add(GroupEntry2);
                                }
                            }
                        }
                    }
                }
            }

            return bUserGroups;
        }

        /// <summary>
        /// Generates an assignment storing the first input argument of SetResult into _result,
        /// which GetResult returns.
        /// </summary>
        private void GenerateDialogSetResult()
        {
            Method setResult = _visuFb.GetMethod("SetResult");
            Debug.Assert((setResult != null), "setResult != null");
            ISequenceStatement2 seq = setResult.AssureImplementation(LMBuilder);
            IExpression param = GetNthInputArgument(setResult, 0);
            Debug.Assert((param != null), "param != null");

            seq.AddStatement(this.LMBuilder.CreateAssignmentStatement(null, this.LMHelp.CreateVarExpr("_result"), param));
        }

        /// <summary>
        /// Generated body returns _result by assigning it to the method's own name.
        /// </summary>
        private void GenerateDialogGetResult()
        {
            Method getResult = _visuFb.GetMethod("GetResult");
            Debug.Assert((getResult != null), "getResult != null");
            ISequenceStatement2 seq = getResult.AssureImplementation(LMBuilder);

            seq.AddStatement(this.LMBuilder.CreateAssignmentStatement(null, this.LMHelp.CreateVarExpr("GetResult"), this.LMHelp.CreateVarExpr("_result")));
        }

        /// <summary>
        /// Generated body returns THIS, the block instance itself.
        /// </summary>
        private void GenerateDialogGetInstance()
        {
            Method getInstance = _visuFb.GetMethod("GetInstance");
            Debug.Assert((getInstance != null), "getInstance != null");
            ISequenceStatement2 seq = getInstance.AssureImplementation(LMBuilder);
            seq.AddStatement(this.LMBuilder.CreateAssignmentStatement(null, this.LMHelp.CreateVarExpr("GetInstance"), this.LMBuilder.CreateThisExpression(null)));
        }

        /// <summary>
        /// Returns SIZEOF the dialog structure type when the interface has variables, and 0 when
        /// there is no interface info or it is empty.
        /// </summary>
        private void GenerateDialogGetInterfaceSize()
        {
            Method getInterfaceSize = _visuFb.GetMethod("GetDialogInterfaceSize");
            Debug.Assert((getInterfaceSize != null), "getInterfaceSize != null");
            ISequenceStatement2 seq = getInterfaceSize.AssureImplementation(LMBuilder);

            IExpression getInterfaceSizeExpr = LMHelp.CreateVarExpr("GetDialogInterfaceSize");

            if ((_context.InterfaceInfo != null) && (_context.InterfaceInfo.Variables.Length > 0))
            {
                IExpression dialogstructType = this.LMHelp.CreateVarExpr(this.DialogStructType());
                seq.AddStatement(
                    this.LMBuilder.CreateAssignmentStatement(
                        null,
                        getInterfaceSizeExpr,
                        this.LMBuilder.CreateOperatorExpression(null, Operator.SizeOf, dialogstructType)));
            }
            else
            {
                seq.AddStatement(LMBuilder.CreateAssignmentStatement(null, getInterfaceSizeExpr, LMHelp.Value_0_Literal));
            }
        }

        /// <summary>
        /// Generated body copies each interface variable from the structure that pInterface points
        /// to into the block's variable of the same name, keeping the pointer in _pInterface. The
        /// copying is guarded by pInterface &lt;&gt; 0, and the method returns TRUE in every case,
        /// including when nothing is copied.
        /// </summary>
        private void GenerateDialogSetInterface()
        {
            Method setInterfaceMethod = _visuFb.GetMethod("SetDialogInterface");
            Debug.Assert((setInterfaceMethod != null), "setInterfaceMethod != null");
            ISequenceStatement2 seq = setInterfaceMethod.AssureImplementation(LMBuilder);

            if ((this._context.InterfaceInfo != null) && (this._context.InterfaceInfo.Variables.Length > 0))
            {
                ISequenceStatement2 seqInner = this.LMHelp.CreateSequenceStatement();
                seqInner.AddStatement(
                    LMBuilder.CreateAssignmentStatement(
                        null,
                        LMHelp.CreateVarExpr("_pInterface"),
                        LMHelp.CreateVarExpr("pInterface")));

                foreach (VarInfo var in _context.InterfaceInfo.Variables)
                {
                    // Direction here is structure to block: the block variable is the assignment
                    // target.
                    seqInner.AddStatement(
                        LMBuilder.CreateAssignmentStatement(
                            null,
                            LMHelp.CreateVarExpr(var.name),
                            this.LMHelp.CreateDerefCompo(
                                LMHelp.CreateVarExpr("_pInterface"), var.name)));
                }

                IExpression checkForNullExpression = this.LMBuilder.CreateOperatorExpression(
                    null,
                    Operator.Unequals,
                    LMHelp.CreateVarExpr("pInterface"),
                    LMHelp.Value_0_Literal);

                seq.AddStatement(
                    this.LMBuilder.CreateIfStatement(
                        null,
                        checkForNullExpression,
                        seqInner));
            }

            seq.AddStatement(this.LMBuilder.CreateAssignmentStatement(null, this.LMHelp.CreateVarExpr("SetDialogInterface"), this.LMHelp.Value_TRUE_Literal));
        }

        /// <summary>
        /// Mirror of SetDialogInterface: block variables are written into the structure at
        /// pInterface, guarded by the same non-zero check, and TRUE is always returned.
        /// </summary>
        private void GenerateDialogGetInterface()
        {
            Method getInterfaceMethod = _visuFb.GetMethod("GetDialogInterface");
            Debug.Assert((getInterfaceMethod != null), "getInterfaceMethod != null");
            ISequenceStatement2 seq = getInterfaceMethod.AssureImplementation(LMBuilder);

            if ((this._context.InterfaceInfo != null) && (this._context.InterfaceInfo.Variables.Length > 0))
            {
                ISequenceStatement2 seqInner = this.LMHelp.CreateSequenceStatement();
                seqInner.AddStatement(
                    LMBuilder.CreateAssignmentStatement(
                        null,
                        LMHelp.CreateVarExpr("_pInterface"),
                        LMHelp.CreateVarExpr("pInterface")));

                foreach (VarInfo var in _context.InterfaceInfo.Variables)
                {
                    // Direction here is block to structure: the dereferenced component is the
                    // assignment target.
                    seqInner.AddStatement(
                        LMBuilder.CreateAssignmentStatement(
                            null,
                            this.LMHelp.CreateDerefCompo(LMHelp.CreateVarExpr("_pInterface"), var.name),
                            LMHelp.CreateVarExpr(var.name)));
                }

                IExpression checkForNullExpression = LMBuilder.CreateOperatorExpression(
                    null,
                    Operator.Unequals,
                    LMHelp.CreateVarExpr("pInterface"),
                    LMHelp.Value_0_Literal);

                seq.AddStatement(
                    LMBuilder.CreateIfStatement(
                        null,
                        checkForNullExpression,
                        seqInner));
            }

            IExpression SetVarExpr = LMHelp.CreateVarExpr("GetDialogInterface");
            seq.AddStatement(LMBuilder.CreateAssignmentStatement(null, SetVarExpr, LMHelp.Value_TRUE_Literal));
        }

        /// <summary>
        /// Generates two independent guarded steps in FB_Exit. The first unregisters the background
        /// client data entry, and the second releases resources through the exit help function when
        /// the parent visu variable is negative.
        /// </summary>
        private void GenerateExit()
        {
            Method exitMethod = _visuFb.GetMethod("FB_Exit");
            Debug.Assert((exitMethod != null), "exitMethod != null");
            ISequenceStatement2 seq = exitMethod.AssureImplementation(LMBuilder);
            // The first input argument of FB_Exit is negated in the first condition, so
            // unregistering happens only when that argument is FALSE.
            IExpression exitParam = GetNthInputArgument(exitMethod, 0);
            Debug.Assert((exitParam != null), "param != null");

            // Unregister client data if backgroundIndex is valid
            IExpression clientDataBackground = LMHelp.CreateVarExpr(_variables.BackgroundClientIndexVar);
            IStatement callUnregisterAllClientData = LMHelp.CreateMethodCallStatement(LMHelp.CreateObjectExpression(_context.Identifiers.AddtionalClientDataManagerInst), "UnregisterClientData", clientDataBackground);
            // Resetting the index to -1 makes the guard false on a later exit, so the same entry
            // is not unregistered twice.
            IStatement assignClientdataBackground = LMBuilder.CreateAssignmentStatement(null, DUP(clientDataBackground), this.LMBuilder.CreateLiteralExpression(null, -1L));

            // -1 marks "no background client registered", so both the negated exit argument and a
            // valid index are required.
            IExpression condition1 = LMBuilder.CreateOperatorExpression(
                null,
                Operator.LogicalAnd,
                LMBuilder.CreateOperatorExpression(null, Operator.BoolNegation, exitParam),
                LMBuilder.CreateOperatorExpression(null,
                    Operator.Unequals,
                    DUP(clientDataBackground),
                    LMBuilder.CreateLiteralExpression(null, -1L)));

            seq.AddStatement(
                LMBuilder.CreateIfStatement(
                    null,
                    condition1,
                    LMHelp.CreateSequenceStatement(callUnregisterAllClientData, assignClientdataBackground)));

            // Only a parent visu value below 0 triggers the resources exit help.
            IExpression condition2 = LMBuilder.CreateOperatorExpression(
                null,
                Operator.Less,
                LMHelp.CreateVarExpr(_variables.ParentVisuVar),
                LMHelp.Value_0_Literal);

            // The help function receives THIS^, the block instance dereferenced, as its single
            // argument.
            seq.AddStatement(
                LMBuilder.CreateIfStatement(
                    null,
                    condition2,
                    LMHelp.CreateSequenceStatement(
                        LMHelp.CreateFunctionCallStatement(_context.Identifiers.Visu_FctResourcesExitHelp, LMHelp.ThisDeref))));
        }
    }
}
