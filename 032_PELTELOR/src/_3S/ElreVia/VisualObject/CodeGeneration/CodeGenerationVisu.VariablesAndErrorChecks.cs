using element = PELTELOR.ElreVia.Core.LanguageModel.Operator;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Text;
    using Core.LanguageModel;
    using Core.Objects;
    using Core.Device;
    using Core.Messages;
    using VisualElem;
    using VisualElemRepository;
    using VisualPaintCommands;
    using VisualPaintCommands.Shapes;
    using PELTELOR.ElreVia.VisualObject.CodeGeneration.StaticElements;
    // VisualElem (030) has its own APEnvironment, Common, Strings and Utilities; this half's are the visualisation object's.
    using APEnvironment = PELTELOR.ElreVia.VisualObject.APEnvironment;
    using Common = PELTELOR.ElreVia.VisualObject.Common;
    using Strings = PELTELOR.ElreVia.VisualObject.Strings;
    using Utilities = PELTELOR.ElreVia.VisualObject.Utilities;

    partial class CodeGenerationVisu
    {
        #region Code Helper-Methoden
        
        /// <summary>
        /// Packs one bit per element, least significant bit first, setting it when the element is a
        /// tap element. Every eighth element flushes a byte literal, and a partial byte is flushed
        /// at the end. Example: ten elements with taps at positions 0 and 9 give the bytes 1 and 2,
        /// and the count is 2. Empty input gives a count of 0 and an empty array initialisation.
        /// </summary>
        private Tuple<int, IExpression> GetHandleMouseDownDeclarationInfo(IEnumerable<IVisualElem> elems)
        {
            Debug.Assert(elems != null, "elems != null");
            List<IExpression> arr = new List<IExpression>();
            byte b = 0;
            int i = 0;
            foreach (var elem in elems)
            {
                if (_inputsGeneration.IsTapElement(elem))
                {
                    // `i%8` is the element's bit position inside the byte being built, so position
                    // 9 sets bit 1 of the second byte.
                    b |= (byte)(1 << (i%8));
                }
                // The pre-increment makes the flush happen right after the eighth, sixteenth and
                // later elements, and `b` restarts at zero for the next byte.
                if ((++i)%8 == 0)
                {
                    arr.Add(LMHelp.Builder.CreateLiteralExpression(null, b));
                    b = 0;
                }
            }
            // Flushes the remaining bits that did not fill a whole byte.
            if (i!=0)
            {
                arr.Add(LMHelp.Builder.CreateLiteralExpression(null, b));
            }
            // `Item1` is the number of byte literals and `Item2` is the array initialiser that
            // holds them.
            return new Tuple<int, IExpression>(arr.Count, LMHelp.Builder.CreateArrayInitialisation(null, arr));
        }

        /// <summary>
        /// Declares the variable as a static local of the function block rather than as an ordinary
        /// instance variable.
        /// </summary>
        private void AddStaticVariable(string stVariableName, string stType, string stInitialization)
        {
            VarInfo vi = VarInfo.Create(stVariableName, stType, stInitialization);
            vi.vartype = Operator.VarStaticLocal;
            _visuFb.DeclareVariable(vi);
        }

        /// <summary>
        /// Builds the list of static shapes and declares one static variable per shape plus an
        /// array over them. A background colour or a dialog gives a background shape of the full
        /// visualization size and turns off the static-element optimisation. A bitmap alone does
        /// the same only when it covers the visualization in both dimensions. Example: an 800x600
        /// visualization with a 1024x768 bitmap gets an 800x600 shape and no static elements. With
        /// a 640x480 bitmap it gets a 640x480 shape and static elements are still collected.
        /// </summary>
        private void AddStaticShapeVariables(bool bDialog)
        {
            VisualObject vo = _context.VisualObject;
            bool bUseBackgroundColor = false;
            bool bUseBackgroundBitmap = false;
            bool useStaticElements = true;
            IVisualElemList3 list3 = vo.VisualElemList as IVisualElemList3;
            if (list3 != null)
            {
                IBackgroundSettings bg = list3.Background;
                bUseBackgroundColor = bg != null && bg.UseBackgroundColor;
                bUseBackgroundBitmap = bg != null && bg.UseBackgroundBitmap;
            }

            List<IShape> lShape = new List<IShape>();

            // Background shape:
            Size szVisu = Size.Empty, szBitmap = Size.Empty;
            // The size is computed, and written to `_context.VisuSize`, only when a background or
            // dialog needs it; otherwise `VisuSize` is left as it was.
            if (bUseBackgroundBitmap || bUseBackgroundColor || bDialog)
            {
                szVisu = vo.CalculateSize(bUseBackgroundBitmap, out szBitmap);
                _context.VisuSize = szVisu;
            }
            Size szBackgroundshape = Size.Empty;
            if (bUseBackgroundBitmap)
            {
                if (szVisu.Width <= szBitmap.Width && szVisu.Height <= szBitmap.Height)
                {
                    szBackgroundshape = szVisu;
                    useStaticElements = false;
                }
                else
                {
                    szBackgroundshape = szBitmap;
                }
            }
            // Runs after the bitmap branch, so a colour or a dialog always overrides the
            // bitmap-sized shape.
            if (bUseBackgroundColor || bDialog)
            {
                szBackgroundshape = szVisu;
                useStaticElements = false;
            }
            // An empty size means no background shape was chosen.
            if (Size.Empty != szBackgroundshape)
            {
                IRectangularShape shapeRect = APEnvironment.CreateRectangularShape();
                shapeRect.Rectangle = new Rectangle(Point.Empty, szBackgroundshape);
                IShape shape = shapeRect as IShape;
                if (shape != null)
                {
                    shape.Initialize(0);
                    // The background shape is added before any static-element shapes, so it
                    // becomes element 0 of the generated array.
                    lShape.Add(shape);
                }         
            }

            if (useStaticElements)
            { // Elements Based:

                // The byte order comes from the target settings of the parent device, including
                // simulation, and stays `Unknown` when no device is found.
                ByteOrder byteOrder = ByteOrder.Unknown;
                IMetaObject vimo = ((IObject)vo).MetaObject;
                if (vimo != null)
                {
                    IDeviceIdentification di =
                        Utilities.GetParentDeviceIdentificationIncludingSimulation(vimo.ProjectHandle,
                            vimo.ObjectGuid);
                    if (di != null)
                    {
                        VisualizationTargetsettings t = new VisualizationTargetsettings(di);
                        byteOrder = t.ByteOrderDevice;
                    }
                }
                // Stays `Guid.Empty` when no owning application object exists.
                Guid appGuid = Guid.Empty;
                var ownerapp = APEnvironment.ObjectManagerUtilities.FindOwningObject(vimo.ProjectHandle, vimo.ObjectGuid, typeof(PELTELOR.ElreVia.ApplicationObject.IApplicationObject));
                if (ownerapp!=null)
                {
                    appGuid = ownerapp.ObjectGuid;
                }
                StaticElementOptimizer optimizer = new StaticElementOptimizer();
                IStaticElementBuffer staticbuffer = optimizer.GetStaticElementBuffer(vo.VisualElemList, vimo.ProjectHandle, vimo.ObjectGuid, appGuid, byteOrder);
                // Static-element shapes are produced only when the optimiser yields at least one
                // command. The buffer is read back through the command reader, and the resulting
                // commands are turned into shape declarations.
                if (staticbuffer!=null && 0<staticbuffer.CommandCount)
                {
                    StaticElementsCommandBuffer cmds = new StaticElementsCommandBuffer(staticbuffer, byteOrder);
                    ICommandReaderUtility util = APEnvironment.CommandReaderUtility;
                    util.Initialize(cmds);
                    StaticElementsShapeCollector sc = new StaticElementsShapeCollector(util.ReadOnlineCommands());
                    lShape.AddRange(sc.GetVariableDeclarations());                   
                }          
            }

            foreach (IShape s in lShape)
            {
                // For each shape, its optional helper variable is declared before the shape's own
                // variable.
                IShapeVariableToDeclare v = s.OptionalHelperVariable;
                if (v != null)
                {
                    AddStaticVariable(v.VariableName, v.Type, v.Initialization);
                }
                v = s.Variable;
                if (v !=null)
                {
                    AddStaticVariable(v.VariableName, v.Type, v.Initialization);
                }
            }
            if (0 < lShape.Count)
            {
                // Example: three shapes give the type `ARRAY [0..2] OF VisuElems.IShape` and an
                // initialiser of the form `[a,b,c]` built from the shapes' variable names, in list
                // order.
                string staticType = string.Format("ARRAY [0..{0}] OF VisuElems.IShape", lShape.Count - 1);
                StringBuilder sbInit = new StringBuilder();
                sbInit.Append("[");
                bool bNotFirst = false;
                foreach (IShape sh in lShape)
                {
                    if (bNotFirst) { sbInit.Append(","); }
                    sbInit.Append(sh.Variable.VariableName);
                    bNotFirst = true;
                }
                sbInit.Append("]");
                string staticInit = sbInit.ToString();
                AddStaticVariable("s_aStaticShapes", staticType, staticInit);
                // Records the array name and its element count as text for code generated later
                // that walks the static shapes.
                _variables.ShapeArrayVar = "s_aStaticShapes";
                _variables.ShapeArrayVarSize = lShape.Count.ToString();
            }
        }

        /// <summary>
        /// Declares the function block's bookkeeping variables. Each name is made unique by
        /// `UniqueSignatureVariables`, seeded with the identifier generator and the object's name,
        /// and is stored in `_variables` for use by later code. Initial values include -1 for the
        /// background client index and `TRUE` for the initialisation flag.
        /// </summary>
        private void AddCodegenInternalVariables(bool isDialog)
        {
            UniqueSignatureVariables usv = new UniqueSignatureVariables(_context.IdentifierGenerator, _context.VisualObject.MetaObject.Name);

            _variables.ClientDataVar = usv.GetUniqueVarname("_pCurrentClientData");
            _visuFb.DeclareVariable(VarInfo.Create(_variables.ClientDataVar, string.Format("POINTER TO {0}", _context.Identifiers.VisuStructClientData)));

            _variables.BackgroundClientIndexVar = usv.GetUniqueVarname("_iBackgroundVarClientIndex");
            _visuFb.DeclareVariable(VarInfo.Create(_variables.BackgroundClientIndexVar, "DINT", "-1"));

            _variables.LastFoundVersionVar = usv.GetUniqueVarname("_uiLastFoundVersion");
            _visuFb.DeclareVariable(VarInfo.Create(_variables.LastFoundVersionVar, "UDINT"));

            _variables.InitializationVar = usv.GetUniqueVarname("_bToInitialize");
            _visuFb.DeclareVariable(VarInfo.Create(_variables.InitializationVar, "BOOL", "TRUE"));

            _variables.ParentVisuVar = usv.GetUniqueVarname("_visParent");
            _visuFb.DeclareVariable(VarInfo.Create(_variables.ParentVisuVar, _context.Identifiers.Interfaces.IVisualization));

            // `GenInp` keeps a fixed name and is not made unique; its type is the input function
            // block named after the visual object.
            _visuFb.DeclareVariable(VarInfo.Create("GenInp", Common.GetVisuInputFbName(_context.VisualObject.MetaObject.Name)));

            _variables.NamespaceVar = usv.GetUniqueVarname("_stNamespace");
            var varInfoNamespace = VarInfo.Create(_variables.NamespaceVar, "STRING");
            // The `init_namespace` attribute is attached to the namespace string variable.
            varInfoNamespace.AddAttribute("init_namespace");
            _visuFb.DeclareVariable(varInfoNamespace);

            // Only the name is reserved here; this method declares no variable for it.
            _variables.FramesCountArrayVar = usv.GetUniqueVarname("_maxFrameChildren");

            _variables.InterfaceVar_IVisualElement = usv.GetUniqueVarname("_itfVisualElem");
            _visuFb.DeclareVariable(VarInfo.Create(_variables.InterfaceVar_IVisualElement, _context.Identifiers.Interfaces.IVisualElement));

            _variables.InterfaceVar_IVisualization = usv.GetUniqueVarname("_itfVisualization");
            _visuFb.DeclareVariable(VarInfo.Create(_variables.InterfaceVar_IVisualization, _context.Identifiers.Interfaces.IVisualization));

            // Only dialog visualizations get the dialog interface variable.
            if (isDialog)
            {
                _variables.InterfaceVar_IVisualizationDialog = usv.GetUniqueVarname("_itfVisualizationDialog");
                _visuFb.DeclareVariable(VarInfo.Create(_variables.InterfaceVar_IVisualizationDialog, _context.Identifiers.Interfaces.IVisualizationDialog));
            }

            _variables.VisuFlagsInternal = usv.GetUniqueVarname("_uiVisuFlagsInternal");
            _visuFb.DeclareVariable(VarInfo.Create(_variables.VisuFlagsInternal, "UDINT"));

            if (CompilerVersions.GE_V35_3)
            {
                _variables.FrameVisuIndex = usv.GetUniqueVarname("_iFrameVisuIndex");
                _visuFb.DeclareVariable(VarInfo.Create(_variables.FrameVisuIndex, "INT"));
            }

            if (CompilerVersions.GE_V35_6_52)
            {
                // The dummy static variable's name includes the visual object version as an
                // unsigned number, so its name changes whenever that version changes.
                string dummyStaticVarname = string.Format("s_dummyVar_{0}", (uint)_context.VisualObjectVersion);
                VarInfo vi = VarInfo.Create(usv.GetUniqueVarname(dummyStaticVarname), "BOOL");
                vi.vartype = Operator.VarStaticLocal;
                _visuFb.DeclareVariable(vi);
            }

            // Static shape variables are declared only when both the compiler flag and the
            // visualization profile flag are set.
            if (CompilerVersions.GE_V35_8 && VisualizationProfileVersions.GE_V35_8)
            {
                AddStaticShapeVariables(isDialog);
            }
        }
        
        /// <summary>
        /// Runs the dynamic-instance visitor over the type description tree of every element in the
        /// flat list. It records nested elements with their children, and appends to the caller's
        /// list the identification of each element whose paint commands use real coordinates. The
        /// list is only appended to and is never cleared.
        /// </summary>
        private void CollectDynamicInstancesAndGroupedElements(FindDynamicInstancesVisitor dynamicInstances, List<Guid> ElemsWithRealCoordinatePainting)
        {
            Debug.Assert(dynamicInstances != null, "dynamicInstances != null");
            foreach (var elem in _context.AllElementsFlat)
            {
                // The per-element state is reset before each visit, because `Accept` sets the
                // real-coordinates flag and it would otherwise carry over to the next element.
                dynamicInstances.CurrentElement = elem.Element;
                dynamicInstances.ElementUsesRealCoordinatesPaintCommands = false;
                var elemDesc = _context.DescriptionTrees.GetTypeNodeTree(elem.Element.Identification);
                Debug.Assert(elemDesc != null, "elemDesc != null");
                // Elements that are not `IVisualElem4` are visited with a null input
                // configuration.
                IInputConfiguration conf = null;
                IVisualElem4 elem4 = elem.Element as IVisualElem4;
                if (elem4 != null)
                {
                    conf = elem4.GetInputConfiguration(elemDesc);
                }
                dynamicInstances.SetTypeNodeTree(elemDesc, conf);
                elemDesc.Accept(dynamicInstances);

                IVisualElem5 nested;
                IVisualElem[] nestedChildren;
                if (Utilities.IsNestedElement(elem.Element, out nested, out nestedChildren))
                {
                    dynamicInstances.UsedDynamicInstances.AddNestedElement(nested, nestedChildren);
                }

                if (dynamicInstances.ElementUsesRealCoordinatesPaintCommands)
                {
                    ElemsWithRealCoordinatePainting.Add(elem.Element.Identification);
                }
            }
        }

        /// <summary>
        /// The instance-name helper writes its element instance array declarations into the
        /// function block.
        /// </summary>
        private void DeclareElemInstanceArrays()
        {
            _instanceNameHelp.AddDeclarations(_visuFb);
        }

        /// <summary>
        /// Pairs a user group id with an element number.
        /// </summary>
        public class UserGroupandElement
        {
            public UserGroupandElement(int iGroup, int iElement){GroupId = iGroup; ElementNo = iElement;}
            public int GroupId;
            public int ElementNo;
        }
        /// <summary>
        /// Compares by `GroupId` only, so entries of the same group compare equal and this comparer
        /// fixes no order among them.
        /// </summary>
        class GroupComparer : IComparer<UserGroupandElement>
        {
            public int Compare(UserGroupandElement x, UserGroupandElement y)
            {
                return x.GroupId.CompareTo(y.GroupId);
            }
        }
        public class GroupIdAndName
        {
            public int GroupId;
            public string GroupName;
            public GroupIdAndName(int iGroup, string stGroupName) {GroupId = iGroup; GroupName = stGroupName;}
        }
        public class GroupIdAndOffset
        {
            public int _iGroupId;
            public int _iOffset;
            public GroupIdAndOffset(int iGroupID, int iOffset) {_iGroupId = iGroupID; _iOffset = iOffset;}
        }

        /// <summary>
        /// Example: an object named `Dlg` yields `Dlg` followed by `Common.DIALOG_DUT_EXTENSION`.
        /// </summary>
        private String DialogStructType()
        {
            return _context.VisualObject.MetaObject.Name +
                Common.DIALOG_DUT_EXTENSION;
        }

        /// <summary>
        /// Does nothing for non-dialog visualizations. Every dialog gets `_result`, and
        /// `_pInterface` is added only when the interface declares at least one variable.
        /// </summary>
        private void AddDialogSpecialVariablesIfNecessary()
        {
            if (!Utilities.IsDialogVisualization(_usage))
            {
                return;
            }

            if (_context.InterfaceInfo != null && _context.InterfaceInfo.Variables != null
                && _context.InterfaceInfo.Variables.Length > 0)
            {
                _visuFb.DeclareVariable(VarInfo.Create("_pInterface", "POINTER TO " + DialogStructType()));
            }
            _visuFb.DeclareVariable(VarInfo.Create("_result", _context.Identifiers.Visu_DialogResult));
        }

        /// <summary>
        /// The complex-element initialiser writes its code through the shared context.
        /// </summary>
        private void GenerateComplexElementsCode()
        {
            _complexElemInit.PutCode(_context);
        }

        private ILanguageModelBuilder3 LMBuilder
        {
            get
            {
                return _context.LMHelp.Builder;
            }
        }

        private LanguageModelHelper LMHelp
        {
            get
            {
                return _context.LMHelp;
            }
        }
        #endregion
           
        
        #region Generate Error Code

        /// <summary>
        /// Makes sure `Initialize` has an implementation before the statements are added. The cast
        /// expects that implementation to be a sequence statement.
        /// </summary>
        private void GenerateErrorCode(GlobalErrorChecks globalErrorChecks)
        {
            Debug.Assert(globalErrorChecks != null, "globalErrorChecks != null");
            Method initMethod = _visuFb.GetMethod("Initialize");
            initMethod.AssureImplementation(LMBuilder);
            ((ISequenceStatement)initMethod.Implementation).AddStatement(globalErrorChecks.ErrorStatements(LMHelp));
        }

        /// <summary>
        /// Collects error statements for the generated code. The stateless checks run in the
        /// constructor. Duplicate instance names are added only when
        /// `CheckForDuplicateInstanceNames` is called, so it must run before `GetErrorMessages` for
        /// those errors to be included.
        /// </summary>
        private class ErrorHelper
        {
            List<IStatement> _errors = new List<IStatement>();
            CodeGenerationVisu _codeGen;            
            internal ErrorHelper(CodeGenerationVisu codegen)
            {
                Debug.Assert(codegen != null, "codegen != null");
                _codeGen = codegen;
                CheckStatelessErrors();
            }
            private void CheckStatelessErrors()
            {
                AddUnicodeErrorCheck();
                CheckVisuManagerIfNecessary();
                CheckInterfaceErrorsIfNeeded();
                CheckComplexElemInitializationsErrors();
                CheckRequiredVisuProfileForLibCompile();
            }

            private void CheckRequiredVisuProfileForLibCompile()
            {
                if (CompilerVersions.GE_V35_7)
                {
                    var compVerStatement = CompilerVersionVisuProfileBinding.GetCompilerVersionBinding(_codeGen._context.Identifiers, _codeGen.LMHelp, _codeGen._context.VisualObject.MetaObject.ObjectGuid);
                    var allpoolobjsdefined = _codeGen.LMHelp.CreateCheckAllPoolObjectsDefined();
                    _errors.Add(_codeGen.LMBuilder.CreatePragmaIfStatement(null, allpoolobjsdefined, compVerStatement, null));
                }
            }

            private void CheckComplexElemInitializationsErrors()
            {
                if (_codeGen._complexElemInit.HasErrors)
                {
                    _errors.Add(_codeGen._complexElemInit.ErrorStatements(_codeGen.LMHelp));
                }
            }

            /// <summary>
            /// Checks each interface variable that has a `ParameterStringOf` attribute. The
            /// variable must be an input, its type must start with `STRING`, and the attribute must
            /// name another interface variable. Example: `sTitle` with `ParameterStringOf` set to
            /// `iIdx` passes only if a different variable named `iIdx` exists, compared
            /// case-insensitively. Each failure becomes its own error message.
            /// </summary>
            private void CheckInterfaceErrorsIfNeeded()
            {
                if (_codeGen._context.InterfaceInfo != null && _codeGen._context.InterfaceInfo.Variables != null)
                {
                    var vars = _codeGen._context.InterfaceInfo.Variables;
                    foreach (var v in vars)
                    {
                        if (v.GetAttributeValue("ParameterStringOf") != null)
                        {
                            List<string> wrongs = new List<string>();
                            if (v.vartype != element.VarInput)
                            {
                                wrongs.Add(string.Format(Strings.ParameterStringOfOnlyOnInputs_Error_Pattern, "ParameterStringOf"));
                            }
                            // The type is trimmed and upper-cased before the prefix test, so
                            // `string(80)` passes.
                            if (!v.type.Trim().ToUpperInvariant().StartsWith("STRING"))
                            {
                                wrongs.Add(string.Format(Strings.ParameterStringOfOnlyOnStrings_Error_Pattern, "ParameterStringOf"));
                            }
                            string provider = v.GetAttributeValue("ParameterStringOf");
                            if (string.IsNullOrEmpty(provider))
                            {
                                wrongs.Add(string.Format(Strings.ParameterStringOfMissingSource_Error_Pattern, "ParameterStringOf"));
                            }
                            // The search for the source variable runs only when the earlier checks
                            // found nothing, so a variable gets either those errors or the
                            // missing-source error, never both.
                            if (wrongs.Count == 0)
                            {
                                Debug.Assert(!string.IsNullOrEmpty(provider));
                                bool found = false;
                                for (int i = 0; i < vars.Length; i++)
                                {
                                    var t = vars[i];
                                    // The variable itself is skipped, so naming your own variable
                                    // as the source fails unless another variable has that name.
                                    if (string.Compare(t.name, v.name, StringComparison.OrdinalIgnoreCase) != 0)
                                    {
                                        if (string.Compare(t.name, provider, StringComparison.OrdinalIgnoreCase)==0)
                                        {
                                            found = true;
                                            break;
                                        }
                                    }
                                }
                                if (!found)
                                {
                                    wrongs.Add(string.Format(Strings.ParameterStringOfMissingSourceVar_Error_Pattern, provider, "ParameterStringOf"));
                                }
                            }
                            if (wrongs.Count > 0)
                            {
                                foreach (var err in wrongs)
                                {
                                    // Each message carries the variable's source position, so the
                                    // error points at its declaration.
                                    _errors.Add(_codeGen._context.LMHelp.CreateMessageStatement(err, Severity.Error, v.sourceposition, true));
                                }
                            }                   
                        }
                    }
                }
            }

            /// <summary>
            /// Applies only to objects with a parent. It emits a compile-time error when
            /// `g_LinMemManInit` is not defined.
            /// </summary>
            private void CheckVisuManagerIfNecessary()
            {
                if (_codeGen._context.VisualObject.MetaObject.ParentObjectGuid != Guid.Empty)
                {
                    var errMsg = _codeGen.LMHelp.CreateMessageStatement(Strings.VisualManagerMissing, Severity.Error, true);
                    var exprLinMemMan = _codeGen.LMBuilder.CreateDefinedExpression(null, _codeGen.LMBuilder.CreateVariableReference(null,_codeGen.LMHelp.CreateVarExpr("g_LinMemManInit")));
                    exprLinMemMan = _codeGen.LMBuilder.CreatePragmaOperatorExpression(null, Operator.Not, exprLinMemMan, null);
                    var ifLinMemManInit = _codeGen.LMBuilder.CreatePragmaIfStatement(null, exprLinMemMan, _codeGen.LMHelp.CreateSequenceStatement(errMsg), null);
                    _errors.Add(ifLinMemManInit);
                }
            }

            /// <summary>
            /// When Unicode strings are enabled, the error fires if `VISU_USEWSTRING` is not
            /// defined; when they are disabled, it fires if that define is present.
            /// </summary>
            private void AddUnicodeErrorCheck()
            {
                var errMsg = _codeGen.LMHelp.CreateMessageStatement(Strings.InconsistentUnicodeSettings, Severity.Error, true);
                var expr = _codeGen.LMHelp.CreateCompilerDefineDefined("VISU_USEWSTRING");
                if (VisualOptionsWatcher.Singleton.UseUnicodeStrings)
                {
                    expr = _codeGen.LMBuilder.CreatePragmaOperatorExpression(null, Operator.Not, expr, null);
                }
                var ifStmt = _codeGen.LMBuilder.CreatePragmaIfStatement(null, expr, _codeGen.LMHelp.CreateSequenceStatement(errMsg), null);
                _errors.Add(ifStmt);
            }

            internal void CheckForDuplicateInstanceNames()
            {
                if (_codeGen._instanceNameHelp.HasErrors)
                {
                    foreach (var msg in _codeGen._instanceNameHelp.ErrorMessages)
                    {
                        _errors.Add(msg);
                    }
                }
            }

            /// <summary>
            /// Returns all collected statements as one sequence, in the order they were added.
            /// </summary>
            internal ISequenceStatement2 GetErrorMessages()
            {
                return _codeGen.LMBuilder.CreateSequenceStatement(null, _errors);
            }
        }
        #endregion

        #region GenerateStatements for External Methods
        private partial class SetVisuFlagsInternalHelper
        {
            private readonly CodeGenerationVisu _codeGen;
            private readonly Method _method;
            private readonly IExpression _param1;
            private readonly IExpression _param2;
            private const string BoolPointer = "pBool";
            /// <summary>
            /// Takes the method's first and second input arguments, which are later passed
            /// unchanged to the frames.
            /// </summary>
            public SetVisuFlagsInternalHelper(CodeGenerationVisu codeGen, Method method)
            {
                Debug.Assert(codeGen != null, "codeGen != null");
                Debug.Assert(method != null, "method != null");
                _codeGen = codeGen;
                _method = method;
                _param1 = _codeGen.GetNthInputArgument(method, 0);
                Debug.Assert(_param1 != null, "_param1 != null");
                _param2 = _codeGen.GetNthInputArgument(method, 1);
                Debug.Assert(_param2 != null, "_param2 != null");
            }
            /// <summary>
            /// Repaint handling comes first in the sequence, then the forwarding to frames.
            /// </summary>
            internal IStatement GetResult()
            {
                ISequenceStatement2 seq = _codeGen._context.LMHelp.CreateSequenceStatement();
                seq.AddStatement(GenerateRepaintHandling());
                seq.AddStatement(GenerateForwardToFramesCode());
                return seq;
            }
            /// <summary>
            /// For every frame element, emits a call to `SetVisuFlagsInternal` on its array
            /// instance with the same two arguments. With no frames the sequence is empty.
            /// </summary>
            private IStatement GenerateForwardToFramesCode()
            {
                ISequenceStatement2 framesHandling = _codeGen.LMHelp.CreateSequenceStatement();
                foreach (var elem in _codeGen._context.AllElementsFlat)
                {
                    if (elem.Element.IsFrame)
                    {
                        var instance = _codeGen._instanceNameHelp.GetArrayInstanceNameExpr(elem.Element.InstanceName);
                        Debug.Assert(instance != null, "instance != null");
                        framesHandling.AddStatement(_codeGen.LMHelp.CreateMethodCallStatement(instance, "SetVisuFlagsInternal", new[]
                            {
                                Param1,
                                Param2
                            }));
                    }
                }
                return framesHandling;
            }
        }
        #endregion

    
    }
}
