/*
 * Walks the type node tree of one visual element and builds language-model statements that copy
 * the element's configured values into the variables of its instance. The constructor roots an
 * instance-path stack at the instance expression. Each visit method pushes path segments for its
 * node, recurses into the children and pops the segments again. The visit for basic nodes works
 * out the value, runs the special handlers, drops default values and passes what is left to
 * AddStatement, which can suppress a statement or queue it instead. Besides the path, the visits
 * share the init/update context stack, the column-selection stack, the blob builder and a few
 * flags that last for the visit of one subtree. After the traversal, callers read GetAssignments,
 * AssignmentValues, AssignmentValuesInit and UsingInstanceLazies.
 */
namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	using System;
	using System.Text;
	using System.Diagnostics;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;

	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.Messages;
	using PELTELOR.ElreVia.VisualElem;
	using Common = PELTELOR.ElreVia.VisualObject.Common; // not 030's Common of the same assembly
	using PELTELOR.ElreVia.Core.LanguageModel;
	using PELTELOR.ElreVia.TextList;
	using PELTELOR.ElreVia.Core.LanguageModel.Serialization;
	using PELTELOR.ElreVia.VisualElemRepository.Profiles;
	using Utilities = PELTELOR.ElreVia.VisualObject.Utilities;
	using APEnvironment = PELTELOR.ElreVia.VisualObject.APEnvironment;
	using Strings = PELTELOR.ElreVia.VisualObject.Strings;

	/// <summary>
	/// Generates code for assigning all basic typenodes in visualization elements to
	/// apropriate variables in code, in order to propagate user inputs to visualization.
	/// </summary>
	internal class VarAssignGeneratorVisitor : ITypeNodeVisitor, IComplexInputsProvider
	{
		#region Fields

		/// <summary>
		/// Every generated statement ends up in this sequence, either through AddStatement or added
		/// directly, and GetAssignments hands out this same object.
		/// </summary>
		private readonly ISequenceStatement2 _statements;
		/// <summary>
		/// The bottom entry is the instance expression given to the constructor; the top entry is
		/// the access expression of the node being visited, e.g. inst.m_Look.iLineWidth after two
		/// named pushes.
		/// </summary>
		private readonly InstancePathStack _instancePath;
		/// <summary>
		/// Fixed to init or update for the visitor's lifetime, with an UPDATE marker pushed while
		/// children of animation pointers or animation FBs are visited.
		/// </summary>
		private readonly AssignFunctionHelper _assignLocation;
		/// <summary>
		/// Null when the constructor got null; the init and update handlers for animation pointers,
		/// dynamic arrays, visualization nodes, text strings and multiple-usage pointers then
		/// generate nothing.
		/// </summary>
		private readonly DynamicInstancesList _optDynamicInstances;
		private readonly IConverterToIEC _converter;
		private readonly ElementInstanceNameHelper _instanceNameHelp;
		/// <summary>
		/// Set by visit(IDynamicArrayNode) when the frame CASE statement must wait;
		/// visit(IBasicTypeNode) adds it once it meets the second child of the switch-frame pair.
		/// </summary>
		private ISequenceStatement2 _frameCaseStatement;
		/// <summary>
		/// The dynamic array node that owns _frameCaseStatement; AddStatement checks column
		/// omission against this node when the deferred CASE is added.
		/// </summary>
		private IDynamicArrayNode _dynNode;
		private readonly CallerLocation _location;
		private bool _markMethodAsUsingInstanceLazies;
		/// <summary>
		/// When false, IsDefaultInitialisation treats m_StaticCenter.iX and m_StaticCenter.iY as
		/// defaults, so no assignment is generated for them whatever their value.
		/// </summary>
		private readonly bool _needsCenter;
		/// <summary>
		/// When non-null, a structured node with the VisuBlobInit attribute whose type is not
		/// ignored is turned into blob entries instead of statements.
		/// </summary>
		private readonly VisuBlobInitInitialization _optBlobInit;
		/// <summary>
		/// Non-null only while a blob-init structure is being visited; the other visit methods
		/// assert that it is null, and visit(IBasicTypeNode) appends to it instead of generating
		/// statements.
		/// </summary>
		private VisuBlobInitCodeBuilder _blobInitBuilder;
		/// <summary>
		/// Tracks whether the current node lies below an unselected table column; the stack records
		/// entries only for the Table element of type VisuFbElemTable.
		/// </summary>
		private SelectableStructuredTypeNodeStack _selectableStructuredTypeNodeStack;
		/// <summary>
		/// Table-only queue that receives the text of statements AddStatement would otherwise drop
		/// because their column variable is omitted.
		/// </summary>
		private CodeGenerationTableDefinition.StatementQueue _optStatementQueue;
		private readonly CodeGenContext _context;
		/// <summary>
		/// Searched when a node needs a sibling found by attribute, and by
		/// HandleBitOffsetAssignment outside the update method.
		/// </summary>
		private readonly ITypeNodeTree _tnt;
		private readonly VisualSourcePosition _optBasePos;
		/// <summary>
		/// Only created when compiler version 3.5.3 or later is active, and every use of it in this
		/// class sits behind the same version check.
		/// </summary>
		private FrameInterfaceAssignmentCaseGenerator _frameCaseGen;
		/// <summary>
		/// When true, non-basic nodes marked OmitAssign are skipped together with their whole
		/// subtree.
		/// </summary>
		private bool _bVisuProfileGEV3_5_5_0;
		private IVisualElem _elem;
		/// <summary>
		/// Stays null if the element yields no input configuration; DetermineComplexInputs and the
		/// valid-flag helper then receive null.
		/// </summary>
		private IComplexInput[] _complexInputs;
		/// <summary>
		/// Set by a pointer or structured node with RequiresValue and cleared when that node is
		/// left, so that PossibleRequiredValue on the nodes inside it produces a warning.
		/// </summary>
		private bool _bCheckForPossibleRequiredValue;
		/// <summary>
		/// Set by a pointer node with UseOnlyVarAccess and cleared when that node is left, so that
		/// PossibleOnlyVarAccess on the nodes inside it is checked.
		/// </summary>
		private bool _bCheckForPossibleOnlyVarAccess;
		/// <summary>
		/// Turned off after the first pointer with UseRealCoordinatesPaintFb has been handled, so
		/// only that pointer gets a second instance path.
		/// </summary>
		private bool _ReplaceMoveAbsolute;
		/// <summary>
		/// Non-null only while such a pointer's children are visited; it runs alongside
		/// _instancePath, rooted at the dynamic instance, and supplies the access used for basic
		/// nodes.
		/// </summary>
		private InstancePathStack _tempInstancePath;
		private readonly ValidFlagHelper _validFlagHelper = new ValidFlagHelper();
		private readonly List<String> _assignmentValues = new List<String>();
		private readonly List<String> _assignmentValuesInitialize = new List<String>();
		/// <summary>
		/// Starts at -1 and goes up by one for each selected selectable structure, so the first
		/// selected column gets index 0 and later table paths use the index instead of the name.
		/// </summary>
		private int _colIndex = -1;
		/// <summary>
		/// Filled by the property-aware assignment methods with the info variable made for a node;
		/// HandleBitOffsetAssignment finds it there for a node visited earlier.
		/// </summary>
		private Dictionary<IBasicTypeNode, IExpression> _dictPropertyAssignedNodes2infovar = new Dictionary<IBasicTypeNode, IExpression>();

		#endregion

		#region Constructors

		/// <param name="instance">A language model expression that evaluates to the FB containing
		/// the TypeNodeTree (i.e. of the visualization).</param>
		/// <param name="usedDynInstances">Names of all instances that require callbacks. Can be null.</param>
		/// <param name="init">	True for generating a code section for the init method (section is
		/// executed once per visualization element), false for the update method
		/// (section is executed once per circle).</param>
		/// <param name="location">Describes where variables shall be created.</param>
		/// <param name="blobInit">May contain a partial visu blob, after visiting all
		/// nodes the built visu blob is added to the object of this parameter.</param>
		internal VarAssignGeneratorVisitor(
			IExpression instance,
			DynamicInstancesList_Base usedDynInstances,
			bool init,
			CallerLocation location,
			bool needsCenter,
			VisuBlobInitInitialization blobInit,
			CodeGenContext context,
			VisualSourcePosition optBasePos,
			ITypeNodeTree tnt,
			GeneratedVisuFbVariables variables,
			ElementInstanceNameHelper instanceNameHelp,
			IVisualElem elem,
			Boolean ReplaceMoveAbsolute
			)
		{
			Debug.Assert(instance != null, "instance != null");

			Debug.Assert(location != null, "location != null");
			Debug.Assert(context != null, "context != null");

			// The cast below needs the concrete DynamicInstancesList; in a build without asserts,
			// any other non-null subclass would throw InvalidCastException.
			Debug.Assert((usedDynInstances == null) || (usedDynInstances is DynamicInstancesList), "usedDynInstances == null || usedDynInstances is DynamicInstancesList");
			this._optDynamicInstances = (DynamicInstancesList)usedDynInstances;

			// Every access path built during the traversal grows from this root expression.
			this._instancePath = new InstancePathStack(instance, context.LMHelp);
			this._assignLocation = new AssignFunctionHelper(init);

			// One converter is created here and reused for every basic node value and for the
			// bit-offset lookups.
			this._converter = APEnvironment.LanguageModelMgr.GetConverterToIEC(true, false, DisplayMode.Decimal);

			this._location = location;

			this._needsCenter = needsCenter;

			this._optBlobInit = blobInit;

			this._colIndex = -1;

			this._context = context;
			this._optBasePos = optBasePos;
			this._tnt = tnt;
			this._elem = elem;
			this._instanceNameHelp = instanceNameHelp;

			this._ReplaceMoveAbsolute = ReplaceMoveAbsolute;

			// Must run after _elem and _context are assigned, because it reads both to find the
			// input configuration.
			DeriveComplexInputs();

			this._statements = context.LMHelp.CreateSequenceStatement();

			// The frame CASE generator collects interface assignments of the visualizations
			// referenced below a dynamic array; before 3.5.3 those assignments are added directly.
			if (CompilerVersions.GE_V35_3)
			{
				this._frameCaseGen = new FrameInterfaceAssignmentCaseGenerator(
					context,
					instance,
					context.LMHelp.CreateVarExpr(variables.FrameVisuIndex),
					context.LMHelp.CreateVarExpr(variables.ClientDataVar));
			}

			_bVisuProfileGEV3_5_5_0 = Utilities.GetCurrentVisuElemsVersion() >= new Version(3, 5, 5, 0);

			// Exact, case-sensitive match on both the element name and the type name; only this
			// combination turns on column tracking in the selection stack.
			bool bIsFrameUsingVisuFbElemTable = elem.ElementName.Equals("Table") && elem.TypeName.Equals("VisuFbElemTable");
			this._selectableStructuredTypeNodeStack = new SelectableStructuredTypeNodeStack(bIsFrameUsingVisuFbElemTable);
		}

		/// <summary>
		/// Prefers the IVisualElem4 route, which derives the configuration from the element's type
		/// node tree, and otherwise reads the element's plain InputConfiguration property.
		/// </summary>
		private void DeriveComplexInputs()
		{
			IVisualElem4 elem4 = _elem as IVisualElem4;
			IInputConfiguration inputConfiguration;
			if (elem4 != null)
			{
				inputConfiguration = elem4.GetInputConfiguration(_context.DescriptionTrees.GetTypeNodeTree(_elem.Identification));
			}
			else
			{
				inputConfiguration = _elem.InputConfiguration;
			}

			if (inputConfiguration != null)
			{
				this._complexInputs = inputConfiguration.ComplexInputs;
			}
		}

		/// <summary>
		/// <para>ONLY USED WITH TABLE ELEMENT</para>
		/// <para>Used to inject a statement queue to which optional column and line assignments will be pushed.
		/// This queue is used during code generation for table columns.</para>
		/// <para>If this queue remains in null, these optional assignments will be assigned
		/// to the column and line variables instead.</para>
		/// </summary>
		/// <param name="aStatementQueue">See above.</param>
		internal void SetStatementQueue(CodeGenerationTableDefinition.StatementQueue aStatementQueue)
		{
			// Has to be set before the traversal, since AddStatement reads the queue at the moment
			// each statement is generated.
			_optStatementQueue = aStatementQueue;
		}

		#endregion

		#region	Public interface

		/// <summary>
		/// Returns a language model tree with the code that assigns every visible variable to the
		/// respective visu instance variable.
		/// </summary>
		/// <returns></returns>
		public IStatement GetAssignments()
		{
			// Returns the live sequence, so the result is complete only after every node has been
			// visited.
			return this._statements;
		}

		/// <summary>
		/// A simple list of the InitAssignment statements that were extracted from this visitor
		/// </summary>
		internal IEnumerable<String> AssignmentValuesInit
		{
			get { return this._assignmentValuesInitialize; }
		}

		/// <summary>
		/// A simple list of the assignment statements that were extracted from this visitor
		/// </summary>
		internal IEnumerable<String> AssignmentValues
		{
			get { return this._assignmentValues; }
		}

		/// <summary>
		/// Determines if method uses instance lazy variables.
		/// </summary>
		internal bool UsingInstanceLazies
		{
			get { return _markMethodAsUsingInstanceLazies; }
		}

		#endregion

		#region ITypeNodeVisitor Members

		/// <summary>
        /// Checks if the processing of a TypeNode should be omitted.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private Boolean CheckSkipProcessing(IBasicTypeNode node)
		{
			// Checks every ancestor up to the root: one selectable structure that is not selected
			// as a column is enough to skip the node, however deep it lies below it.
			Debug.Assert(node != null, "node != null");

			for (ITypeNode parent = node.Parent; parent != null; parent = parent.Parent)
			{
				if (parent is IStructuredTypeNode &&
					IsNodeSelectable((IStructuredTypeNode)parent) &&
					!CodeGenerationTableDefinition.TypeNodeTreeUtilities.IsColumnNodeSelected((IStructuredTypeNode)parent))
				{
					return true;
				}
			}

			return false;
		}

		private ILanguageModelBuilder3 LMBuilder
		{
			get { return LMHelp.Builder; }
		}

		private LanguageModelHelper LMHelp
		{
			get { return _context.LMHelp; }
		}

		/// <summary>
		/// Hands the expression to LMHelp.Duplicate and keeps its static type, for places where one
		/// expression goes into more than one generated statement, such as the lazy variable in the
		/// conversion branch.
		/// </summary>
		private T DUP<T>(T expr) where T : IExprement
		{
			return LMHelp.Duplicate(expr);
		}

		/// <summary>
		/// Determines which complex inputs are assigned for the specified node.
		/// </summary>
		/// <param name="node"></param>
		/// <returns>complex inputs</returns>
		public IComplexInput[] DetermineComplexInputs(IBasicTypeNode node)
		{
			// Ignores the node and returns the same array for every node, which may be null.
			return _complexInputs;
		}

		/// <summary>
		/// Runs the early-exit checks, builds the access expression and value, then, outside blob
		/// init, applies the handler chain and the default filter before it generates one
		/// assignment.
		/// </summary>
		public void visit(IBasicTypeNode node)
		{
			// Checked first, so an OmitAssign node produces nothing at all, not even the
			// attached-instance assignment.
			if (Utilities.NodeHasOldAttribute(node, CommonAttributes.OmitAssign, "OmitAssign"))
				return;

			// A string value on a ComplexElementInitProvider node is used elsewhere and is never
			// assigned here.
			if (Utilities.NodeHasOldAttribute(node, CommonAttributes.ComplexElementInitProvider, "ComplexElementInitProvider") &&
				node.Value != null && node.Value is string)
			{
				return;
			}

			// For value "y" and attribute value "x", this emits <top>.x := <parsed
			// GetArrayInstanceName("y")>; an empty or non-string value falls through to normal
			// processing.
			if (Utilities.NodeHasAttribute(node, CommonAttributes.AttachedInstanceVariable, _context.LanguageModelVersionCombined, "AttachedInstanceVariable"))
			{
				String stInstanceVariable = node.Attributes.GetAttributeValue("AttachedInstanceVariable");

				if (node.Value != null && node.Value is string)
				{
					string nodeValue = (string)node.Value;

					if (!string.IsNullOrEmpty(nodeValue))
					{
						string stInstName = _instanceNameHelp.GetArrayInstanceName(nodeValue);
						IExpression right = LMBuilder.ParseExpression(stInstName, true);
						IVariableExpression2 left = LMHelp.CreateVarExpr(stInstanceVariable);
						IExpression variableAccess = LMBuilder.CreateCompoAccessExpression(null, _instancePath.Peek().DuplicatedExpression, left);
						IStatement stmt = LMBuilder.CreateAssignmentStatement(null, variableAccess, right);
						_statements.AddStatement(stmt);
						return;
					}
				}
			}

			// Comes after the attached-instance case, so that assignment is generated even below
			// an unselected column.
			if (CheckSkipProcessing(node))
			{
				return;
			}

			LazyDuplicateExpression curAccess;

			if (!String.IsNullOrEmpty(node.Name))
			{
				// Pushing and popping at once gives the node's full access expression without
				// leaving it on the stack; the top stays at the parent.
				_instancePath.PushVariable(node.Name);
				curAccess = _instancePath.Pop();

				// only for Frame
				if (_tempInstancePath != null)
				{
					// Inside a real-coordinates pointer the target is built from the temporary
					// path, using the PossibleRealCoordinates name in place of the node name when
					// the attribute exists.
					string susedName = node.Name;
					if (node.Attributes.HasAttribute("PossibleRealCoordinates"))
					{
						susedName = node.Attributes.GetAttributeValue("PossibleRealCoordinates");
					}

					_tempInstancePath.PushVariable(susedName);

					curAccess = _tempInstancePath.Pop();
				}
			}
			else
			{
				// An unnamed node is assigned to the current top itself, or to the top of the
				// temporary path inside a real-coordinates pointer.
				curAccess = _instancePath.Peek();

				// for Frame
				if (_tempInstancePath != null)
				{
					curAccess = _tempInstancePath.Peek();
				}
			}

			// Style-entry values are handled completely by HandleNamedObjectAssignment, which
			// emits its own conditional code.
			if (HandleNamedObjectAssignment(node, curAccess))
			{
				return;
			}

			IExpression value = null;

			if (CompilerVersions.GE_V35_7)
			{
				// From 3.5.7 the complex input that references this node is looked up first and
				// passed in, so the value can come from that variable.
				string sComplexReferencedNodeName = Utilities.ComplexInputsVariableSearcher.DetermineReferencedVariable(node, this, _context.LanguageModelVersionCombined);

				value = TypeNodeValueAssignmentHelper.GetBasicNodeAssignmentValue(
					_converter, node, (object)sComplexReferencedNodeName, _context, NodePositionLazy(node), LMHelp, this._assignLocation.Update || this._assignLocation.UpdateMethod);
			}
			else
			{
				value = TypeNodeValueAssignmentHelper.GetBasicNodeAssignmentValue(_converter, node, _context, NodePositionLazy(node), LMHelp, this._assignLocation.Update || this._assignLocation.UpdateMethod);
			}

			if (CompilerVersions.GE_V35_6)
			{
				bool bUseRequiresValueMessage = false;
				// A missing value on a node that requires one gives a warning only in update code,
				// so init code never carries the message a second time.
				if (Utilities.NodeHasAttribute(node, CommonAttributes.RequiresValue, _context.LanguageModelVersionCombined, "RequiresValue"))
				{
					bUseRequiresValueMessage = true;
				}

				if (_bCheckForPossibleRequiredValue &&
					Utilities.NodeHasAttribute(node, CommonAttributes.PossibleRequiredValue, _context.LanguageModelVersionCombined, "PossibleRequiredValue"))
				{
					bUseRequiresValueMessage = true;
				}

				if (bUseRequiresValueMessage && value == null)
				{
					if (this._assignLocation.Update || this._assignLocation.UpdateMethod)
					{
						LazySourcePosition stPos = this.NodePositionLazy(node);

						this._statements.AddStatement(
							this.LMHelp.CreateMessageStatement(Strings.Element_MissingConfig, Severity.Warning, stPos.Position, true));
					}
				}
			}

			// use optional <useonlyvaraccess> parameter in elements configuration XML file
			if (CompilerVersions.GE_V35_7)
			{
				bool bUseOnlyVarAccess = false;
				// PossibleOnlyVarAccess counts only while a UseOnlyVarAccess ancestor has set the
				// flag; a literal or operator value then gets a warning in update code.
				if (_bCheckForPossibleOnlyVarAccess &&
					Utilities.NodeHasAttribute(node, CommonAttributes.PossibleOnlyVarAccess, _context.LanguageModelVersionCombined, "PossibleOnlyVarAccess"))
				{
					bUseOnlyVarAccess = true;
				}

				if (bUseOnlyVarAccess && value != null)
				{
					if (value.IsLiteral || value is IOperatorExpression)
					{
						if (this._assignLocation.Update || this._assignLocation.UpdateMethod)
						{
							LazySourcePosition stPos = this.NodePositionLazy(node);

							this._statements.AddStatement(
								this.LMHelp.CreateMessageStatement(Strings.Element_UseOnlyVarAccess, Severity.Warning, stPos.Position, true));
						}
					}
				}
			}

			if (this._blobInitBuilder == null)
			{
				//	Update of valid flags is done once, after all other variables have been updated, so
				//	that internal errors are handled correctly.
				if (this._assignLocation.UpdateMethod)
				{
					// In the update method the valid flag is worked out from the node and the
					// complex inputs, and its assignment is added ahead of the value assignment.
					this._validFlagHelper.OptionalCalculateFlagValue(node, this._complexInputs);

					IStatement validFlagAssignment = this._validFlagHelper.OptionalGenerateFlagAssignment(node, curAccess, LMHelp);
					if (validFlagAssignment != null)
					{
						AddStatement(validFlagAssignment, node);
					}
				}

				// The text-list handler runs first; only if it did not force an assignment does
				// the font-size handler get a chance, and either one may replace the value.
				bool assignNow;
				HandleTextListEnumeration(node, ref value, out assignNow);
				if (!assignNow)
				{
					HandleFontSizeVariable(node, ref value, out assignNow);
				}

				if (CompilerVersions.GE_V35_9)
				{
					HandleDynamicTexts(node);
				}

				// Both calls write the Value of a later node in the tree, so they must run before
				// any early return for that node to see the result when it is visited.
				HandleTypeAssignment(node, value);
				HandleSizeAssignment(node, value);

				// Text-allocation and bit-offset nodes are finished by their handlers, which skips
				// the default filter and the plain assignment below.
				if (HandleTextStringAssignment(node, curAccess))
				{
					return;
				}

				if (HandleBitOffsetAssignment(node, curAccess))
				{
					return;
				}

				bool bIsFrameUsingVisuFbElemTable = false;
				if (CompilerVersions.GE_V35_5 ||
					(CompilerVersions.GE_V35_3_120 && !CompilerVersions.GE_V35_4))
				{
					// A node with this fixed CRC id in a frame element is forced to have a value,
					// FALSE if none was configured, and is exempt from the default filter.
					if (node.CRCIdNumber == 2455048015L &&
						_elem != null &&
						_elem.TypeName.ToLowerInvariant() == StaticElementOptimizer.FrameTypeNameToLower)
					{
						bIsFrameUsingVisuFbElemTable = true;

						if (value == null)
						{
							value = LMBuilder.CreateLiteralExpression(null, false);
						}
					}
				}

				// try to minimize the code
				if (value != null)
				{
					// Drops the assignment when the literal equals the type's zero value, e.g. a
					// DWORD 0 or an empty STRING, unless UseInitValue asks for it or it is the
					// frame case above.
					if (IsDefaultValue(value, node.Type.Class) &&
						!Utilities.NodeHasAttribute(node, CommonAttributes.UseInitValue, _context.LanguageModelVersionCombined, "UseInitValue") &&
						!bIsFrameUsingVisuFbElemTable)
					{
						return;
					}

					// Drops assignments that match the fixed element defaults checked in
					// IsDefaultInitialisation.
					if (IsDefaultInitialisation(node, value, this._needsCenter))
					{
						return;
					}
				}

				// In the update method outside an animation, Init and Update are both false, so a
				// plain value is assigned only for switch-frame variables, constants with optional
				// expressions, or when a handler set assignNow.
				Boolean bIsAssignInconditional = _assignLocation.Init              ||
					_assignLocation.Update                                         ||
					Utilities.NodeIsSwitchFrameVariable(node)                      ||
					Utilities.NodeIsConstantWithOptionalExpression(node)           ||
					assignNow;

				if (value != null && bIsAssignInconditional)
				{
					IStatement stmt;

					// check for address reference
					if (Utilities.NodeHasOldAttribute(node, CommonAttributes.AddressAssign, "AddressAssign"))
					{
						// OnlyVarAccess turns a non-variable value into an error, and ExactType
						// adds a compile-time type assertion on the referenced variable.
						bool bOnlyVarAccess = node.Attributes.HasAttribute("OnlyVarAccess");
						string sForcedType = node.Attributes.HasAttribute("ExactType") ? node.Attributes.GetAttributeValue("ExactType") : null;

						stmt = GenerateAssignAddress(curAccess, value, bOnlyVarAccess, sForcedType, node);
					}
					else if (node.Value is IVariableWithConversion)
					{
						// The converted value goes into a fresh lazy instance variable, and the
						// element variable is then assigned from that variable rather than from
						// the conversion expression.
						IVariableWithConversion variableWithConversion = node.Value as IVariableWithConversion;

						ISequenceStatement seqStmt = LMHelp.CreateSequenceStatement();

						IExpression varLazy = AddInstanceVariable("__LAZY", node);

						IExpression varConverter = CreateUnitConversionUsingExpression(variableWithConversion, node);

						// Avoid potential cast error
						if (UseAnyNumCast(node))
						{
							// The ANY_NUM conversion to the node's own type class keeps numeric
							// values of another type from causing a type error.
							varConverter = LMBuilder.CreateConversionExpression(null, TypeClass.T_ANY_NUM, node.Type.Class, varConverter);
						}

						seqStmt.AddStatement(
							LMBuilder.CreateAssignmentStatement(
								null, DUP(varLazy),
								varConverter
							)
						);

						seqStmt.AddStatement(
							LMBuilder.CreateAssignmentStatement(
								null, curAccess.DuplicatedExpression,
								varLazy
							)
						);

						// AssignConversionSource also writes the conversion variable's name into a
						// structured node found by AssignConversionDest; if it is not found, only
						// a warning is added.
						if (node.Attributes.HasAttribute("AssignConversionSource"))
						{
							//	Additional assignments needed.
							IStatement stmtAssignConvSource = GenerateConversionAssign(
								node,
								variableWithConversion
							);

							if (stmtAssignConvSource != null)
							{
								seqStmt.AddStatement(stmtAssignConvSource);
							}
						}

						stmt = seqStmt;
					}
					else
					{
						IExpression exprToAssign = DUP(value);

						if (UseAnyNumCast(node))
						{
							// While real coordinates replace MoveAbsolute, coordinates are
							// converted to REAL, not to the node's own numeric class.
							if (_ReplaceMoveAbsolute &&
								node.Attributes.HasAttribute("PossibleRealCoordinates"))
							{
								exprToAssign = LMBuilder.CreateConversionExpression(null, TypeClass.T_ANY_NUM, TypeClass.T_REAL, exprToAssign);
							}
							else
							{
								exprToAssign = LMBuilder.CreateConversionExpression(null, TypeClass.T_ANY_NUM, node.Type.Class, exprToAssign);
							}
						}
						else if (Utilities.UseAnyStringCast(node))
						{
							exprToAssign = LMHelp.CreateAnyToStringCast(exprToAssign);
						}

						if (Utilities.NodeIsConstantWithOptionalExpression(node) &&
							LMBuilder is ILanguageModelBuilder6)
						{
							ILanguageModelBuilder6 builder6 = LMBuilder as ILanguageModelBuilder6;

							long position = NodePositionLazy(node).Position;

							// Position 0 means no position is available; otherwise the expression
							// is marked as a sub-value so messages point into the configured
							// expression.
							if (position != 0)
							{
								VisualSourcePosition sourcePos = new VisualSourcePosition(position);

								sourcePos.IsSubValue = true;
								builder6.SetExprementPosition(LMBuilder.CreateExprementPosition(sourcePos.Position), exprToAssign);
							}
						}

						// When background drawing is turned off in the frame, TRUE is assigned in
						// place of the configured value.
						if (DeactivateBackgroundDrawingInFrame(bIsFrameUsingVisuFbElemTable))
						{
							stmt = LMBuilder.CreateAssignmentStatement(null, curAccess.DuplicatedExpression, LMBuilder.CreateLiteralExpression(null, true));
						}
						else
						{
							stmt = LMBuilder.CreateAssignmentStatement(null, curAccess.DuplicatedExpressionWithSourcePos(exprToAssign.Position), exprToAssign);
						}
					}

					// The value's text is recorded for every generated statement kind, address and
					// conversion forms included, not only for plain assignments.
					this._assignmentValues.Add(value.ToString());

					AddStatement(stmt, node);

					// The deferred frame CASE statement is added right after the second child of a
					// two-child parent when that child is a switch-frame variable.
					if (Utilities.NodeIsSwitchFrameVariable(node) && this._frameCaseStatement != null && this._dynNode != null)
					{
						ITypeNode parent = node.Parent;

						if (parent != null)
						{
							if ((parent.ChildCount == 2) && (parent.GetChild(1) == node))
							{
								// We are a second element which uses a StructExt/Frame pair/trio.
								// Time to create the code to set StructList.wVisuElementIndex with a Case statement

								AddStatement(_frameCaseStatement, _dynNode);
							}
						}
					}
				}
			}
			else if (value != null) // _blobInitBuilder != null
			{
				// Blob entries are keyed by the bare node name, and default values are left out of
				// the blob just as they are left out of the code.
				if (!IsDefaultValue(value, node.Type.Class))
				{
					this._blobInitBuilder.AppendAssignment(this.LMHelp.CreateVarExpr(node.Name), value);
				}
			}
		}

		/// <summary>
		/// Handles TextList typenodes. Either adds a #pragma assert or uses the node to store semantic values.
		/// </summary>
		/// <param name="node">tyepnode to handle</param>
		/// <param name="value">enum value for the element</param>
		/// <param name="assignNow"></param>
		private void HandleTextListEnumeration(IBasicTypeNode node, ref IExpression value, out bool assignNow)
		{
			// The enumeration node's own value is cleared in the two ComboBox cases, so later
			// reads of it see null.
			assignNow = false;

			if (node != null)
			{
				ITextListEnumerationInfo tlInfo = node.Value as ITextListEnumerationInfo;

				if (tlInfo != null)
				{
					// The case is chosen by attributes on the tree's root, not on the node itself.
					ITypeNode root = node;
					while (root.Parent != null)
					{
						root = root.Parent;
					}

					if (root.Attributes.HasAttribute("ComboBoxIntegerSubRange"))
					{
						// With an integer subrange the node becomes TRUE and is assigned right
						// away.
						value = this.LMBuilder.CreateLiteralExpression(this.NodePosition(node), true);
						assignNow = true;
						node.Value = null;
					}
					else if (root.Attributes.HasAttribute("ComboBoxIntegerVisuStructDynamicTexts"))
					{
						value = this.LMBuilder.CreateLiteralExpression(this.NodePosition(node), tlInfo.Type.ToString());
						assignNow = true;
						node.Value = null;

						// The text-list info is also stored on the SubRangeShowOnlyExistingTexts
						// child of the subrange node, if one exists.
						ITypeNode subRangeNode = GetOtherNodeByAttribute("ComboBoxIntegerSubRange");
						if (subRangeNode != null)
						{
							IBasicTypeNode showOnlyExistingTextsNode = GetChildNodeByAttribute(subRangeNode, "SubRangeShowOnlyExistingTexts") as IBasicTypeNode;
							if (showOnlyExistingTextsNode != null)
							{
								showOnlyExistingTextsNode.Value = tlInfo;
							}
						}
					}
					else
					{
						value = this.LMBuilder.ParseExpression(tlInfo.Name);

						string errorText = String.Format(Strings.TextListEnumerationVariableTypeMismatch_Error, tlInfo.Name);

						IVariableReference varRef = this.LMBuilder.CreateVariableReference(this.NodePosition(node), value);
						ICompiledType enumType = this.LMBuilder.ParseType(tlInfo.Type.ToString());
						IHasTypeExpression hasEnumType = this.LMBuilder.CreateHasTypeExpression(this.NodePosition(node), varRef, enumType);

						IPragmaAssertion assertion;
						if (VisualizationProfileVersions.GE_V35_10)
						{
							IHasTypeExpression hasReferenceType = this.LMBuilder.CreateHasTypeExpression(this.NodePosition(node), varRef, this.LMBuilder.ParseType("REFERENCE TO " + enumType.ToString(), false));
							IPragmaOperatorExpression eitherType = this.LMBuilder.CreatePragmaOperatorExpression(this.NodePosition(node), Operator.OR, hasEnumType, hasReferenceType);
							assertion = this.LMBuilder.CreatePragmaAssertion(this.NodePosition(node), eitherType, errorText);
						}
						else
						{
							assertion = this.LMBuilder.CreatePragmaAssertion(this.NodePosition(node), hasEnumType, errorText);
						}

						AddStatement(assertion, node);

						// When the dynamic-texts node's text-list name is empty, it is filled with
						// this info, marked as not a normal enum, and the text list is referenced;
						// otherwise the enum is used normally.
						if (root.Attributes.HasAttribute("ComboBoxIntegerAnalyzeNumVar"))
						{
							ITypeNode dynamicTextsNode = GetOtherNodeByAttribute("ComboBoxIntegerVisuStructDynamicTexts");
							if (dynamicTextsNode != null)
							{
								IBasicTypeNode textListNameNode = GetChildNodeByAttribute(dynamicTextsNode.GetChild(0), "Textlistname") as IBasicTypeNode;
								if (textListNameNode != null)
								{
									if (textListNameNode.Value == null || textListNameNode.Value.ToString().Equals(string.Empty))
									{
										tlInfo.UseAsNormalEnum = false;
										textListNameNode.Value = tlInfo;
										GenerateDummyReferenceToTextlist(tlInfo.Type.ToString());
									}
									else
									{
										tlInfo.UseAsNormalEnum = true;
									}
								}
							}
						}
					}
				}
			}
		}

		private void HandleFontSizeVariable(IBasicTypeNode node, ref IExpression value, out bool assignNow)
		{
			// assignNow becomes true for any font-size value, even when the expression is empty
			// and the value ends up null.
			assignNow = false;

			IFontSizeObject fontSize = node.Value as IFontSizeObject;

			if (fontSize != null)
			{
				assignNow = true;

				// An empty expression leaves no value, so nothing is assigned for this node.
				if (String.IsNullOrEmpty(fontSize.Expression))
				{
					value = null;
				}
				else if (fontSize.Unit == "px")
				{
					// fontsize in pixels, do not convert, but leave the conversion as simple as possible
					value = this.LMBuilder.ParseExpression(this.NodePosition(node), fontSize.Expression, false);
				}
				else
				{
					// get information if converting inside a subvalue
					string sSubValuePosPragma = string.Empty;
					// For a non-pixel unit the value is multiplied by 4/3; at position 0 the
					// method leaves the value it was given unchanged.
					long position = this.NodePositionLazy(node).Position;
					if (position != 0)
					{
						VisualSourcePosition srcPosition = new VisualSourcePosition(position);
						sSubValuePosPragma = srcPosition.PositionPragma;
						string convertngExpression;
						// From profile 3.5.12 the factor 4.0 keeps the fraction: an expression of
						// 10 gives 13.33, while integer operands in ((10)*4/3) give 13.
						if (VisualizationProfileVersions.GE_V35_12)
						{
							convertngExpression = String.Format("(({0}{1})*4.0/3)", sSubValuePosPragma, fontSize.Expression);
						}
						else
						{
							convertngExpression = String.Format("(({0}{1})*4/3)", sSubValuePosPragma, fontSize.Expression);
						}
						value = this.LMBuilder.ParseExpression(convertngExpression);
					}
				}
			}
		}

		/// <summary>
		/// Handles optional textdynamic/indexfromtagwithdefault/1..n variables, generates a
		/// dummy variable reference in code for the TextList(or others if possible)
		/// and check if this dummy variable has the expected type in VAR_CONFIG.
		/// Only executed if <textdynamic> is in use and node is connected
		/// </summary>
		private void HandleDynamicTexts(IBasicTypeNode node)
		{
			// only handle if <textdynamic> configured and connected
			if (node.Attributes.HasAttribute("Textlistname"))
			{
				// Only quoted values are used: "'Lib.MyList'" loses its quotes, is split at dots,
				// and the last part MyList is referenced.
				if (node.Value != null && node.Value.ToString().StartsWith("'"))
				{
					// get connected variable
					string sNodeValue = node.Value.ToString().Trim('\'').Split('.').Last();
					GenerateDummyReferenceToTextlist(sNodeValue);
				}
			}
		}

		/// <summary>
		/// Generates a dummy textlist reference in the CodeGeneration (visu).
		/// </summary>
		/// <param name="textListName">texlist name</param>
		private void GenerateDummyReferenceToTextlist(String textListName)
		{
			IDefinedExpression referenceExpression = this.LMBuilder.CreateDefinedExpression(null,
				this.LMBuilder.CreatePouReference(null, this.LMHelp.CreateVarExpr("__"+textListName+"__GVL")));

			IStatement statement =
				this.LMBuilder.CreatePragmaIfStatement(null, referenceExpression,
					this.LMHelp.CreateSequenceStatement(
						this.LMBuilder.CreateEmptyStatement(null)),
						null);

			this._statements.AddStatement(statement);
		}

		/// <summary>
		/// Returns the other typenode that has the searched attribute.
		/// If the typenode isnt found, null will be returned.
		/// </summary>
		/// <param name="stAttribute">attribute</param>
		/// <returns></returns>
		private ITypeNode GetOtherNodeByAttribute(string stAttribute)
		{
			// Returns the first node in the tree's TypeNodes order that carries the attribute;
			// null for an empty attribute name or when there is no tree.
			if (!string.IsNullOrEmpty(stAttribute) && (_tnt != null))
			{
				foreach (ITypeNode twp in _tnt.TypeNodes)
				{
					if (twp.Attributes.HasAttribute(stAttribute))
					{
						return twp;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Looks only at direct children and returns the first match, or null for a null node or an
		/// empty attribute name.
		/// </summary>
		private static ITypeNode GetChildNodeByAttribute(ITypeNode node, string stAttribute)
		{
			if (node != null && !String.IsNullOrEmpty(stAttribute))
			{
				for (int i = 0; i < node.ChildCount; i++)
				{
					ITypeNode child = node.GetChild(i);
					if (child.Attributes.HasAttribute(stAttribute))
					{
						return child;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// True only when the caller passes true and the element's deactivate-background member
		/// holds a boxed Boolean true.
		/// </summary>
		private Boolean DeactivateBackgroundDrawingInFrame(Boolean bDeactivateBackgroundDrawingInFrame)
		{
			if (bDeactivateBackgroundDrawingInFrame)
			{
				// check output
				IVisualElemMember visuMemberDeactivateBackgroundDrawingInFrame =
					_elem.GetVisualElemMember(StaticElementOptimizer.StaticElementMemberFrameDeactivateBackgroundDrawingPath);

				if (visuMemberDeactivateBackgroundDrawingInFrame != null &&
					visuMemberDeactivateBackgroundDrawingInFrame.Value is Boolean &&
					(Boolean)visuMemberDeactivateBackgroundDrawingInFrame.Value)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// All four checks have to pass, so a node marked ExactType or an invisible node keeps its
		/// value without the ANY_NUM cast.
		/// </summary>
		private Boolean UseAnyNumCast(IBasicTypeNode node)
		{
			//	has to be a basictypenode
			if (!node.AcceptsExpression) { return false; }

			if (!TypeInformationUtil.IsNumericNodeType(node)) { return false; }

			if (Utilities.NodeHasOldAttribute(node, CommonAttributes.ExactType, "ExactType")) { return false; }

			//	disables casts for elements which are not visible
			if (!Utilities.NodeIsVisible(node)) { return false; }

			return true;
		}

		/// <summary>
		/// Records the check flags and blob ignore types, builds the pointer's path, emits the
		/// address assignments needed in init, then visits the children through a dereference.
		/// </summary>
		public void visit(IPointerTypeNode node)
		{
			Debug.Assert(this._blobInitBuilder == null);

			if (_bVisuProfileGEV3_5_5_0 &&
				Utilities.NodeHasOldAttribute(node, CommonAttributes.OmitAssign, "OmitAssign"))
				return;

			if (CompilerVersions.GE_V35_6 &&
				Utilities.NodeHasAttribute(
					node,
					CommonAttributes.RequiresValue,
					_context.LanguageModelVersionCombined,
					"RequiresValue"))
			{
				this._bCheckForPossibleRequiredValue = true;
			}

			if (CompilerVersions.GE_V35_7 &&
				Utilities.NodeHasAttribute(node, CommonAttributes.UseOnlyVarAccess, _context.LanguageModelVersionCombined, "UseOnlyVarAccess"))
			{
				this._bCheckForPossibleOnlyVarAccess = true;
			}

			string preventBlobInitIdentifier = null;
			// The ignore type lasts only while the children are visited and is removed again at
			// the end.
			if ((this._optBlobInit != null) && node.Attributes.HasAttribute("PreventBlobInitRec"))
			{
				preventBlobInitIdentifier = node.Attributes.GetAttributeValue("PreventBlobInitRec");
				if (!string.IsNullOrEmpty(preventBlobInitIdentifier))
				{
					this._optBlobInit.AddIgnoreType(preventBlobInitIdentifier);
				}
			}

			LazyDuplicateExpression curAccess = this._instancePath.Peek();

			// For UseRealCoordinatesPaintFb, the children's assignments are redirected to a
			// temporary path rooted at this pointer's dynamic instance expression.
			if (_ReplaceMoveAbsolute && node.Attributes.HasAttribute("UseRealCoordinatesPaintFb"))
			{
				IExpression instExpr = this._optDynamicInstances.GetInstance(node);

				if (instExpr != null)
				{
					_tempInstancePath = new InstancePathStack(instExpr, this._context.LMHelp);
				}
			}

			if (!string.IsNullOrEmpty(node.Name))
			{
				this._instancePath.PushVariable(node.Name);
				curAccess = this._instancePath.Peek();
			}

			// A multiple-usage pointer gets a single address assignment; unless it points to an
			// animation, its children are not visited and only its own name is popped.
			if (Utilities.NodeHasOldAttribute(node, CommonAttributes.MultipleUsage, "MultipleUsage"))
			{
				this.HandleMultipleInstancePointer(node, curAccess);

				if (node.IsPointerToAnimation == false)
				{
					if (!string.IsNullOrEmpty(node.Name))
					{
						this._instancePath.Pop();
					}
					
					return;
				}
			}

			HandleAnimationPointers(node, curAccess);

			// Children of an animation pointer are generated as update code, so Init becomes false
			// and Update true for them.
			if (node.IsPointerToAnimation)
			{
				this._assignLocation.PushUpdate();
			}

			// The dereference entry makes children build their paths through the pointer's target,
			// e.g. inst.pAnim^.member.
			this._instancePath.PushDeref();

			foreach (ITypeNode child in node)
			{
				child.Accept(this);
			}

			// The dereference and the name are popped in the reverse order of their pushes, which
			// keeps the stack depth balanced.
			this._instancePath.Pop();

			if (!String.IsNullOrEmpty(node.Name))
			{
				this._instancePath.Pop();
			}

			if (node.IsPointerToAnimation)
			{
				this._assignLocation.PopUpdate();
			}

			if ((this._optBlobInit != null) && (preventBlobInitIdentifier != null))
			{
				this._optBlobInit.RemoveIgnoreType(preventBlobInitIdentifier);
			}

			// Both flags are cleared on exit, whether or not this node set them.
			this._bCheckForPossibleRequiredValue = false;
			this._bCheckForPossibleOnlyVarAccess = false;

			// The temporary path and the replacement mode end with the first such pointer, so
			// later pointers fall back to the normal path.
			if (_ReplaceMoveAbsolute && node.Attributes.HasAttribute("UseRealCoordinatesPaintFb"))
			{
				_tempInstancePath = null;
				_ReplaceMoveAbsolute = false;
			}
		}

		public void visit(IArrayTypeNode node)
		{
			Debug.Assert(this._blobInitBuilder == null);

			if (_bVisuProfileGEV3_5_5_0 &&
				Utilities.NodeHasOldAttribute(node, CommonAttributes.OmitAssign, "OmitAssign"))
				return;

			if (!String.IsNullOrEmpty(node.Name))
			{
				this._instancePath.PushVariable(node.Name);
			}

			// The loop assumes the enumerator yields one child per index; bounds 1 to 3 pair
			// indices 1, 2 and 3 with the first three children.
			IEnumerator enumerator = node.GetEnumerator();

			// handle all array elements individually
			for (int i = node.LowerBound; i <= node.UpperBound; i++)
			{
				// The ignore flag makes a child's name repeat the indexed expression, so a struct
				// element named elem stays arr[2] and does not become arr[2].elem.
				this._instancePath.PushArrayAccessIgnoreInner(this.LMBuilder.CreateLiteralExpression(null, (long)i));
					// ignore accesses to the array variable after an array index access

				enumerator.MoveNext();
				((ITypeNode)enumerator.Current).Accept(this);
				this._instancePath.Pop();
			}

			if (!String.IsNullOrEmpty(node.Name))
			{
				this._instancePath.Pop();
			}
		}

		public void visit(IStructuredTypeNode node)
		{
			// The selection entry is pushed before the try block and popped in finally, so early
			// returns leave the stack balanced.
			Boolean isSelectable = IsNodeSelectable(node);
			Boolean isSelected = false;

			if (isSelectable)
			{
				isSelected = CodeGenerationTableDefinition.TypeNodeTreeUtilities.IsColumnNodeSelected(node);

				this._selectableStructuredTypeNodeStack.PushSelectableAndSelectedStructuredTypeNode(node, isSelected);
			}
			else
			{
				this._selectableStructuredTypeNodeStack.PushNormalStructuredTypeNode(node);
			}

			try
			{
				// Returning inside try still pops the selection entry, and the whole subtree is
				// skipped.
				if (_bVisuProfileGEV3_5_5_0 &&
					Utilities.NodeHasOldAttribute(node, CommonAttributes.OmitAssign, "OmitAssign"))
				{
					return;
				}

				if (CompilerVersions.GE_V35_6 &&
					Utilities.NodeHasAttribute(
						node,
						CommonAttributes.RequiresValue,
						_context.LanguageModelVersionCombined,
						"RequiresValue"))
				{
					this._bCheckForPossibleRequiredValue = true;
				}

				string preventBlobInitIdentifier = null;
				if (this._optBlobInit != null)
				{
					// Only a structure with VisuBlobInit whose type name is not on the ignore list
					// starts a blob builder.
					if (Utilities.NodeHasOldAttribute(node, CommonAttributes.VisuBlobInit, "VisuBlobInit") &&
						!this._optBlobInit.IsToIgnore(node.Type.Name))
					{
						this._blobInitBuilder = new VisuBlobInitCodeBuilder(
							node,
							this._context.OptionalTypesMap,
							this._context.LMHelp);
					}

					if (node.Attributes.HasAttribute("PreventBlobInitRec"))
					{
						preventBlobInitIdentifier = node.Attributes.GetAttributeValue("PreventBlobInitRec");
						if (!string.IsNullOrEmpty(preventBlobInitIdentifier))
						{
							this._optBlobInit.AddIgnoreType(preventBlobInitIdentifier);
						}
					}
				}

				if (this._blobInitBuilder == null)
				{
					// The start depth lets the single Pop below run only when this node actually
					// added to the path.
					int nStartPathDepth = this._instancePath.Count;

					if (!String.IsNullOrEmpty(node.Name))
					{
						if (isSelectable)
						{
							if (isSelected)
							{
								this._colIndex++;
							}

							// Before the first selected column the name is pushed as usual; after
							// it, the current top is replaced by an index access with _colIndex,
							// and an unselected selectable structure reuses the last selected
							// index.
							if (this._colIndex < 0)
							{
								this._instancePath.PushVariable(node.Name);
							}
							else
							{
								// With the stack at inst and inst.aCols, this gives inst, inst[0],
								// inst[0]; the later Pop leaves inst[0] where inst.aCols was.
								this._instancePath.PushIndexAccessForceOverWriteLast(this.LMBuilder.CreateLiteralExpression(null, (long)this._colIndex));
							}
						}
						else
						{
							_instancePath.PushVariable(node.Name);

							// only for Frame
							if (_tempInstancePath != null)
							{
								_tempInstancePath.PushVariable(node.Name);
							}

						}
					}

					// When a font-description IF is generated, one entry is popped and the
					// children are not visited.
					if (HandleFontDescriptionIf(node, this._instancePath.Peek()))
					{
						this._instancePath.Pop();
						return;
					}


					// Children of an animation FB count as update code until PopUpdate below.
					if (node.IsAnimationFb)
					{
						this._assignLocation.PushUpdate();
					}

					foreach (ITypeNode child in node)
					{
						child.Accept(this);
					}

					if (this._instancePath.Count > nStartPathDepth)
					{
						this._instancePath.Pop();

						if(this._tempInstancePath != null)
						{
							this._tempInstancePath.Pop();
						}
					}

					if (node.IsAnimationFb)
					{
						this._assignLocation.PopUpdate();
					}
				}
				else
				{
					// In blob mode the children are added between OpenStruct and CloseStruct; when
					// the builder's root structure closes, the blob is handed over and the builder
					// is cleared so later siblings generate code again.
					this._blobInitBuilder.OpenStruct(node.Name);

					foreach (ITypeNode child in node)
					{
						child.Accept(this);
					}

					this._blobInitBuilder.CloseStruct();

					if (this._blobInitBuilder.Node == node)
					{
						this._optBlobInit.AddBlobInitForCurrentElement(this._blobInitBuilder);
						this._blobInitBuilder = null;
					}
				}

				if ((this._optBlobInit != null) && (preventBlobInitIdentifier != null))
				{
					this._optBlobInit.RemoveIgnoreType(preventBlobInitIdentifier);
				}

				// Clearing the flag here limits RequiresValue to this structure's descendants.
				this._bCheckForPossibleRequiredValue = false;
			}
			finally
			{
				this._selectableStructuredTypeNodeStack.Pop();
			}
		}

		private Boolean HandleFontDescriptionIf(IStructuredTypeNode stn, LazyDuplicateExpression curAccess)
		{
			Debug.Assert(stn != null, "stn != null");
			Debug.Assert(curAccess != null, "curAccess != null");

			// there is an own TypeNode describing an static font for that element:
			// now generate if statement code to decide for each circle if the font-typenode
			// should be used or the native-typenode.
			if (TextualLanguageModelUtils.HaveToGenerateFontDescription(stn, _context))
			{
				// The snippet is produced as structured text using the current access expression
				// and is parsed back into a statement.
				string stEval = TextualLanguageModelUtils.GenerateFontDescriptionInitializationIf(stn,
					this._context,
				curAccess.DuplicatedExpression.ToString()
					);

				if (stEval != null)
				{
					AddStatement(this.LMBuilder.ParseSTSnippet(stEval, true), stn);
					return true;
				}
			}

			return false;
		}

		public void visit(IDynamicArrayNode node)
		{
			Debug.Assert(this._blobInitBuilder == null);

			if (!String.IsNullOrEmpty(node.Name))
			{
				this._instancePath.PushVariable(node.Name);
			}

			// The address assignment for the array pointer is made before the dereference is
			// pushed, so its target is the pointer itself.
			HandleDynamicArrayPointers(node, this._instancePath.Peek());

			this._instancePath.PushDeref();

			int sttScanCircle = 0;

			foreach (ITypeNode child in node)
			{
				// Children get indices from 0 in enumeration order, e.g. three children become
				// p^[0], p^[1] and p^[2].
				this._instancePath.PushArrayAccessIgnoreInner(
					this.LMBuilder.CreateLiteralExpression(null, (long)sttScanCircle) // litereral => no var is needed
				);

				child.Accept(this);
				this._instancePath.Pop();

				sttScanCircle++;
			}

			// the children (array elements) have to be accessed without indices
			// furthermore, the pointer has to be dereferenced.
			this._instancePath.Pop();


			Boolean skipCommonPop = false;



			if (CompilerVersions.GE_V35_3)
			{
				// The CASE is built from the interface assignments collected while this array's
				// visualization children were visited in the update method; null means none were
				// collected.
				ISequenceStatement2 stmt = this._frameCaseGen.GenerateCaseStatement();

				if (stmt != null)
				{
					Boolean bNeedsCaseGeneration = false;

					// Looks for a pointer whose single structure child has two children, the first
					// being a switch-frame variable, to decide whether the CASE must wait for that
					// variable's assignment.
					ITypeNodeTree tnt = this._context.DescriptionTrees.GetTypeNodeTree(this._elem.Identification);
					if (tnt != null)
					{
						foreach (ITypeNode tn in tnt.TypeNodes)
						{
							if ((tn is IPointerTypeNode) && (tn.ChildCount == 1))
							{
								IStructuredTypeNode stnTypeNodeWithVisuIndex = tn.GetChild(0) as IStructuredTypeNode;

								if ((stnTypeNodeWithVisuIndex != null) && (stnTypeNodeWithVisuIndex.ChildCount == 2) &&
									Utilities.NodeIsSwitchFrameVariable(stnTypeNodeWithVisuIndex.GetChild(0)))
								{
									IBasicTypeNode btn = stnTypeNodeWithVisuIndex.GetChild(0) as IBasicTypeNode;

									// A missing or null switch-frame value stops the search and
									// leaves the CASE to be added right away.
									if (btn == null || btn.Value == null)
									{
										break;	// error in .elem file? So leave assignment as it is as the default behavior
									}
									else if (CompilerVersions.GE_V35_9_30)
									{
										//	switch frames with empty string value means "use first visu included in the project which uses this frame variant"
										if (btn.Value.ToString() != String.Empty)
										{
											bNeedsCaseGeneration = true;
										}
										break;
									}
									else
									{
										// found the type node for visu index
										// now check if a visu index is set:
										// we only have to generate case code if a visu index is set, else
										// the c-code will use what it finds in the input structure (or is default)
										bNeedsCaseGeneration = true;
										break; // do not iterate further
									}
								}
							}
						}
					}

					// Deferring stores the CASE so it follows the switch-frame variable's own
					// assignment in visit(IBasicTypeNode).
					if (bNeedsCaseGeneration)
					{
						this._frameCaseStatement = stmt;
						this._dynNode = node;
					}
					else
					{
						AddStatement(stmt, node);
					}
				}
			}

			if (!String.IsNullOrEmpty(node.Name) && !skipCommonPop)
			{
				this._instancePath.Pop();
			}
		}

		public void visit(IVisualizationNode node)
		{
			Debug.Assert(this._blobInitBuilder == null);

			if (!String.IsNullOrEmpty(node.Name))
			{
				this._instancePath.PushVariable(node.Name);
			}

			HandleVisualizationNodes(node, this._instancePath.Peek());

			if (!String.IsNullOrEmpty(node.Name))
			{
				this._instancePath.Pop();
			}
		}

		#endregion

		private Boolean IsNodeSelectable(IStructuredTypeNode node)
		{
			// Both attributes must exist, and the checks ignore case: ConfigurationType "bool" and
			// ConfigurationDefault "True" make a node selectable.
			return Utilities.NodeHasAttribute(node, CommonAttributes.ConfigurationType, _context.LanguageModelVersionCombined, "ConfigurationType") &&
				"BOOL".Equals(node.Attributes.GetAttributeValue("ConfigurationType").ToUpperInvariant()) &&
				Utilities.NodeHasAttribute(node, CommonAttributes.ConfigurationDefault, _context.LanguageModelVersionCombined, "ConfigurationDefault") &&
				"TRUE".Equals(node.Attributes.GetAttributeValue("ConfigurationDefault").ToUpperInvariant());
		}

		#region Private helper methods

		private static bool IsNumericLiteralOfValue(long val, ILiteralExpression literalExpr)
		{
			return IsNumericLiteralOfValueAndCheckMessages(val, literalExpr, false);
		}

		/// <summary>
		/// With bCheckMessages, any error or fatal-error message on the literal rules it out, so a
		/// literal that is 1 but carries an error is not treated as 1.
		/// </summary>
		private static bool IsNumericLiteralOfValueAndCheckMessages(long val, ILiteralExpression literalExpr, bool bCheckMessages)
		{
			if (bCheckMessages)
			{
				IExprement2 literalExpr2 = literalExpr as IExprement2;
				if (literalExpr2 != null)
				{
					foreach (IMessage message in literalExpr2.GetAllMessages())
					{
						if (message.Severity == Severity.Error || message.Severity == Severity.FatalError)
						{
							return false;
						}
					}
				}
			}

			var literal = literalExpr.LiteralValue;

			if (literal == null)
			{
				return false;
			}

			// Only literals of kind Int match; an UnsignedInt literal never equals val here.
			return (literal.KindOf == KindOfLiteral.Int) &&
				   (literal.SignedLong == val);
		}

		/// <summary>
		/// Only the member name on the right of a component access is compared, ignoring case; the
		/// qualifier on the left is not checked.
		/// </summary>
		private static bool IsEnumDefaultValue(IExpression expr, string expectedEnumVal)
		{
			ICompoAccessExpression compoAccessExpr = expr as ICompoAccessExpression;
			if (compoAccessExpr == null)
				return false;

			IVariableExpression varExpr = compoAccessExpr.Right as IVariableExpression;
			if (varExpr == null)
				return false;

			if (varExpr.Name.Equals(expectedEnumVal, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Compares the node's complete path with a fixed list of element defaults; the
		/// VISU_ST_RECTANGLE match counts for any path.
		/// </summary>
		private static bool IsDefaultInitialisation(ITypeNode node, IExpression value, bool bNeedsCenter )
		{
			Debug.Assert(node != null, "node != null");
			Debug.Assert(value != null, "value != null");

			string nodePath = node.CompletePath;
			var literalExpr = value as ILiteralExpression;

			if (IsEnumDefaultValue(value, "VISU_ST_RECTANGLE"))
			{
				return true;
			}

			if (literalExpr != null)
			{
				if (nodePath == "m_StaticColors.NormalColors.dwFillColor" && IsNumericLiteralOfValue(4294967295, literalExpr))
				{
					return true;
				}

				if (nodePath == "m_StaticColors.NormalColors.dwFrameColor" && IsNumericLiteralOfValue(4278190080, literalExpr))
				{
					return true;
				}

				if (nodePath == "m_StaticColors.AlarmColors.dwFillColor" && IsNumericLiteralOfValue(4294967295, literalExpr))
				{
					return true;
				}

				if (nodePath == "m_StaticColors.AlarmColors.dwFrameColor" && IsNumericLiteralOfValue(4278190080, literalExpr))
				{
					return true;
				}

				if (nodePath == "m_StaticElementLook.iLineWidth" && IsNumericLiteralOfValue(1, literalExpr))
				{
					return true;
				}
			}

			if (nodePath == "m_StaticElementLook.dwFillFlags" && IsEnumDefaultValue(value, "BS_SOLID"))
			{
				return true;
			}

			if (nodePath == "m_StaticElementLook.dwFrameFlags" && IsEnumDefaultValue(value, "PS_SOLID"))
			{
				return true;
			}

			if (nodePath == "m_StaticElementLook.dwFillFlags" && IsEnumDefaultValue(value, "BS_SOLID"))
			{
				return true;
			}

			if (nodePath == "m_StaticElementLook.dwFrameFlags" && IsEnumDefaultValue(value, "PS_SOLID"))
			{
				return true;
			}

			// The center coordinates count as defaults whatever their value whenever the element
			// does not need a center.
			if (nodePath == "m_StaticCenter.iX" || nodePath == "m_StaticCenter.iY")
			{
				if (!bNeedsCenter)				
				{ 
					return true; 
				}
			}

			return false;
		}

		/// <summary>
		/// Anything that is not a literal, or has no literal value, is never a default, so variable
		/// and operator values are always assigned.
		/// </summary>
		private static bool IsDefaultValue(IExpression expr, TypeClass tc)
		{
			ILiteralExpression literalExpr = expr as ILiteralExpression;
			if (literalExpr == null)
			{
				return false;
			}

			ILiteralValue literalVal = literalExpr.LiteralValue;
			if (literalVal == null)
			{
				return false;
			}

			switch (tc)
			{
				case TypeClass.T_BOOL:
					return (literalVal.KindOf == KindOfLiteral.Bool) &&
						(literalVal.Bool == false);


				case TypeClass.T_BIT:
				case TypeClass.T_BYTE:
				case TypeClass.T_WORD:
				case TypeClass.T_DWORD:
				case TypeClass.T_LWORD:
				case TypeClass.T_SINT:
				case TypeClass.T_INT:
				case TypeClass.T_DINT:
				case TypeClass.T_LINT:
				case TypeClass.T_USINT:
				case TypeClass.T_UINT:
				case TypeClass.T_UDINT:
				case TypeClass.T_ULINT:
				case TypeClass.T_TIME:
				case TypeClass.T_DATE:
				case TypeClass.T_DATEANDTIME:
				case TypeClass.T_TIMEOFDAY:
				case TypeClass.T_POINTER:
				case TypeClass.T_ENUM:
					// Integer-like classes accept a signed or unsigned zero literal, e.g. a TIME
					// or POINTER literal 0 is a default.
					return ((literalVal.KindOf == KindOfLiteral.Int) && (literalVal.SignedLong == 0)) ||
						((literalVal.KindOf == KindOfLiteral.UnsignedInt) && (literalVal.UnsignedLong == 0));

				case TypeClass.T_REAL:
				case TypeClass.T_LREAL:
					// From compiler version 3.5.3 on, a float counts as zero when its magnitude is
					// below 1e-15; before it, only a float of exactly 0 does.
					if (CompilerVersions.GE_V35_3)
					{
						// From 3.5.3 a REAL literal of 1e-16 counts as zero; earlier only an exact
						// 0.0 or an integer zero does.
						return ((literalVal.KindOf == KindOfLiteral.Float) && (Math.Abs(literalVal.Float) < 1e-15)) ||
							((literalVal.KindOf == KindOfLiteral.Int) && (literalVal.SignedLong == 0)) ||
							((literalVal.KindOf == KindOfLiteral.UnsignedInt) && (literalVal.UnsignedLong == 0));
					}
					else
					{
						return ((literalVal.KindOf == KindOfLiteral.Float) && (literalVal.Float == 0)) ||
							((literalVal.KindOf == KindOfLiteral.Int) && (literalVal.SignedLong == 0)) ||
							((literalVal.KindOf == KindOfLiteral.UnsignedInt) && (literalVal.UnsignedLong == 0));
					}

				case TypeClass.T_STRING:
				case TypeClass.T_WSTRING:
					// Only the empty string literal is a default string; a literal holding a space
					// is assigned.
					return (literalVal.KindOf == KindOfLiteral.String) && (literalVal.String == string.Empty);

				default:
					return false;
			}
		}

		/// <summary>
		/// Handles nested animation fields. The targets of those pointers will have to be initialized
		/// at runtime, by calling SetDynamic. This method generates this code.
		/// </summary>
		/// <param name="node">the pointer node that may need variables to point to</param>
		/// <param name="curAccess">An expression that describes how to get to the pointer. Will be
		/// Duplicated before use.</param>
		private void HandleAnimationPointers(IPointerTypeNode node, LazyDuplicateExpression curAccess)
		{
			// Needs init code outside any animation, dynamic instances, a structured pointer
			// target and a registered instance expression, and then emits the pointer's address
			// assignment.
			if (node.IsPointerToAnimation && this._assignLocation.Init && this._optDynamicInstances != null && this.GetPointerChildNode(node) is IStructuredTypeNode)
			{
				IExpression myInstRef = this._optDynamicInstances.GetInstance(node);
				if (myInstRef != null)
				{
					if (LanguageModelUtils.MustOmitColumnVarAssign(node))
					{
						return;
					}

					AddStatement(LMHelp.CreateAddressAssignStatment(curAccess.DuplicatedExpression, myInstRef, false), node);
				}
			}
		}

		/// <summary>
		/// Handles dynamic array animation nodes. The targets of those pointers will have to be initialized
		/// at runtime, by calling SetDynamic. This method generates this code.
		/// </summary>
		/// <param name="node">the dynamic array node that will be changed to a pointer</param>
		/// <param name="curAccess">An expression that describes how to get to the pointer. Will be
		/// Duplicated before use.</param>
		private void HandleDynamicArrayPointers(IDynamicArrayNode node, LazyDuplicateExpression curAccess)
		{
			// Uses InitMethod rather than Init, so the assignment is also made for dynamic arrays
			// inside an animation while the init method is generated.
			if (this._assignLocation.InitMethod && this._optDynamicInstances != null)
			{
				String myInstRef = ((DynamicInstancesList_Base)this._optDynamicInstances).GetInstance(node);
				if (myInstRef != null)
				{
					if (LanguageModelUtils.MustOmitColumnVarAssign(node))
					{
						return;
					}

					AddStatement(
						LMHelp.CreateAddressAssignStatment(
							curAccess.DuplicatedExpression,
							LMHelp.CreateVarExpr(myInstRef),
							false),
						node);
				}
			}
		}

		/// <summary>
		/// Handles nested visualization / recipe fields together with their animation assignments of the parent element.
		/// </summary>
		/// <param name="node">the visualization node to assign</param>
		/// <param name="curAccess">An expression that describes how to get to the recipe variable. Will be Duplicated before use.</param>
		private void HandleVisualizationNodes(IVisualizationNode node, LazyDuplicateExpression curAccess)
		{
			// In init, the instance is wired up and the interface checks and parameter assignments
			// are generated; in update, parameter assignments go to the frame CASE generator when
			// it exists.
			if (_optDynamicInstances != null)
			{
				if (this._assignLocation.InitMethod)
				{
					String myInstRef = _optDynamicInstances.GetInstance(node);
					if (myInstRef != null)
					{
						IExpression myInstRefExpr = LMHelp.CreateVarExpr(myInstRef);

						AddStatement(
							this.LMBuilder.CreateAssignmentStatement(
								NodePosition(node),
								curAccess.DuplicatedExpression,
								myInstRefExpr),
							node);

						String visuTypename = Common.GetVisuTypename(node.ReferencedVisualization);

						// Adds the profile compatibility check for the referenced visualization's
						// type.
						AddStatement(StructuralLanguageModelUtils.GetProfileCompatibilityError(
							visuTypename, _context.VisualObject.ProfileCompatibilityId, this.LMHelp), node);

						IExpression hasInterfaceChecksumAttr = this.LMBuilder.CreatePragmaOperatorExpression(
							null,
							Operator.NOT,
							LMHelp.CreatePouHasAttribute(visuTypename, "visuattr_hasinterfacechecksum"),
							null);

						// A referenced visualization without the interface checksum attribute is
						// reported as an old project.
						IStatement oldProjecWarning = this.GetCompilerMessagePrecomp("OldProjectNoInterfaceChecksum", false, false, node, node.ReferencedVisualization);

						AddStatement(this.LMBuilder.CreatePragmaIfStatement(null, hasInterfaceChecksumAttr, this.LMHelp.CreateSequenceStatement(oldProjecWarning), null), node);

						// The dialog-referenced-as-visualization warning is only added when the
						// node has parameter children.
						if (node.ChildCount > 0 && CompilerVersions.GE_V35_7)
						{
							IExpression isDialog = this.LMHelp.CreatePouHasAttribute(visuTypename, "dialogvisualization");
							IStatement dialogWarning = this.GetCompilerMessagePrecomp("DialogReferencedAsVisualization", false, false, node, node.ReferencedVisualization);

							AddStatement(this.LMBuilder.CreatePragmaIfStatement(null, isDialog, this.LMHelp.CreateSequenceStatement(dialogWarning), null), node);
						}

						string visuChecksumAttr = Attributes.GeneratedVisuAttributes.GetInterfaceChecksumAttribute(this.CalculateVisualizationNodeChecksum(node));

						IExpression undefinedIgnore = this.LMHelp.CreateCompilerDefineDefined("VISU_ITFCHECKS_IGNORE");
						IExpression hasCorrectCRC = this.LMHelp.CreatePouHasAttribute(visuTypename, visuChecksumAttr); 
						IExpression emptyInterface = this.LMHelp.CreatePouHasAttribute(visuTypename, "visuattr_emptyinterface"); 

						IExpression interfacePresentAndOld = this.LMBuilder.CreatePragmaOperatorExpression(null,
							Operator.OR, undefinedIgnore, this.LMHelp.Duplicate(hasInterfaceChecksumAttr));

						IExpression hasCorrectCRCOrEmptyInterface = this.LMBuilder.CreatePragmaOperatorExpression(null,
							Operator.OR, hasCorrectCRC,	emptyInterface);

						// The parameters are assigned when the VISU_ITFCHECKS_IGNORE define test
						// holds, the visualization lacks the checksum attribute, its checksum
						// attribute matches, or it has an empty interface; otherwise the mismatch
						// warning is emitted.
						IExpression ifNoWarningNecessary = this.LMBuilder.CreatePragmaOperatorExpression(null,
							Operator.OR, interfacePresentAndOld, hasCorrectCRCOrEmptyInterface);

						ISequenceStatement2 assignments = this.GenerateVisuParameterAssignments(node, myInstRef);

						IStatement interfaceMismatchWarning = this.GetCompilerMessagePrecomp("InterfaceChecksum_Mismatch", true, false, node, node.ReferencedVisualization);

						AddStatement(this.LMBuilder.CreatePragmaIfStatement(null, ifNoWarningNecessary, assignments,
							this.LMHelp.CreateSequenceStatement(interfaceMismatchWarning)), node);
					}
				}
				else if (this._assignLocation.UpdateMethod)
				{
					String instInfo = _optDynamicInstances.GetInstance(node);
					if (instInfo != null)
					{
						Boolean assignmentGenerated = false;
						foreach (ITypeNode child in node)
						{
							IBasicTypeNode childObj = child as IBasicTypeNode;
							if (childObj != null && childObj.Value != null)
							{
								String childValue = childObj.Value.ToString();
								if (childValue != String.Empty)
								{
									Boolean optWithFlag = false;
									if (childObj is IBasicTypeNode2 && ((IBasicTypeNode2)childObj).HasFlag(BasicTypeNodeFlags.OptionalWithFlag))
									{
										optWithFlag = true;
									}

									// Optional-with-flag children are skipped unless GE_V35_5
									// holds, or GE_V35_3_120 holds without GE_V35_4.
									if (!optWithFlag || CompilerVersions.GE_V35_5 ||
										CompilerVersions.GE_V35_3_120 && !CompilerVersions.GE_V35_4)
									{
										IExpression compoAccess = this.LMBuilder.CreateCompoAccessExpression(
											null, this.LMHelp.CreateVarExpr(instInfo),
											this.LMHelp.CreateVarExpr(child.Name)
										);

										IExpression parsedExpr = this.LMBuilder.ParseExpression(this.NodePositionPragma(childObj) + childValue, true);

										// Flagged parameters use an ASSIGN_EVENT_LIST expression
										// statement; plain ones use an ordinary assignment
										// statement.
										Operator asgnOp = optWithFlag ? Operator.ASSIGN_EVENT_LIST : Operator.ASSIGN;

										IStatement asgnStmt = null;
										IExprementPosition position = this.NodePosition(childObj);
										if (optWithFlag)
										{
											asgnStmt = LMBuilder.CreateExpressionStatement(
												this.LMBuilder.CreateAssignmentExpression(position, compoAccess, parsedExpr, asgnOp));
										}
										else
										{
											asgnStmt = this.LMBuilder.CreateAssignmentStatement(position, compoAccess, parsedExpr);
										}

										assignmentGenerated = true;

										if (CompilerVersions.GE_V35_3)
										{
											this._frameCaseGen.AddCaseStatement(instInfo, asgnStmt);
										}
										else
										{
											AddStatement(asgnStmt, node);
										}
									}
								}
							}
						}

						// Case labels are numbered by first registration, so an instance with no
						// assignments still registers an empty case to keep the later instances'
						// indices.
						if (!assignmentGenerated && CompilerVersions.GE_V35_3)
						{
							this._frameCaseGen.AddCaseStatement(instInfo, this.LMBuilder.CreateEmptyStatement(null));
						}
					}
				}
			}
		}

		private void AddMissingVisuParameterAssignmentIfNecessary(
			IBasicTypeNode btn, ISequenceStatement2 seq)
		{
			Debug.Assert(seq != null, "seq != null");

			// Only an optional-with-flag parameter without an assignment gets the
			// InterfaceParameterNotAssigned error; other missing parameters pass silently.
			IBasicTypeNode2 btn2 = btn as IBasicTypeNode2;
			if ((btn2 != null) && btn2.HasFlag(BasicTypeNodeFlags.OptionalWithFlag))
			{
				seq.AddStatement(GetCompilerMessagePrecomp("InterfaceParameterNotAssigned", true, false, btn, btn.Name));
			}
		}

		/// <summary>
		/// Builds the init-time parameter assignments: basic children with values,
		/// ParameterStringOf children without values, and every used basic leaf below structured
		/// children.
		/// </summary>
		private ISequenceStatement2 GenerateVisuParameterAssignments(IVisualizationNode node, String instInfo)
		{
			ISequenceStatement2 result = this.LMBuilder.CreateSequenceStatement(null);

			foreach (ITypeNode child in node)
			{
				IBasicTypeNode childObj = child as IBasicTypeNode;
				if (childObj != null)
				{
					if (childObj.Value != null)
					{
						string childValue = childObj.Value.ToString();

						if (childValue != String.Empty)
						{
							bool optWithFlag = false;
							if (childObj is IBasicTypeNode2 && ((IBasicTypeNode2)childObj).HasFlag(BasicTypeNodeFlags.OptionalWithFlag))
							{
								optWithFlag = true;
							}
							// A flagged parameter whose value equals the string "0" gets an error,
							// and its assignment is still generated.
							if (optWithFlag && childObj.Value.Equals("0"))
							{
								result.AddStatement(GetCompilerMessagePrecomp("VarInOutInterfaceParameterAssignedWith0", true, false, childObj, childObj.Name));
							}

							Operator asgnOp = optWithFlag ? Operator.ASSIGN_EVENT_LIST : Operator.ASSIGN;

							IExpression asgnLeft = this.LMBuilder.CreateCompoAccessExpression(
								null,
								this.LMHelp.CreateVarExpr(instInfo),
								this.LMHelp.CreateVarExpr(child.Name)
							);

							IExpression asgnRight = this.LMBuilder.ParseExpression(this.NodePositionPragma(childObj) + childValue, true);

							IStatement asgnStmt = LMBuilder.CreateExpressionStatement(
								this.LMBuilder.CreateAssignmentExpression(this.NodePosition(childObj), asgnLeft, asgnRight, asgnOp));

							// Non-literal values of scalar-typed parameters are also recorded in
							// AssignmentValuesInit.
							if ((childObj.Type != null) &&
								TypeInformationUtil.IsScalarDataType(childObj.Type.Name) &&
								(!(asgnRight is ILiteralExpression)))
							{
								this._assignmentValuesInitialize.Add(childValue);
							}

							result.AddStatement(asgnStmt);
						}
						else if (CompilerVersions.GE_V35_4)
						{
							// $$AdditionalConstraintForParameterAssignWarning
							// Previously, for child object with string value some additional constraints had to be fulfilled to raise a warning:
							//    childObj != null && childObj is IBasicTypeNode2 && ((IBasicTypeNode2) childObj).HasFlag(BasicTypeNodeFlags.OptionalWithFlag)
							// Since the visualization will not work anyway, if we have an empty string as value for childObj,
							// we decide to treat all these nodes the same way

							AddMissingVisuParameterAssignmentIfNecessary(childObj, result);
						}
					}
					else if (childObj.Attributes.HasAttribute("ParameterStringOf"))
					{
						// A child with no value but a ParameterStringOf attribute is filled from
						// the value of the sibling it names.
						HandleVisuInterfaceParameterStringOfAssignment(result, instInfo, childObj, node);
					}
					else
					{
						AddMissingVisuParameterAssignmentIfNecessary(childObj, result);
					}
				}
				else
				{
					// Structured children are flattened: each used basic leaf is assigned through
					// an expression the generator builds with the instance as prefix, up to the
					// node's type name.
					ITypeNodeExpressionGenerator varGen = APEnvironment.CreateExpressionGenerator();
					varGen.Prefix = instInfo;
					varGen.GenerateUpToTypeName = node.Type.Name;

					foreach (IBasicTypeNode veryChildObj in FindUsedChildBasicTypenodes(child))
					{
						// Leaves flagged OptionalWithFlagNested are left out of the flattened
						// assignments.
						if (!(veryChildObj is IBasicTypeNode2 && ((IBasicTypeNode2)veryChildObj).HasFlag(BasicTypeNodeFlags.OptionalWithFlagNested)))
						{
							if (CompilerVersions.GE_V35_8)
							{
								// Before 3.5.8 the generator's Node property is not set for each
								// leaf.
								varGen.Node = veryChildObj;
							}

							IExpression left = this.LMBuilder.ParseExpression(varGen.Expression, true);

							IExpression right = this.LMBuilder.ParseExpression(this.NodePositionPragma(veryChildObj) + veryChildObj.Value.ToString(), true);

							result.AddStatement(this.LMBuilder.CreateAssignmentStatement(null, left, right));
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Generates code for external visualization parameters which have to contain a value describing the visu typenode with the specified name.
		/// At level 6.0 this value may be a
		///		a) name of a direct or nested child
		///		OR
		///			b) a concat call
		///				b)-1 name of a nested child
		///				b)-2 arbitrary expression => returned 1:1
		/// </summary>
		/// <param name="instInfo"></param>
		private void HandleVisuInterfaceParameterStringOfAssignment(
			ISequenceStatement2 result,
			String instInfo,
			IBasicTypeNode btn,
			IVisualizationNode nodeParent)
		{
			Debug.Assert(result != null, "result != null");
			Debug.Assert(instInfo != null, "instInfo != null");
			Debug.Assert(nodeParent != null, "nodeParent != null");
			Debug.Assert(btn != null, "btn != null");
			Debug.Assert(btn.Attributes.HasAttribute("ParameterStringOf"), "btn.Attributes.HasAttribute(Attributes.ParameterStringOf)");

			// Collects failures so that several errors can be reported before the assignment is
			// abandoned.
			Boolean bForSomeReasonFailedBefore = false;

			//	Check input parameter
			if ((btn is IBasicTypeNode2) && ((IBasicTypeNode2)btn).HasFlag(BasicTypeNodeFlags.OptionalWithFlag))
			{
				//	Leave now.
				bForSomeReasonFailedBefore = true;
				result.AddStatement(GetCompilerMessagePrecomp("ParameterStringOfOnlyOnInputs_Error_Pattern", true, false, btn, "ParameterStringOf"));
			}

			//	Get attribute value
			string stParameterSource = btn.Attributes.GetAttributeValue("ParameterStringOf");
			if (String.IsNullOrEmpty(stParameterSource))
			{
				bForSomeReasonFailedBefore = true;
				result.AddStatement(this.GetCompilerMessagePrecomp("ParameterStringOfMissingSource_Error_Pattern", true, false, btn, "ParameterStringOf"));
			}

			//	Search source typenode in siblings.
			if (!bForSomeReasonFailedBefore)
			{
				IBasicTypeNode btnSource = null;

				Debug.Assert(!string.IsNullOrEmpty(stParameterSource));
				// Finds the first sibling whose name equals the attribute value, ignoring case and
				// skipping the node itself.
				for (int i = 0; i < nodeParent.ChildCount; i++)
				{
					IBasicTypeNode2 ancestor1 = nodeParent.GetChild(i) as IBasicTypeNode2;

					if ((Object)ancestor1 != (Object)btn &&
						ancestor1 != null &&
						String.Compare(ancestor1.Name, stParameterSource, StringComparison.OrdinalIgnoreCase) == 0)
					{
						btnSource = ancestor1;
						break;
					}
				}

				//	didn't found a typenode for source?
				if (btnSource == null)
				{
					bForSomeReasonFailedBefore = true;
					result.AddStatement(
						this.GetCompilerMessagePrecomp("ParameterStringOfMissingSourceVar_Error_Pattern",
							true, false, btn, stParameterSource, "ParameterStringOf"));
				}

				if (!bForSomeReasonFailedBefore)
				{
					Debug.Assert(btnSource != null, "btnSource != null");

					// A source with no value or an empty value produces no assignment and no
					// message.
					String childValue = (btnSource.Value != null) ? btnSource.Value.ToString() : string.Empty;

					//	special value for down_compatibility, if there is no value specified don't generate assignment interface
					if (childValue.Length > 0)
					{
						var quote = new QuotingHelper(false);
						// The default value is the source's text with its quotes removed, as a
						// literal; a nested interface value replaces it when
						// GenerateNestedVisuInterfaceValue finds one.
						IExpression left = this.LMBuilder.CreateLiteralExpression(
							null,
							quote.UnquoteLiteral(childValue));
						// Multilanguage fallback for old code in VISU-FBs with not this param yet

						IExpression mlOrBuiltIn = GenerateNestedVisuInterfaceValue(this._context.InterfaceInfo, childValue);

						if (mlOrBuiltIn != null)
						{
							left = mlOrBuiltIn;
						}

						IExpression right = this.LMBuilder.CreateCompoAccessExpression(
							null,
							this.LMHelp.CreateVarExpr(instInfo),
							this.LMHelp.CreateVarExpr(btn.Name)
						);

						// Here right holds the target <instance>.<name> and left the value, so the
						// statement assigns the value to that parameter.
						result.AddStatement(
							this.LMBuilder.CreateAssignmentStatement(null, right, left));
					}
				}
			}
		}

		private IExpression GenerateNestedVisuInterfaceValue(VisualizationInterfaceInfo itfInfo, String value)
		{
			if (itfInfo == null) { return null; }

			Debug.Assert(value != null, "value != null");

			var scanner = APEnvironment.LanguageModelMgr.CreateScanner(value, false, false, false, false);
			IToken t;
			// Only values that begin with an identifier token can be nested; anything else returns
			// null and the caller keeps the literal.
			if (scanner.GetNext(out t) != TokenType.Identifier) { return null; }

			string textlistvar = scanner.GetTokenText(t);
			var validEntries = new Dictionary<string, VarInfo>(StringComparer.OrdinalIgnoreCase);

			Boolean isInInterface = false;
			// Records whether the identifier is an interface variable and maps the
			// ParameterStringOf value of each external parameter to its info; for duplicate keys,
			// the later entry wins.
			foreach (VarInfo info in itfInfo.Variables)
			{
				if (String.Compare(info.name.Trim(), textlistvar.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
				{
					isInInterface = true;
				}
				else if (info.vartype == Operator.EXTERNALVISUPARAMETER && info.GetAttributeValue("ParameterStringOf") != null)
				{
					validEntries[info.GetAttributeValue("ParameterStringOf")] = info;
				}
			}

			VarInfo mlInfo;
			if (isInInterface && validEntries.TryGetValue(textlistvar, out mlInfo))
			{
				// For value "Txt.Sub", interface variable Txt and parameter TxtStr with
				// ParameterStringOf "Txt", this yields CONCAT(TxtStr, '.Sub').
				var returnValue =
					this.LMHelp.CreateFunctionCallExpression(this._context.Identifiers.StandardConcat,
						this.LMHelp.CreateVarExpr(mlInfo.name),
						this.LMBuilder.CreateLiteralExpression(null, value.Remove(t.SourceOffset, t.Length))
					);

				return returnValue;
			}

			return null;
		}

		/// <summary>
		/// Calculates the interface checksum for a given visualization type node.
		/// </summary>
		/// <param name="node">visualization type node</param>
		/// <returns>interface checksum</returns>
		private Int64 CalculateVisualizationNodeChecksum(IVisualizationNode node)
		{
			// Only basic children, and from 3.5.8 ExpandFully structures, add to the checksum;
			// other children change nothing.
			var checksumCalc = new InterfaceChecksumCalculator();

			foreach (ITypeNode child in node)
			{
				if (child is IBasicTypeNode)
				{
					var optChild = child as IBasicTypeNode2;
					PELTELOR.ElreVia.Core.LanguageModel.Operator optAttribute = PELTELOR.ElreVia.Core.LanguageModel.Operator.EXTERNALVISUPARAMETER;
					// OptionalWithoutFlag counts as VAR_IN_OUT, OptionalWithFlag as the optional
					// external parameter, and anything else as a plain external parameter.
					if (optChild != null)
					{
						if (optChild.HasFlag(PELTELOR.ElreVia.VisualElem.BasicTypeNodeFlags.OptionalWithoutFlag))
						{
							optAttribute = PELTELOR.ElreVia.Core.LanguageModel.Operator.VAR_IN_OUT;
						}
						else if (optChild.HasFlag(PELTELOR.ElreVia.VisualElem.BasicTypeNodeFlags.OptionalWithFlag))
						{
							optAttribute = PELTELOR.ElreVia.Core.LanguageModel.Operator.EXTERNALVISUPARAMETEROPT;
						}
					}

					checksumCalc.AddVariable(child.Name, child.Type.Name, optAttribute);
				}
				else if (child is IStructuredTypeNode && child.Attributes.HasAttribute("ExpandFully") &&
					CompilerVersions.GE_V35_8)
				{
					// all to be assigned placings are constructed form DINT
					// expandfully (struct complete asgn'd instead of each elem): Handle like basic types
					checksumCalc.AddVariable(child.Name, child.Type.Name, PELTELOR.ElreVia.Core.LanguageModel.Operator.EXTERNALVISUPARAMETER);
				}
			}

			return checksumCalc.CalculateChecksum();
		}

		/// <summary>
		/// Generates additional code for a pointer that is declared to be usable several times.
		/// Generates the same code as StructuredTypes for init, nothing for update.
		/// (Because this code needs only to be executed once per element, not once per circle).
		/// </summary>
		/// <param name="pnode">Pointer node to analyze</param>
		private void HandleMultipleInstancePointer(IPointerTypeNode pnode, LazyDuplicateExpression curAccess)
		{
			// Runs only in the init method with dynamic instances, and only for a target the
			// multiple-usages list marks as to be assigned.
			if (this._assignLocation.InitMethod && this._optDynamicInstances != null)
			{
				ITypeNode child = GetPointerChildNode(pnode);

				if (this._optDynamicInstances.MultipleUsages.IsToAssign(child))
				{
					if (CompilerVersions.GE_V35_8)
					{
						var styleEntries = this._optDynamicInstances.MultipleUsages.GetStyleEntryNames(child);

						if (styleEntries != null)
						{
							foreach (var styleEntry in styleEntries)
							{
								IExprementPosition pragmaPosition = NodePosition(pnode);
								// A style entry may be deleted after the style has been used in a visualization
								// In this case both the previous and the current visu library version can be
								// compiled because the style entry doesn't do anything anyway.
								String prefixedStyleEntry = StylesNamedObjectsHelper.GetNamedObjectIdentifier(styleEntry, true);
								IExpression exists = LMHelp.CreateObjectDefined(prefixedStyleEntry);
								IExpression hasAttribute = LMBuilder.CreatePragmaOperatorExpression(null, Operator.NOT, exists, null);

								IStatement interfaceMismatchWarning = LanguageModelUtils.CreateStyleEntryNotExistingWarning(LMHelp, styleEntry, pragmaPosition);
								IStatement styleEntryWarning = LMBuilder.CreatePragmaIfStatement(null, hasAttribute, LMHelp.CreateSequenceStatement(interfaceMismatchWarning), null);
								AddStatement(styleEntryWarning, pnode);
							}
						}
					}

					// Assigns the address of the shared instance for the target to the pointer.
					String myInstRef = this._optDynamicInstances.MultipleUsages.GetInstance(child);
					AddStatement(LMHelp.CreateAddressAssignStatment(curAccess.DuplicatedExpression, LMHelp.CreateVarExpr(myInstRef), false), pnode);
				}
			}
		}

		/// <summary>
		/// Generates a source position to be able to generate warnings in visualization code at runtime.
		/// </summary>
		/// <param name="node">Node to generate position for</param>
		/// <returns></returns>
		private IExprementPosition NodePosition(ITypeNode node)
		{
			IExprementPosition result = null;

			if (node != null && this._optBasePos != null)
			{
				// The base position is cloned so that setting TypeNodeId does not change the
				// shared base for later nodes.
				VisualSourcePosition sourcePos = (VisualSourcePosition)this._optBasePos.Clone();
				sourcePos.TypeNodeId = node.IdNumber;

				return this.LMBuilder.CreateExprementPosition(sourcePos.Position);
			}

			return result;
		}

		/// <summary>
		/// Generates a pargma string with source position information in CodeGenerationMode.
		/// </summary>
		/// <param name="node">Node to generate position for</param>
		/// <returns></returns>
		private String NodePositionPragma(ITypeNode node)
		{
			if (node != null && this._optBasePos != null)
			{
				VisualSourcePosition sourcePos = (VisualSourcePosition)this._optBasePos.Clone();
				sourcePos.TypeNodeId = node.IdNumber;
				
				// Returns an empty string when no position can be built, so callers can prepend
				// the result to a value in either case.
				return sourcePos.PositionPragma;
			}
			
			return string.Empty;
		}

		/// <summary>
		/// Get position for node; only to use within visitor methods
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private LazySourcePosition NodePositionLazy(ITypeNode node)
		{
			if (node != null && this._optBasePos != null)
			{
				// The position is only worked out when it is read, as with the Position reads in
				// the visit code and its helpers.
				return new LazySourcePosition(this._optBasePos, node);
			}

			return LazySourcePosition.EmptyPosition;

		}

		private bool HandleNamedObjectAssignment(IBasicTypeNode btn, LazyDuplicateExpression curAccess)
		{
			Debug.Assert(btn != null, "btn != null");
			Debug.Assert(curAccess != null, "curAccess != null");

			if (btn.Value is INamedStyleObject)
			{
				INamedStyleObject namedObject = (INamedStyleObject)btn.Value;

				IExpression real = TypeNodeValueAssignmentHelper.GetBasicNodeAssignmentValue(
					_converter, btn, namedObject.FallbackValue, _context, NodePositionLazy(btn), LMHelp, this._assignLocation.Update);

				IExpression realAssignRHS = StylesNamedObjectsHelper.GetNamedObjectIdentifierExpr(namedObject.CanonicalName, true, LMHelp);

				IExpression runtimeIdErrReportRHS = realAssignRHS;

				if (CompilerVersions.GE_V35_6 && btn.Value is INamedStyleColor)
				{
					INamedStyleColor namedObjectColor = btn.Value as INamedStyleColor;
					// For alpha 128 the mask becomes 16#80FFFFFF, so (id OR 16#FF000000) AND
					// 16#80FFFFFF sets the alpha byte to 16#80 and keeps the color bytes.
					UInt32 alpha = 0;

					alpha = namedObjectColor.OriginalColor.A;

					if (alpha < 255)
					{
						alpha = alpha << 24;
						alpha = alpha | 0xffffff;
						IExpression colorCorrection = LMBuilder.CreateOperatorExpression(null, Operator.OR, realAssignRHS, LMBuilder.CreateLiteralExpression(null, 0xff000000L));
						realAssignRHS = LMBuilder.CreateOperatorExpression(null, Operator.AND, colorCorrection, LMBuilder.CreateLiteralExpression(null, (long)alpha));
					}
				}

				// The guard tests the uncorrected identifier, so the alpha correction does not
				// change which branch is taken.
				IExpression guard = LMBuilder.CreateVariableReference(null, this.DUP(runtimeIdErrReportRHS));

				IExprementPosition nodeLMPos = NodePosition(btn);

				IStatement realAssign = LMBuilder.CreateAssignmentStatement(nodeLMPos, curAccess.DuplicatedExpression, realAssignRHS);
				IStatement failAssign = LMBuilder.CreateAssignmentStatement(nodeLMPos, curAccess.DuplicatedExpression, real);

				// do not generate missing style entry warning for these elements, because we dont have unique styles per type for them anyway
				IStatement runtimeIdErrorReport;
				// The Bar and Meter combinations need 3.5.6; the Potentiometer and Dialog
				// combinations get the empty statement in place of a warning in every version.
				if ((CompilerVersions.GE_V35_6 &&
					(((_elem.ElementName == "BarDisplayImage" || _elem.ElementName == "Bar Display") && (namedObject.CanonicalName == "Element-Bar-ScaleColor" || namedObject.CanonicalName == "Element-Bar-GraphColor")) ||
					((_elem.ElementName == "Meter" || _elem.ElementName == "Meter90" || _elem.ElementName == "Meter180" || _elem.ElementName == "Meter360") && (namedObject.CanonicalName == "Element-Meter-ScaleColor" || namedObject.CanonicalName == "Element-Meter-ArrowColor" || namedObject.CanonicalName == "Element-Meter-LabelFontColor")))) ||
					(((_elem.ElementName == "Potentiometer" || _elem.ElementName == "Potentiometer360") && (namedObject.CanonicalName == "Element-Potentiometer-LabelFontColor" || namedObject.CanonicalName == "Element-Potentiometer-ScaleColor")) ||
					(namedObject.CanonicalName == "Dialog-BackgroundColor" || namedObject.CanonicalName == "Dialog-ButtonColor" || namedObject.CanonicalName == "Dialog-HeaderColor" || namedObject.CanonicalName == "Dialog-ScrollbarColor")))
				{
					runtimeIdErrorReport = LMBuilder.CreateEmptyStatement(null);
				}
				else
				{
					runtimeIdErrorReport = LanguageModelUtils.CreateStyleEntryNotExistingWarning(LMHelp, namedObject, nodeLMPos);
				}
				
				IStatement assignStyleEntryOrNot = LMBuilder.CreatePragmaIfStatement(nodeLMPos, guard, LMHelp.CreateSequenceStatement(realAssign), LMHelp.CreateSequenceStatement(runtimeIdErrorReport, failAssign));

				AddStatement(assignStyleEntryOrNot, btn);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Tells if a typenode is a text-allocate string and generates a number->address typecast if necessary.
		/// </summary>
		/// <param name="btn"></param>
		private bool HandleTextStringAssignment(IBasicTypeNode btn, LazyDuplicateExpression curAccess)
		{
			// In the init method the address of the string instance is assigned; in update from
			// 3.5.9 the node counts as handled with no code; otherwise normal processing goes on.
			if ((btn != null) && Utilities.NodeHasOldAttribute(btn, CommonAttributes.AllocateText, "AllocateText"))
			{
				if (this._assignLocation.InitMethod && this._optDynamicInstances != null)
				{
					string strStringInstance = this._optDynamicInstances.GetStringInstance(btn);

					if (strStringInstance != null)
					{
						this.AddStatement(this.LMHelp.CreateAddressAssignStatment(
							curAccess.DuplicatedExpression,
							this.LMHelp.CreateVarExpr(strStringInstance), false), btn);
						return true;
					}
				}
				else if (this._assignLocation.UpdateMethod && CompilerVersions.GE_V35_9)
				{
					return true;
				}
			}

			return false;
		}

		private bool HandleBitOffsetAssignment(IBasicTypeNode node, LazyDuplicateExpression curAccess)
		{
			string sBitIndexName;

			// Returns true whenever the node has a bit offset, even if the profile is too old or
			// no index node is found and nothing is generated.
			if (Utilities.NodeGetBitOffset(node, _context.LanguageModelVersionCombined, out sBitIndexName))
			{
				IVisualizationProfile3 profile = APEnvironment.VisualizationProfileMgr.ActiveProfile as IVisualizationProfile3;

				if (profile != null && profile.ProfileInfo2.LanguageModelVersionInfo.GE(1, 0))
				{
					IExpression valueExpr = null;

					ITypeNode nodeParent = node.Parent;

					IBasicTypeNode btn = null;
					// In the update method the index node is searched among the siblings,
					// otherwise in the whole tree; with no break, the last node of that name wins.
					if (nodeParent != null && this._assignLocation.UpdateMethod)
					{
						foreach (ITypeNode tn in nodeParent)
						{
							if (tn.Name.ToLowerInvariant().Equals(sBitIndexName.ToLowerInvariant()) && tn is IBasicTypeNode)
							{
								btn = (IBasicTypeNode)tn;

								ITextListEnumerationInfo tlInfo = btn.Value as ITextListEnumerationInfo;

								if (tlInfo != null)
								{
									valueExpr = TypeNodeValueAssignmentHelper.GetBasicNodeAssignmentValue(
										this._converter, btn, tlInfo.Name,
										this._context, this.NodePositionLazy(tn), this.LMHelp, this._assignLocation.Update);
								}
								else
								{
									valueExpr = TypeNodeValueAssignmentHelper.GetBasicNodeAssignmentValue(
										this._converter, btn, this._context, this.NodePositionLazy(tn), this.LMHelp, this._assignLocation.Update);
								}
							}
						}
					}
					else if (_tnt != null)
					{
						foreach (ITypeNode tn in this._tnt.TypeNodes)
						{
							if (tn.Name.ToLowerInvariant().Equals(sBitIndexName.ToLowerInvariant()) && tn is IBasicTypeNode)
							{
								btn = (IBasicTypeNode)tn;

								valueExpr = TypeNodeValueAssignmentHelper.GetBasicNodeAssignmentValue(
									this._converter, btn,
									this._context, this.NodePositionLazy(tn), this.LMHelp, this._assignLocation.Update);
							}
						}
					}

					if (valueExpr != null)
					{
						if (CompilerVersions.GE_V35_5)
						{
							IExprementPosition pt = this.NodePosition(btn);

							// From 3.5.5 the bit is read into a bool dummy variable with a
							// three-operand EXTRACTBUT, and the address field is then shifted
							// right by the offset.
							IStatement assignBool =
								this.LMBuilder.CreateAssignmentStatement(pt,
									_location.GetBoolDummyVar(LMHelp),
									this.LMHelp.CreateOperatorExpression(pt, Operator.EXTRACTBUT, new IExpression[]
									{
										valueExpr,
										_location.GetPointerOffsetVar(LMHelp),
										curAccess.DuplicatedExpression
									})
								);
							this.AddStatement(assignBool, node);

							Debug.Assert(btn != null, "sourceNode != null");
							// The info variable is known only if the index node was visited
							// earlier through a property-aware address assignment; otherwise
							// <top>.<index name> is shifted in place.
							if (this._dictPropertyAssignedNodes2infovar.ContainsKey(btn))
							{
								IExpression dictEntryVar = this._dictPropertyAssignedNodes2infovar[btn];

								IExpression compoAccess = this.LMBuilder.CreateCompoAccessExpression(pt, DUP(dictEntryVar), LMHelp.CreateVarExpr("pVarAdr"));

								IExpression assignCompare = this.LMBuilder.CreateOperatorExpression(pt,
									Operator.RSHIFT,
									DUP(compoAccess),
									this.LMBuilder.CreateConversionExpression(pt,
										TypeClass.T_INT,
										TypeClass.T_UINT,
										_location.GetPointerOffsetVar(LMHelp))
									);

								IStatement assignDictionaryVariable =
									this.LMBuilder.CreateAssignmentStatement(pt, compoAccess, assignCompare);

								this.AddStatement(assignDictionaryVariable, node);
							}
							else
							{
								IExpression activeDataPointerExpr = this._instancePath.CombinedVariableAccess(sBitIndexName);

								IExpression assignCompare = this.LMBuilder.CreateOperatorExpression(pt,
									Operator.RSHIFT,
									LMHelp.Duplicate(activeDataPointerExpr),
									this.LMBuilder.CreateConversionExpression(pt,
									TypeClass.T_INT,
									TypeClass.T_UINT,
									_location.GetPointerOffsetVar(LMHelp))
									);

								IStatement assignDictionaryVariable =
									this.LMBuilder.CreateAssignmentStatement(pt, activeDataPointerExpr, assignCompare);

								this.AddStatement(assignDictionaryVariable, node);
							}
						}
						else
						{
							IStatement assignBitOffset =
								this.LMBuilder.CreateAssignmentStatement(NodePosition(node),
								curAccess.DuplicatedExpression,
								this.LMBuilder.CreateOperatorExpression(NodePosition(node), Operator.EXTRACTBUT, valueExpr));

							this.AddStatement(assignBitOffset, node);
						}
					}
				}

				return true;
			}

			return false;
		}

		private void AddStatement(IStatement stmt, ITypeNode node)
		{
			if (stmt != null)
			{
				// Statements for omitted column variables are dropped, or their text is queued
				// when a table queue was set.
				if (LanguageModelUtils.MustOmitColumnVarAssign(node))
				{
					if (_optStatementQueue != null)
					{
						_optStatementQueue.Enqueue(stmt.ToString());
					}

					return;
				}

				Boolean insideSelectableStructuredTypeNode = true;

				// Before 3.5.8 the selection stack is not consulted, and every other statement is
				// kept.
				if (CompilerVersions.GE_V35_8)
				{
					insideSelectableStructuredTypeNode = this._selectableStructuredTypeNodeStack.WithinSelectableStructuredTypeNode;
				}

				if (insideSelectableStructuredTypeNode)
				{
					this._statements.AddStatement(stmt);
				}
			}
		}

		/// <summary>
		/// This method will retrieve the single child node of a PointerTypeNode.
		/// All PointerTypeNodes have to have a single child.
		/// </summary>
		private ITypeNode GetPointerChildNode(IPointerTypeNode pnode)
		{
			// Relies on the pointer having exactly one child; the asserts check this only in debug
			// builds.
			IEnumerator typeNodeEnumerator = pnode.GetEnumerator();

			bool bHasChild = typeNodeEnumerator.MoveNext();
			Debug.Assert(bHasChild);
			ITypeNode child = (ITypeNode) typeNodeEnumerator.Current;

			Debug.Assert(!typeNodeEnumerator.MoveNext());

			return child;
		}

		/// <summary>
		/// Finds all descendants of the given parent node that are basic type nodes
		/// and have their values set to anything
		/// </summary>
		/// <param name="tnParent">the highest node in the tree</param>
		/// <returns></returns>
		private IEnumerable<IBasicTypeNode> FindUsedChildBasicTypenodes(ITypeNode tnParent)
		{
			Debug.Assert(tnParent != null);
			if (tnParent is IBasicTypeNode)
			{
				IBasicTypeNode btn;
				btn = (IBasicTypeNode) tnParent;
				// A leaf counts as used when its value is non-null and its text is non-empty, e.g.
				// a value of 0 counts but an empty string does not.
				if (btn.Value != null && btn.Value.ToString().Length > 0)
				{
					return new IBasicTypeNode[] { tnParent as IBasicTypeNode };
				}
				return new IBasicTypeNode[] { };
			}

			// not a basic, so it must be a struct
			List<IBasicTypeNode> ll = new List<IBasicTypeNode>();
			// Structures are searched depth-first, so the leaves come back in tree order.
			foreach (ITypeNode tn in tnParent)
			{
				ll.AddRange(FindUsedChildBasicTypenodes(tn));
			}
			return ll;
		}

		/// <summary>
		/// Generates an instance variable.
		/// </summary>
		/// <param name="type">The type of the variable to generate. Type may also be any of the
		/// pseudo types ANY, __LAZY</param>
		/// <returns>An expression to access the variable.</returns>
		private IExpression AddInstanceVariable(String type, IBasicTypeNode node)
		{
			// Asking for __LAZY turns on UsingInstanceLazies, which the caller reads after the
			// traversal.
			if (type == "__LAZY")
			{	
				// indicate methods that they need (temporary) instance lazy variables and to declare local variables in method
				this._markMethodAsUsingInstanceLazies = true;
			}

			Debug.Assert(this._location != null, "_location != null");

			String vn;
			// The variable name comes from the location's unique-name generator with the prefix
			// "instvar".
			vn = this._location.NamesGen.GetUniqueVarName("instvar");


			// For omitted column variables nothing is declared, but the expression is still
			// returned to the caller.
			if (!LanguageModelUtils.MustOmitColumnVarAssign(node))
			{
				this._location.FB.DeclareVariable(VarInfo.Create(vn, type));
			}

			return LMHelp.CreateVarExpr(vn);
		}

		private IStatement GenerateConversionAssign(IBasicTypeNode node, IVariableWithConversion nodeConv)
		{
			string strAssignTarget = node.Attributes.GetAttributeValue("AssignConversionSource");

			if (strAssignTarget.Length == 0)
			{
				AddCompilerMessage("AssignConversionDestAttributeNoValue_Warning", false, node, node.Name);
				return null;
			}

			// The destination is a structured node found after the source, as
			// FindStructuredTypeNodeByAssignDest searches.
			IStructuredTypeNode nodeToAssign = FindStructuredTypeNodeByAssignDest(node, strAssignTarget, "AssignConversionDest");

			if (nodeToAssign == null)
			{
				AddCompilerMessage("TypeAssignmentDestinationNotFound_Warning", false, node, strAssignTarget, node.Name);
				return null;
			}

			//	here it goes like in visitStructNode
			LazyDuplicateExpression curAccess;

			if (!String.IsNullOrEmpty(nodeToAssign.Name))
			{
				// When this runs the path top is the source's parent, so the target becomes
				// <parent>.<destination name>.
				_instancePath.PushVariable(nodeToAssign.Name);
				curAccess = _instancePath.Pop();
			}
			else
			{
				curAccess = _instancePath.Peek();
			}

			// Assigns the conversion's variable name to the destination structure.
			return LMBuilder.CreateAssignmentStatement(null, curAccess.DuplicatedExpression, LMHelp.CreateVarExpr(nodeConv.Conversion));
		}

		/// <summary>
		/// Variable-like values get a direct address or property-aware assignment; other values go
		/// through a temporary variable, or give an error when only variable access is allowed.
		/// </summary>
		private IStatement GenerateAssignAddress(LazyDuplicateExpression curAccess, IExpression value, bool bOnlyVarAccess, string stForcedType, IBasicTypeNode node)
		{
			Debug.Assert(curAccess != null, "curAccess != null");
			Debug.Assert(value != null, "value != null");

			IExprementPosition pos = NodePosition(node);
			ISequenceStatement result = this.LMHelp.CreateSequenceStatement();
			Boolean bUseSimpleConversionAssignment = false;
			IVariableWithConversion nodeConvValue = null;

			if (node.Value is IVariableWithConversion)
			{
				nodeConvValue = node.Value as IVariableWithConversion;
				bUseSimpleConversionAssignment = true;
			}

			// variable
			if (value is IVariableExpression ||
				value is ICompoAccessExpression ||
				value is IIndexAccessExpression ||
				value is IGlobalScopeExpression ||
				value is IDeRefAccessExpression)
			{
				IStatement forcedTypeCheck = null;

				if (stForcedType != null)
				{
					IExpression ifExpr;
					string errStr;

					//	#pragma assertif ((__ISVALID(HOTCHANGE)) AND (value HASTYPE BOOL OR value HASTYPE BIT OR REFERENCE TO BOOL OR REFERENCE TO BIT)) 

					if (stForcedType.ToLowerInvariant().Equals("bool"))
					{
						// "bool" accepts BOOL, BIT and references to either.
						IHasTypeExpression asgnExpr1 = this.LMBuilder.CreateHasTypeExpression(pos, this.LMBuilder.CreateVariableReference(pos, value), this.LMBuilder.CreateSimpleType(TypeClass.T_BOOL));

						IHasTypeExpression asgnExpr2 = this.LMBuilder.CreateHasTypeExpression(pos, this.LMBuilder.CreateVariableReference(pos, value), this.LMBuilder.CreateSimpleType(TypeClass.T_BIT));

						IHasTypeExpression asgnExpr3 = this.LMBuilder.CreateHasTypeExpression(pos, this.LMBuilder.CreateVariableReference(pos, value), this.LMBuilder.ParseType("REFERENCE TO BOOL", false));

						IHasTypeExpression asgnExpr4 = this.LMBuilder.CreateHasTypeExpression(pos, this.LMBuilder.CreateVariableReference(pos, value), this.LMBuilder.ParseType("REFERENCE TO BIT", false));

						IExpression assignSecondPart = this.LMBuilder.CreatePragmaOperatorExpression(pos, Operator.OR, asgnExpr1, asgnExpr3);

						IExpression assignFirstPart = this.LMBuilder.CreatePragmaOperatorExpression(pos, Operator.OR, asgnExpr2, asgnExpr4);

						ifExpr = this.LMBuilder.CreatePragmaOperatorExpression(pos, Operator.OR, assignFirstPart, assignSecondPart);
					}
					else if (stForcedType.ToLowerInvariant().Equals("any_string") && CompilerVersions.GE_V35_8)
					{   
						// From 3.5.9 compatible types are accepted rather than exact ones, and the
						// error text names STRING/WSTRING.
						IHasTypeExpression asgnExpr1 = null;
						IHasTypeExpression asgnExpr2 = null;
						IHasTypeExpression asgnExpr3 = null;
						IHasTypeExpression asgnExpr4 = null;
						if (CompilerVersions.GE_V35_9)
						{
							asgnExpr1 = this.LMBuilder.CreateHasCompatibleTypeExpression(pos, this.LMBuilder.CreateVariableReference(pos, value), this.LMBuilder.CreateSimpleType(TypeClass.T_STRING));

							asgnExpr2 = this.LMBuilder.CreateHasCompatibleTypeExpression(pos, this.LMBuilder.CreateVariableReference(pos, value), this.LMBuilder.CreateSimpleType(TypeClass.T_WSTRING));

							asgnExpr3 = this.LMBuilder.CreateHasCompatibleTypeExpression(pos, this.LMBuilder.CreateVariableReference(pos, value), this.LMBuilder.ParseType("REFERENCE TO STRING", false));

							asgnExpr4 = this.LMBuilder.CreateHasCompatibleTypeExpression(pos, this.LMBuilder.CreateVariableReference(pos, value), this.LMBuilder.ParseType("REFERENCE TO WSTRING", false));
						}
						else
						{
							asgnExpr1 = this.LMBuilder.CreateHasTypeExpression(pos, this.LMBuilder.CreateVariableReference(pos, value), this.LMBuilder.CreateSimpleType(TypeClass.T_STRING));

							asgnExpr2 = this.LMBuilder.CreateHasTypeExpression(pos, this.LMBuilder.CreateVariableReference(pos, value), this.LMBuilder.CreateSimpleType(TypeClass.T_WSTRING));

							asgnExpr3 = this.LMBuilder.CreateHasTypeExpression(pos, this.LMBuilder.CreateVariableReference(pos, value), this.LMBuilder.ParseType("REFERENCE TO STRING", false));

							asgnExpr4 = this.LMBuilder.CreateHasTypeExpression(pos, this.LMBuilder.CreateVariableReference(pos, value), this.LMBuilder.ParseType("REFERENCE TO WSTRING", false));
						}

						IExpression assignSecondPart =
							this.LMBuilder.CreatePragmaOperatorExpression(pos, Operator.OR, asgnExpr1, asgnExpr3);

						IExpression assignFirstPart =
							this.LMBuilder.CreatePragmaOperatorExpression(pos, Operator.OR, asgnExpr2, asgnExpr4);

						ifExpr = this.LMBuilder.CreatePragmaOperatorExpression(pos, Operator.OR, assignFirstPart, assignSecondPart);

						stForcedType = "STRING/WSTRING";
					}
					else
					{
						// Any other forced type is parsed as given, so before 3.5.8 "any_string"
						// is also handled here.
						IHasTypeExpression asgnExpr1 = this.LMBuilder.CreateHasTypeExpression(pos, this.LMBuilder.CreateVariableReference(pos, value), this.LMBuilder.ParseType(stForcedType, false));

						IHasTypeExpression asgnExpr2 = this.LMBuilder.CreateHasTypeExpression(pos, this.LMBuilder.CreateVariableReference(pos, value), this.LMBuilder.ParseType("REFERENCE TO " + stForcedType, false));

						ifExpr = this.LMBuilder.CreatePragmaOperatorExpression(pos, Operator.OR, asgnExpr1, asgnExpr2);
					}

					errStr = String.Format(Strings.WrongExpressionType_Error, value.ToString(), stForcedType);

					forcedTypeCheck = this.LMBuilder.CreatePragmaAssertion(pos, ifExpr, errStr);
				}

				if (PropertySupportActive(node))
				{
					if (!bUseSimpleConversionAssignment)
					{
						GeneratePropertyAwareAssignment(curAccess, value, node, pos, result);
					}
					else
					{
						GeneratePropertyAwareAssignmentWithConversion(curAccess, value, node, pos, result, nodeConvValue);
					}
				}
				else
				{
					//	no converter used for assignment!

					if (bUseSimpleConversionAssignment == false)
					{
						result.AddStatement(this.LMHelp.CreateAddressAssignStatment(curAccess.DuplicatedExpression, value, true));
					}
					else
					{
						GenerateAssignAdressForVariableWithConversion(node, ref result, pos, curAccess, nodeConvValue, value, false);
					}
				}

				// The type assertion follows the assignment in the generated sequence.
				result.AddStatement(forcedTypeCheck);
			}
			else if (!bOnlyVarAccess)
			{
				if (bUseSimpleConversionAssignment == false)
				{
					// no compile time check possible. We have to generate a temporary variable
					var tmpVar = this.AddInstanceVariable("__LAZY", node);

					// Only Int literals equal to 0 or 1 that carry no error messages are rewritten
					// as INT; a literal 2 stays as it is.
					var literalExpr = value as ILiteralExpression;

					if (literalExpr != null)
					{
						// If we assign a literal Expression of BIT or BYTE type, we want to strip the enclosing type, otherwise
						// this will lead to problems later with #pragma assertif (param HASTYPE REFERENCE TO BIT)
						if (IsNumericLiteralOfValueAndCheckMessages(1, literalExpr, true))
						{
							value = LMBuilder.CreateLiteralExpression(pos, 1L, TypeClass.T_INT);
						}
						else if (IsNumericLiteralOfValueAndCheckMessages(0, literalExpr, true))
						{
							value = LMBuilder.CreateLiteralExpression(pos, 0L, TypeClass.T_INT);
						}
					}

					result.AddStatement(LMBuilder.CreateAssignmentStatement(pos, DUP(tmpVar), DUP(value)));

					if (CompilerVersions.GE_V35_3 && PropertySupportActive(node))
					{
						GeneratePropertyAwareAssignment(curAccess, DUP(tmpVar), node, pos, result);
					}
					else
					{
						// The address of the lazy variable is taken with lazy type inference off,
						// and it is turned back on right after.
						result.AddStatement(LMBuilder.CreatePragmaStatement2(null, "lazytypeinference off"));
						result.AddStatement(this.LMHelp.CreateAddressAssignStatment(curAccess.DuplicatedExpression, tmpVar, true));
						result.AddStatement(LMBuilder.CreatePragmaStatement2(null, "lazytypeinference on"));
					}

					// The type-assign destination receives the type of the temporary variable, not
					// of the original expression.
					HandleTypeAssignment(node, tmpVar);
				}
				else
				{
					GenerateAssignAdressForVariableWithConversion(node, ref result, pos, curAccess, nodeConvValue, value, true);
				}
			}
			else
			{
				result.AddStatement(
					GetCompilerMessagePrecomp("OnlyVariableAllowed_Error", true, false, node));
			}

			return result;
		}
		
		private void GenerateAssignAdressForVariableWithConversion(IBasicTypeNode node, ref ISequenceStatement result, IExprementPosition position, LazyDuplicateExpression curAccess,
			IVariableWithConversion nodeConvValue, IExpression value, Boolean bNeedLazyVar)
		{
			// For read-only conversions the converted REAL is stored in an instance variable and
			// the element gets that variable's address, without the extension structures below.
			if ( node.Attributes.HasAttribute ("UnitConversionReadOnly") )
			{
				// Read-only access: the converted value is stored in a REAL instance variable
				// whose address is assigned to the element variable.
				ISequenceStatement readOnlyBlk = this.LMHelp.CreateSequenceStatement();
				IExpression instvarreal = AddInstanceVariable("REAL", node);
				IExpression expressConvert = CreateUnitConversionUsingExpression(nodeConvValue, node);
				readOnlyBlk.AddStatement(this.LMBuilder.CreateAssignmentStatement(null, this.DUP(instvarreal), expressConvert));

				readOnlyBlk.AddStatement(this.LMHelp.CreateAddressAssignStatment(curAccess.DuplicatedExpression, instvarreal, false));

				result.AddStatement(readOnlyBlk);

				HandleTypeAssignment(node, instvarreal);

				return;
			}

			// STEP 0: Generate version control
			IExpression VariableExtension   = AddInstanceVariable("VisuElems.PointerVarExtension",  node);
			// Each conversion node gets its own PointerVarExtension and ExtensionData instance
			// variables.
			IExpression VariableExtensionData = AddInstanceVariable("VisuElems.ExtensionData",  node);

			ISequenceStatement2 xBlk = this.LMHelp.CreateSequenceStatement();

			// <-- Begin to check version
			IExpression VisuElemsVersion = 
				this.LMBuilder.CreateDefinedExpression(null, 
					this.LMBuilder.CreateVariableReference(null, this.LMBuilder.ParseExpression("VisuElems._VISUELEMBASE_VERSION_LARGEROREQUAL_3_5_4_0_")));

			// The generated code stops with an error if the VisuElems version define is missing.
			VisuElemsVersion = this.LMBuilder.CreatePragmaOperatorExpression(null, Operator.NOT, VisuElemsVersion, null);

			IStatement msgVerBroken = LMHelp.CreateMessageStatement(Strings.VisuProfileTooOldForConversion, Severity.Error, true);

			IStatement ifVersionBroke = this.LMBuilder.CreatePragmaIfStatement(null, DUP(VisuElemsVersion), 
				this.LMHelp.CreateSequenceStatement(msgVerBroken),
				null);

			xBlk.AddStatement(ifVersionBroke);
			// <-- END to check version


			// STEP 1: Generate Conversion Scheme
			// Need to initialize ExtensionData.ConversionData for write access to Outputs

			IVariableExpression ConversionData = this.LMHelp.CreateVarExpr("ConversionData");
			ICompoAccessExpression VariableExtDataConvData = this.LMHelp.Builder.CreateCompoAccessExpression(position, VariableExtensionData, ConversionData);
			xBlk.AddStatement(
				this.LMHelp.Builder.CreateAssignmentStatement(position,
								VariableExtDataConvData,
								this.LMHelp.CreateVarExpr(nodeConvValue.Conversion)
								)
			);


			// STEP 2: Generate/Forward PLC data address to variable extension interface

			IExpression instvarLazy = null;

			// Non-variable values are first stored in a lazy variable whose address goes into
			// pVar; variable values have their address forwarded directly.
			if (bNeedLazyVar)
			{
				instvarLazy = AddInstanceVariable("__LAZY",  node);

				xBlk.AddStatement(
					LMBuilder.CreateAssignmentStatement(position, DUP(instvarLazy), DUP(value) ));

				// generate type disabling, because magic system variable access would lead to syntax errors
				xBlk.AddStatement(LMBuilder.CreatePragmaStatement2 (null, "lazytypeinference off") );

				IVariableExpression _pVar   = this.LMHelp.CreateVarExpr("pVar");
				ICompoAccessExpression VariableExtPVar = this.LMHelp.Builder.CreateCompoAccessExpression(position, VariableExtension, _pVar);

				xBlk.AddStatement(this.LMHelp.CreateAddressAssignStatment(VariableExtPVar, instvarLazy, false ) );

				xBlk.AddStatement(LMBuilder.CreatePragmaStatement2 (null, "lazytypeinference on") );
			}
			else // Forward node 1:1 => out only
			{
				IVariableExpression _pVar   = this.LMHelp.CreateVarExpr("pVar");
				ICompoAccessExpression VariableExtPVar = this.LMHelp.Builder.CreateCompoAccessExpression(position, VariableExtension, _pVar);
				xBlk.AddStatement(this.LMHelp.CreateAddressAssignStatment(VariableExtPVar, value, true ) );
			}

			// STEP 2.1: Prepare casting extension from base => derived
			IVariableExpression _typeExt   = this.LMHelp.CreateVarExpr("typeExtension");
			ICompoAccessExpression VariableExtTypeExtension = 
				this.LMHelp.Builder.CreateCompoAccessExpression(position, VariableExtension,  _typeExt);

			IExpression castSource = this.LMBuilder.CreateCompoAccessExpression(position, this.LMHelp.CreateVarExpr("VisuElems"),this.LMHelp.CreateVarExpr("VisuEnumVarExtensionType"));
			IVariableExpression _conv = this.LMHelp.CreateVarExpr("Conversion");
			ICompoAccessExpression VariableExtConversion = this.LMHelp.Builder.CreateCompoAccessExpression(position, castSource,  _conv);

			// The extension type is set to the Conversion enum value, so the extension is read as
			// a conversion extension.
			xBlk.AddStatement(
				this.LMHelp.Builder.CreateAssignmentStatement(position,
							VariableExtTypeExtension,
							VariableExtConversion
							)
			);

			// STEP 2.2: Write plcValue back
			IVariableExpression _data   = this.LMHelp.CreateVarExpr("data");
			ICompoAccessExpression VariableExtData = this.LMHelp.Builder.CreateCompoAccessExpression(position, VariableExtension, _data);

			xBlk.AddStatement(
				this.LMHelp.Builder.CreateAssignmentStatement(position,
							VariableExtData,
							VariableExtensionData
							)
			);


			// STEP 3: Forward extension as PVarExtension, because InstanceCallBack will interpret it correctly, otherwise
			// C-Code will forward directly to plc variable which is not detectable at all by visu/blob
			xBlk.AddStatement(this.LMHelp.CreateAddressAssignStatment(curAccess.DuplicatedExpression, VariableExtension, false )  );

			// Generate final sequence 
			result.AddStatement(xBlk);

			// The type assignment uses the lazy variable when there is one, otherwise the original
			// value.
			if (bNeedLazyVar)
			{
				this.HandleTypeAssignmentForVariableWithConversion(node, instvarLazy);
			}
			else
			{
				this.HandleTypeAssignmentForVariableWithConversion(node, value);
			}
		}

		private void HandleTypeAssignmentForVariableWithConversion(IBasicTypeNode node, IExpression value)
		{
			//	Check input parameter
			if (value == null) { return; }

			// Works like HandleTypeAssignment, but always converts to DWORD and ORs in
			// VAR_EXTENSION_CONVERSION.
			if (!Utilities.NodeHasOldAttribute(node, CommonAttributes.TypeAssignSource, "TypeAssignSource")) { return; }

			string strTarget = node.Attributes.GetAttributeValue("TypeAssignSource");

			if (strTarget.Length == 0)
			{
				AddCompilerMessage("TypeAssignmentAttributeNoValue_Warning", false, node, node.Name);
				return;
			}

			IBasicTypeNode btnToAssign = FindBasicTypeNodeByAssignDest(node, strTarget, "TypeAssignDest");

			if (btnToAssign == null)
			{
				AddCompilerMessage("TypeAssignmentDestinationNotFound_Warning", false, node, strTarget, node.Name);
				return;
			}

			IExpression sysVarVal = this.LMBuilder.CreateOperatorExpression(NodePosition(btnToAssign), Operator.SYSVAR_GET_LAZY, this.DUP(value));

			if (btnToAssign.Attributes.HasAttribute("TypeAssignUseSystemTypeClass"))
			{
				btnToAssign.Value = sysVarVal;
				return;
			}

			IConversionExpression visuType = this.LMBuilder.CreateConversionExpression(null, TypeClass.T_INT, TypeClass.T_DWORD,
				LMHelp.CreateFunctionCallExpression(this._context.Identifiers.Visu_FctGetVisuType, sysVarVal));

			IExpression visuConstants = this.LMBuilder.CreateCompoAccessExpression(null, LMHelp.CreateVarExpr("VisuElems"), LMHelp.CreateVarExpr("Visu_Constants"));
			ICompoAccessExpression conversionFlag = this.LMHelp.Builder.CreateCompoAccessExpression(null, visuConstants, LMHelp.CreateVarExpr("VAR_EXTENSION_CONVERSION"));

			btnToAssign.Value = this.LMHelp.Builder.CreateOperatorExpression(null, Operator.OR, visuType, conversionFlag);
		}

		private void GeneratePropertyAwareAssignment(LazyDuplicateExpression assignDestination, IExpression value, IBasicTypeNode node, IExprementPosition position, ISequenceStatement result)
		{
			Debug.Assert(assignDestination != null, "assignDestination != null");
			Debug.Assert(value != null, "value != null");
			Debug.Assert(node != null, "node != null");
			Debug.Assert(position != null, "position != null");
			Debug.Assert(result != null, "result != null");

			IExpression infoVar = AddInstanceVariable("__LAZY", node);

			// PROPERTYINFO fills the info variable from the value, and the element is given the
			// info variable's address instead of the value's.
			IExpression propertyInfo = this.LMBuilder.CreateOperatorExpression(position, Operator.PROPERTYINFO, this.DUP(value), infoVar);
			result.AddStatement(this.LMBuilder.CreateExpressionStatement(propertyInfo));

			// Recorded so a later bit-offset node can shift the info variable's pVarAdr field.
			this._dictPropertyAssignedNodes2infovar[node] = infoVar;

			result.AddStatement(this.LMHelp.CreateAddressAssignStatment(assignDestination.DuplicatedExpression, infoVar, true));
		}

		private void GeneratePropertyAwareAssignmentWithConversion(LazyDuplicateExpression assignDestination, IExpression value, IBasicTypeNode node, IExprementPosition position, ISequenceStatement result, IVariableWithConversion nodeConvValue)
		{
			Debug.Assert(assignDestination != null, "assignDestination != null");
			Debug.Assert(value != null, "value != null");
			Debug.Assert(node != null, "node != null");
			Debug.Assert(position != null, "position != null");
			Debug.Assert(result != null, "result != null");

			// For read-only conversions the converted REAL is passed through PROPERTYINFO in the
			// same way.
			if (node.Attributes.HasAttribute("UnitConversionReadOnly"))
			{
				IExpression infoVar = AddInstanceVariable("__LAZY", node);
				IExpression instvarreal = AddInstanceVariable("REAL", node);
				IExpression expressConvert = CreateUnitConversionUsingExpression(nodeConvValue, node);

				result.AddStatement(this.LMBuilder.CreateAssignmentStatement(null, this.DUP(instvarreal), expressConvert));

				IExpression propertyInfo = this.LMBuilder.CreateOperatorExpression(position, Operator.PROPERTYINFO, instvarreal, infoVar);
				result.AddStatement(this.LMBuilder.CreateExpressionStatement(propertyInfo));

				this._dictPropertyAssignedNodes2infovar[node] = infoVar;

				result.AddStatement(this.LMHelp.CreateAddressAssignStatment(assignDestination.DuplicatedExpression, infoVar, true));

				HandleTypeAssignment(node, instvarreal);
			}
		}

		private IExpression CreateUnitConversionUsingExpression(IVariableWithConversion nodeConvValue, IBasicTypeNode node)
		{
			string sConversionPosPragma = string.Empty;
			string sVariablePosPragma = string.Empty;

			long position = this.NodePositionLazy(node).Position;
			if (position != 0)
			{
				VisualSourcePosition sourcePos = new VisualSourcePosition(position);
				sVariablePosPragma = sourcePos.PositionPragma;
				sourcePos.IsSubValueConversion = true;
				sConversionPosPragma = sourcePos.PositionPragma;
			}

			// With conversion UC1, variable x and no position this gives
			// UC1.Convert(ANY_TO_REAL(x)).
			string conversionExpression = String.Format("{0}{1}.Convert(ANY_TO_REAL({2}{3}))",
				sConversionPosPragma, nodeConvValue.Conversion, sVariablePosPragma, nodeConvValue.Variable);

			return this.LMBuilder.ParseExpression(conversionExpression);
		}

		private static bool PropertySupportActive(ITypeNode node)
		{
			Debug.Assert(node != null, "node != null");

			IVisualizationProfile3 profile = APEnvironment.VisualizationProfileMgr.ActiveProfile as IVisualizationProfile3;

			// Needs profile language model 2.0 or later, the general property-support option and
			// the OptionalPropertyAssign attribute on the node.
			return profile != null &&
				profile.ProfileInfo2.LanguageModelVersionInfo.GE(2, 0) &&
				VisualOptionsWatcher.Singleton.GeneralPropertySupport &&
				node.Attributes.HasAttribute("OptionalPropertyAssign");
		}

		private void HandleTypeAssignment(IBasicTypeNode node, IExpression value)
		{
			//	Check input parameter
			if (value == null) { return; }

			// Writes a new Value into the destination node, which lies after the source in
			// traversal order, so it is used when that node is visited.
			if (!Utilities.NodeHasOldAttribute(node, CommonAttributes.TypeAssignSource, "TypeAssignSource")) { return; }

			string strTarget = node.Attributes.GetAttributeValue("TypeAssignSource");

			if (strTarget.Length == 0)
			{
				AddCompilerMessage("TypeAssignmentAttributeNoValue_Warning", false, node, node.Name);
				return;
			}

			IBasicTypeNode btnToAssign = FindBasicTypeNodeByAssignDest(node, strTarget, "TypeAssignDest");

			if (btnToAssign == null)
			{
				AddCompilerMessage("TypeAssignmentDestinationNotFound_Warning", false, node, strTarget, node.Name);
				return;
			}

			IExpression sysVarVal = this.LMBuilder.CreateOperatorExpression(NodePosition(btnToAssign), Operator.SYSVAR_GET_LAZY, this.DUP(value));

			// TypeAssignUseSystemTypeClass stores the raw system type value; otherwise the visu
			// type function is applied, and from 3.5.2 its result is converted from INT to DWORD.
			if (btnToAssign.Attributes.HasAttribute("TypeAssignUseSystemTypeClass"))
			{
				btnToAssign.Value = sysVarVal;
				return;
			}

			if (CompilerVersions.GE_V35_2)
			{
				btnToAssign.Value = this.LMBuilder.CreateConversionExpression(null, TypeClass.T_INT, TypeClass.T_DWORD,
					LMHelp.CreateFunctionCallExpression(this._context.Identifiers.Visu_FctGetVisuType, sysVarVal)
					);
				return;
			}

			btnToAssign.Value = LMHelp.CreateFunctionCallExpression(this._context.Identifiers.Visu_FctGetVisuType, sysVarVal);
		}

		private void HandleSizeAssignment(IBasicTypeNode node, IExpression value)
		{
			//	Check input parameter
			if (value == null) { return; }

			if (!Utilities.NodeHasOldAttribute(node, CommonAttributes.SizeAssignSource, "SizeAssignSource")) { return; }

			string strTarget = node.Attributes.GetAttributeValue("SizeAssignSource");

			if (strTarget.Length == 0)
			{
				AddCompilerMessage("SizeAssignmentAttributeNoValue_Warning", false, node, node.Name);
				return;
			}

			IBasicTypeNode btnToAssign = FindBasicTypeNodeByAssignDest(node, strTarget, "SizeAssignDest");

			if (btnToAssign == null)
			{
				AddCompilerMessage("SizeAssignmentDestinationNotFound_Warning", false, node, strTarget, node.Name);
				return;
			}

			// The destination gets SIZEOF of the source value, positioned at the source node.
			btnToAssign.Value = this.LMHelp.Builder.CreateOperatorExpression(NodePosition(node), Operator.SIZEOF, value);
		}

		/// <summary>
		/// Searches the siblings after the source, checking basic siblings directly and searching
		/// other siblings' subtrees, then repeats one level up; it returns null at the root.
		/// </summary>
		private IBasicTypeNode FindBasicTypeNodeByAssignDest(ITypeNode nodeSource, string stTypeAssignDest, string stAttribute)
		{
			ITypeNode parent = nodeSource.Parent;
			if (parent == null)
			{
				return null;
			}

			bool bSourceNodeFound = false;
			foreach (ITypeNode child in parent)
			{
				if (!bSourceNodeFound)
				{
					if ((object)nodeSource == (object)child)
					{
						bSourceNodeFound = true;
					}
				}
				else if (child is IBasicTypeNode)
				{
					if (!IsBasicTypeNodeWithAssignDest(child, stTypeAssignDest, stAttribute))
					{
						continue;
					}
					return (IBasicTypeNode)child;
				}
				else
				{
					IBasicTypeNode tmp = FindBasicTypeNodeByAssignDestInSubtree(child, stTypeAssignDest, stAttribute);
					if (tmp != null)
					{
						return tmp;
					}
				}
			}

			// not found, search FB next level
			return FindBasicTypeNodeByAssignDest(parent, stTypeAssignDest, stAttribute);
		}

		/// <summary>
		/// Depth-first, preorder search: each node is tested before its descendants.
		/// </summary>
		private IBasicTypeNode FindBasicTypeNodeByAssignDestInSubtree(ITypeNode tnSubtree, string stAssignDest, string stAttribute)
		{
			foreach (ITypeNode tn in tnSubtree)
			{
				if (IsBasicTypeNodeWithAssignDest(tn, stAssignDest, stAttribute))
				{
					return (IBasicTypeNode)tn;
				}

				IBasicTypeNode btnFound = FindBasicTypeNodeByAssignDestInSubtree(tn, stAssignDest, stAttribute);
				if (btnFound != null)
				{
					return btnFound;
				}
			}
			return null;
		}

		private IStructuredTypeNode FindStructuredTypeNodeByAssignDest(ITypeNode nodeSource, string stTypeAssignDest, string stAttribute)
		{
			ITypeNode parent = nodeSource.Parent;
			if (parent == null)
			{
				return null;
			}

			bool bSourceNodeFound = false;
			foreach (ITypeNode child in parent)
			{
				if (!bSourceNodeFound)
				{
					if ((object)nodeSource == (object)child)
					{
						bSourceNodeFound = true;
					}
				}
				else if (child is IStructuredTypeNode)
				{
					// A structured sibling that does not match is skipped without searching inside
					// it, while non-structured siblings are searched.
					if (!IsStructuredTypeNodeWithAssignDest(child, stTypeAssignDest, stAttribute))
					{
						continue;
					}
					return (IStructuredTypeNode)child;
				}
				else
				{
					IStructuredTypeNode tmp = FindStructuredTypeNodeByAssignDestInSubtree(child, stTypeAssignDest, stAttribute);
					if (tmp != null)
					{
						return tmp;
					}
				}
			}

			// not found, search FB next level
			return FindStructuredTypeNodeByAssignDest(parent, stTypeAssignDest, stAttribute);
		}

		private IStructuredTypeNode FindStructuredTypeNodeByAssignDestInSubtree(ITypeNode tnSubtree, string stAssignDest, string stAttribute)
		{
			foreach (ITypeNode tn in tnSubtree)
			{
				if (IsStructuredTypeNodeWithAssignDest(tn, stAssignDest, stAttribute))
				{
					return (IStructuredTypeNode)tn;
				}

				IStructuredTypeNode styFound = FindStructuredTypeNodeByAssignDestInSubtree(tn, stAssignDest, stAttribute);
				if (styFound != null)
				{
					return styFound;
				}
			}
			return null;
		}

		private bool IsStructuredTypeNodeWithAssignDest(ITypeNode tn, string stAssignDest, string stAttribute)
		{
			if (!(tn is IStructuredTypeNode))
			{
				return false;
			}
			// Only AssignConversionDest is supported, compared case-sensitively with the attribute
			// value.
			if (stAttribute == "AssignConversionDest")	// can only have one target !
			{
				return (string.Compare(tn.Attributes.GetAttributeValue("AssignConversionDest"), stAssignDest) == 0);
			}
			return false;
		}

		private bool IsBasicTypeNodeWithAssignDest(ITypeNode tn, string stAssignDest, string stAttribute)
		{
			if (!(tn is IBasicTypeNode))
			{
				return false;
			}

			// A node matches only if it has the requested attribute and its value equals the
			// target exactly.
			if (stAttribute == "TypeAssignDest")
			{
				if (!Utilities.NodeHasOldAttribute(tn, CommonAttributes.TypeAssignDest, "TypeAssignDest"))
				{
					return false;
				}

				return (string.Compare(tn.Attributes.GetAttributeValue("TypeAssignDest"), stAssignDest) == 0);
			}

			if (stAttribute == "SizeAssignDest")
			{
				if (!Utilities.NodeHasOldAttribute(tn, CommonAttributes.SizeAssignDest, "SizeAssignDest"))
				{
					return false;
				}

				return (string.Compare(tn.Attributes.GetAttributeValue("SizeAssignDest"), stAssignDest) == 0);
			}

			return false;
		}

		/// <summary>
		/// Used only to generate compiler messages for TypeAssign attributes. They wont arise up from elem-files on client side!
		/// </summary>
		/// <param name="resource">message ressource</param>
		/// <param name="error">error message or warning?</param>
		/// <param name="node">node to add message and position for</param>
		/// <param name="data">statement input variables</param>
		private void AddCompilerMessage(string resource, bool error, ITypeNode node, params object[] data)
		{
			// Routed through AddStatement, so messages below omitted columns or unselected columns
			// are dropped like any other statement.
			AddStatement(GetCompilerMessagePrecomp(resource, error, false, node, data), node);
		}

		/// <summary>
		/// Uses "template" to build an error-message and return a corresponding statement.
		/// </summary>
		/// <param name="resource">The compileridentifier of the message template.</param>
		/// <param name="error">If true the "template" will generate an error, else a warning.</param>
		/// <param name="node">Determines the source position in the visu code which will be given in the message. If null 0 will be used as position in visu code.</param>
		/// <param name="data">Data to substitute in the "template".</param>
		/// <returns></returns>
		private IStatement GetCompilerMessagePrecomp(string resource, bool error, bool showPrecompile, ITypeNode node, params object[] data)
		{
			IEngine engine = APEnvironment.Engine;

			// The template is read from the Strings resources by name and filled with the data
			// values in String.Format order.
			String template = engine.ResourceManager.GetString(typeof(Strings), resource);

			Debug.Assert(template != null, "template != null");
			
			String text = String.Format(template, data);

			IExprementPosition position = NodePosition(node);

			IStatement resultMsg;

			// Every call in this class passes false for showPrecompile, so the message flag is
			// always true; with no node position, position 0 is used.
			long pos = position != null ? position.Position : 0;
			resultMsg = this.LMHelp.CreateMessageStatement(text, error ? Severity.Error : Severity.Warning, pos, !showPrecompile);

			return resultMsg;
		}

		#endregion

		#region Nested types

		/// <summary>
		/// Collects the interface assignments of all visualizations which may be shown in a frame
		/// and generates a CASE statement selecting them by the current visu index.
		/// </summary>
		private class FrameInterfaceAssignmentCaseGenerator
		{
			private CodeGenContext _context;
			private IExpression _instance;
			private IExpression _frameVisuIndex;
			private IExpression _clientData;
			/// <summary>
			/// Keeps the order of first registration, which sets the case label numbers.
			/// </summary>
			private List<String> _visuRefs = new List<String>();
			/// <summary>
			/// Keys ignore case, so instance names that differ only in case share one case.
			/// </summary>
			private Dictionary<String, List<IStatement>> _visuRefExpressions = new Dictionary<String, List<IStatement>>(StringComparer.OrdinalIgnoreCase);

			public FrameInterfaceAssignmentCaseGenerator(CodeGenContext context, IExpression instance, IExpression frameVisuIndex, IExpression clientData)
			{
				_context = context;
				_instance = instance;
				_frameVisuIndex = frameVisuIndex;
				_clientData = clientData;
			}

			private ILanguageModelBuilder3 LMBuilder
			{
				get { return LMHelp.Builder; }
			}

			private LanguageModelHelper LMHelp
			{
				get { return _context.LMHelp; }
			}

			public void AddCaseStatement(String instInfo, IStatement stmt)
			{
				List<IStatement> statements;
				// The first statement for an instance registers it; later ones are added to its
				// list.
				if (!_visuRefExpressions.TryGetValue(instInfo, out statements))
				{
					statements = new List<IStatement>();
					_visuRefExpressions[instInfo] = statements;
					_visuRefs.Add(instInfo);
				}

				statements.Add(stmt);
			}

			/// <summary>
			/// For instances A and B this builds frameVisuIndex :=
			/// instance.GetVisuIndex(clientData) followed by CASE frameVisuIndex OF 0: A's
			/// statements; 1: B's statements.
			/// </summary>
			public ISequenceStatement2 GenerateCaseStatement()
			{
				// With nothing registered, no CASE is produced and the caller adds nothing.
				if (_visuRefs.Count == 0)
				{
					return null;
				}

				List<ICase> cases = new List<ICase>();
				int nVisuIndex = 0;

				foreach (String visuRef in _visuRefs)
				{
					List<IStatement> statements;
					if (_visuRefExpressions.TryGetValue(visuRef, out statements))
					{
						ISequenceStatement2 caseBody = LMHelp.CreateSequenceStatement(statements.ToArray());

						List<IExpression> labels = new List<IExpression>();
						labels.Add(LMBuilder.CreateLiteralExpression(null, (long)nVisuIndex));

						ICaseLabelStatement caseLabel = LMBuilder.CreateCaseLabelStatement(null, labels);
						cases.Add(LMBuilder.CreateCase(caseLabel, caseBody));

						nVisuIndex++;
					}
				}

				IExpression getVisuIndex = LMHelp.CreateMethodCallExpression(LMHelp.Duplicate(_instance), "GetVisuIndex", LMHelp.Duplicate(_clientData));
				IStatement assignVisuIndex = LMBuilder.CreateAssignmentStatement(null, LMHelp.Duplicate(_frameVisuIndex), getVisuIndex);
				IStatement caseStatement = LMBuilder.CreateCaseStatement(null, LMHelp.Duplicate(_frameVisuIndex), cases, null);

				return LMHelp.CreateSequenceStatement(assignVisuIndex, caseStatement);
			}
		}

		private interface ISelectableStructuredTypeNode
		{
			/// <summary>
			/// An entry suppresses statements only when it is selectable and not selected.
			/// </summary>
			bool Selectable { get; }

			bool Selected { get; }

			string CompletePath { get; }
		}

		private class SelectableStructuredTypeNode : ISelectableStructuredTypeNode
		{
			private bool _bSelected;
			private string _stCompletePath;

			internal SelectableStructuredTypeNode(IStructuredTypeNode structuredTypeNode, bool bSelected)
			{
				_bSelected = bSelected;
				_stCompletePath = structuredTypeNode.CompletePath;
			}

			public bool Selectable
			{
				get { return true; }
			}

			public bool Selected
			{
				get { return _bSelected; }
			}

			public string CompletePath
			{
				get { return _stCompletePath; }
			}
		}

		private class NormalStructuredTypeNode : ISelectableStructuredTypeNode
		{
			private string _stCompletePath;

			internal NormalStructuredTypeNode(IStructuredTypeNode structuredTypeNode)
			{
				_stCompletePath = structuredTypeNode.CompletePath;
			}

			public bool Selectable
			{
				get { return false; }
			}

			/// <summary>
			/// A plain structure reports itself as selected and not selectable, so it never
			/// suppresses anything.
			/// </summary>
			public bool Selected
			{
				get { return true; }
			}

			public string CompletePath
			{
				get { return _stCompletePath; }
			}
		}

		/// <summary>
		/// Keeps track of the structured type nodes currently visited, so that assignments
		/// below unselected selectable nodes (e.g. table columns) can be suppressed.
		/// </summary>
		private class SelectableStructuredTypeNodeStack
		{
			private bool _bElementHasSelectableStructuredTypeNodes;
			private Stack<ISelectableStructuredTypeNode> _selectedStack;

			internal SelectableStructuredTypeNodeStack(bool bElementHasSelectableStructuredTypeNodes)
			{
				// For other elements no stack is created, every push and pop does nothing, and
				// WithinSelectableStructuredTypeNode is always true.
				_bElementHasSelectableStructuredTypeNodes = bElementHasSelectableStructuredTypeNodes;

				if (bElementHasSelectableStructuredTypeNodes)
				{
					_selectedStack = new Stack<ISelectableStructuredTypeNode>();
				}
			}

			internal void PushSelectableAndSelectedStructuredTypeNode(IStructuredTypeNode structuredTypeNode, bool bSelected)
			{
				if (_bElementHasSelectableStructuredTypeNodes)
				{
					_selectedStack.Push(new SelectableStructuredTypeNode(structuredTypeNode, bSelected));
				}
			}

			internal void PushNormalStructuredTypeNode(IStructuredTypeNode structuredTypeNode)
			{
				if (_bElementHasSelectableStructuredTypeNodes)
				{
					_selectedStack.Push(new NormalStructuredTypeNode(structuredTypeNode));
				}
			}

			internal void Pop()
			{
				if (_bElementHasSelectableStructuredTypeNodes)
				{
					_selectedStack.Pop();
				}
			}

			internal bool WithinSelectableStructuredTypeNode
			{
				get
				{
					if (_bElementHasSelectableStructuredTypeNodes)
					{
						// Checks every open structure, so one unselected column anywhere up the
						// chain suppresses the statement.
						foreach (ISelectableStructuredTypeNode entry in _selectedStack)
						{
							if (entry.Selectable && !entry.Selected)
							{
								return false;
							}
						}
					}

					return true;
				}
			}
		}

		/// <summary>
		/// Stack of expressions describing the access path to the currently visited type node.
		/// </summary>
		[DebuggerDisplay("InstancePathStack: {Empty ? \"Empty!\" : Peek().ToString()}")]
		private class InstancePathStack
		{
			private LanguageModelHelper _lmHelp;
			private Stack<IExpression> _exprStack = new Stack<IExpression>();
			/// <summary>
			/// Runs alongside the expression stack; each flag says whether the next PushVariable on
			/// top of that entry repeats the expression instead of adding a member access.
			/// </summary>
			private Stack<bool> _ignoreVarStack = new Stack<bool>();

			internal InstancePathStack(IExpression expr, LanguageModelHelper lmHelp)
			{
				Debug.Assert(expr != null, "expr != null");
				Debug.Assert(lmHelp != null, "lmHelp != null");

				// Push does not use _lmHelp, so setting it afterwards is fine.
				Push(expr, false);
				_lmHelp = lmHelp;
			}

			internal void PushVariable(string varName)
			{
				Debug.Assert(!string.IsNullOrEmpty(varName), "!string.IsNullOrEmpty(varName)");

				// Checked before IgnoreVar, because peeking an empty flag stack would throw.
				if (_exprStack.Count == 0)
				{
					Push(_lmHelp.CreateVarExpr(varName), false);
				}
				else if (IgnoreVar)
				{
					Push(PeekExpression(), false);
				}
				else
				{
					Push(_lmHelp.Builder.CreateCompoAccessExpression(null, PeekExpression(), _lmHelp.CreateVarExpr(varName)), false);
				}
			}

			internal void PushDeref()
			{
				Debug.Assert(_exprStack.Count > 0, "_exprStack.Count > 0");

				Push(_lmHelp.Builder.CreateDeRefAccessExpression(null, PeekExpression()), false);
			}

			/// <summary>
			/// Pops the top, pushes an index access on the entry below it with the popped entry's
			/// flag, then pushes a copy; the net growth is one entry.
			/// </summary>
			internal void PushIndexAccessForceOverWriteLast(IExpression index)
			{
				bool bIgnoreNext = IgnoreVar;
				Pop();
				PushIndexAccess(index, bIgnoreNext);
				Push(PeekExpression(), false);
			}

			internal void PushArrayAccessIgnoreInner(IExpression index)
			{
				PushIndexAccess(index, true);
			}

			private void PushIndexAccess(IExpression index, bool ignoreNext)
			{
				Debug.Assert(index != null, "index != null");
				Debug.Assert(_exprStack.Count > 0, "_exprStack.Count > 0");

				Push(_lmHelp.Builder.CreateIndexAccessExpression(null, PeekExpression(), index), ignoreNext);
			}

			internal LazyDuplicateExpression Pop()
			{
				Debug.Assert(_exprStack.Count > 0, "_exprStack.Count > 0");

				_ignoreVarStack.Pop();
				// The returned wrapper also receives the helper, which it uses when its expression
				// is duplicated.
				return new LazyDuplicateExpression(_exprStack.Pop(), _lmHelp);
			}

			internal LazyDuplicateExpression Peek()
			{
				return new LazyDuplicateExpression(PeekExpression(), _lmHelp);
			}

			internal IExpression CombinedVariableAccess(string varName)
			{
				Debug.Assert(_exprStack.Count > 0, "_exprStack.Count > 0");
				Debug.Assert(varName != null, "var != null");

				// Builds <top>.<varName> without changing the stack.
				return _lmHelp.Builder.CreateCompoAccessExpression(null, PeekExpression(), _lmHelp.CreateVarExpr(varName));
			}

			private IExpression PeekExpression()
			{
				Debug.Assert(_exprStack.Count > 0, "_exprStack.Count > 0");

				return _exprStack.Peek();
			}

			internal bool Empty
			{
				get { return _exprStack.Count == 0; }
			}

			internal int Count
			{
				get { return _exprStack.Count; }
			}

			private bool IgnoreVar
			{
				get { return _ignoreVarStack.Peek(); }
			}

			private void Push(IExpression expr, bool ignoreNext)
			{
				_exprStack.Push(expr);
				_ignoreVarStack.Push(ignoreNext);
			}
		}

		/// <summary>
		/// Tells whether code is currently generated for the init or the update method.
		/// </summary>
		private class AssignFunctionHelper
		{
			private bool _bInit;
			private Stack _LocationStack = new Stack();

			public AssignFunctionHelper(bool bInit)
			{
				_bInit = bInit;
			}

			public void PushUpdate()
			{
				_LocationStack.Push(AssignLocation.UPDATE);
			}

			public void PopUpdate()
			{
				Debug.Assert(_LocationStack.Count > 0 && (AssignLocation)_LocationStack.Peek() == AssignLocation.UPDATE, "Invalid call to this method, check the caller");

				_LocationStack.Pop();
			}

			/// <summary>
			/// Init is true only in the init method outside any animation; inside an animation in
			/// the init method, Init and Update are both false and only InitMethod stays true.
			/// </summary>
			public bool Init
			{
				get { return _LocationStack.Count == 0 && _bInit; }
			}

			public bool Update
			{
				// Update is true only in the update method while an animation marker is pushed.
				get { return !_bInit && _LocationStack.Count > 0 && (AssignLocation)_LocationStack.Peek() == AssignLocation.UPDATE; }
			}

			public bool InitMethod
			{
				get { return _bInit; }
			}

			public bool UpdateMethod
			{
				get { return !_bInit; }
			}

			private enum AssignLocation
			{
				/// <summary>
				/// UPDATE is the only value ever pushed; PopUpdate asserts that it is on top.
				/// </summary>
				UPDATE = 0,
			}
		}

		#endregion
	}
}
