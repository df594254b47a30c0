using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject.CodeGenerationTableDefinition;
using PELTELOR.ElreVia.VisualPaintCommands;
using PELTELOR.ElreVia.Core.Objects;
using System.Reflection;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core.LanguageModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
    /// <summary>   Manages codegeneration for the table elements. </summary>
    [TypeGuid("{DEA974F4-CEED-4772-96F3-926574740788}")]
    public class TableElementInitialization : AbstractComplexInitialization, IComplexElementInitializationProvider2, IComplexElementInitializationProvider, IComplexElementVariableListProvider, IComplexInputsProvider
    {   
        /// <summary>
        /// Name prefixes of the per-column arrays declared in GenerateInitFbDeclaration. The
        /// collapsed column index is appended, so column 1 yields mTempElemsSimple1,
        /// mTempToggleInput1 and so on. The initialization, update and input generators rebuild the
        /// same names to reach those arrays, so a prefix changed here has to stay consistent
        /// everywhere it is concatenated.
        /// </summary>
        private static readonly string SIMPLE_VAR_NAME_PREFIX = "mTempElemsSimple";
        private static readonly string TEXTVAR_VAR_NAME_PREFIX = "mTempVisuFbAnalyzeTextVars";
        private static readonly string TOGGLE_VAR_NAME_PREFIX = "mTempToggleInput";
        private static readonly string TAP_VAR_NAME_PREFIX = "mTempTapInput";
        private static readonly string BASE_PROPERTY_INFO_VAR_NAME_PREFIX = "mTempBasePropertyInfo";
        /// <summary>
        /// A format pattern rather than a plain prefix. Formatting with "a" gives maPropertyInfo,
        /// which is declared as a per-row array; formatting with an empty string gives
        /// mPropertyInfo, which is a single value for the first cell. The column index is appended
        /// after formatting, giving for example maPropertyInfo2 and mPropertyInfo2.
        /// </summary>
        private static readonly string PROPERTY_INFO_VAR_NAME_PREFIX = "m{0}PropertyInfo";

        /// <summary>
        /// Lacks the leading m on purpose. AdjustInputStatements appends a column number to build
        /// the visible and collapsed names it swaps, and
        /// ReplaceTemplateInVisuHandleInputEditboxOrDialogCall prepends the m when it inserts the
        /// element access.
        /// </summary>
        private const string TEMP_ELEMS_SIMPLE = "TempElemsSimple";
        /// <summary>
        /// Prefixes of generated array accesses that the input rewriting below GE_V35_4 replaces,
        /// up to the closing bracket, with dialogStruct1, dialogManager, visualisationDialog and
        /// dialogStruct2 respectively.
        /// </summary>
        private const string SEARCH_arrgenv_1 = "arrgenv1[";
        private const string SEARCH_arrgenv_2 = "arrgenv2[";
        private const string SEARCH_arrgenv_3 = "arrgenv3[";
        private const string SEARCH_arrgenv_4 = "arrgenv4[";

        /// <summary>
        /// Name written after FUNCTION_BLOCK in the generated declaration; set only by the public
        /// Initialize.
        /// </summary>
        private string _stFbName;
        /// <summary>
        /// The visualization's meta object. The private Initialize dereferences it to build the
        /// code-generation contexts and the library identifiers, so the public Initialize must have
        /// run before that.
        /// </summary>
        private IMetaObject _moVisu;
        /// <summary>
        /// Number of loop passes over columns. Each pass calls GetNextSelectedColumnIndex with the
        /// previous result, which pairs the pass number i (the collapsed index used in generated
        /// names) with the element's original column index.
        /// </summary>
        private int _iCountColumns;
        /// <summary>
        /// Rows in every per-row array. Initialize adds one to the delegate's visible count under
        /// GE_V35_10, and every ARRAY[0..n] declaration uses n equal to this value minus 1.
        /// </summary>
        private int _iCountVisibleRows;
        /// <summary>
        /// Filled by the type-node visitor in Initialize and drained until Count reaches 0 by the
        /// update generators. A second body generation on the same instance therefore finds it
        /// empty.
        /// </summary>
        private StatementQueue _updateStatementQueue;
        /// <summary>
        /// Receives the input type-node initialisation statements. In this class only its count is
        /// read: a non-zero count enables the tooltip input-handler wiring in
        /// CreateInitializationStatements.
        /// </summary>
        private StatementQueue _inputStatementQueue;
        /// <summary>
        /// Shared by every complex-input visitor so that all of them carry the source position set
        /// in Initialize.
        /// </summary>
        private PositionProvider _positionProvider;
        private TextAssignmentList _textAssignmentList;
        /// <summary>
        /// Per-column input actions collected by the input generator. The rectangle and
        /// input-handling generators iterate its columns.
        /// </summary>
        private ColumnInputActions _columnInputActions;
        /// <summary>
        /// Toggle and tap inputs per original column, with their generated statements and local
        /// variables.
        /// </summary>
        private ColumnComplexInputs _columnComplexInputs;
        /// <summary>
        /// One flag per collapsed column, rebuilt by CreateInitializationStatements. The update
        /// generators drop statements of columns whose flag is false, so they must run after it.
        /// </summary>
        private bool[] _bArrTemplateUsed;
        /// <summary>
        /// Library identifiers created for _moVisu. They supply the library type, interface and
        /// function names that the emitted text refers to.
        /// </summary>
        private ILibraryIdentifiers _identifiers;
        private string _stVariableName;
        /// <summary>
        /// Created in Initialize. It answers column and row counts, member values and
        /// selected-column iteration, and performs token replacement for the rest of the class.
        /// </summary>
        private ITableComplexElementDelegate3 _tableComplexElementDelegate;
        /// <summary>
        /// Last data-array index, set by GenerateInitFbDeclaration to column 0's RowCount plus
        /// FirstRowIndex minus 1. It bounds the help-variable loops.
        /// </summary>
        private int _iLastArrayIndex;
        /// <summary>
        /// True when the element's type name is VisuFbComboBoxArray.
        /// </summary>
        private bool _bComboTable;
        /// <summary>
        /// Extra lines for the init method's VAR block, grown one slot at a time by copying.
        /// GetNumpadKeypadVariables emits them under GE_V35_4.
        /// </summary>
        private string[] _stArrayVarToUse;
        /// <summary>
        /// Set once any array declaration is seen. It makes GetNumpadKeypadVariables also declare
        /// tempFlag, the argument whose neighbour
        /// ReplaceTemplateInVisuHandleInputEditboxOrDialogCall rewrites.
        /// </summary>
        private bool _bAddVarsForDefault;
        /// <summary>
        /// Set in GetNumpadKeypadVariables to whichever dialog is referenced first.
        /// AdjustInputStatements reads it below GE_V35_4, so the method declaration has to be
        /// generated before the body.
        /// </summary>
        private bool _bDialogStruct1IsNumpad;
        /// <summary>
        /// The __LAZY input declarations that Initialize builds under GE_V35_6 and later.
        /// GenerateInitFbDeclaration appends them to the block's variables.
        /// </summary>
        private List<string> _lstLazyDeclarations;
        /// <summary>
        /// Created only under GE_V35_7 in GenerateInitFbDeclaration. The property-info and address
        /// rewrites use it only under the same flag.
        /// </summary>
        private ComplexInputLocalVarManager _complexInputLocalVarManager;
        private bool _bInitialized;
        /// <summary>
        /// IdNumber of the single type node that carries the ComplexElementInitProvider attribute.
        /// The value 0 means no such node, and the __TYPEOF source position is then left unchanged.
        /// </summary>
        private short _sDataArrayTypeNodeId;
        private ITypeNode _dataArrayNode;
        /// <summary>
        /// Context built once in Initialize and shared by the variable-assignment visitor, the
        /// input generator and the additional generator.
        /// </summary>
        private CodeGenContext _cgConTableOnly;
        private List<string> _lstCompileErrors = new List<string>();
        /// <summary>
        /// Maps an original column index to its collapsed index. Only GenerateInitFbDeclaration
        /// fills it. The indexer reads elsewhere throw KeyNotFoundException for a column that
        /// method never visited.
        /// </summary>
        private Dictionary<int, int> _mapColIndex = new Dictionary<int, int>();
        /// <summary>
        /// Column data texts that are expressions rather than plain accesses, keyed by original
        /// column index. Each one gets a __LAZY help variable per data row.
        /// </summary>
        private Dictionary<int, string> _htExpressionTextVariables = new Dictionary<int, string>();
        /// <summary>
        /// First names of the numpad and keypad struct variables found in Initialize below
        /// GE_V35_4. When a name stays empty, the input rewriting falls back to replacing arrgenv
        /// accesses.
        /// </summary>
        private string _stNumpadVar = string.Empty;
        private string _stKeypadVar = string.Empty;

        #region Implementation of IComplexInputsProvider

        /// <summary>
        /// Determines the complex inputs assigned to the given <see cref="IBasicTypeNode"/>. This method should not recurse 
        /// further if complex inout is assigned to the given TypeNode.
        /// </summary>
        /// <param name="node">The node to check for complex inputs.</param>
        /// <returns>The assigned complex inputs.</returns>
        public IComplexInput[] DetermineComplexInputs(IBasicTypeNode node)
        {
            // Returns null unless the element implements IVisualElem19. Otherwise the sub-element
            // that owns the node supplies its complex inputs. Initialize hands this object to the
            // assignment visitor through SetComplexInputsProvider.
            IComplexInput[] cis = null;

            if (this._visuElem is IVisualElem19)
            {
                cis = ((IVisualElem19)this._visuElem).GetOwningElement((ITypeNode)node).InputConfiguration.ComplexInputs;
            }
            return cis;
        }

        #endregion

        #region Implementation of IComplexElementVariableListProvider

        /// <summary>
        /// Gets an array of all external variables to declare for a complex element.
        /// </summary>
        /// <value>
        /// The variable list.
        /// </value>
        public string[] VariableList
        {
            get 
            {
                // Each call returns a new empty array, so this provider adds no external
                // variables.
                return new string[] {};
            }
        }

        #endregion

        /// <summary>   Initialize the instance. 
        /// </summary>
        private void Initialize()
        {
            // The flag is set before any work, so only the first call does the setup and any later
            // call returns at once. SetSourcePosition and all three Generate methods call in here,
            // so whichever of them comes first triggers it.
            if (!this._bInitialized)
            {
                this._bInitialized = true;
            
                _tableComplexElementDelegate = APEnvironment.TryCreateTableComplexElementDelegate();

                _tableComplexElementDelegate.Initialize(this._visuElem);
                this._iCountColumns = _tableComplexElementDelegate.GetColumnCount();
                this._iCountVisibleRows = _tableComplexElementDelegate.GetVisibleRowCount();
                // Adds one extra row under GE_V35_10. With 5 visible rows, the arrays become
                // ARRAY[0..5], which is six cells.
                if (CompilerVersions.GE_V35_10)
                {
                    _iCountVisibleRows += 1;
                }

                // _moVisu is set only by the five-argument Initialize. With it unset, this line
                // and the context below have no visualization to work from.
                this._identifiers = LibraryIdentifiersFactory.CreateLibraryIdentifiers(this._moVisu);

                UniqueIdentifierGenerator uig = new UniqueIdentifierGenerator();
                ILocalCodegenTypesMap localTypes = LocalCodegenTypesMap.Singleton;

                // A context limited to this table. Its description-tree cache is built from the
                // element itself, and it backs the visitors and generators below.
                _cgConTableOnly = new CodeGenContext((VisualObject)this._moVisu.Object, 
                    null, uig, this._identifiers, localTypes, null);

                _cgConTableOnly.DescriptionTrees = new DescriptionTreeCache(_visuElem);

                ITypeNodeTree rootNode = _cgConTableOnly.DescriptionTrees.GetTypeNodeTree(_visuElem.Identification);
                // Takes the node only when exactly one match is found. No match or several matches
                // leave _dataArrayNode null and the id at 0.
                PELTELOR.ElreVia.VisualElem.ITypeNode[] comboboxDataArrays = Utilities.FindTypeNodesByAttribute(rootNode, "ComplexElementInitProvider");
                if(comboboxDataArrays != null && 1 == comboboxDataArrays.Length)
                {
                    _dataArrayNode = comboboxDataArrays[0];
                    _sDataArrayTypeNodeId = _dataArrayNode.IdNumber;
                }

                // Visits the element's own type-node tree under the dummy element name and writes
                // per-row assignments into _updateStatementQueue. The row count and source
                // position are set on the queue before the visit starts.
                VarAssignGeneratorVisitor_Textual codeGenVarAssignment = new VarAssignGeneratorVisitor_Textual(
                    StatementQueue.DUMMY_ELEMENT_NAME, null, false, new FbHelper("Schlurpsknurps"), true, null, null, _cgConTableOnly);

                this._updateStatementQueue = new StatementQueue();
                _updateStatementQueue.SetCountVisibleRows(_iCountVisibleRows);
                _updateStatementQueue.SetSourcePosition(_position);
                _positionProvider = new PositionProvider();
                _positionProvider.SetSourcePosition(_position);
                codeGenVarAssignment.SetStatementQueue(_updateStatementQueue);
                codeGenVarAssignment.SetComplexInputsProvider(this);
                // Running the visit fills the update queue. The provider set just above lets the
                // visitor obtain complex inputs from this class while it walks.
                rootNode.Accept(codeGenVarAssignment);

                // The reflection call uses DeclaredOnly, so it finds GetSubElements only if that
                // method is declared on the element's runtime type itself; an inherited one is not
                // found and InvokeMember throws MissingMethodException. The returned list is what
                // the input, complex-input and text passes below walk.
                IVisualElemList listElemList = (IVisualElemList)_visuElem.GetType().InvokeMember(
                    "GetSubElements", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod, 
                    null, _visuElem, null); 

                _cgConTableOnly.AllElementsFlat = new FlatVisualElementList(listElemList);

                // Generates input-handling code for the sub-elements with optimization off. The
                // ColumnInputActions object passed to it collects per-column actions, which
                // CreateHandleInputStatements and CreateAddRectanglesStatements emit later.
                STInputsGenerator inputHandlingCodeGenerator = new STInputsGenerator(_cgConTableOnly);
                inputHandlingCodeGenerator.SetOptimization(false);

                _columnInputActions = new ColumnInputActions();
                inputHandlingCodeGenerator.SetColumnInputActions(_columnInputActions);
                List<String> lstEmpty = new List<string>();
                inputHandlingCodeGenerator.GenerateLanguageModel(lstEmpty);
                VariableDeclarationTable_Textual varDeclTable = inputHandlingCodeGenerator.GetVariablesToDeclare();

                // Each method's variables feed the init method's extra declarations. Under
                // GE_V35_4 these are array declarations; otherwise only the names of numpad and
                // keypad struct variables are recorded.
                foreach (InputHandlingMethodVariables imv in varDeclTable.AllMethods)
                {
                    if (CompilerVersions.GE_V35_4)
                    {
                        foreach (InputHandlingArrayDeclaration ahd in imv.ArrayDeclarations)
                        {
                            // Grows _stArrayVarToUse by one slot and copies the old entries
                            // across. The last slot then receives the declaration, for example "x:
                            // ARRAY[0..4] OF INT;" for name x, upper bound 4 and base type INT.
                            _bAddVarsForDefault = true;
                            string[] arrTemp = _stArrayVarToUse;
                            if (_stArrayVarToUse != null)
                            {
                                _stArrayVarToUse = new string[_stArrayVarToUse.Length + 1];
                                arrTemp.CopyTo(_stArrayVarToUse, 0);
                            }
                            else
                            {
                                _stArrayVarToUse = new string[1];
                            }
            
                            string stVarToUse = string.Format("{0}: ARRAY[0..{1}] OF {2};", ahd.VariableName, ahd.UpperBound, ahd.BaseType);
                            _stArrayVarToUse[_stArrayVarToUse.Length - 1] = stVarToUse;
                        }
                    }
                    else
                    {
                        foreach (IVariableToDeclare varToDeclare in imv.AllVariablesToDeclare)
                        {
                            // This code is dirty, since we don't know if the templates are used at this point (isUsedInVarDeclGen etc.)
                            // ..but a REAL restructuring on the code gen here could lead to regressions...
                            if (CompilerVersions.GE_V35_3_40 && !CompilerVersions.GE_V35_4)
                            {
                                // The type match ignores case. The first name of each matching
                                // variable is stored, so when several variables match, the last
                                // one wins. The two branches differ only in using ToLowerInvariant
                                // versus culture-sensitive ToLower.
                                if (varToDeclare.Type.ToLowerInvariant().Contains("numpad_visu_struct")
                                    && varToDeclare.VariableNames.Length > 0)
                                {
                                    _stNumpadVar = varToDeclare.VariableNames[0];
                                }
                                if (varToDeclare.Type.ToLowerInvariant().Contains("keypad_visu_struct")
                                    && varToDeclare.VariableNames.Length > 0)
                                {
                                    _stKeypadVar = varToDeclare.VariableNames[0];
                                }
                            }
                            else
                            {
                                if (varToDeclare.Type.ToLower().Contains("numpad_visu_struct")
                                    && varToDeclare.VariableNames.Length > 0)
                                {
                                    _stNumpadVar = varToDeclare.VariableNames[0];
                                }
                                if (varToDeclare.Type.ToLower().Contains("keypad_visu_struct")
                                    && varToDeclare.VariableNames.Length > 0)
                                {
                                    _stKeypadVar = varToDeclare.VariableNames[0];
                                }
                            }
                        }
                    }
                }
                if (CompilerVersions.GE_V35_4)
                {
                    // Only text containing LAZY is handled. The VAR_INPUT and END_VAR keywords are
                    // removed and the rest is split on semicolons, so only the number of pieces
                    // matters; the original names are not reused.
                    string stAdditionalVars = varDeclTable.AdditionalDeclarations;
                    if (stAdditionalVars.Contains("LAZY"))
                    {
                        stAdditionalVars = stAdditionalVars.Replace("VAR_INPUT", "");
                        stAdditionalVars = stAdditionalVars.Replace("END_VAR", "");
                        string[] arrAdditionalVars = stAdditionalVars.Split(new char[] {';'});
                        if (arrAdditionalVars.Length > 0)
                        {
                            if (CompilerVersions.GE_V35_10)
                            {
                                _lstLazyDeclarations = new List<string>();
                                
                                int nextFreeNumber = 0;
                                // Skips whitespace-only pieces. For "VAR_INPUT a: __LAZY; b:
                                // __LAZY; END_VAR" the split gives two named pieces and a blank
                                // tail, which produce "genvInput: __LAZY;" and "genvInput1:
                                // __LAZY;".
                                foreach (string variable in arrAdditionalVars.Where(value => !String.IsNullOrWhiteSpace(value)))
                                {
                                    string number = nextFreeNumber > 0 ? nextFreeNumber.ToString() : String.Empty;
                                    string declarationToAdd = String.Format("genvInput{0}: __LAZY;", number);
                                    _lstLazyDeclarations.Add(declarationToAdd);

                                    nextFreeNumber++;
                                }
                            }
                            else if (CompilerVersions.GE_V35_6)
                            {
                                _lstLazyDeclarations = new List<string>();
                                
                                // No blank filtering here. The three pieces from the previous
                                // example give genvInput, genvInput1 and genvInput2, so the blank
                                // tail also gets a declaration.
                                for (int i = 0; i < arrAdditionalVars.Length; i++)
                                {
                                    string stIndex = string.Empty;
                                    if (0 < i)
                                    {
                                        stIndex = i.ToString();
                                    }
                                    string stVarToUse = string.Format("genvInput{0}: __LAZY;", stIndex);
                                    _lstLazyDeclarations.Add(stVarToUse);
                                }
                            }
                            else
                            {
                                // Below GE_V35_6 the lazy declarations are appended to
                                // _stArrayVarToUse with the same naming. They reach the init
                                // method's VAR block through GetNumpadKeypadVariables rather than
                                // the block declaration.
                                int i = 0;
                                foreach (string sLazy in arrAdditionalVars)
                                {
                                    string[] arrTemp = _stArrayVarToUse;
                                    if (_stArrayVarToUse != null)
                                    {
                                        _stArrayVarToUse = new string[_stArrayVarToUse.Length + 1];
                                        arrTemp.CopyTo(_stArrayVarToUse, 0);
                                    }
                                    else
                                    {
                                        _stArrayVarToUse = new string[1];
                                    }

                                    string stVarToUse = string.Empty;
                                    if (i == 0)
                                    {
                                        stVarToUse = "genvInput: __LAZY;";
                                    }
                                    else
                                    {
                                        stVarToUse = string.Format("genvInput{0}: __LAZY;", i);
                                    }
                                    _stArrayVarToUse[_stArrayVarToUse.Length - 1] = stVarToUse;
                                    i++;
                                }
                            }
                        }
                    }
                }

                _columnComplexInputs = new ColumnComplexInputs();

                string[] inputStatements = null;
                ColumnComplexInput cci = null;
                // For each sub-element and each of its complex inputs, a visitor turns the input's
                // description tree into assignment statements. These are stored with the input's
                // name and owning element as a ColumnComplexInput.
                foreach (IVisualElem ve in listElemList)
                {
                    // One helper per sub-element, shared by all of that element's inputs. Every
                    // input of that element therefore reads its local variables from the same
                    // helper.
                    FbHelper fbHelper = new FbHelper("Schlurpsknurps");
                    foreach (IComplexInput ci in Utilities.GetInputConfiguration(ve).ComplexInputs)
                    {
                        if (CompilerVersions.GE_V35_7)
                        {
                            codeGenVarAssignment = new VarAssignGeneratorVisitor_Textual(ve.InstanceName, null, true, fbHelper, true, null, null, _cgConTableOnly);
                        }
                        else
                        {
                            codeGenVarAssignment = new VarAssignGeneratorVisitor_Textual(ve.InstanceName, true, _cgConTableOnly);
                        }
                        // All complex-input visitors share _positionProvider, so they use the
                        // source position set in Initialize.
                        codeGenVarAssignment.SetPositionProvider(_positionProvider);
                        ci.DescriptionTree.Accept(codeGenVarAssignment);
                        inputStatements = codeGenVarAssignment.GetAssignments();
                        
                        cci = new ColumnComplexInput(ci.Name, inputStatements, ve);
                        cci.LocalVars = fbHelper.Declaration.GetLocalVars();
                        _columnComplexInputs.AddColumnComplexInput(cci);
                    }
                }

                // Collects text-variable declarations and per-row assignment patterns from dynamic
                // instances in the sub-elements. GenerateInitFbDeclaration emits the declarations
                // and CreateInitializationStatements emits the assignments.
                _textAssignmentList = new TextAssignmentList();
                VisualObject visuObj = new VisualObject();
                visuObj.VisualElemList = listElemList;
                FindDynamicInstancesVisitor inputVisitor;
                // This visitor gets its own context over the sub-element list. Its
                // description-tree cache is built from the flattened list rather than from the
                // table element.
                inputVisitor = new FindDynamicInstancesVisitor(
                    new CodeGenContext((VisualObject)this._moVisu.Object,
                    null, uig, this._identifiers, localTypes, null) 
                { 
                    VisualElemList = listElemList, 
                    DescriptionTrees = new DescriptionTreeCache(new FlatVisualElementList(listElemList))
                }, 
                new ComplexElementInitialization_Textual(), 
                null, 
                null);

                inputVisitor.SetTextAssignmentList(_textAssignmentList);
                foreach (IVisualElem ve in listElemList)
                {
                    // Sets the current element and its type-node tree before each visit, so that
                    // findings are recorded against that sub-element.
                    inputVisitor.CurrentElement = ve;
                    inputVisitor.SetTypeNodeTree(ve.DescriptionTree, ve.InputConfiguration);
                    ve.DescriptionTree.Accept(inputVisitor);
                }

                // Generate statements for dynamic input handling at runtime.
                _inputStatementQueue = new StatementQueue();
                List<IAdditionalGeneration> lstInputGenerator = new List<IAdditionalGeneration>(1);
                lstInputGenerator.Add(new InputTypeNodeInitialisationGenerator());

                // Uses only the input type-node initialisation generator. Walking the root tree
                // with it writes to _inputStatementQueue.
                AdditionalCodeGeneratorVisitor additionalGenerator = new AdditionalCodeGeneratorVisitor(_cgConTableOnly, _visuElem, 
                    StatementQueue.DUMMY_ELEMENT_NAME, lstInputGenerator.ToArray());
                additionalGenerator.SetStatementQueue(_inputStatementQueue);
                rootNode.Accept(additionalGenerator);

            }
        }

        /// <summary>
        /// Called by the client to set the current source position.
        /// </summary>
        /// <param name="lPosition">   The current position. </param>
        public override void SetSourcePosition(long lPosition)
        {
            // base.SetSourcePosition runs before Initialize, which reads _position for the update
            // queue and the position provider.
            base.SetSourcePosition(lPosition);
            Initialize();
        }

        /// <summary>
        /// Called by the client after IComplexElementInitializationProvider.SetSourcePosition to initilalize
        /// the IComplexElementInitializationProvider instance regarding implicit/explicit fb names.
        /// </summary>
        /// <param name="moVisu">      the visu </param>
        /// <param name="elem">        the complex visu element. </param>
        /// <param name="initData">    initialization data provided by IComplexElementCodeGenProvider.GetInitializationDataForComplexElementInitialization. </param>
        /// <param name="stFbName">    Name of the st fb. </param>
        /// <param name="bImplicit">   true if it is the implicit fb. </param>
        public void Initialize(IMetaObject moVisu, IVisualElem elem, Object initData, String stFbName, Boolean bImplicit)
        {
            // These checks run only in debug builds; release builds store whatever is passed in.
            Debug.Assert(moVisu != null);
            Debug.Assert(elem != null);
            Debug.Assert(stFbName != null);
            _stFbName = stFbName;
            _visuElem = elem;
            _moVisu = moVisu;
            
            // Combo tables skip the row-header and iUpperArrayBound code, use VisuFbTableComboBox
            // as the table type, and pass the data-array node to the column-variable lookups.
            _bComboTable = "VisuFbComboBoxArray".Equals(_visuElem.TypeName);
            // initData is used only when it is a string, as the array variable name. Any other
            // object leaves _stVariableName unchanged.
            if (initData != null && initData is String)
            {
                _stVariableName = (String)initData;
            }
        }

        /// <summary>   Generates the explicit init fb declaration. </summary>
        /// <returns>   Declaration as string. </returns>
        public string GenerateInitFbDeclaration()
        {
            // Besides returning text, this method fills _mapColIndex, _iLastArrayIndex,
            // _htExpressionTextVariables and _complexInputLocalVarManager, all of which the body
            // generators read later.
            Initialize();

            // Every per-row array is ARRAY[0..iIndex]; with 6 rows, iIndex is 5. The type suffixes
            // begin with " : " so that they can follow a prefix plus column number, giving for
            // example "mTempElemsSimple0 : ARRAY[0..5] OF VisuFbElemSimple;".
            int iIndex = _iCountVisibleRows - 1;
            String stSimpleElement = String.Format(" : ARRAY[0..{0}] OF VisuFbElemSimple;", iIndex);
            String stTextVar = String.Format(" : ARRAY[0..{0}] OF {1};", iIndex, _identifiers.VisuFbAnalyzeTextVars);
            String stBasePropertyInfo = String.Format(" : ARRAY[0..{0}] OF VisuElems.BasePropertyInfo;", iIndex);
            String stPropertyInfo = String.Format(" : ARRAY[0..{0}] OF VisuElems.PropertyInfo;", iIndex);
            String stTempElemsTextRowHeader = "VisuFbElemTextField";
            // The row-header cells are buttons when the delegate reports IsGEV3_4_4_0, and text
            // fields otherwise.
            if (_tableComplexElementDelegate != null && _tableComplexElementDelegate.IsGEV3_4_4_0())
            {
                stTempElemsTextRowHeader = "VisuFbElemButton";
            }
            String stVisuElement = String.Format("mTempElemsTextRowHeader : ARRAY[0..{0}] OF {1};", iIndex, stTempElemsTextRowHeader);
            String stVisuElementText = String.Format("mTempElemsTextRowHeaderText : ARRAY[0..{0}] OF String{1};", iIndex, "(10)");
            // Unicode labels use WString(10). CreateInitializationStatements picks
            // m_arrCellLabelsW under the same two conditions, so the declaration and the
            // assignment stay matched.
            if(VisualOptionsWatcher.Singleton.UseUnicodeStrings && CompilerVersions.GE_V33_1_0)
            {
                stVisuElementText = String.Format("mTempElemsTextRowHeaderText : ARRAY[0..{0}] OF WString{1};", iIndex, "(10)");
            }
            String stToggleVar = String.Format(" : ARRAY[0..{0}] OF Visu_ToggleInput;", iIndex);
            String stTapVar = String.Format(" : ARRAY[0..{0}] OF Visu_TapInput;", iIndex);

            string stVarToUse = null;
            // Uses column 0's RowCount. With RowCount 10 and FirstRowIndex 1, _iLastArrayIndex is
            // 10, so data rows 1 to 10 get help variables.
            int iFirstRowIndex = _tableComplexElementDelegate.GetVisualElemMemberIntValue(
                "FirstRowIndex", 0); 
            this._iLastArrayIndex = _tableComplexElementDelegate.GetVisualElemMemberIntValue(
                "Columns.Column.[0].RowCount", 0) + iFirstRowIndex - 1;
            
            StringBuilder sbVarDeclaration = new StringBuilder();

            // The manager exists only under GE_V35_7. Every later use is guarded by the same flag,
            // and the declaration append below also checks for null.
            if (CompilerVersions.GE_V35_7)
            {
                _complexInputLocalVarManager = new ComplexInputLocalVarManager();
            }

            int iSelColIndex = -1;
            IStructuredTypeNode columnNode = null;
            // Pass i is the collapsed index and iSelColIndex the original one. If the delegate
            // yields 0, 2 and 3, the map becomes {0→0, 2→1, 3→2} and the arrays are named
            // mTempElemsSimple0 to mTempElemsSimple2.
            for (int i = 0; i < _iCountColumns; i++)
            {
                iSelColIndex = _tableComplexElementDelegate.GetNextSelectedColumnIndex(iSelColIndex);
                this._mapColIndex[iSelColIndex] = i;

                sbVarDeclaration.Append(SIMPLE_VAR_NAME_PREFIX).Append(i).Append(stSimpleElement);
                sbVarDeclaration.Append(TEXTVAR_VAR_NAME_PREFIX).Append(i).Append(stTextVar);
                // Toggle and tap arrays are declared only for columns that have that complex
                // input. The initialization and input code test the same condition before naming
                // them.
                if (_columnComplexInputs.HasComplexInput(ColumnComplexInput.TOGGLE, iSelColIndex))
                {
                    sbVarDeclaration.Append(TOGGLE_VAR_NAME_PREFIX).Append(i).Append(stToggleVar);
                }
                if (_columnComplexInputs.HasComplexInput(ColumnComplexInput.TAP, iSelColIndex))
                {
                    sbVarDeclaration.Append(TAP_VAR_NAME_PREFIX).Append(i).Append(stTapVar);
                }

                string columnDataVariable;
                if (CompilerVersions.GE_V35_7)
                {
                    ColumnComplexInput[] arrColumnComplexInputs = _columnComplexInputs.GetColumnComplexInput(iSelColIndex);
                    if (!(null == arrColumnComplexInputs))
                    {
                        foreach (ColumnComplexInput complexInput in arrColumnComplexInputs)
                        {
                            // Registers each complex input's local variables under the collapsed
                            // column and the last row index. The manager's combined declaration is
                            // appended after the loop.
                            _complexInputLocalVarManager.AddLocalVariables(complexInput.LocalVars, i, _iCountVisibleRows - 1);                            
                        }
                    }
                }
                // These declarations match CreateInitializationStatementsGE3_5_7_0. That method
                // writes __PROPERTYINFO results into maPropertyInfo{i} and mPropertyInfo{i} and
                // points the column at them.
                if (VisualOptionsWatcher.Singleton.GeneralPropertySupport)
                {
                    if (CompilerVersions.GE_V35_3_40)
                    {
                        sbVarDeclaration.Append(BASE_PROPERTY_INFO_VAR_NAME_PREFIX).Append(i).Append(stBasePropertyInfo);
                    }
                    if (CompilerVersions.GE_V35_7)
                    {
                        sbVarDeclaration.AppendFormat(PROPERTY_INFO_VAR_NAME_PREFIX, "a").Append(i).Append(stPropertyInfo);
                        sbVarDeclaration.AppendFormat(PROPERTY_INFO_VAR_NAME_PREFIX, string.Empty).Append(i).Append(" : VisuElems.PropertyInfo;");
                    }
                }

                // TableElementInitialization Local Vars creation for "Variable" and template...
                columnNode = TypeNodeTreeUtilities.GetColumnNode(iSelColIndex, _visuElem);
                
                // Declares one array per mapping, but only where the column and its template are
                // selected and the mapping's variable is used. CreateInitializationStatements
                // links each row's element member to these arrays with ADR under the same test.
                for (int index = 0; index < VariableInitializationMapping.MAPPINGS.Length; index++)
                {

                    if (columnNode != null
                        && TypeNodeTreeUtilities.IsColumnNodeSelected(columnNode)
                        && TypeNodeTreeUtilities.IsTemplateSelected(columnNode)
                        && TypeNodeTreeUtilities.IsVariableUsed(
                            columnNode, VariableInitializationMapping.MAPPINGS[index].variableST))
                    {

                        stVarToUse = String.Format(
                            " : ARRAY [0..{0}] OF {1};",
                            _iCountVisibleRows - 1,
                            VariableInitializationMapping.MAPPINGS[index].dataType);
                        sbVarDeclaration.Append(
                            VariableInitializationMapping.MAPPINGS[index].variableGenerated).Append(i).Append(stVarToUse);

                    }
                }

                // Reads the column's data-variable text. From GE_V35_6 the text is parsed only
                // when it is non-empty, and the kind of expression parsed decides whether help
                // variables are needed.
                columnDataVariable = TypeNodeTreeUtilities.GetColumnDataVariable(iSelColIndex, _visuElem);
                IExpression expressionToUse = null;

                bool bParseColumnDataVar = true;
                if (CompilerVersions.GE_V35_6)
                {
                    bParseColumnDataVar = !String.IsNullOrEmpty(columnDataVariable);

                }

                if (bParseColumnDataVar)
                {
                    IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(
                        columnDataVariable, false, false, false, false);
                    expressionToUse = ((IParser2)(APEnvironment.LanguageModelMgr.CreateParser(scanner))).ParseExpression();
                }
                if (CompilerVersions.GE_V34_3)
                {
                    // Any expression other than a plain variable, component, index, global-scope
                    // or dereference access gets help variables. For example, column 2 with rows 1
                    // to 3 gets cellVar2_1, cellVar2_2 and cellVar2_3 as __LAZY, and its text is
                    // stored for the update code to assign.
                    if (null != expressionToUse
                        && !(expressionToUse is IVariableExpression)
                        && !(expressionToUse is ICompoAccessExpression)
                        && !(expressionToUse is IIndexAccessExpression)
                        && !(expressionToUse is IGlobalScopeExpression)
                        && !(expressionToUse is IDeRefAccessExpression))
                    {
                        // create extra help variables for expressions in column data var
                        for (int j = iFirstRowIndex; j <= _iLastArrayIndex; j++)
                        {
                            string stHelpVar = GetCellHelpVar(iSelColIndex, j);
                            sbVarDeclaration.AppendLine(String.Format("{0} : __LAZY;", stHelpVar));
                        }
                        // Each original column index may be added only once. Dictionary.Add throws
                        // ArgumentException on a repeated key, so running this method twice on the
                        // same instance throws here.
                        _htExpressionTextVariables.Add(iSelColIndex, columnDataVariable);
                    }
                }
            }
            // The row-header arrays are declared for every table, combo included.
            sbVarDeclaration.Append(stVisuElement);
            sbVarDeclaration.Append(stVisuElementText);
            if (CompilerVersions.GE_V35_7 && _complexInputLocalVarManager != null)
            {
                sbVarDeclaration.Append(_complexInputLocalVarManager.LocalVariableDeclaration);
            }

            // Text variables found by the dynamic-instance visitor in Initialize, one declaration
            // per line.
            String[] arrTextVariables = _textAssignmentList.GetDeclarations();
            if (arrTextVariables != null)
            {
                for (int i = 0; i < arrTextVariables.Length; i++)
                {
                    sbVarDeclaration.AppendLine(arrTextVariables[i]);
                }
            }

            if (CompilerVersions.GE_V35_6 && _lstLazyDeclarations != null)
            {
                foreach (String stDeclaration in _lstLazyDeclarations)
                {
                    sbVarDeclaration.AppendLine(stDeclaration);
                }
            }

            // The namespace variable with its init attribute, and the one-character empty string,
            // are added only from the respective compiler flags.
            if (CompilerVersions.GE_V35_7_10)
            {
                sbVarDeclaration.AppendLine("{attribute 'init_namespace'}");
                sbVarDeclaration.AppendLine("m_stNamespace : STRING;");
            }

            if (CompilerVersions.GE_V35_7_20)
            {
                sbVarDeclaration.AppendLine("msEmptyStringVar : STRING[1];");
            }

            string visuFb =  string.Format(
                "{{implicit}}FUNCTION_BLOCK {0} EXTENDS {2} IMPLEMENTS {3}\r\n" + 
                "VAR\r\n    {1}\r\n" +
                "END_VAR\r\n",
                _stFbName,
                sbVarDeclaration.ToString(),
                _identifiers.Visu_FbComplexElementCallBase,
                _identifiers.Interfaces.IComplexElementCall);

            return visuFb;
        }


        /// <summary>
        /// Generates the explicit initialization of the visualization complex element function block.
        /// To be implemented by the derived class.
        /// </summary>
        /// <param name="stMethodName">   the method name of the initialization method. </param>
        /// <param name="bImplicit">      indicates if the method is implicit. </param>
        /// <returns>   Explicit initialization of the function block as string. </returns>
        public string GenerateInitFbInitializeDeclaration(string stMethodName, bool bImplicit)
        {
            Initialize();

            // Below GE_V35_4 this call also sets _bDialogStruct1IsNumpad, which
            // AdjustInputStatements reads when the body is generated.
            String numpadKeypadVariables = GetNumpadKeypadVariables();
            string stUsesInstanceLazy = string.Empty;
            if (CompilerVersions.GE_V34_3)
            {
                // The uses-instance-lazies attribute is placed before METHOD through placeholder
                // {7}, from GE_V34_3.
                stUsesInstanceLazy = String.Format("{{attribute '{0}'}}", CompileAttributes.ATTRIBUTE_USESINSTANCELAZIES);
            }

            String stWarning = string.Empty;
            if (CompilerVersions.GE_V35_9)
            {
                stWarning = "{warning disable C0394}";
            }

            string tableLibType = _identifiers.TableIdentifiers.VisuFbElemTable;

            if(_bComboTable)
            {
                tableLibType = "VisuFbTableComboBox";
            }

            string stInitProviderDecl = string.Empty;
            // Before GE_V35_5 the flags input is DWORD and there is no tc variable. From GE_V35_5
            // the input is __XWORD, and tc : __SYSTEM.TYPE_CLASS receives the __TYPEOF result at
            // the end of the body.
            string xwordType = "__XWORD";
            if(CompilerVersions.GE_V35_5)
            {
                stInitProviderDecl = "tc : __SYSTEM.TYPE_CLASS;";
            }
            else
            {
                xwordType = "DWORD";
            }

            string inputVarListDeclaration = string.Empty;
            string inputVarListInit = string.Empty;
            // paCells and nCells are the locals that call type 7 copies from the call parameters
            // before it loops over cells.
            if(CompilerVersions.GE_V35_10)
            {
                inputVarListDeclaration = "paCells: POINTER TO ARRAY[0..1] OF VisuFbElemSimple;";
                inputVarListInit = "nCells : INT;";
            }
            
            string visuFb = String.Format("{7}{10}METHOD {0} : BOOL\r\n" +
                "\r\n" +
                "VAR_INPUT\r\n" +
                "      pVisElement : POINTER TO BYTE;\r\n" +
                "      parentVis : {1};\r\n" + 
                "      dwFlags : {8};\r\n" + 
                "END_VAR\r\nVAR\r\n" +
                "    pTable : POINTER TO {2};\r\n" +
                "    pClientData : POINTER TO {3};\r\n" +
                "    pElementCallParam : POINTER TO {4};\r\n" +
                "    ptMouse : {5};\r\n" +
                "    iRow : INT;\r\n" +
                "    bUnregister : BOOL;\r\n" +
                "    i : INT;\r\n" +
                "    sVariable : STRING;\r\n" + 
                "\tiUpperArrayBound : INT;\r\n" +
                "\tiCurrArrayIndex : INT;\r\n" +
                "\t{6}\r\n" +
                "    {9}\r\n" +
                "    {11}\r\n" +
                "    {12}\r\n" +
                "END_VAR\r\n",
                stMethodName,
                _identifiers.Interfaces.IVisualization,
                tableLibType,
                _identifiers.VisuStructClientData,
                _identifiers.TableIdentifiers.VisuStructElementCallParam,
                _identifiers.VisuStructPoint,
                numpadKeypadVariables,
                stUsesInstanceLazy,
                xwordType,
                stInitProviderDecl,
                stWarning,
                inputVarListDeclaration,
                inputVarListInit);

            return visuFb;
        }

        /// <summary>
        /// Generates the explicit initialization of the visualization complex element function block.
        /// To be implemented by the derived class.
        /// </summary>
        /// <param name="stMethodName">   the method name of the initialization method. </param>
        /// <param name="bImplicit">      indicates if the method is implicit. </param>
        /// <returns>Explicit initialization of the function block as string.</returns>
        public string GenerateInitFbInitializeImplementation(string stMethodName, bool bImplicit)
        {
            // The body is one CASE over the call type: 0 initializes, 1 updates, 2 handles input
            // and 3 registers data sources. From GE_V35_10 it also has branches 7, 8 and 9 for
            // per-cell update, hit rectangles and cell addresses.
            Initialize();

            StringBuilder sbAssignments = new StringBuilder();
            // The flags input is assigned to the call-parameter pointer, so the caller passes the
            // address of the parameter block in it.
            sbAssignments.AppendLine("pElementCallParam := dwFlags;");
            if (!_bComboTable)
            {
                // iUpperArrayBound is the last data index; for example, RowCount 10 with first
                // index 1 gives 10. Call type 7 skips rows beyond it.
                sbAssignments.AppendLine("iUpperArrayBound := pTable^.m_RowHeaderColumn.RowCount + pTable^.m_iFirstRowIndex - 1;");
            }
            sbAssignments.AppendLine("CASE pElementCallParam^.iCallType OF");
         
            // Creation and Initialization and EP for simple input init statements
            sbAssignments.Append(0);
            sbAssignments.AppendLine(":");
            string stInitializationAssignmentsForUpdate;
            List<string> cellDataUpdateStatements = new List<string>();
            // Builds the call-type-0 code and, through the out parameter, the subset of it that is
            // replayed on every update. The same call rebuilds _bArrTemplateUsed, which the update
            // code below relies on, so it must come first.
            sbAssignments.Append(CreateInitializationStatements(cellDataUpdateStatements, out stInitializationAssignmentsForUpdate));

            // Dynamic update
            Dictionary<int, List<string>> updateStatements = null;
            Dictionary<int, string> complexInputAssignements = null;
            sbAssignments.Append(1);
            sbAssignments.AppendLine(":");
            // Under GE_V35_10 the update queue is grouped per column once. The same dictionary
            // drives call type 1, which re-enters ElementCall with type 7 for each column, and
            // call type 7 itself. complexInputAssignements is filled while the update code is
            // generated and is consumed by the input code.
            if (CompilerVersions.GE_V35_10)
            {
                updateStatements = GenerateUpdateStatementsDictionary();
                complexInputAssignements = new Dictionary<int, string>();
                sbAssignments.Append(CreateUpdateStatements_GE_V35_10(updateStatements, stInitializationAssignmentsForUpdate, complexInputAssignements));
            }
            else
            {
                sbAssignments.Append(CreateUpdateStatements(stInitializationAssignmentsForUpdate));
            }
            // Input handling (e.g. dialogs)
            Dictionary<string, object> inInputActionUsedExpressions = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            sbAssignments.Append(2);
            sbAssignments.AppendLine(":");
            sbAssignments.Append(CreateHandleInputStatements(inInputActionUsedExpressions, complexInputAssignements));

            // PlcMgr (de-)registration
            sbAssignments.Append(3);
            sbAssignments.AppendLine(":");
            // The choice between the two register variants follows the visualization profile flag,
            // not the compiler flag.
            if (VisualizationProfileVersions.GE_V35_10)
            {
                sbAssignments.Append(CreateRegisterStatements(inInputActionUsedExpressions));
            }
            else
            {
                sbAssignments.Append(CreateRegisterStatements_Obsolete(inInputActionUsedExpressions));
            }
            
            if (CompilerVersions.GE_V35_10)
            {
                // Dynamic update of cell information
                sbAssignments.Append(7);
                sbAssignments.AppendLine(":");
                sbAssignments.Append(CreateDynamicUpdateStatements(updateStatements));

                // Complex inputs
                sbAssignments.Append(8);
                sbAssignments.AppendLine(":");
                sbAssignments.Append(CreateAddRectanglesStatements());

                // Simple input cell data
                sbAssignments.Append(9);
                sbAssignments.AppendLine(":");
                sbAssignments.Append(CreateCellDataUpdateStatements(cellDataUpdateStatements));
            }
            
            sbAssignments.AppendLine("END_CASE");
            
            // check additional debug asserts.
            if(_visuElem is IVisualElem5 && _stVariableName != null)
            {
                IVisualElem5 visuElem5 = (IVisualElem5)_visuElem;
                Object oArrayVarInfo = visuElem5.GetAdditionalData("OriginalArrayBounds");
                bool bHasArrayBoundsToCheck = (CompilerVersions.GE_V35_2 || (CompilerVersions.GE_V34_5
                    && !CompilerVersions.GE_V35)) 
                    && !(null == oArrayVarInfo) && oArrayVarInfo is IArrayBoundDescription[];
                    
                object oTypeInformation = visuElem5.GetAdditionalData("ArrayVarType");
                if(!(null == oTypeInformation) && oTypeInformation is System.String)
                {
                    string stDebugDeclMsg = String.Format(Strings.TableArrayTypeMismatch_Error, 
                        _stVariableName, _visuElem.InstanceName);
                    string arrAdditionalParam = string.Empty;
                    if (CompilerVersions.GE_V35_5)
                    {
                        arrAdditionalParam = ", FALSE";
                    }

                    if (bHasArrayBoundsToCheck)
                    {
                        IArrayBoundDescription[] aBounds = (IArrayBoundDescription[]) oArrayVarInfo;
                        sbAssignments.AppendFormat("{{IF NOT (hastype(variable:{0}, {1})", _stVariableName, oTypeInformation, stDebugDeclMsg);
                        for (int i = 0; i < aBounds.Length; i++)
                        {
                            sbAssignments.AppendFormat(" AND hasconstantvalue({0},{1})", aBounds[i].BoundIdentifier, aBounds[i].BoundValue);
                        }
                        sbAssignments.AppendLine(")}");
                        sbAssignments.AppendFormat("{{error '{0}' show_compile}}", stDebugDeclMsg);
                        sbAssignments.AppendLine();
                        sbAssignments.AppendLine("{END_IF}");
                    }
                    else
                    {
                        sbAssignments.AppendFormat("{{assert(hastype(variable:{0}, {1}{3}), '{2}')}}", _stVariableName, oTypeInformation, stDebugDeclMsg, arrAdditionalParam);
                    }
                }
            }

            if(CompilerVersions.GE_V35_5)
            {
                // The position is cloned, so redirecting the type-node id to the data-array node
                // does not change _position.
                VisualSourcePosition modifiedPosition = (VisualSourcePosition)_position.Clone();
                if(_sDataArrayTypeNodeId != 0)
                {
                    // use another type node if applicable
                    modifiedPosition.SetTypeNodeId(_sDataArrayTypeNodeId);
                }

                sbAssignments.AppendFormat("tc := __TYPEOF({{p {0}}}{1});", modifiedPosition.Position, _stVariableName);
            }

            StringBuilder sbCompileErrors = new StringBuilder();
            if(_lstCompileErrors.Count > 0)
            {
                foreach(string strErr in _lstCompileErrors)
                {
                    sbCompileErrors.AppendFormat("{{error '{0}' show_compile}}", strErr);
                }
                return sbCompileErrors.ToString();
            }


            // pTable and pClientData are set before the CASE, so every branch can use them.
            return String.Format("\r\n" +
                                 "pTable := pVisElement;\r\n" +
                                 "pClientData := pTable^.GetClientData();\r\n" +
                                 "\r\n" +
                                 "{0}\r\n",
                sbAssignments);
        }

        /// <summary>
        /// Call type 8. Emits one AddRectangleTransformed call per column that has a mouse-down
        /// input action and another per column that has a tap complex input, using the collapsed
        /// index. A column with both gets two calls.
        /// </summary>
        private string CreateAddRectanglesStatements()
        {
            StringBuilder addRectanglesStatementsBuilder = new StringBuilder();

            int iColIndex;
            int[] cols = _columnInputActions.GetColumns();
            if(cols != null)
            {
                for (int i = 0; i < cols.Length; i++)
                {
                    iColIndex = cols[i];
                    // The rectangle uses the mapped collapsed index; the lookup also throws if
                    // the column was never visited in the declaration.
                    int newColumnIndex = _mapColIndex[iColIndex];

                    if (_columnInputActions.HasInputAction(ColumnInputAction.EXECUTEMOUSEDOWN, iColIndex))
                    {
                        addRectanglesStatementsBuilder.Append(String.Format("pElementCallParam^.pMgr^.AddRectangleTransformed(16#80, pTable^.protColumnGetSurroundingRectColumnStatic({0}), FALSE);", newColumnIndex));
                    }
                }
            }
            cols = _columnComplexInputs.GetColumns();
            if(cols != null)
            {
                for (int i = 0; i < cols.Length; i++)
                {
                
                    iColIndex = cols[i];
                    int newColumnIndex = this._mapColIndex[iColIndex];

                    if(_columnComplexInputs.HasComplexInput(ColumnComplexInput.TAP, iColIndex))
                    {
                        addRectanglesStatementsBuilder.Append(String.Format("pElementCallParam^.pMgr^.AddRectangleTransformed(16#80, pTable^.protColumnGetSurroundingRectColumnStatic({0}), FALSE);", newColumnIndex));
                    }
                }
            }

            return addRectanglesStatementsBuilder.ToString();
        }

        /// <summary>
        /// Call type 9 returns in xwResult the address of one cell's data. The case labels count
        /// list positions from 0, so list entry n answers column n. With property support, the cell
        /// is first passed through __PROPERTYINFO into maPropertyInfo{n}[iRow], and that address is
        /// returned.
        /// </summary>
        private string CreateCellDataUpdateStatements(List<string> cellDataUpdateStatements)
        {
            StringBuilder caseStatementBuilder = new StringBuilder();

            if(cellDataUpdateStatements != null)
            {
                // Computes the absolute data index of the requested row. For example, first row
                // index 1, first visible row 4 and requested row 2 give 7.
                caseStatementBuilder.AppendLine("iCurrArrayIndex := ((pTable^.m_iFirstRowIndex + pTable^.prvFirstVisibleRow) + pElementCallParam^.iRow);");
                caseStatementBuilder.AppendLine("CASE pElementCallParam^.iColumn OF");
                int currentColumn = 0;
                foreach(var cellDataUpdateStatement in cellDataUpdateStatements)
                {
                    caseStatementBuilder.AppendLine(currentColumn.ToString() + ":");

                    // Replace index token with 'iCurrArrayIndex'
                    string sTempStatement = APEnvironment.TokenBasedReplacer.ReplaceTokenInString(cellDataUpdateStatement, 
                        StatementQueue.INDEX_SUBSTRING,
                        "iCurrArrayIndex");


                    if (VisualOptionsWatcher.Singleton.GeneralPropertySupport)
                    {
                        string tempPropertyInfo = String.Format(PROPERTY_INFO_VAR_NAME_PREFIX, "a") + currentColumn + "[pElementCallParam^.iRow]";
                        caseStatementBuilder.AppendLine(String.Format("__PROPERTYINFO({0}, {1});\n", sTempStatement, tempPropertyInfo));
                        sTempStatement = tempPropertyInfo;
                    }
                    caseStatementBuilder.AppendLine("pElementCallParam^.xwResult := ADR(" + sTempStatement + ");");
                    currentColumn++;
                }
                caseStatementBuilder.AppendLine("END_CASE");
            }

            return caseStatementBuilder.ToString();
        }
        
        /// <summary>
        /// Call type 1 under GE_V35_10. It replays the init assignments in implicit mode, points
        /// the selection variables, and refreshes the expression help variables for every data row.
        /// It then calls ElementCall with type 7 once per grouped column, and finally appends the
        /// complex-input statements while filling complexInputAssignments.
        /// </summary>
        private string CreateUpdateStatements_GE_V35_10(Dictionary<int, List<string>> updateStatements, string stInitializationAssignmentsForUpdate, Dictionary<int, string> complexInputAssignments)
        {
            StringBuilder updateStatementsBuilder = new StringBuilder();

            if (CompilerVersions.GE_V35_6)
            {
                updateStatementsBuilder.Append("{implicit on}");
                updateStatementsBuilder.AppendLine(stInitializationAssignmentsForUpdate);
                updateStatementsBuilder.Append("{implicit off}");

                AddVariableIfConfigured(updateStatementsBuilder, "m_SelectionConfiguration.pSelYVariable");
                AddVariableIfConfigured(updateStatementsBuilder, "m_SelectionConfiguration.pSelXVariable");
                AddVariableIfConfigured(updateStatementsBuilder, "m_SelectionConfiguration.pSelYValidVariable");
                AddVariableIfConfigured(updateStatementsBuilder, "m_SelectionConfiguration.pSelXValidVariable");
            }

            // For each expression column, both the index token and the row-constant token are
            // replaced by the row number. Row 4 of column 2 therefore assigns cellVar2_4 the
            // expression evaluated at 4.
            if (0 < _htExpressionTextVariables.Count)
            {
                int iFirstRowIndex = _tableComplexElementDelegate.GetVisualElemMemberIntValue(
                    "FirstRowIndex", 0);
                foreach (KeyValuePair<int, string> de in _htExpressionTextVariables)
                {
                    for (int j = iFirstRowIndex; j <= _iLastArrayIndex; j++)
                    {
                        string stHelpVarAssign = de.Value;
                        stHelpVarAssign = _tableComplexElementDelegate.ReplaceTokenInString(
                            stHelpVarAssign,
                            StatementQueue.INDEX_SUBSTRING,
                            j.ToString());
                        stHelpVarAssign = _tableComplexElementDelegate.ReplaceTokenInString(
                            stHelpVarAssign,
                            StatementQueue.ROWCONST_SUBSTRING,
                            j.ToString());
                        string stHelpVar = GetCellHelpVar(de.Key, j);
                        updateStatementsBuilder.AppendLine(String.Format("{0} := {1};", stHelpVar, stHelpVarAssign));
                    }
                }
            }

            if(updateStatements.Keys.Count > 0)
            {
                List<int> colIndices = updateStatements.Keys.ToList();
                colIndices.Sort();

                if(colIndices.Last() + 1 > 0)
                {
                    // nCells and the call type are set once. Before each re-entry only the cell
                    // array and the column number change, so call type 7 runs once per column with
                    // that column's mTempElemsSimple array.
                    updateStatementsBuilder.AppendLine(String.Format("pElementCallParam^.nCells := {0};", _iCountVisibleRows));
                    updateStatementsBuilder.AppendLine(String.Format("pElementCallParam^.iCallType := {0};", 7));
                    foreach(int colIndex in colIndices)
                    {
                        updateStatementsBuilder.AppendLine(String.Format("pElementCallParam^.paCells := ADR(mTempElemsSimple{0});", colIndex));
                        updateStatementsBuilder.AppendLine(String.Format("pElementCallParam^.iColumn := {0};", colIndex));
                        updateStatementsBuilder.AppendLine("THIS^.ElementCall(pVisElement, parentVis, pElementCallParam);");
                    }
                }
            }
            
            updateStatementsBuilder.AppendLine(CreateComplexInputUpdateStatements(complexInputAssignments));

            return updateStatementsBuilder.ToString();
        }

        /// <summary>
        /// Drains _updateStatementQueue and groups statements by the number after paCells^. For
        /// "paCells^3.x := instvar_12;" the key is 3 and the stored text is "paCells^.x :=
        /// maPropertyInfo3[i];". Statements without that number, with an index at or above the
        /// column count, or belonging to an unused template are dropped.
        /// </summary>
        private Dictionary<int, List<string>> GenerateUpdateStatementsDictionary()
        {
            Dictionary<int, List<string>> updateStatements = new Dictionary<int, List<string>>();

            string[] searchFor = new string[] {"paCells^", "[ROWINDEX]"};
            while (this._updateStatementQueue.Count > 0)
            {
                // loop over statements
                string statement = _updateStatementQueue.GetNextStatement(StatementQueue.SEARCH_FOR, searchFor, _tableComplexElementDelegate);
                int assignmentTargetIndex;
                // When there is no match the group value is empty, so TryParse fails and the
                // statement is skipped. The length test keeps the _bArrTemplateUsed access in
                // range.
                if (statement != null && int.TryParse(System.Text.RegularExpressions.Regex.Match(statement, @"paCells\^(?<key>\d+)", RegexOptions.ExplicitCapture).Groups["key"].ToString(), out assignmentTargetIndex) && assignmentTargetIndex < _bArrTemplateUsed.Length)
                {
                    if (!_bArrTemplateUsed[assignmentTargetIndex])
                    {
                        continue;
                    }

                    var updateStatement = Regex.Replace(statement, @"paCells\^\d+", "paCells^");
                    // The i in the replacement is the cell-loop counter that
                    // CreateDynamicUpdateStatements emits around these statements.
                    var tempVariableName = string.Concat(String.Format(PROPERTY_INFO_VAR_NAME_PREFIX, "a"), assignmentTargetIndex, "[i]");
                    updateStatement = Regex.Replace(updateStatement, @"instvar_\d+", tempVariableName);
                    if (!updateStatements.ContainsKey(assignmentTargetIndex))
                    {
                        updateStatements.Add(assignmentTargetIndex, new List<string>());
                    }
                    updateStatements[assignmentTargetIndex].Add(updateStatement);
                }
            }
            return updateStatements;
        }

        /// <summary>
        /// Call type 7. Loops over the nCells cells passed in, computes each cell's data index, and
        /// runs the requested column's statements only where that index lies between
        /// m_iFirstRowIndex and iUpperArrayBound. A null dictionary yields no code at all.
        /// </summary>
        private string CreateDynamicUpdateStatements(Dictionary<int, List<string>> updateStatements)
        {
            StringBuilder dynamicUpdateStatementsBuilder = new StringBuilder();

            if (updateStatements != null)
            {
                dynamicUpdateStatementsBuilder.AppendLine("paCells := pElementCallParam^.paCells;");
                dynamicUpdateStatementsBuilder.AppendLine("nCells := pElementCallParam^.nCells;");
                // A zero paCells pointer skips the loop entirely.
                dynamicUpdateStatementsBuilder.AppendLine("IF paCells <> 0 THEN");
                dynamicUpdateStatementsBuilder.AppendLine("FOR i := 0 TO nCells - 1 DO");
                dynamicUpdateStatementsBuilder.AppendLine("iCurrArrayIndex := ((pTable^.m_iFirstRowIndex + pTable^.prvFirstVisibleRow) + i);");
                dynamicUpdateStatementsBuilder.AppendLine("IF ((iCurrArrayIndex >= pTable^.m_iFirstRowIndex) AND (iCurrArrayIndex <= iUpperArrayBound)) THEN");
                dynamicUpdateStatementsBuilder.AppendLine("CASE pElementCallParam^.iColumn OF");

                foreach(KeyValuePair<int, List<string>> columnSpecificUpdates in updateStatements)
                {
                    dynamicUpdateStatementsBuilder.AppendLine(columnSpecificUpdates.Key.ToString() + ":");
                    foreach(string updateStatement in columnSpecificUpdates.Value)
                    {
                        dynamicUpdateStatementsBuilder.AppendLine(updateStatement);
                    }
                }

                dynamicUpdateStatementsBuilder.AppendLine("END_CASE");
                dynamicUpdateStatementsBuilder.AppendLine("END_IF");
                dynamicUpdateStatementsBuilder.AppendLine("END_FOR");
                dynamicUpdateStatementsBuilder.AppendLine("END_IF");
            }
            return dynamicUpdateStatementsBuilder.ToString();
        }

        /// <summary>
        /// Non-null only for combo tables, where the column-variable lookups need the data-array
        /// node.
        /// </summary>
        private ITypeNode ComboboxDataArrayNode
        {
            get
            {
                if (_bComboTable)
                {
                    return _dataArrayNode;
                }
                return null;
            }
        }

        /// <summary>
        /// Sets a column's first and second cell pointers, its column type, its line offset and its
        /// text-variable array. The pointer statements are also added to the update text that call
        /// type 1 replays, so the pointers follow the data on every update.
        /// </summary>
        void CreateInitializationStatementsLT3_5_7_0(StringBuilder sbAssignments, StringBuilder sbAssignmentsForUpdate, String sVariableName, int iSelColIndex, int iFirstRowIndex, int iSecondRowIndex, int i)
        {
            string statement = null;
            bool bParseExpressionResultValid = true;
            // Expression columns point at their help variables, for example cellVar2_1 and
            // cellVar2_2, instead of at the data array.
            if(CompilerVersions.GE_V34_3 && _htExpressionTextVariables.ContainsKey(iSelColIndex))
            {
                // in case of column data variables being expressions (additional help varables should have been generated beforehand!)
                sVariableName = GetCellHelpVar(iSelColIndex, iFirstRowIndex);
                statement = String.Format("pTable^.Columns.Column^[{0}].m_pFirstCellData := ADR({1});\n", i, sVariableName);
                sbAssignments.Append(statement);
                sbAssignmentsForUpdate.Append(statement);
                sVariableName = GetCellHelpVar(iSelColIndex, iSecondRowIndex);
            }
            else
            {
                sVariableName = TypeNodeTreeUtilities.GetColumnDataVariable(iSelColIndex, iFirstRowIndex, 0, this._visuElem, this._tableComplexElementDelegate, _position, ComboboxDataArrayNode);
                if (CompilerVersions.GE_V35_6)
                {
                    bParseExpressionResultValid = !String.IsNullOrEmpty(sVariableName);

                    if(!bParseExpressionResultValid)
                    {
                        string stDebugDeclMsg = String.Format(Strings.TableNoVariableForColumn_Error, iSelColIndex);
                        sbAssignments.AppendFormat("{{error '{0}' show_compile}}", stDebugDeclMsg);
                    }

                }
                if(bParseExpressionResultValid)
                {
                    statement = String.Format("pTable^.Columns.Column^[{0}].m_pFirstCellData := ADR({1});\n", i, sVariableName);
                    sbAssignments.Append(statement);
                    sbAssignmentsForUpdate.Append(statement);
                }

                sVariableName = TypeNodeTreeUtilities.GetColumnDataVariable(iSelColIndex, iSecondRowIndex, 1, this._visuElem,  this._tableComplexElementDelegate, _position, ComboboxDataArrayNode);
                bParseExpressionResultValid = true;
                if (CompilerVersions.GE_V35_6)
                {
                    bParseExpressionResultValid = !String.IsNullOrEmpty(sVariableName);
                }
            }
            if(bParseExpressionResultValid)
            {
                statement = String.Format("pTable^.Columns.Column^[{0}].m_pSecondCellData := ADR({1});\n", i, sVariableName);
                sbAssignments.Append(statement);
                sbAssignmentsForUpdate.Append(statement);
                statement = String.Format("pTable^.Columns.Column^[{0}].ColumnType := __TYPEOF({1});\n", i, sVariableName);
                sbAssignments.Append(statement);
                sbAssignmentsForUpdate.Append(statement);
            }
            // The offset is the distance between two neighbouring cells, so the table can step
            // from the first cell to any row. If the second row index equals the first, both
            // pointers and the offset refer to one cell and the offset is 0.
            statement = String.Format("pTable^.Columns.Column^[{0}].m_iLineOffset := pTable^.Columns.Column^[{1}].m_pSecondCellData - pTable^.Columns.Column^[{2}].m_pFirstCellData;\n", i, i, i);
            sbAssignments.Append(statement);
            sbAssignmentsForUpdate.Append(statement);
            statement = String.Format("pTable^.Columns.Column^[{0}].m_arrVisuFbAnalyzeTextVars := ADR({1}{2});\n", i, TEXTVAR_VAR_NAME_PREFIX, i);
            sbAssignments.Append(statement);
            if (CompilerVersions.GE_V35_3_40
                && VisualOptionsWatcher.Singleton.GeneralPropertySupport)
            {
                sbAssignments.Append("{implicit on}");
                sbAssignmentsForUpdate.Append(statement);
                statement = String.Format(
                    "pTable^.Columns.Column^[{0}].m_paBasePropertyInfo := ADR({1}{2});\n",
                    i, BASE_PROPERTY_INFO_VAR_NAME_PREFIX, i);
                sbAssignments.Append(statement);
                sbAssignmentsForUpdate.Append(statement);
                sbAssignments.Append("{implicit off}");
                sbAssignmentsForUpdate.Append(statement);
            }
        }

        /// <summary>
        /// Under the newest profile only the parent, DataArray := THIS^, ColumnType and the
        /// text-variable array are set, and no update text is produced. The column lookup receives
        /// cellDataUpdateStatements, the list that call type 9 turns into per-column cases.
        /// </summary>
        void CreateInitializationStatementsGE3_5_10_0(StringBuilder sbAssignments, StringBuilder sbAssignmentsForUpdate, String sVariableName, int iSelColIndex, int iFirstRowIndex, int iSecondRowIndex, int i, List<string> cellDataUpdateStatements)
        {
            if (CompilerVersions.GE_V34_3 && _htExpressionTextVariables.ContainsKey(iSelColIndex))
            {
                // in case of column data variables being expressions (additional help varables should have been generated beforehand!)
                sVariableName = GetCellHelpVar(iSelColIndex, iFirstRowIndex);
            }
            else
            {
                sVariableName = TypeNodeTreeUtilities.GetColumnDataVariable(iSelColIndex, iFirstRowIndex, 0, this._visuElem, this._tableComplexElementDelegate, _position, ComboboxDataArrayNode, cellDataUpdateStatements);
            }

            if(String.IsNullOrEmpty(sVariableName))
            {
                string stDebugDeclMsg = String.Format(Strings.TableNoVariableForColumn_Error, iSelColIndex);
                sbAssignments.AppendFormat("{{error '{0}' show_compile}}", stDebugDeclMsg);
            }
            else
            {
                sbAssignments.Append(String.Format("pTable^.Columns.Column^[{0}].m_pParentElement := pTable;", i));
                sbAssignments.Append(String.Format("pTable^.Columns.Column^[{0}].DataArray := THIS^;\n", i));
                sbAssignments.Append(String.Format("pTable^.Columns.Column^[{0}].ColumnType := __TYPEOF({1});\n", i, sVariableName));
            }
            
            sbAssignments.Append(String.Format("pTable^.Columns.Column^[{0}].m_arrVisuFbAnalyzeTextVars := ADR({1}{2});\n", i, TEXTVAR_VAR_NAME_PREFIX, i));
        }

        /// <summary>
        /// With property support the cell variables pass through __PROPERTYINFO: the first cell
        /// into mPropertyInfo{i} and the second into maPropertyInfo{i}[0], and the cell pointers
        /// take those addresses. The m_paPropertyInfo and m_pPropertyInfo1stCell lines point at the
        /// same variables that GenerateInitFbDeclaration declares under GE_V35_7.
        /// </summary>
        void CreateInitializationStatementsGE3_5_7_0(StringBuilder sbAssignments, StringBuilder sbAssignmentsForUpdate, String sVariableName, int iSelColIndex, int iFirstRowIndex, int iSecondRowIndex, int i)
        {
            string statement = null;
            bool bParseExpressionResultValid = true;
            // No GE_V34_3 test is made here, because this variant is reached only under GE_V35_7.
            if(_htExpressionTextVariables.ContainsKey(iSelColIndex))
            {
                // in case of column data variables being expressions (additional help varables should have been generated beforehand!)
                sVariableName = GetCellHelpVar(iSelColIndex, iFirstRowIndex);
                statement = String.Format("pTable^.Columns.Column^[{0}].m_pFirstCellData := ADR({1});\n", i, sVariableName);
                sbAssignments.Append(statement);
                sbAssignmentsForUpdate.Append(statement);
                sVariableName = GetCellHelpVar(iSelColIndex, iSecondRowIndex);
            }
            else
            {
                sVariableName = TypeNodeTreeUtilities.GetColumnDataVariable(iSelColIndex, iFirstRowIndex, 0, this._visuElem, this._tableComplexElementDelegate, _position, ComboboxDataArrayNode);
                if(String.IsNullOrEmpty(sVariableName))
                {
                    string stDebugDeclMsg = String.Format(Strings.TableNoVariableForColumn_Error, iSelColIndex);
                    sbAssignments.AppendFormat("{{error '{0}' show_compile}}", stDebugDeclMsg);
                }
                else
                {
                    string propertyVariable = null;
                    if (VisualOptionsWatcher.Singleton.GeneralPropertySupport)
                    {
                        string tempPropertyInfo = String.Concat(String.Format(PROPERTY_INFO_VAR_NAME_PREFIX, String.Empty), i);
                        statement = String.Format("__PROPERTYINFO({0}, {1});\n", sVariableName, tempPropertyInfo);
                        sbAssignments.Append(statement);
                        sbAssignmentsForUpdate.Append(statement);
                        propertyVariable = tempPropertyInfo;
                    }
                    else
                    {
                        statement = String.Format("pTable^.Columns.Column^[{0}].m_pFirstCellData := ADR({1});\n", i, sVariableName);
                        propertyVariable = sVariableName;
                    }
                    statement = String.Format("pTable^.Columns.Column^[{0}].m_pFirstCellData := ADR({1});\n", i, propertyVariable);
                    sbAssignments.Append(statement);
                    sbAssignmentsForUpdate.Append(statement);
                }
                sVariableName = TypeNodeTreeUtilities.GetColumnDataVariable(iSelColIndex, iSecondRowIndex, 1, this._visuElem,  this._tableComplexElementDelegate, _position, ComboboxDataArrayNode);
                // Unlike the older variant, the emptiness test for the second cell applies at
                // every flag level here.
                bParseExpressionResultValid = !String.IsNullOrEmpty(sVariableName);
            }
            if(bParseExpressionResultValid)
            {
                string propertyVariable;
                if (VisualOptionsWatcher.Singleton.GeneralPropertySupport)
                {
                    string tempPropertyInfo = String.Format(PROPERTY_INFO_VAR_NAME_PREFIX, "a") + i + "[0]";
                    statement = String.Format("__PROPERTYINFO({0}, {1});\n", sVariableName, tempPropertyInfo);
                    sbAssignments.Append(statement);
                    sbAssignmentsForUpdate.Append(statement);
                    propertyVariable = tempPropertyInfo;
                }
                else
                {
                    statement = String.Format("pTable^.Columns.Column^[{0}].m_pSecondCellData := ADR({1});\n", i, sVariableName);
                    sbAssignments.Append(statement);
                    sbAssignmentsForUpdate.Append(statement);
                    propertyVariable = sVariableName;
                }
                statement = String.Format("pTable^.Columns.Column^[{0}].m_pSecondCellData := ADR({1});\n", i, propertyVariable);
                sbAssignments.Append(statement);
                sbAssignmentsForUpdate.Append(statement);
                statement = String.Format("pTable^.Columns.Column^[{0}].ColumnType := __TYPEOF({1});\n", i, sVariableName);
                sbAssignments.Append(statement);
                sbAssignmentsForUpdate.Append(statement);
            }
            statement = String.Format("pTable^.Columns.Column^[{0}].m_arrVisuFbAnalyzeTextVars := ADR({1}{2});\n", i, TEXTVAR_VAR_NAME_PREFIX, i);
            sbAssignments.Append(statement);
            if (VisualOptionsWatcher.Singleton.GeneralPropertySupport)
            {
                statement = "{implicit on}";
                sbAssignments.Append(statement);
                sbAssignmentsForUpdate.Append(statement);

                var stTempPropInfo = String.Format(PROPERTY_INFO_VAR_NAME_PREFIX, "a") + i;
                statement = String.Format(
                    "pTable^.Columns.Column^[{0}].m_paPropertyInfo := ADR({1});\n", i, stTempPropInfo);
                sbAssignments.Append(statement);
                sbAssignmentsForUpdate.Append(statement);

                var stTempPropInfo1stCell = String.Format(PROPERTY_INFO_VAR_NAME_PREFIX, string.Empty) + i;
                statement = String.Format(
                    "pTable^.Columns.Column^[{0}].m_pPropertyInfo1stCell := ADR({1});\n", i, stTempPropInfo1stCell);
                sbAssignments.Append(statement);
                sbAssignmentsForUpdate.Append(statement);

                statement = "{implicit off}";
                sbAssignments.Append(statement);
                sbAssignmentsForUpdate.Append(statement);
            }
        }

        /// <summary>
        /// Creates the initialization statements.
        /// </summary>
        /// <param name="stAssignmentsForUpdate">Gets the initialization assignments.</param>
        /// <returns>
        /// the statements as string.
        /// </returns>
        private string CreateInitializationStatements(List<string> cellDataUpdateStatements, out string stAssignmentsForUpdate)
        {
            StringBuilder sbAssignments = new StringBuilder();
            StringBuilder sbAssignmentsForUpdate = new StringBuilder();
            string stInitStatement = null;
            String sVariableName = null;
            String stToggleVariable = null;

            int iFirstRowIndex = _tableComplexElementDelegate.GetVisualElemMemberIntValue(
                "FirstRowIndex", 0); 
            // The first row index is written into the table before any column setup, and call
            // types 1, 2 and 7 later compute absolute data rows from it.
            stInitStatement = String.Format("pTable^.m_iFirstRowIndex := {0};\n", iFirstRowIndex);
            sbAssignments.Append(stInitStatement);

            int iSelColIndex = -1;
            IStructuredTypeNode columnNode = null;
            int j = 0;
            // Recreated on every call, with one entry per column pass; the loop below marks which
            // collapsed columns use a template.
            this._bArrTemplateUsed = new bool[this._iCountColumns];
            bool bHasToggleInput = false;
            bool bHasTapInput = false;
            for (int i = 0; i < _iCountColumns; i++)
            {
                iSelColIndex = _tableComplexElementDelegate.GetNextSelectedColumnIndex(iSelColIndex);
                // Each column's cell array is this block's mTempElemsSimple{i}, with one element
                // per visible row.
                stInitStatement = String.Format("pTable^.Columns.Column^[{0}].m_arrCells := ADR({1}{2});\n", i, SIMPLE_VAR_NAME_PREFIX, i);
                sbAssignments.Append(stInitStatement);
                stInitStatement = String.Format("pTable^.Columns.Column^[{0}].m_iCountCells := {1};\n", i, _iCountVisibleRows);
                sbAssignments.Append(stInitStatement);

                // From GE_V35 the second row is capped by the column's RowCount, which defaults to
                // 1. First index 0 with RowCount 1 gives min(1, 0) = 0, so both cell pointers hit
                // the same row; RowCount 5 gives 1.
                int iSecondRowIndex = iFirstRowIndex + 1;
                if(CompilerVersions.GE_V35)
                {
                    int iRowCount = _tableComplexElementDelegate.GetVisualElemMemberIntValue(
                        string.Format("Columns.Column.[{0}].RowCount", i.ToString()), 1);
                    iSecondRowIndex = Math.Min(iSecondRowIndex , iFirstRowIndex + iRowCount - 1);

                }

                // The compiler flag GE_V35_7 together with the profile flags chooses the variant:
                // profile GE_V35_10 uses the newest, profile GE_V35_7 the property-info one, and
                // every other combination the oldest.
                if(CompilerVersions.GE_V35_7)
                {
                    if(VisualizationProfileVersions.GE_V35_10)
                    {
                        CreateInitializationStatementsGE3_5_10_0(sbAssignments, sbAssignmentsForUpdate, sVariableName, iSelColIndex, iFirstRowIndex, iSecondRowIndex, i, cellDataUpdateStatements);
                    }
                    else if(VisualizationProfileVersions.GE_V35_7)
                    {
                        CreateInitializationStatementsGE3_5_7_0(sbAssignments, sbAssignmentsForUpdate, sVariableName, iSelColIndex, iFirstRowIndex, iSecondRowIndex, i);
                    }
                    else
                    {
                        CreateInitializationStatementsLT3_5_7_0(sbAssignments, sbAssignmentsForUpdate, sVariableName, iSelColIndex, iFirstRowIndex, iSecondRowIndex, i);
                    }
                }
                else
                {
                    CreateInitializationStatementsLT3_5_7_0(sbAssignments, sbAssignmentsForUpdate, sVariableName, iSelColIndex, iFirstRowIndex, iSecondRowIndex, i);
                }

                columnNode = TypeNodeTreeUtilities.GetColumnNode(iSelColIndex, _visuElem);
                for (int index = 0; index < VariableInitializationMapping.MAPPINGS.Length; index++)
                {

                    if (columnNode != null
                        && TypeNodeTreeUtilities.IsColumnNodeSelected(columnNode)
                        && TypeNodeTreeUtilities.IsTemplateSelected(columnNode))
                    {

                        // The flag is set inside the mapping loop, so a column is marked only when
                        // MAPPINGS has at least one entry.
                        this._bArrTemplateUsed[i] = true;

                        if (TypeNodeTreeUtilities.IsVariableUsed(columnNode, VariableInitializationMapping.MAPPINGS[index].variableST))
                        {
                            // Gives each row's element the address of its own slot. For a mapping
                            // with member M and array prefix A in column 1, row 3 gets
                            // "mTempElemsSimple1[3].M := ADR(A1[3]);".
                            for (j = 0; j < _iCountVisibleRows; j++)
                            {
                                stInitStatement = String.Format(
                                    "{0}{1}[{2}].{3} := ADR({4}{5}[{6}]);\n",
                                    SIMPLE_VAR_NAME_PREFIX, 
                                    i,
                                    j,
                                    VariableInitializationMapping.MAPPINGS[index].variableST,
                                    VariableInitializationMapping.MAPPINGS[index].variableGenerated,
                                    i,
                                    j);
                                sbAssignments.Append(stInitStatement);

                            }
                        }
                    }
                }

                bHasToggleInput = _columnComplexInputs.HasComplexInput(ColumnComplexInput.TOGGLE, iSelColIndex);
                bHasTapInput = _columnComplexInputs.HasComplexInput(ColumnComplexInput.TAP, iSelColIndex);
                // Toggle inputs are initialized with 0 and tap inputs without arguments, once per
                // row. These match the arrays that are declared only for such columns.
                for (j = 0; j < _iCountVisibleRows; j++)
                {
                    if (bHasToggleInput)
                    {
                        stToggleVariable = String.Format("{0}{1}[{2}].Initialize(0);", TOGGLE_VAR_NAME_PREFIX, i, j);
                        sbAssignments.AppendLine(stToggleVariable);
                    }
                    if (bHasTapInput)
                    {
                        stToggleVariable = String.Format("{0}{1}[{2}].Initialize();", TAP_VAR_NAME_PREFIX, i, j);
                        sbAssignments.AppendLine(stToggleVariable);
                    }
                }
            }

            // The row-header column exists only in non-combo tables. Its label array type agrees
            // with the String or WString declaration chosen in GenerateInitFbDeclaration.
            if (!_bComboTable)
            {
                sbAssignments.Append("pTable^.m_RowHeaderColumn.m_arrCells := ADR(mTempElemsTextRowHeader);\n");
                stInitStatement = String.Format("pTable^.m_RowHeaderColumn.m_iCountCells := {0};\n", _iCountVisibleRows);
                sbAssignments.Append(stInitStatement);
                if (VisualOptionsWatcher.Singleton.UseUnicodeStrings && CompilerVersions.GE_V33_1_0)
                {
                    sbAssignments.Append("pTable^.m_RowHeaderColumn.m_arrCellLabelsW := ADR(mTempElemsTextRowHeaderText);\n");
                }
                else
                {
                    sbAssignments.Append("pTable^.m_RowHeaderColumn.m_arrCellLabels := ADR(mTempElemsTextRowHeaderText);\n");
                }
            }

            // Each text assignment is a format pattern with {0} standing for the row, expanded for
            // every visible row. The collapsed-index map is passed so that column names match the
            // declarations.
            String[] arrAssignments = _textAssignmentList.GetAssignments(_mapColIndex);
            if (arrAssignments != null)
            {
                for (int i = 0; i < arrAssignments.Length; i++)
                {
                    for (j = 0; j < _iCountVisibleRows; j++)
                    {
                        String sAssignment = String.Format(arrAssignments[i], j);
                        sbAssignments.Append(sAssignment);
                    }
                }
            }

            // Runs only when dynamic input statements exist. Columns whose stTooltipIndex node
            // holds a non-empty string get every row's element wired to the table's input handler.
            if (_inputStatementQueue.Count > 0)
            {
                iSelColIndex = -1;
                IStructuredTypeNode typeNode = null;
                for (int i = 0; i < _iCountColumns; i++)
                {
                    iSelColIndex = _tableComplexElementDelegate.GetNextSelectedColumnIndex(iSelColIndex);
                    typeNode = TypeNodeTreeUtilities.GetColumnNode(iSelColIndex, _visuElem);

                    ITypeNode tooltipTypeNode = TypeNodeTreeUtilities.FindNodeByPathSuffix(typeNode, "stTooltipIndex");

                    if (tooltipTypeNode != null && tooltipTypeNode is IBasicTypeNode)
                    {
                        IBasicTypeNode tooltipBasicTypeNode = (IBasicTypeNode)tooltipTypeNode;

                        if (tooltipBasicTypeNode.Value != null && tooltipBasicTypeNode.Value is string && ((string)tooltipBasicTypeNode.Value).Length > 0)
                        {
                            for (j = 0; j < _iCountVisibleRows; j++)
                            {
                                stInitStatement = String.Format("{0}{1}[{2}].m_pInputHandler := pTable^.prvGetInputHandler();", SIMPLE_VAR_NAME_PREFIX, i, j);
                                sbAssignments.AppendLine(stInitStatement);
                            }
                        }
                    }
                }
            }

            // The out text is only the subset recorded for updates; the returned text is the full
            // call-type-0 code.
            stAssignmentsForUpdate = sbAssignmentsForUpdate.ToString();
            return sbAssignments.ToString();
        }

        /// <summary>
        /// Reads the text between mTempElemsSimple and the first "[" as a collapsed column index
        /// and returns that column's template flag. For example, "mTempElemsSimple2[0].x := y"
        /// checks _bArrTemplateUsed[2]. Non-numeric text there, an out-of-range index or a failed
        /// parse all yield false.
        /// </summary>
        bool IsToUseStatement(String stStatement)
        {
            string SEARCH_FOR = "mTempElemsSimple";            
            bool bResult = false;
            int iIndexTempElemsSimple = stStatement.IndexOf(SEARCH_FOR) + SEARCH_FOR.Length;
            int iRowCountLength = stStatement.IndexOf("[") - iIndexTempElemsSimple;
            
            string stRowIndex = null;
            if(iIndexTempElemsSimple >= 0 && iRowCountLength > 0)
            {
                // get index after the "mTempElemsSimple"
                stRowIndex = stStatement.Substring(iIndexTempElemsSimple, iRowCountLength);
            }


            if(stRowIndex != null)
            {
                try
                {
                    int iRowIndex = Int32.Parse(stRowIndex);
                    if(iRowIndex >= 0 && iRowIndex < this._bArrTemplateUsed.Length)
                    {
                        bResult = _bArrTemplateUsed[iRowIndex];
                    }
                }
                catch
                {
                    // discard exception
                }
            }
            return bResult;
        }

        /// <summary>
        /// Writes "pTable^.&lt;path&gt; := ADR(&lt;value&gt;);" when the member exists and its
        /// value text is non-empty; otherwise nothing is emitted. No line break follows the
        /// statement.
        /// </summary>
        void AddVariableIfConfigured(StringBuilder sbAssignments, string stMemberPath)
        {
            IVisualElemMember member = _visuElem.GetVisualElemMember(stMemberPath);
            if ((null != member) && (null != member.Value))
            {
                string stPointerVar = member.Value.ToString();
                if (!String.IsNullOrEmpty(stPointerVar))
                {
                    sbAssignments.AppendFormat("pTable^.{0} := ADR({1});", stMemberPath, stPointerVar);
                }
            }
        }

        /// <summary>
        /// Call type 1 below GE_V35_10. It replays the init assignments, sets the selection
        /// pointers, adds trace output below GE_V34 and refreshes the expression help variables. It
        /// then drains the update queue, keeping only statements of columns whose template is in
        /// use.
        /// </summary>
        string CreateUpdateStatements(string stInitializationAssignmentsForUpdate)
        {
            StringBuilder sbAssignments = new StringBuilder();

            if(CompilerVersions.GE_V35_6)
            {

                sbAssignments.Append("{implicit on}");
                sbAssignments.AppendLine(stInitializationAssignmentsForUpdate);
                sbAssignments.Append("{implicit off}");

                AddVariableIfConfigured(sbAssignments, "m_SelectionConfiguration.pSelYVariable");
                AddVariableIfConfigured(sbAssignments, "m_SelectionConfiguration.pSelXVariable");
                AddVariableIfConfigured(sbAssignments, "m_SelectionConfiguration.pSelYValidVariable");
                AddVariableIfConfigured(sbAssignments, "m_SelectionConfiguration.pSelXValidVariable");
            }
            if(CompilerVersions.LT_V34)
            {
                sbAssignments.AppendLine("{IF defined(VISU_TRACETABLEINPUT)}");
                sbAssignments.AppendLine("Visu_Output_4('pTable^.m_iFirstRowIndex = ',INT_TO_STRING(pTable^.m_iFirstRowIndex),', pTable^.m_iFirstVisibleRow = ',INT_TO_STRING(pTable^.m_iFirstVisibleRow));");
                sbAssignments.AppendLine("Visu_Output_2('iUpperArrayBound = ', INT_TO_STRING(iUpperArrayBound));");
                sbAssignments.AppendLine("{END_IF}");
            }

            if (0 < _htExpressionTextVariables.Count)
            {
                int iFirstRowIndex = _tableComplexElementDelegate.GetVisualElemMemberIntValue(
                    "FirstRowIndex", 0); 
                foreach (KeyValuePair<int, string> de in _htExpressionTextVariables)
                {
                    for (int j = iFirstRowIndex; j <= _iLastArrayIndex; j++)
                    {
                        string stHelpVarAssign = de.Value;
                        stHelpVarAssign = _tableComplexElementDelegate.ReplaceTokenInString(
                            stHelpVarAssign, 
                            StatementQueue.INDEX_SUBSTRING, 
                            j.ToString());
                        stHelpVarAssign = _tableComplexElementDelegate.ReplaceTokenInString(
                            stHelpVarAssign, 
                            StatementQueue.ROWCONST_SUBSTRING, 
                            j.ToString());
                        string stHelpVar = GetCellHelpVar(de.Key, j);
                        sbAssignments.AppendLine(String.Format("{0} := {1};", stHelpVar, stHelpVarAssign));
                    }
                }
            }
            
            if (CompilerVersions.GE_V35_6)
            {
                // From GE_V35_6 the statements are grouped by their position in each batch before
                // they are written, so statements at the same position in successive batches end
                // up together. Under older flags they are written in queue order.
                TemplateColumnAssignmentManager assignHandler = new TemplateColumnAssignmentManager();

                while (this._updateStatementQueue.Count > 0)
                {
                    Object[] oStatements = _updateStatementQueue.GetNextStatements(_tableComplexElementDelegate);
                    if (oStatements != null)
                    {
                        for (int iCounter = 0; iCounter < oStatements.Length; iCounter++)
                        {
                            if (IsToUseStatement((String)oStatements[iCounter]))
                            {
                                assignHandler.AddAssignment(iCounter, (String)oStatements[iCounter]);
                            }
                        }
                    }
                }

                int[] rowIndices = assignHandler.GetRowIndices();

                if (rowIndices != null)
                {
                    for (int rowIndexIndex = 0; rowIndexIndex < rowIndices.Length; rowIndexIndex++)
                    {
                        string stTempAssign = assignHandler.GetAssignments(rowIndexIndex);
                        TemplateColumnAssignmentManager.AddStatement(sbAssignments, rowIndexIndex, stTempAssign);
                    }
                }
            }
            // legacy code (optimization not active)
            else
            {
                while (this._updateStatementQueue.Count > 0)
                {
                    Object[] oStatements = _updateStatementQueue.GetNextStatements(_tableComplexElementDelegate);
                    if (oStatements != null)
                    {
                        for (int iCounter = 0; iCounter < oStatements.Length; iCounter++)
                        {
                            if (IsToUseStatement((String)oStatements[iCounter]))
                            {
                                TemplateColumnAssignmentManager.AddStatement(sbAssignments, iCounter, (String)oStatements[iCounter]);
                            }
                        }
                    }
                }
            }

            // Passes null, so no per-column input assignments are collected on this path.
            sbAssignments.AppendLine(CreateComplexInputUpdateStatements(null));

            return sbAssignments.ToString();
        }

        /// <summary>
        /// Concatenates the per-row statements of every complex input in every column that has any,
        /// in the column order the collection returns.
        /// </summary>
        String CreateComplexInputUpdateStatements(Dictionary<int, string> complexInputAssignments)
        {
            StringBuilder sbComplexInputAssignments = new StringBuilder();

            ColumnComplexInput[] arrColumnComplexInputs = null;
            int[] cols = _columnComplexInputs.GetColumns();
            if (null != cols)
            {
                for (int i = 0; i < cols.Length; i++)
                {
                    arrColumnComplexInputs = _columnComplexInputs.GetColumnComplexInput(cols[i]);
                    if (null != arrColumnComplexInputs)
                    {
                        for (int j = 0; j < arrColumnComplexInputs.Length; j++)
                        {
                            sbComplexInputAssignments.AppendLine(CreateComplexInputUpdateStatements(
                                complexInputAssignments, arrColumnComplexInputs[j]));
                        }
                    }
                }
            }

            return sbComplexInputAssignments.ToString();
        }

        string CreateComplexInputPropertyInfoCall(string stStatement, int iColIndex)
        {
            string stPropertyInfoCall = string.Empty;
            if (CompilerVersions.GE_V35_7)
            {
                int index = stStatement.IndexOf("__PROPERTYINFO");
                if (0 <= index)
                {
                    stPropertyInfoCall = stStatement.Substring(index);
                    index = stPropertyInfoCall.IndexOf("{assert");
                    if (0 <= index)
                    {
                        stPropertyInfoCall = stPropertyInfoCall.Substring(0, index);
                    }
                    else
                    {
                        index = stPropertyInfoCall.IndexOf("Columns.Column.");
                        if(0 <= index)
                        {
                            stPropertyInfoCall = stPropertyInfoCall.Substring(0, index);
                        }
                    }
                    IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stPropertyInfoCall, false, false, false, false);
                    IParser2 parser = APEnvironment.LanguageModelMgr.CreateParser(scanner) as IParser2;
                    IOperatorExpression opExpression = parser.ParseExpression() as IOperatorExpression;
                    if (null != opExpression)
                    {
                        IExpression[] arrOperands = opExpression.Operands;
                        if (null != arrOperands && 2 == arrOperands.Length)
                        {
                            IVariableExpression varExpression = arrOperands[1] as IVariableExpression;
                            if (null != varExpression)
                            {
                                string stOperand = varExpression.Name;
                                if (_complexInputLocalVarManager.HasVariable(stOperand))
                                {
                                    // The operand is searched only after the last comma, so only
                                    // the second argument is renamed and an equal name inside the
                                    // first argument is left alone.
                                    index = stPropertyInfoCall.LastIndexOf(",");
                                    index = stPropertyInfoCall.IndexOf(stOperand, index);
                                    string stReplaced = stPropertyInfoCall.Substring(0, index);
                                    string stTemp = stPropertyInfoCall.Substring(index + stOperand.Length);
                                    stPropertyInfoCall = stReplaced +
                                        ComplexInputLocalVarIdentification
                                            .GetVariable(stOperand, iColIndex, "ROWINDEX") + 
                                        stTemp;
                                }
                            }
                        }
                    }
                }
            }

            return stPropertyInfoCall;
        }

        /// <summary>
        /// Applies the same renaming to an ADR target: in "x := ADR(v)" with v a managed local, v
        /// is replaced at its parsed offset. It acts only under GE_V35_7 and only when a
        /// property-info call was found.
        /// </summary>
        string ModifyComplexInputAddressAssignForPropertySupprt(string stAddressAssign, string stPropertyInfoCall, int iColIndex)
        {
            if (CompilerVersions.GE_V35_7 && !string.IsNullOrEmpty(stPropertyInfoCall))
            {
                IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stAddressAssign, false, false, false, false);
                IParser2 parser = APEnvironment.LanguageModelMgr.CreateParser(scanner) as IParser2;
                IAssignmentExpression assignExpression = parser.ParseExpression() as IAssignmentExpression;
                if (null != assignExpression)
                {
                    IOperatorExpression opExpression = assignExpression.RValue as IOperatorExpression;
                    if (null != opExpression
                        && Operator.AddressOf == opExpression.Code
                        && 1 == opExpression.Operands.Length)
                    {
                        IVariableExpression varExpression = opExpression.Operands[0] as IVariableExpression;
                        if (null != varExpression)
                        {
                            string stAddressOf = varExpression.Name;
                            if (_complexInputLocalVarManager.HasVariable(stAddressOf))
                            {
                                // The offset comes from parsing stAddressAssign itself, so it
                                // indexes into this same string.
                                int index = ((IExprement)varExpression).Position.PositionOffset;
                                string stReplaced = stAddressAssign.Substring(0, index);
                                string stTemp = stAddressAssign.Substring(index + stAddressOf.Length);
                                stAddressAssign = stReplaced +
                                    ComplexInputLocalVarIdentification
                                        .GetVariable(stAddressOf, iColIndex, "ROWINDEX") +
                                    stTemp;
                            }
                        }
                    }
                }
            }
            return stAddressAssign;
        }

        /// <summary>
        /// Turns one complex input's statements into per-row code. "INDEX]" becomes the
        /// absolute-row expression ending in ROWINDEX, the template access becomes the input's
        /// temporary array element, and ROWINDEX is finally replaced by each row number.
        /// </summary>
        string CreateComplexInputUpdateStatements(Dictionary<int, string> complexInputAssignments, ColumnComplexInput columnComplexInput)
        {
            StringBuilder sbPatchStatement = new StringBuilder();

            string[] arrStatements = columnComplexInput.GetStatements();
            String stStatement = null;
            string stTemplatePointer = ".Template";
            int iPosition = 0;
            StringBuilder sbTemp = null;
            int iOriginalColumnIndex = columnComplexInput.GetColIndex();
            // The stored input carries the original column number, while the declarations use the
            // collapsed one. The four names below are used to swap the one for the other.
            int iColIndex = this._mapColIndex[iOriginalColumnIndex];
            string stToggleInputTempVariable = TOGGLE_VAR_NAME_PREFIX + iColIndex;
            string stToggleInputVariableToReplace = TOGGLE_VAR_NAME_PREFIX + iOriginalColumnIndex;
            string stTapInputTempVariable = TAP_VAR_NAME_PREFIX + iColIndex;
            string stTapInputVariableToReplace = TAP_VAR_NAME_PREFIX + iOriginalColumnIndex;

            if (null != arrStatements && 0 != arrStatements.Length)
            {
                for (int i = 0; i < arrStatements.Length; i++)
                {
                    stStatement = arrStatements[i];
                    // For example, "a[INDEX]" becomes "a[pTable^.m_iFirstRowIndex +
                    // pTable^.m_iFirstVisibleRow + ROWINDEX]".
                    stStatement = stStatement.Replace(
                        "INDEX]", "pTable^.m_iFirstRowIndex + pTable^.m_iFirstVisibleRow + ROWINDEX]");
                    string stPropertyInfoCall = CreateComplexInputPropertyInfoCall(stStatement, iColIndex);
                    // Everything up to and including .Template is dropped and replaced by the
                    // input's temporary element. For an input named Toggle in original column 2
                    // that is "mTempToggleInput2[ROWINDEX]" plus the remaining text, preceded by
                    // the property-info call if one was found.
                    iPosition = stStatement.IndexOf(stTemplatePointer);
                    if (0 <= iPosition)
                    {
                        stStatement = stStatement.Substring(iPosition + stTemplatePointer.Length);
                        string stVarReplacement = String.Format("mTemp{0}Input{1}[ROWINDEX]", columnComplexInput.GetInputName(), columnComplexInput.GetColIndex());
                        sbTemp = new StringBuilder();
                        sbTemp.Append(stPropertyInfoCall);
                        string stAddressAssignment = stVarReplacement + stStatement;
                        stAddressAssignment = ModifyComplexInputAddressAssignForPropertySupprt(stAddressAssignment, stPropertyInfoCall, iColIndex);
                        sbTemp.Append(stAddressAssignment);
                        stStatement = sbTemp.ToString();
                    }
                    // Swaps the original column number for the collapsed one: with column 2
                    // collapsed to 1, mTempToggleInput2 becomes mTempToggleInput1.
                    stStatement = stStatement.Replace(stToggleInputVariableToReplace, stToggleInputTempVariable);  // e.g. mTempToggleInput0 
                    stStatement = stStatement.Replace(stTapInputVariableToReplace, stTapInputTempVariable);  // e.g. mTempTapInput0 
                    // Emits one copy per row; three visible rows give three copies with ROWINDEX
                    // replaced by 0, 1 and 2.
                    for (int j = 0; j < _iCountVisibleRows; j++)
                    {
                        sbPatchStatement.AppendLine(stStatement.Replace("ROWINDEX", "" + j));
                    }
                    // add a single assignment to the dictionary 
                    if (null != complexInputAssignments && !complexInputAssignments.ContainsKey(iColIndex))
                    {
                        if (VisualOptionsWatcher.Singleton.GeneralPropertySupport)
                        {
                            StringBuilder caseStatement = new StringBuilder();
                            caseStatement.AppendLine("CASE iRow OF");
                            for (int k = 0; k < _iCountVisibleRows; k++)
                            {
                                caseStatement.AppendLine(k.ToString() + ":");
                                caseStatement.AppendLine(stStatement.Replace("ROWINDEX", k.ToString()));
                            }
                            caseStatement.AppendLine("END_CASE");
                            complexInputAssignments.Add(iColIndex, caseStatement.ToString());
                        }
                        else
                        {
                            complexInputAssignments.Add(iColIndex, stStatement.Replace("ROWINDEX", "iRow"));
                        }
                    }
                }
            }
            return sbPatchStatement.ToString();
        }

        /// <summary>
        /// Call type 2: an outer CASE on the collapsed column and an inner CASE on the input
        /// method, where each branch holds the rewritten statements of that column's input actions.
        /// Complex-input handling follows in a separate CASE.
        /// </summary>
        private string CreateHandleInputStatements(Dictionary<string, object> inInputActionUsedExpressions, Dictionary<int, string> complexInputAssignements)
        {
            StringBuilder sbInputHandling = new StringBuilder();

            // Handling of special 'advanced' in */out inputs
            int[] cols = this._columnInputActions.GetColumns();
            ColumnInputAction[] arrColumnInputActions = null;
            int iColCounter = 0;
            int iPrevActionType = -1;
            int iActionType = 0;
            int newColumnIndex = 0;
            if (null != cols)
            {
                sbInputHandling.AppendLine("iRow := pElementCallParam^.iRow;");
                if (CompilerVersions.LT_V34)
                {
                    sbInputHandling.AppendLine("{IF defined(VISU_TRACETABLEINPUT)}");
                    if(CompilerVersions.GE_V33_1_20)
                    {
                        sbInputHandling.AppendLine(String.Format("Visu_Output({0} ({0} ({0} ('ElementCall: iRow ', INT_TO_STRING(iRow)), {0} (', iCol ', INT_TO_STRING(pElementCallParam^.iColumn))), {0} (', iMethod ', DWORD_TO_STRING(pElementCallParam^.iMethod))));", _identifiers.StandardConcat));
                    }
                    else
                    {
                        sbInputHandling.AppendLine("Visu_Output(CONCAT (CONCAT (CONCAT ('ElementCall: iRow ', INT_TO_STRING(iRow)), CONCAT (', iCol ', INT_TO_STRING(pElementCallParam^.iColumn))), CONCAT (', iMethod ', DWORD_TO_STRING(pElementCallParam^.iMethod))));");
                    }
                    sbInputHandling.AppendLine("{END_IF}");
                }
                sbInputHandling.AppendLine("CASE pElementCallParam^.iColumn OF");
                for (int i = 0; i < cols.Length; i++)
                {
                    iColCounter = cols[i];
                    newColumnIndex = this._mapColIndex[iColCounter];
                    sbInputHandling.Append(newColumnIndex).AppendLine(": CASE pElementCallParam^.iMethod OF");

                    // differentiate int the ST method implementation switch case between "'EXECUTEMOUSEDOWNTAP' OR 'EXECUTEMOUSEDOWN'" for < V3.5.3.0 compiler!
                    arrColumnInputActions = _columnInputActions.GetColumnInputAction(cols[i]);
                    if (null != arrColumnInputActions)
                    {
                        for (int j = 0; j < arrColumnInputActions.Length; j++)
                        {
                            iActionType = arrColumnInputActions[j].GetActionType();
                            // From GE_V35_3, consecutive actions of the same type share one label,
                            // so their statements run together. Under older flags every action
                            // writes its own label, even a repeated one.
                            if (CompilerVersions.GE_V35_3)
                            {
                                if (iPrevActionType != iActionType)
                                {
                                    sbInputHandling.Append(iActionType).AppendLine(":");
                                }
                            }
                            else
                            {
                                sbInputHandling.Append(iActionType).AppendLine(":");
                            }
                            sbInputHandling.AppendLine(AdjustInputStatements(arrColumnInputActions[j]));
                            // collect expressions for later use as external variables (e.g. SInformationVisuParams.Text)
                            string[] expressions = arrColumnInputActions[j].GetCollectedExpressions();
                            if (null != expressions)
                            {
                                for (int k = 0; k < expressions.Length; k++)
                                {
                                    // Expressions that index an arrgenv array are left out, and
                                    // duplicates that differ only in case are stored once. The
                                    // remaining expressions are registered per row in call type 3.
                                    if(!inInputActionUsedExpressions.ContainsKey(expressions[k]) && 
                                        !(expressions[k].StartsWith("arrgenv", StringComparison.OrdinalIgnoreCase) && expressions[k].Contains("[")))
                                    {
                                        // prevent to create a second array with same variables
                                        inInputActionUsedExpressions.Add(expressions[k], null);
                                    }
                                }
                            }
                            iPrevActionType = iActionType;
                        }
                    }
                    // Reset per column, so label merging never spans two columns.
                    iPrevActionType = -1;
                    sbInputHandling.AppendLine("END_CASE");
                }
                sbInputHandling.AppendLine("END_CASE");
            }

            sbInputHandling.AppendLine(CreateHandleInputStatementsComplexInput(complexInputAssignements));

            return sbInputHandling.ToString();
        }

        /// <summary>
        /// For each column with a toggle or tap input, emits a branch with mouse down, enter, leave
        /// and up cases that call the row's toggle and tap handlers with the cell element. If the
        /// column list exists but no column has these inputs, an empty outer CASE is written.
        /// </summary>
        private String CreateHandleInputStatementsComplexInput(Dictionary<int, string> complexInputAssignments)
        {
            StringBuilder sbComplexInputHandling = new StringBuilder();
            int[] cols = this._columnComplexInputs.GetColumns();
            int iColCounter = 0;
            int newColumnIndex = 0;
            bool bHasToggleInput = false;
            bool bHasTapInput = false;
            StringBuilder sbToggleInput = null;
            StringBuilder sbTapInput = null;
            StringBuilder sbSimpleVar = null;

            if (null != cols)
            {
                sbComplexInputHandling.AppendLine("ptMouse := pElementCallParam^.ptMouseCursor;");
                sbComplexInputHandling.AppendLine("iRow := pElementCallParam^.iRow;");
                sbComplexInputHandling.AppendLine("CASE pElementCallParam^.iColumn OF");
                for (int i = 0; i < cols.Length; i++)
                {
                    iColCounter = cols[i];
                    newColumnIndex = this._mapColIndex[iColCounter];
                    bHasToggleInput = this._columnComplexInputs.HasComplexInput(ColumnComplexInput.TOGGLE, iColCounter);
                    bHasTapInput = this._columnComplexInputs.HasComplexInput(ColumnComplexInput.TAP, iColCounter);
                    sbToggleInput = new StringBuilder();
                    sbToggleInput.Append(TOGGLE_VAR_NAME_PREFIX).Append(newColumnIndex).Append("[iRow]");
                    sbTapInput = new StringBuilder();
                    sbTapInput.Append(TAP_VAR_NAME_PREFIX).Append(newColumnIndex).Append("[iRow]");
                    sbSimpleVar = new StringBuilder();
                    sbSimpleVar.Append(SIMPLE_VAR_NAME_PREFIX).Append(newColumnIndex).Append("[iRow]");
                    if (bHasToggleInput || bHasTapInput)
                    {
                        sbComplexInputHandling.Append(newColumnIndex).AppendLine(":");
                        string sComplexInputAssignment = null;
                        // Under GE_V35_10, the assignment stored for this collapsed column during
                        // update generation is emitted first, ahead of the method CASE.
                        if(CompilerVersions.GE_V35_10)
                        {
                            if(complexInputAssignments != null && complexInputAssignments.TryGetValue(newColumnIndex, out sComplexInputAssignment))
                            {
                                sbComplexInputHandling.AppendLine(sComplexInputAssignment);
                            }
                        }
                        sbComplexInputHandling.AppendLine("CASE pElementCallParam^.iMethod OF");

                        // Mouse Down....
                        sbComplexInputHandling.Append(ColumnInputAction.EXECUTEMOUSEDOWN).AppendLine(":");
                        if (bHasToggleInput)
                        {
                            sbComplexInputHandling.Append(sbToggleInput).Append(".OnDown2(ptMouse, ");
                            sbComplexInputHandling.Append(sbSimpleVar).AppendLine(");");
                        }
                        if (bHasTapInput)
                        {
                            string stHelper = String.Format(
                                "\r\n{{IF defined(variable:{0})}}\r\n\t{1}.OnDown(pClientData, {2});\r\n{{ELSE}}\r\n\t{1}.OnDown(pClientData);\r\n{{END_IF}}",
                                _identifiers.VersionIdentifiers.VisuInputs_3_3_2_0,
                                sbTapInput.ToString(),
                                sbSimpleVar.ToString());
                            sbComplexInputHandling.Append(stHelper);
                        }

                        // Mouse Enter....
                        sbComplexInputHandling.Append(ColumnInputAction.EXECUTEMOUSEENTER).AppendLine(":");
                        if (bHasToggleInput)
                        {
                            sbComplexInputHandling.Append(sbToggleInput).Append(".OnEnter2(");
                            sbComplexInputHandling.Append(sbSimpleVar).AppendLine(");");
                        }
                        if (bHasTapInput)
                        {
                            string stHelper = String.Format(
                                "\r\n{{IF defined(variable:{0})}}\r\n\t{1}.OnEnter(pClientData, {2});\r\n{{ELSE}}\r\n\t{1}.OnEnter(pClientData);\r\n{{END_IF}}",
                                _identifiers.VersionIdentifiers.VisuInputs_3_3_2_0,
                                sbTapInput.ToString(),
                                sbSimpleVar.ToString());
                            sbComplexInputHandling.Append(stHelper);
                        }

                        // Mouse Leave....
                        sbComplexInputHandling.Append(ColumnInputAction.EXECUTEMOUSELEAVE).AppendLine(":");
                        if (bHasToggleInput)
                        {
                            sbComplexInputHandling.Append(sbToggleInput).Append(".OnLeave2(");
                            sbComplexInputHandling.Append(sbSimpleVar).AppendLine(");");
                        }
                        if (bHasTapInput)
                        {
                            string stBackParam = string.Empty;
                            // OnLeave gets pClientData as an extra first argument only from
                            // GE_V35_1, or from GE_V34_5 below V35. The ELSE branch always calls
                            // it without arguments.
                            if (CompilerVersions.GE_V35_1 ||
                                (CompilerVersions.GE_V34_5 && CompilerVersions.LT_V35))
                            {
                                stBackParam = "pClientData, ";
                            }
                            string stHelper = String.Format(
                                "\r\n{{IF defined(variable:{0})}}\r\n\t{1}.OnLeave({3}{2});\r\n{{ELSE}}\r\n\t{1}.OnLeave();\r\n{{END_IF}}",
                                _identifiers.VersionIdentifiers.VisuInputs_3_3_2_0,
                                sbTapInput.ToString(),
                                sbSimpleVar.ToString(),
                                stBackParam);
                            sbComplexInputHandling.Append(stHelper);
                        }

                        // Mouse Up....
                        sbComplexInputHandling.Append(ColumnInputAction.EXECUTEMOUSEUP).AppendLine(":");
                        if (bHasToggleInput)
                        {
                            sbComplexInputHandling.Append(sbToggleInput).Append(".OnUp2(ptMouse, ");
                            sbComplexInputHandling.Append(sbSimpleVar).AppendLine(");");
                        }
                        if (bHasTapInput)
                        {
                            sbComplexInputHandling.Append(sbTapInput).AppendLine(".OnUp(pClientData);");
                        }

                       sbComplexInputHandling.AppendLine("END_CASE"); // inner CASE
                    }
                }
                sbComplexInputHandling.AppendLine("END_CASE"); // outer CASE
            }

            return sbComplexInputHandling.ToString();

        }

        /// <summary>
        /// Call type 3. Inside {implicit on}, and only if g_Datasources exists, it brackets a row
        /// loop with BeginDataConfiguration and EndDataConfiguration. Each row registers or
        /// unregisters every column data variable and then each collected input expression, after
        /// prvReplaceRowIndex inserts row i. Having no columns yields an empty string.
        /// </summary>
        private string CreateRegisterStatements(Dictionary<string, object> inInputActionUsedExpressions)
        {
            
            StringBuilder sbRegisterVarHandling = new StringBuilder();

            string stGlobalVarListPrefix = Common.GVL_DATASOURCESINTERN + ".";
            if(_iCountColumns <= 0)
            {
                return String.Empty;
            }

            sbRegisterVarHandling.AppendLine("{implicit on}");
            sbRegisterVarHandling.AppendLine(String.Format("{{IF defined(variable:{0}g_Datasources)}}", stGlobalVarListPrefix));
            sbRegisterVarHandling.AppendLine(String.Format("{0}g_Datasources.BeginDataConfiguration(TRUE);", stGlobalVarListPrefix));
            sbRegisterVarHandling.AppendLine("bUnregister := pElementCallParam^.bUnregister;");
            sbRegisterVarHandling.AppendLine("FOR i := pElementCallParam^.iStartRow TO pElementCallParam^.iEndRow DO");
            int iSelColIndex = -1;
            String stVariable = null;
            String stStatement = null;
            Dictionary<string, object> inAlreadyUsedVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < _iCountColumns; i++)
            {
                iSelColIndex = _tableComplexElementDelegate.GetNextSelectedColumnIndex(iSelColIndex);
                stVariable = TypeNodeTreeUtilities.GetColumnDataVariable(iSelColIndex, this._visuElem);

                if(!String.IsNullOrEmpty(stVariable))
                {
                    // prevent to create a second array with same variables
                    if (!inAlreadyUsedVariables.ContainsKey(stVariable))
                    {
                        inAlreadyUsedVariables.Add(stVariable, null);
                    }

                    stStatement = String.Format("sVariable := pTable^.prvReplaceRowIndex('{0}', i);", stVariable);
                    sbRegisterVarHandling.AppendLine(stStatement);
                    sbRegisterVarHandling.AppendLine(String.Format("{0}(ADR(sVariable), bUnregister);", _identifiers.Visu_FctActivateDataSourcesVar));
                }
            }

            foreach (string expression in inInputActionUsedExpressions.Keys)
            {
                // add only variables which are not already in list (and hence no EXPRESSION)!
                if(!inAlreadyUsedVariables.ContainsKey(expression))
                {
                    stStatement = String.Format("sVariable := pTable^.prvReplaceRowIndex('{0}', i);", expression);
                    sbRegisterVarHandling.AppendLine(stStatement);
                    sbRegisterVarHandling.AppendLine(String.Format("{0}(ADR(sVariable), bUnregister);", _identifiers.Visu_FctActivateDataSourcesVar));
                }
            }

            sbRegisterVarHandling.AppendLine("END_FOR");

            // Selection variables are registered once after the row loop, not once per row.
            AddRegisterSelectionConfigurationVariable(sbRegisterVarHandling, "pSelYVariable");
            AddRegisterSelectionConfigurationVariable(sbRegisterVarHandling, "pSelXVariable");
            AddRegisterSelectionConfigurationVariable(sbRegisterVarHandling, "pSelXValidVariable");
            AddRegisterSelectionConfigurationVariable(sbRegisterVarHandling, "pSelYValidVariable");


            sbRegisterVarHandling.AppendLine(string.Format("{0}g_Datasources.EndDataConfiguration();", stGlobalVarListPrefix));
            sbRegisterVarHandling.AppendLine("{END_IF}");
            sbRegisterVarHandling.AppendLine("{implicit off}");
            
            return sbRegisterVarHandling.ToString();
        }

        /// <summary>
        /// Same structure for the older profile, using g_DataServer and the DataServer activation
        /// function. The list prefix is empty before GE_V32_1_1, the early return needs
        /// GE_V33_1_10, the variable goes unchecked before GE_V35_6, and selection variables need
        /// GE_V35_2.
        /// </summary>
        [Obsolete("Use CreateRegisterStatements instead.")]
        private string CreateRegisterStatements_Obsolete(Dictionary<string, object> inInputActionUsedExpressions)
        {
            
            StringBuilder sbRegisterVarHandling = new StringBuilder();

            string stGlobalVarListPrefix = String.Empty;
            if (CompilerVersions.GE_V32_1_1)
            {
                stGlobalVarListPrefix = Common.GVL_DATASERVERINTERN + ".";
            }
            if(CompilerVersions.GE_V33_1_10 && _iCountColumns <= 0)
            {
                return String.Empty;
            }
            sbRegisterVarHandling.AppendLine("{implicit on}");
            sbRegisterVarHandling.AppendLine(String.Format("{{IF defined(variable:{0}g_DataServer)}}", stGlobalVarListPrefix));
            sbRegisterVarHandling.AppendLine(String.Format("{0}g_DataServer.BeginDataConfiguration(TRUE);", stGlobalVarListPrefix));
            sbRegisterVarHandling.AppendLine("bUnregister := pElementCallParam^.bUnregister;");
            sbRegisterVarHandling.AppendLine("FOR i := pElementCallParam^.iStartRow TO pElementCallParam^.iEndRow DO");
            int iSelColIndex = -1;
            String stVariable = null;
            String stStatement = null;
            Dictionary<string, object> inAlreadyUsedVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < _iCountColumns; i++)
            {
                iSelColIndex = _tableComplexElementDelegate.GetNextSelectedColumnIndex(iSelColIndex);
                stVariable = TypeNodeTreeUtilities.GetColumnDataVariable(iSelColIndex, this._visuElem);
                bool bParseResultValid = true;
                if(CompilerVersions.GE_V35_6)
                {
                    bParseResultValid = !String.IsNullOrEmpty(stVariable);
                }

                if(bParseResultValid)
                {
                    // prevent to create a second array with same variables
                    if (!inAlreadyUsedVariables.ContainsKey(stVariable))
                    {
                        inAlreadyUsedVariables.Add(stVariable, null);
                    }

                    stStatement = String.Format("sVariable := pTable^.prvReplaceRowIndex('{0}', i);", stVariable);
                    sbRegisterVarHandling.AppendLine(stStatement);
                    sbRegisterVarHandling.AppendLine(String.Format("{0}(ADR(sVariable), bUnregister);", _identifiers.Visu_FctActivateDataServerVar));
                }
            }
            foreach (String expression in inInputActionUsedExpressions.Keys)
            {
                // add only variables which are not already in list (and hence no EXPRESSION)!
                if(!inAlreadyUsedVariables.ContainsKey(expression))
                {
                    stStatement = String.Format("sVariable := pTable^.prvReplaceRowIndex('{0}', i);", expression);
                    sbRegisterVarHandling.AppendLine(stStatement);
                    sbRegisterVarHandling.AppendLine(String.Format("{0}(ADR(sVariable), bUnregister);", _identifiers.Visu_FctActivateDataServerVar));
                }
            }
            sbRegisterVarHandling.AppendLine("END_FOR");

            if(CompilerVersions.GE_V35_2)
            {
                AddRegisterSelectionConfigurationVariable(sbRegisterVarHandling, "pSelYVariable");
                AddRegisterSelectionConfigurationVariable(sbRegisterVarHandling, "pSelXVariable");
                AddRegisterSelectionConfigurationVariable(sbRegisterVarHandling, "pSelXValidVariable");
                AddRegisterSelectionConfigurationVariable(sbRegisterVarHandling, "pSelYValidVariable");
            }

            sbRegisterVarHandling.AppendLine(String.Format("{0}g_DataServer.EndDataConfiguration();", stGlobalVarListPrefix));
            sbRegisterVarHandling.AppendLine("{END_IF}");
            sbRegisterVarHandling.AppendLine("{implicit off}");
            
            return sbRegisterVarHandling.ToString();
        }

        /// <summary>
        /// Only string member values are used. The name is quoted into sVariable and passed with
        /// bUnregister to the activation function chosen by the profile flag.
        /// </summary>
        private void AddRegisterSelectionConfigurationVariable(StringBuilder sbAssignments, string stVariable)
        {
            IVisualElemMember member = _visuElem.GetVisualElemMember(String.Format("m_SelectionConfiguration.{0}", stVariable));
            if ((null != member) && (null != member.Value) && member.Value is string)
            {
                sbAssignments.AppendLine(string.Format("sVariable := '{0}';", member.Value.ToString()));
                if (VisualizationProfileVersions.GE_V35_10)
                {
                    sbAssignments.AppendLine(String.Format("{0}(ADR(sVariable), bUnregister);", _identifiers.Visu_FctActivateDataSourcesVar));
                }
                else
                {
                    sbAssignments.AppendLine(String.Format("{0}(ADR(sVariable), bUnregister);", _identifiers.Visu_FctActivateDataServerVar));
                }
            }
        }

        /// <summary>
        /// Finds VisuHandleInputEditboxOrDialog from iStartIndex, then the next "tempFlag," after
        /// it, and replaces the argument up to the following comma with m plus the given name and
        /// [iRow]. For example, "(a, tempFlag, X.Template, b)" with TempElemsSimple1 becomes "(a,
        /// tempFlag,mTempElemsSimple1[iRow], b)". iPosEnd returns that comma's position, or -1 when
        /// nothing was found.
        /// </summary>
        String ReplaceTemplateInVisuHandleInputEditboxOrDialogCall(String stCodeSnippet,  string stTempElemsSimpleVisible, int iStartIndex, out int iPosEnd)
        {
            iPosEnd = -1;
            String SEARCH_VisuHandleInputEditboxOrDialog = "VisuHandleInputEditboxOrDialog";
            string SEARCH_tempFlag = "tempFlag,";

            int iPosStart = stCodeSnippet.IndexOf(SEARCH_VisuHandleInputEditboxOrDialog, iStartIndex);
            if (0 <= iPosStart)
            {
                int indexStart = stCodeSnippet.IndexOf(SEARCH_tempFlag, iPosStart + 1);
                if(0 <= indexStart)
                {
                    int iInsert = indexStart + SEARCH_tempFlag.Length;
                    iPosEnd = stCodeSnippet.IndexOf(",", iInsert + 1);
                    if (iInsert <= iPosEnd)
                    {
                        stCodeSnippet = stCodeSnippet.Remove(iInsert, iPosEnd - iInsert);
                        stCodeSnippet = stCodeSnippet.Insert(iInsert, "m" + stTempElemsSimpleVisible + "[iRow]");
                    }
                }
            }
            return stCodeSnippet;
        }

        /// <summary>
        /// Rewrites one column input action's statements so that they address the function block's
        /// own per-row element arrays and dialog variables instead of the template and generated
        /// arrays.
        /// </summary>
        private string AdjustInputStatements(ColumnInputAction columnInputAction)
        {
            int iColIndex;
            string stTempElemsSimpleVisible = TEMP_ELEMS_SIMPLE + columnInputAction.GetColIndex();
            iColIndex = this._mapColIndex[columnInputAction.GetColIndex()];
            string stTempElemsSimpleCollapsed = TEMP_ELEMS_SIMPLE  + iColIndex;
            string stStatement = columnInputAction.GetStatements();
            // Lines that assign m_pParentVisu to a name containing genv are dropped. All other
            // non-empty lines are kept, each ending with a fresh line break.
            string[] arrStatementLines = stStatement.Split(new String[] {"\r", "\n"}, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder sbCleanResult = new StringBuilder();
            int iIndex_genv = 0;
            int iIndex_MPARENTVISU = 0;
            if (null != arrStatementLines && 0 != arrStatementLines.Length)
            {
                for (int i = 0; i < arrStatementLines.Length; i++)
                {
                    iIndex_genv = arrStatementLines[i].IndexOf("genv");
                    iIndex_MPARENTVISU = arrStatementLines[i].IndexOf(":= m_pParentVisu;");
                    if (!(0 <= iIndex_genv 
                        && 0 <= iIndex_MPARENTVISU
                        && iIndex_genv < iIndex_MPARENTVISU))
                    {
                        sbCleanResult.AppendLine(arrStatementLines[i]);
                    }
                }
            }
            stStatement = sbCleanResult.ToString();

            if (CompilerVersions.GE_V35_4)
            {
                #region V3_5_4 and greater

                int iPosStart = -1;
                // The call is rewritten once, a second time from GE_V35_6, and a third time from
                // GE_V35_8. Each search starts from the end position reported by the previous one.
                stStatement = ReplaceTemplateInVisuHandleInputEditboxOrDialogCall(stStatement, stTempElemsSimpleCollapsed, 0, out iPosStart);
                int iPosEnd = -1;
                if (CompilerVersions.GE_V35_6)
                {
                    if (0 <= iPosStart)
                    {
                        stStatement = ReplaceTemplateInVisuHandleInputEditboxOrDialogCall(stStatement, stTempElemsSimpleCollapsed, iPosStart, out iPosEnd);
                    }
                }
                if (CompilerVersions.GE_V35_8)
                {
                    if (0 <= iPosEnd)
                    {
                        int iPosStart_2 = iPosEnd;
                        iPosEnd = -1;
                        stStatement = ReplaceTemplateInVisuHandleInputEditboxOrDialogCall(stStatement, stTempElemsSimpleCollapsed, iPosStart_2, out iPosEnd);
                    }
                }

                // The INDEX token becomes the absolute data row for iRow. Below GE_V33_1_10, only
                // literal "INDEX]" text is replaced.
                string index = "(pTable^.m_iFirstRowIndex + pTable^.m_iFirstVisibleRow + iRow)";
                if (CompilerVersions.GE_V33_1_10)
                {
                    stStatement = _tableComplexElementDelegate.ReplaceTokenInString(stStatement, "INDEX", index);
                }
                else
                {
                    stStatement = stStatement.Replace("INDEX]", index + "]");
                }

                if (CompilerVersions.GE_V35_6)
                {
                    // assignements with external method calls like e.g.:
                    //
                    //      Visu_InputFlags.None, .Columns.Column[0].Template^.OnDown2 (mTempToggleInput0[iRow], mTempElemsSimple0[iRow]);
                    //
                    // currently the handling is a generic one, that means all Templates used to be exchanged in case an external method call exists
                    string stInputFlagsNone = "Visu_InputFlags.None";
                    // For example, "Visu_InputFlags.None,
                    // p.Columns.Column.[2].Template^.OnDown2(...)" with column 2 collapsed to 1
                    // becomes "Visu_InputFlags.None,
                    // pTable^.Columns.Column^[1].m_arrCells^[iRow]^.OnDown2(...)". Only the first
                    // occurrence is rewritten.
                    int iIndexVisuInputFlagsNone = stStatement.IndexOf(stInputFlagsNone);
                    if (0 <= iIndexVisuInputFlagsNone)
                    {
                        string stSearchColumn = ".Columns.Column.[";
                        int iIndexColumns = stStatement.IndexOf(stSearchColumn, iIndexVisuInputFlagsNone);
                        if (0 <= iIndexColumns)
                        {
                            string stTemplateSearch = ".Template";
                            int iIndexTemplate = stStatement.IndexOf(stTemplateSearch, iIndexColumns);
                            if (0 <= iIndexTemplate)
                            {
                                string strBetween = stStatement.Substring(iIndexVisuInputFlagsNone, iIndexColumns - iIndexVisuInputFlagsNone);
                                int iStartRPL2 = iIndexTemplate + stTemplateSearch.Length;
                                string strFirst = stStatement.Substring(0, iIndexVisuInputFlagsNone);
                                string strRPL = stStatement.Substring(iIndexVisuInputFlagsNone, iStartRPL2 - iIndexVisuInputFlagsNone);
                                string strLast = stStatement.Substring(iStartRPL2);

                                // map the column index of the inner template to the collapsed column index
                                if(CompilerVersions.GE_V35_10)
                                {
                                    int columnIndexStart = strRPL.IndexOf(stSearchColumn) + stSearchColumn.Length;
                                    int columnIndexEnd = strRPL.IndexOf(']', columnIndexStart);
                                    int columnIndexLength = columnIndexEnd - columnIndexStart;
                                    string columnIndexString = strRPL.Substring(columnIndexStart, columnIndexLength);
                                    int oldColumnIndex;
                                    int newColumnIndex;
                                    // Remaps the index only when it parses and the map knows it;
                                    // otherwise the original number stays.
                                    if (int.TryParse(columnIndexString, out oldColumnIndex) && _mapColIndex.TryGetValue(oldColumnIndex, out newColumnIndex))
                                    {
                                        strRPL = strRPL.Remove(columnIndexStart, columnIndexString.Length);
                                        strRPL = strRPL.Insert(columnIndexStart, newColumnIndex.ToString());
                                    }
                                }

                                strRPL = strRPL.Replace(strBetween, stInputFlagsNone + ", pTable^");
                                strRPL = strRPL.Replace(stSearchColumn, ".Columns.Column^[");
                                strRPL = strRPL.Replace(stTemplateSearch, ".m_arrCells^[iRow]");
                                stStatement = strFirst + strRPL + strLast;
                            }
                        }
                    }
                }
                #endregion
            }
            else
            {
                #region V3_4 and smaller

                // IMPLEMENTATION PRE VERSION 3.5.4
                string stSetCallingElement = "SetCallingElement(";
                // For example, "SetCallingElement(p.Column.[2].Template)" loses "p." and becomes
                // "SetCallingElement(mTempElemsSimple2[iRow])"; then, with column 2 collapsed to
                // 1, it becomes mTempElemsSimple1[iRow]. The Column.[ and ].Template replacements
                // apply to the whole text.
                int iPosColumn = stStatement.IndexOf(stSetCallingElement);

                if (0 <= iPosColumn)
                {
                    int iStart = iPosColumn + stSetCallingElement.Length;
                    int iStartRPL2 = stStatement.IndexOf("Column.[", iStart);
                    if (iStart <= iStartRPL2)
                    {
                        stStatement = stStatement.Remove(iStart, iStartRPL2 - iStart);
                        stStatement = stStatement.Replace("Column.[", "mTempElemsSimple");
                        stStatement = stStatement.Replace("].Template", "[iRow]");
                        stStatement = stStatement.Replace(stTempElemsSimpleVisible, stTempElemsSimpleCollapsed);
                    }
                }
                
                string strIndexWithBrackets = "(pTable^.m_iFirstRowIndex + pTable^.m_iFirstVisibleRow + iRow)";
                if (CompilerVersions.GE_V33_1_10)
                {
                    stStatement = _tableComplexElementDelegate.ReplaceTokenInString(stStatement, "INDEX", strIndexWithBrackets);
                }
                else
                {
                    stStatement = stStatement.Replace("INDEX]", strIndexWithBrackets + "]");
                }

                // Numpad and keypad variable names become dialogStruct1 or dialogStruct2 according
                // to _bDialogStruct1IsNumpad. When the matching name is empty, arrgenv1 or
                // arrgenv4 accesses are replaced instead. arrgenv2 and arrgenv3 always become
                // dialogManager and visualisationDialog.
                if (_bDialogStruct1IsNumpad && !string.IsNullOrEmpty(_stNumpadVar))
                {
                    stStatement = stStatement.Replace(_stNumpadVar, "dialogStruct1");
                }
                else if (!string.IsNullOrEmpty(_stKeypadVar))
                {
                    stStatement = stStatement.Replace(_stKeypadVar, "dialogStruct1");
                }
                else
                {
                    stStatement = AdjustInputStatements(stStatement, SEARCH_arrgenv_1, "dialogStruct1");
                }

                stStatement = AdjustInputStatements(stStatement, SEARCH_arrgenv_2, "dialogManager");
                stStatement = AdjustInputStatements(stStatement, SEARCH_arrgenv_3, "visualisationDialog");
                if (_bDialogStruct1IsNumpad && !string.IsNullOrEmpty(_stKeypadVar))
                {
                    stStatement = stStatement.Replace(_stKeypadVar, "dialogStruct2");
                }
                else if (!string.IsNullOrEmpty(_stNumpadVar))
                {
                    stStatement = stStatement.Replace(_stNumpadVar, "dialogStruct2");
                }
                else
                {
                    stStatement = AdjustInputStatements(stStatement, SEARCH_arrgenv_4, "dialogStruct2");
                }

                #endregion
            }
        
            return stStatement;
        }

        /// <summary>
        /// Replaces every access that starts with the prefix, up to the next "]", with the
        /// replacement; for example, "arrgenv2[INDEX].Open()" with dialogManager gives
        /// "dialogManager.Open()". The search resumes one character after the start of the inserted
        /// text.
        /// </summary>
        private String AdjustInputStatements(String stStatements, String stSearchPrefix, String stReplaceWith)
        {
            int iIndex = stStatements.IndexOf(stSearchPrefix);
            int iIndexToVarEnd = 0;
            while (0 <= iIndex)
            {
                iIndexToVarEnd = stStatements.IndexOf("]", iIndex + 1);
                stStatements = stStatements.Remove(iIndex, iIndexToVarEnd - iIndex + 1);
                stStatements = stStatements.Insert(iIndex, stReplaceWith);
                iIndex = stStatements.IndexOf(stSearchPrefix, iIndex + 1);
            }
            return stStatements;

        }

        /// <summary>   Searches for required number pad/keypad variables. </summary>
        /// <returns>   The required number pad/keypad variables. </returns>
        private String GetNumpadKeypadVariables()
        {
            IInputEvent[] ies = null;
            bool bNumpadReferenced = false;
            bool bKeypadReferenced = false;
            string stDialog = null;
            string stDialog2 = null;

            if (!CompilerVersions.GE_V35_4)
            {
                if (_visuElem is IVisualElem5)
                {
                    ies = ((IVisualElem5)_visuElem).InternalInputEvents;                   
                }
                if (null != ies && 0 != ies.Length)
                {
                    IInputAction[] arrActions = null;
                    String[] arrVisualizationNames = null;
                    for (int i = 0; i < ies.Length; i++)
                    {
                        arrActions = ies[i].Actions;
                        if (null != arrActions && 0 != arrActions.Length)
                        {
                            for (int j = 0; j < arrActions.Length; j++)
                            {
                                if (arrActions[j] is IInputActionReferencesVisualizations)
                                {
                                    arrVisualizationNames = ((IInputActionReferencesVisualizations)arrActions[j]).ReferencedVisuNames;
                                    if (null != arrVisualizationNames && 0 != arrVisualizationNames.Length)
                                    {
                                        for (int k = 0; k < arrVisualizationNames.Length; k++)
                                        {
                                            // The first dialog found sets dialogStruct1's type and
                                            // _bDialogStruct1IsNumpad. For example, Keypad then
                                            // Numpad gives "dialogStruct1 : POINTER TO
                                            // VisuDialogs.Keypad_VISU_STRUCT" and "dialogStruct2 :
                                            // POINTER TO VisuDialogs.Numpad_VISU_STRUCT".
                                            if ("VisuDialogs.Numpad".Equals(arrVisualizationNames[k]))
                                            {
                                                bNumpadReferenced = true;
                                                if (null == stDialog)
                                                {
                                                    stDialog = "VisuDialogs.Numpad";
                                                    stDialog2 = "VisuDialogs.Keypad";
                                                    _bDialogStruct1IsNumpad = true;
                                                }
                                            }
                                            if ("VisuDialogs.Keypad".Equals(arrVisualizationNames[k]))
                                            {
                                                bKeypadReferenced = true;
                                                if (null == stDialog)
                                                {
                                                    stDialog = "VisuDialogs.Keypad";
                                                    stDialog2 = "VisuDialogs.Numpad";
                                                    _bDialogStruct1IsNumpad = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            StringBuilder sbStruct = new StringBuilder();
            if (CompilerVersions.GE_V35_4)
            {
                if (null != _stArrayVarToUse)
                {
                    foreach (String stVarToUse in _stArrayVarToUse)
                    {
                        sbStruct.AppendLine(stVarToUse);
                    }
                }
                if (_bAddVarsForDefault)
                {
                    sbStruct.AppendLine("tempFlag: DWORD;");
                }
            }
            else if (bNumpadReferenced || bKeypadReferenced)
            {
                sbStruct.AppendFormat("\tdialogStruct1 : POINTER TO {0}_VISU_STRUCT", stDialog).AppendLine(";");
                sbStruct.AppendLine("\tdialogManager : VisuElems.IDialogManager;");
                sbStruct.AppendLine("\tvisualisationDialog : VisuElems.IVisualisationDialog;");
                // dialogStruct2 is declared only when both dialogs are referenced.
                if (bNumpadReferenced && bKeypadReferenced)
                {
                    sbStruct.AppendFormat("\tdialogStruct2 : POINTER TO {0}_VISU_STRUCT", stDialog2).AppendLine(";");
                }
            }
            return sbStruct.ToString();
        }
        /// <summary>   Gets help variable accessing a cell (for column data variables being expressions). </summary>
        /// <param name="iCol"> Zero-based index of the col. </param>
        /// <param name="iRow"> Zero-based index of the row. </param>
        /// <returns>   The cell help variable. </returns>
        private string GetCellHelpVar(int iCol, int iRow)
        {
            // Uses the original column index; column 3, row 7 gives cellVar3_7. The declaration,
            // initialization and update code all build names through this method, so the names
            // agree.
            return String.Format("cellVar{0}_{1}", iCol, iRow);
        }
        #region Implementation of ITypeGuid

        /// <summary>   Gets GUID identifying the type of the object. </summary>
        protected override string TypeGuid
        {
            get
            {
                // The same value as the class's TypeGuid attribute, written without the braces.
                return "DEA974F4-CEED-4772-96F3-926574740788";
            }
        }

        #endregion


    }
}
