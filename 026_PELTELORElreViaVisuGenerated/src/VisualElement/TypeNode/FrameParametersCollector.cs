/*
 * Gathers parameter assignments for visualizations referenced from a type node tree, and turns
 * basic node values into update assignments. FrameParametersCollector walks one visualization node
 * as a visitor. It descends through container nodes and records an assignment for each basic leaf
 * that is flagged or named like an interface variable. TypeNodeCollectorComplete extends
 * TypeNodeCollector. For each child of a visualization array it finds the referenced
 * visualization, creates an array element, runs a fresh FrameParametersCollector and hands the
 * resulting parameters to a delegate. It also chooses the kind of update assignment per value and
 * applies special handling for init providers, colors, fonts and image ids. Initialize must run
 * before collection; BeforeCollection and AfterCollection bracket each pass and share the
 * init-provider and dynamic-array state.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisuGenerated.Assignments;
using PELTELOR.ElreVia.VisuGenerated.Visualisation;

namespace PELTELOR.ElreVia.VisuGenerated.VisualElement.TypeNode
{
	using IVisualizationData = PELTELOR.ElreVia.VisuGenerated.IVisualizationData;

	#region FrameParametersCollector
	/// <summary>
	/// Visitor whose state is filled per CollectAssignments call. That method creates the list the
	/// visits append to, so it must run before any visit.
	/// </summary>
	internal sealed class FrameParametersCollector : ITypeNodeVisitor
	{
		#region Fields
		/// <summary>
		/// Set by CollectAssignments together with _gdVisualObject; both identify the object that
		/// InterfaceVariables loads.
		/// </summary>
		private int _iVisuContainingProjectHandle = -1;
		private Guid _gdVisualObject = Guid.Empty;
		private List<FrameParameterAssignment> _assignments;
		private IVisuMessageManager _messageManager;
		private long _lSourcePosition;
		private IVisualisationIEC _referencedVisualization;
		/// <summary>
		/// Loaded on first use by InterfaceVariables and reused by later visits of this instance.
		/// </summary>
		private IVisualInterfaceVariable[] _interfaceVars;
		private VisualizationData _visualizationData;
		#endregion
		
		#region ctor
		/// <summary>
		/// Only visualizationData is checked for null; the message manager and source position are
		/// stored as given and used for every error this collector reports.
		/// </summary>
		internal FrameParametersCollector(long lSourcePosition, IVisuMessageManager messageManager, VisualizationData visualizationData)
		{
			if (visualizationData == null)
				throw new ArgumentNullException("visualizationData");
			_lSourcePosition = lSourcePosition;
			_messageManager = messageManager;
			_visualizationData = visualizationData;
		}
		#endregion
		#region ITypeNodeVisitor Members
		public void visit(IStructuredTypeNode node)
		{
			TraverseChilds(node);
		}

		public void visit(IArrayTypeNode node)
		{
			TraverseChilds(node);
		}

		public void visit(IPointerTypeNode node)
		{
			TraverseChilds(node);
		}

		/// <summary>
		/// Only IBasicTypeNode2 leaves can become assignments. A leaf qualifies through one of
		/// three flags, or when its name matches an interface variable case-insensitively, e.g.
		/// node "Color" against variable "COLOR". A qualifying leaf with an empty value yields an
		/// error instead of an assignment.
		/// </summary>
		public void visit(IBasicTypeNode node)
		{
			if (node is IBasicTypeNode2)
			{
				bool bAssignment = false;
				IBasicTypeNode2 btn = (IBasicTypeNode2)node;
				if (btn.HasFlag(BasicTypeNodeFlags.IgnoreValueInFrameParametersMethod))
					bAssignment = true;
				else if (btn.HasFlag(BasicTypeNodeFlags.InputProperty))
					bAssignment = true;
				else if (btn.HasFlag(BasicTypeNodeFlags.OutputProperty))
					bAssignment = true;
				else
				{
					// Reached only when no flag matched, so the interface variables are loaded
					// only for unflagged leaves.
					IVisualInterfaceVariable[] interfaceVars = InterfaceVariables;
					if (interfaceVars != null && interfaceVars.Length > 0)
					{
						int iVarIndex = 0;
						// Linear scan that stops at the first name match; an empty or null
						// variable list leaves bAssignment false.
						while (!bAssignment && iVarIndex < interfaceVars.Length)
						{
							if (Utilities.EqualsIgnoreCase(node.Name, interfaceVars[iVarIndex].Name))
								bAssignment = true;
							else
								iVarIndex++;
						}
					}
				}
				if (bAssignment)
				{
					// Computed before the ParameterStringOf branch; a value whose ToString is
					// empty also counts as empty.
					bool bValueIsEmpty = btn.Value == null || string.IsNullOrEmpty(btn.Value.ToString());
					
					if (btn.Attributes.HasAttribute("ParameterStringOf"))
					{
						// When the handler returns false, the leaf falls through to the ordinary
						// empty check and assignment below.
						if (this.HandleParameterStringOfAssignment(btn))
							return;
					}
					
					if (bValueIsEmpty)
					{
						string stError = string.Format(StringsVisuGenerated.NoParameterValue_Error, btn.Name);
						_messageManager.AddError(stError, _lSourcePosition);
					}
					else
						_assignments.Add(new FrameParameterAssignment(btn));
				}	
			}
		}

		public void visit(IDynamicArrayNode node)
		{
			TraverseChilds(node);
		}

		public void visit(IVisualizationNode node)
		{
			TraverseChilds(node);
		}
		#endregion
		
		#region Private methods
		/// <summary>
		/// Returns true when the leaf was consumed, either by adding an instance-path assignment or
		/// by reporting a missing sibling. It returns false when the ignore flag is set, when the
		/// attribute value is empty (after an error), or when the sibling's value is null; in those
		/// cases the caller goes on with normal handling. The finally block undoes
		/// SetCurrentVisualization on every return path.
		/// </summary>
		private bool HandleParameterStringOfAssignment(IBasicTypeNode2 btn)
		{
			bool bHandled = false;
			try
			{
				if (_referencedVisualization != null)
					_messageManager.SetCurrentVisualization(_referencedVisualization);
				System.Diagnostics.Debug.Assert(btn != null);
				
				if (btn.HasFlag(BasicTypeNodeFlags.IgnoreValueInFrameParametersMethod))
					return false;
				
				ITypeNode btn2 = btn;
				string stIfStringValueNotAssigned = btn2.Attributes.GetAttributeValue("ParameterStringOf");
				if (string.IsNullOrEmpty(stIfStringValueNotAssigned))
				{
					string stError = string.Format(StringsVisuGenerated.ParameterStringOfMissingSource_Error_Pattern, "ParameterStringOf");
					_messageManager.AddError(stError, _lSourcePosition);
					return bHandled;
				}
				
				
				//	Find string argument for default value
				IBasicTypeNode btnStringArgument = null;
				// The source is a sibling under the same parent, found by case-insensitive name,
				// skipping the leaf itself; the first match wins.
				ITypeNode tnParent = btn2.Parent;
				for (int iChild = 0; iChild < tnParent.ChildCount; iChild++)
				{
					IBasicTypeNode2 btnChild = tnParent.GetChild(iChild) as IBasicTypeNode2;
					if (btnChild != btn)
						if (btnChild != null && Utilities.EqualsIgnoreCase(btnChild.Name, stIfStringValueNotAssigned))
						{
							btnStringArgument = btnChild;
							break;
						}
				}
				
				if (btnStringArgument == null)
				{
					string stError = string.Format(StringsVisuGenerated.ParameterStringOfMissingSourceVar_Error_Pattern, stIfStringValueNotAssigned, "ParameterStringOf");
					_messageManager.AddError(stError, _lSourcePosition);
					bHandled = true;
					return bHandled;
				}
				
				
				//	create path
				string stPath = string.Empty;
				if (btnStringArgument.Value == null)
					return false;
				
				stPath = btnStringArgument.Value.ToString();
				// Quotes the sibling's value as a string literal, e.g. a value of Main.Visu
				// becomes 'Main.Visu'.
				string stVariable = string.Format("'{0}'", stPath);
				
				InstancePathFrameParameterAssignment assignment = new InstancePathFrameParameterAssignment(btn.Name, stVariable, btn.Flags);
				_assignments.Add(assignment);
				bHandled = true;
			}
			finally
			{
				if (_referencedVisualization != null)
					_messageManager.RemoveCurrentVisualization();
			}
			return bHandled;
		}
		
		/// <summary>
		/// Each child's Accept dispatches back into the matching visit overload. Containers recurse
		/// this way, and only basic leaves produce assignments.
		/// </summary>
		private void TraverseChilds(ITypeNode typeNode)
		{
			int iChildCount = typeNode.ChildCount;
			for (int i = 0; i < iChildCount; i++)
				typeNode.GetChild(i).Accept(this);
		}
		#endregion
		
		#region Properties
		/// <summary>
		/// Reads the object identified by the handle and guid from CollectAssignments and
		/// initializes an interface service with it. The variable array is then cached in
		/// _interfaceVars.
		/// </summary>
		private IVisualInterfaceVariable[] InterfaceVariables
		{
			get
			{
				if (_interfaceVars == null)
				{
					IMetaObject onlyVisualObject = PluginAccess.ObjectManagerAccess.GetObjectToRead(_iVisuContainingProjectHandle, _gdVisualObject);
					IVisualInterfaceService visualInterfaceService = APEnvironment.CreateVisualInterfaceService();
					visualInterfaceService.Initialize((IVisualObject)onlyVisualObject.Object);
					_interfaceVars = visualInterfaceService.GetVariables(GetVariablesRequest.IgnoreVisualObjectGuid);
				}
				return _interfaceVars;
			}
		}
		#endregion
		
		#region Internal methods
		/// <summary>
		/// Starts a new assignment list, stores the identifiers the visits need and visits the
		/// whole tree. It then wraps the collected array in parameters created by the environment;
		/// the cast assumes that object is a VisualisationParameters.
		/// </summary>
		internal VisualisationParameters CollectAssignments(ITypeNode typeNode, int iVisuContainingProjectHandle, Guid gdVisualObject, IVisualisationIEC referencedVisualization)
		{
			_assignments = new List<FrameParameterAssignment>();
			
			_iVisuContainingProjectHandle = iVisuContainingProjectHandle;
			_gdVisualObject = gdVisualObject;
			_referencedVisualization = referencedVisualization;
			typeNode.Accept(this);
			FrameParameterAssignment[] arrAssignments = null;
			arrAssignments = _assignments.ToArray();
			IVisualisationParameters3 visualisationParameters = APEnvironment.CreateVisualisationParameters();
			visualisationParameters.Initialize(arrAssignments, _messageManager, _visualizationData);
			return (VisualisationParameters)visualisationParameters;
		}
		#endregion
	}
	#endregion
	
	#region TypeNodeCollectorComplete
	[TypeGuid("{A7420CE9-92D6-4820-9FFB-7546130B34A7}")]
	public class TypeNodeCollectorComplete: TypeNodeCollector, ITypeNodeCollector5, IComplexInputsProvider
	{
		#region fields
		private Visualisation.VisualisationIec _visualisationIec;
		private IVisualObjectSearchAlgorithms2 _visualObjectSearchAlgorithms2;
		/// <summary>
		/// Remembered from an init-provider attribute during collection and used in
		/// AfterCollection; reset by BeforeCollection.
		/// </summary>
		private IComplexElementCallInitialized _complexElementCallInitialized = null;
		/// <summary>
		/// Last object[] produced for a dynamic array node in the current collection.
		/// </summary>
		private object[] _dynamicArray = null;
		private IVisualizationNodeProcessorDelegate _visualizationNodeProcessorDelegate;
		private IComplexElementCallProcessorDelegate _complexElementCallProcessorDelegate;
		#endregion
		#region Constructor
		public TypeNodeCollectorComplete() : base()
		{
		}
		#endregion

		/// <summary>
		/// The visualization node delegate is required because
		/// GetVisualizationNodeInDynamicArrayAssignments uses it for every element. The base
		/// Initialize runs first, and visualisationIec is cast to the concrete VisualisationIec.
		/// </summary>
		public void Initialize(
			IVisualisationFactoryCreateArguments createArguments,
			IVisualObjectSearchAlgorithms2 visualObjectSearchAlgorithms2,
			IVisualisationIEC visualisationIec,
			IDynamicArrayProcessorDelegate dynamicArrayProcessorDelegate,
			IVisualizationNodeProcessorDelegate visualizationNodeProcessorDelegate, 
			IComplexElementCallProcessorDelegate complexElementCallProcessorDelegate
		)
		{
			if (visualizationNodeProcessorDelegate == null)
				throw new ArgumentNullException("visualizationNodeProcessorDelegate");
			
			Initialize(createArguments, dynamicArrayProcessorDelegate);
			_visualObjectSearchAlgorithms2 = visualObjectSearchAlgorithms2;
			_visualisationIec = (Visualisation.VisualisationIec)visualisationIec;
			_visualizationNodeProcessorDelegate = visualizationNodeProcessorDelegate;
			_complexElementCallProcessorDelegate = complexElementCallProcessorDelegate;
		}
			
		
		/// <summary>
		/// Clears the per-collection state so a provider or array from an earlier pass is not
		/// preprocessed again.
		/// </summary>
		protected override void BeforeCollection()
		{
			_complexElementCallInitialized = null;
			_dynamicArray = null;
		}

		/// <summary>
		/// Runs only when both an init provider and an object[] array were seen in this pass. The
		/// array goes by ref, so the provider may replace it.
		/// </summary>
		protected override void AfterCollection()
		{
			if (_complexElementCallInitialized != null && _dynamicArray != null)
				_complexElementCallInitialized.PreprocessDynamicArray(ref _dynamicArray);
		}

		/// <summary>
		/// Arrays that are not object[] are ignored and never reach PreprocessDynamicArray.
		/// </summary>
		protected override void DynamicArrayNodeHandled(IDynamicArrayNode node, object array)
		{
			if (array is object[])
				_dynamicArray = (object[])array;
		}
		
		/// <summary>
		/// Builds one array slot per child, and every child must be an IVisualizationNode. Each
		/// slot gets its own FrameParametersCollector, so assignments from different elements never
		/// mix. A reference that cannot be found yields an error and a DummyVisualization, so no
		/// slot stays unfilled. bPreventAssignment is set false on every call here.
		/// </summary>
		protected override object GetVisualizationNodeInDynamicArrayAssignments(ITypeNode tnNodeParent, out Boolean bPreventAssignment)
		{
			int iCount = tnNodeParent.ChildCount;
			object array = _visualizationNodeProcessorDelegate.CreateArray(iCount);
			bPreventAssignment = false;
			if (PrereleaseChecks.IsPrerelease)
			{
				PrereleaseChecks.Assert(CreateArguments.VisualizationInstance != null, "Visualizationinstance necessary for collecting frames");
				PrereleaseChecks.Assert(CreateArguments.VisualizationInstance.VisualizationData is VisualizationData, "VisualizationData necessary for collecting frames");
			}
			for (int i = 0; i < iCount; ++i)
			{
				IVisualizationNode node = (IVisualizationNode)tnNodeParent.GetChild(i);
				
				// The collector reports its messages at the element's position, while the finished
				// parameters below carry the parent's position.
				FrameParametersCollector assignmentCollector = new FrameParametersCollector(DetermineSourcePosition(node), CreateArguments.VisuMessageManager, (VisualizationData)CreateArguments.VisualizationInstance.VisualizationData);
				int iHandle = 0;
				Guid gdObject = Guid.Empty;
				if (_visualObjectSearchAlgorithms2.FindVisualization(node.ReferencedVisualization, _createArguments.VisuContainingProjectHandle, _createArguments.VisuSearchApplication, out iHandle, out gdObject))
				{
					object instance = _visualizationNodeProcessorDelegate.CreateArrayElement(array, i, iHandle, gdObject, node.ReferencedVisualization);
					
					IVisualisationIEC referencedVisualization = instance as IVisualisationIEC;
					
					Assignments.VisualisationParameters visualisationParameters = assignmentCollector.CollectAssignments(node, iHandle, gdObject, referencedVisualization);
					// Links the element's parameters to the referenced name, the effective
					// namespace and the parameters of the owning visualization.
					visualisationParameters.SetReferencedVisualization(node.ReferencedVisualization, EffectiveNamespace, (Assignments.VisualisationParameters)_visualisationIec.VisualisationParameters);
					visualisationParameters.SourcePosition = DetermineSourcePosition(tnNodeParent);
				
					//	92987: Warning when an image (and / or dialog) is assigned as visualization, if dialog has frameparameters.
					if (IsDialogVisualization(iHandle, gdObject) && visualisationParameters.HasAssignments)
					{
						string message = string.Format(StringsVisuGenerated.DialogReferencedAsVisualization, node.ReferencedVisualization);
						CreateArguments.VisuMessageManager.AddWarning(message, DetermineSourcePosition(tnNodeParent));
					}


					_visualizationNodeProcessorDelegate.ProcessVisualizationParameters(_visualisationIec, instance, visualisationParameters);
				}
				else
				{
					string message = string.Format(StringsVisuGenerated.ReferencedVisuNotFound_Error, node.ReferencedVisualization);
					long lSourcePosition = DetermineSourcePosition(tnNodeParent);
					CreateArguments.VisuMessageManager.AddError(message, lSourcePosition);

					_visualizationNodeProcessorDelegate.StoreArrayElement(array, i, new DummyVisualization(CreateArguments));
				}
			}
			return array;
		}

		/// <summary>
		/// Reads a visual property by a fixed guid from the object's stub. A missing property, or
		/// one of another type, counts as not a dialog.
		/// </summary>
		private bool IsDialogVisualization(int projectHandle, Guid objectGuid)
		{
			IMetaObjectStub visualizationMetaObject = APEnvironment.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
			IVisualProperty visualProperty = visualizationMetaObject.GetProperty(new Guid("{477D844B-9B2A-407E-90A4-D36FD6DDE2FC}")) as IVisualProperty;
			return visualProperty != null && (visualProperty.UsageType == VisualUsageType.Dialog || visualProperty.UsageType == VisualUsageType.DialogBackground);
		}

		/// <summary>
		/// Unlike the checked overloads, this one skips constant detection and conversion handling.
		/// It always builds an online variable reference from the value's string against the online
		/// application.
		/// </summary>
		protected override void AddUpdateAssignmentIfNecessaryUnchecked(
			ITypeNode typeNode, 
			long lId, 
			string stCompletePath, 
			object value,
			long lSourcePosition)
		{
			bool bExpressionAllowed = IsExpressionAllowed(typeNode);
			Assignments.UpdateAssignment updateAssignment = new Assignments.UpdateAssignment();
			OnlineVarRefCreateArguments onlineVarRefArgs = new OnlineVarRefCreateArguments(value.ToString(), _createArguments.OnlineApplication, null);
			Visualisation.VisualizationData visualizationData = (Visualisation.VisualizationData)_visualisationIec.CreateArguments.VisualizationInstance.VisualizationData;
			updateAssignment.Initialize(lId, onlineVarRefArgs, stCompletePath, visualizationData, bExpressionAllowed, lSourcePosition, typeNode.Type.Name);
			_updateAssignments.Add(updateAssignment);
		}
		
		protected override void AddUpdateAssignmentIfNecessary(
			ITypeNode typeNode, 
			long lId, 
			string stCompletePath, 
			object value,
			long lSourcePosition)
		{
			// Forwards with no array element and no key, so a plain UpdateAssignment is used
			// unless a branch replaces it.
			AddUpdateAssignmentIfNecessary(typeNode, lId, stCompletePath, value, lSourcePosition, null, null);
		}
		
		/// <summary>
		/// Picks the assignment kind in order: constants are passed as literal values,
		/// IVariableWithConversion values get a conversion assignment, and anything else becomes an
		/// online expression after the fallback and constant-with-expression steps.
		/// </summary>
		protected override void AddUpdateAssignmentIfNecessary(
			ITypeNode typeNode, 
			long lId, 
			string stCompletePath, 
			object value,
			long lSourcePosition,
			object arrayElement,
			string stKey)
		{
			bool bExpressionAllowed = IsExpressionAllowed(typeNode);
			
			if (typeNode.Attributes.HasAttribute("StringAllowAnyType") && value is string)
				value = string.Format("ANY_TO_STRING({0})", value);

			bool isConstant = false;
			object comparableValue = null;
			if (Online.ConstantChecker.IsConstant(value.ToString(), out comparableValue))
				isConstant = true;
			
			Assignments.UpdateAssignment updateAssignment = new Assignments.UpdateAssignment();
			// The array variant carries the element and key. The conversion branch replaces this
			// object with its own assignment type.
			if(arrayElement != null)
				updateAssignment = new Assignments.ArrayUpdateAssignment(arrayElement, stKey);
						
			//	Literale werden immer übergeben
			if (isConstant)
			{
				updateAssignment.Initialize(lId, value, stCompletePath, CreateArguments.VisualizationInstance.VisualizationData, bExpressionAllowed, lSourcePosition, typeNode.Type.Name);
			}
			else if (value is IVariableWithConversion)
			{
				Assignments.VariableWithConversionUpdateAssignment assignment = new Assignments.VariableWithConversionUpdateAssignment();
				assignment.Initialize(CreateArguments.OnlineApplication, lId, value, stCompletePath, _visualisationIec, CreateArguments.VisuMessageManager, CreateArguments.VisualizationInstance.VisualizationData, lSourcePosition, typeNode.Type.Class, _bIgnoreOnlineExpressionErrors, bExpressionAllowed, typeNode.Type.Name);
				assignment.ExactType = GetExactType(typeNode);
				updateAssignment = assignment;
			}
			else 
			{
				//(2)stringbeginnt mit komplexinputs-fallback? expression anhängen
				string stValue = value as string;
				IBasicTypeNode tn = typeNode as IBasicTypeNode;
				if (!string.IsNullOrEmpty(stValue) && tn != null)
				{
					// The searcher receives this collector as its IComplexInputsProvider. A
					// non-null result replaces the value, and an empty result drops the assignment
					// entirely, since the method returns before adding it.
					string stFailBackVariable = PELTELOR.ElreVia.VisualObject.Utilities.ComplexInputsVariableSearcher.DetermineReferencedVariable(tn, this, 0u);
					if (stFailBackVariable != null)
					{
						value = stFailBackVariable;
						if (string.Empty == stFailBackVariable)
							return;
					}
				}
				//(3) maybe constantWithExpression?
				IConstantWithOptionalExpression constantWithExpression = value as IConstantWithOptionalExpression;
				if (null != constantWithExpression)
				{
					// A constant that carries an expression is assigned through that expression,
					// and expressions are then allowed regardless of IsExpressionAllowed.
					value = constantWithExpression.Expression;
					bExpressionAllowed = true;
				}
				
				
				updateAssignment.Initialize(CreateArguments.OnlineApplication, lId, value, stCompletePath, _visualisationIec, CreateArguments.VisuMessageManager, CreateArguments.VisualizationInstance.VisualizationData, lSourcePosition, typeNode.Type.Class, _bIgnoreOnlineExpressionErrors, bExpressionAllowed, typeNode.Type.Name);
				updateAssignment.ExactType = GetExactType(typeNode);
			}
			_updateAssignments.Add(updateAssignment);
		}
		
		/// <summary>
		/// Returning true tells the base that the node is fully handled. The init-provider
		/// attribute returns true even when it only reports an error. The image id check returns
		/// false, so the node still gets its normal assignment.
		/// </summary>
		protected override bool BasicTypeNodeSpecialHandling(IBasicTypeNode node)
		{
			System.Diagnostics.Debug.Assert(node != null);
			if (node.Attributes.HasAttribute("visucodeconversion_complexelement_initprovider"))
			{
				string stGuid = node.Attributes.GetAttributeValue("visucodeconversion_complexelement_initprovider");
				object initProvider = CreateObjectByGuid(stGuid);
				// The delegate receives the provider by ref and may replace it before it is
				// assigned and initialized.
				if (_complexElementCallProcessorDelegate.IsValidInstance(ref initProvider))
				{
					AddAssignment(node, initProvider);
					long lPositionInNode = DetermineSourcePosition(node);
					ComplexElementCall.ComplexElementCallInitializeParameters parameters = new ComplexElementCall.ComplexElementCallInitializeParameters();
					parameters.Initialize(CreateArguments, null, this, (IVisuOnlineManagerInitialized)CreateArguments.VisuOnlineManager, this.TopLevelPosition, lPositionInNode);
					// IComplexElementCallInitialized2 is tested first because it also receives the
					// node's value; either kind is kept for AfterCollection.
					if (initProvider is IComplexElementCallInitialized2)
					{
						IComplexElementCallInitialized2 complexElementCallInitialized = (IComplexElementCallInitialized2)initProvider;
						complexElementCallInitialized.Initialize(parameters, node.Value);
						_complexElementCallInitialized = complexElementCallInitialized;
					}
					else if (initProvider is IComplexElementCallInitialized)
					{
						IComplexElementCallInitialized complexElementCallInitialized = (IComplexElementCallInitialized)initProvider;
						complexElementCallInitialized.Initialize(parameters);
						_complexElementCallInitialized = complexElementCallInitialized;
					}
				}
				else if (initProvider == null)
				{
					string message = string.Format(StringsVisuGenerated.InvalidAttributeValue_Error, stGuid, "visucodeconversion_complexelement_initprovider");
					long lSourcePosition = DetermineSourcePosition(node);
					CreateArguments.VisuMessageManager.AddError(message, lSourcePosition);
				}
				else
				{
					string message = string.Format(StringsVisuGenerated.NoIComplexElementCall_Message, stGuid);
					long lSourcePosition = DetermineSourcePosition(node);
					CreateArguments.VisuMessageManager.AddError(message, lSourcePosition);
				}

				return true;
			}
			
			if (HandleApplication(node))
				return true;
			if (HandleAttachedElementInstance(node))
				return true;
			if (HandleNamedColorIf(node, true))
				return true;
			// The image id check applies only when CompilerVersions.GE_V35_8 holds and the editor
			// type is one of the two image kinds.
			if (node.Attributes.HasAttribute("EditorType") && CompilerVersions.GE_V35_8)
			{
				if (node.Attributes.GetAttributeValue("EditorType") == "Image"
					|| node.Attributes.GetAttributeValue("EditorType") == "ImageWithDefaultValue")
				{
					BasicTypeNodeStaticImageIDCheck(node);
					return false;
				}
			}
			return false;
		}

		protected override bool StructuredTypeNodeSpecialHandling(IStructuredTypeNode node)
		{
			if (HandleFontDescriptionIf(node, true))
				return true;
			if (HandleNamedColorForGradient(node, true))
				return true;
			return false;
		}
		
		protected override bool IsCollectingInitAssignmentsOnly()
		{
			return false;
		}
		
		#region Private methods
		/// <summary>
		/// Warns when a static image id cannot be resolved. An empty id is skipped, and so is
		/// "&lt;default&gt;" when the editor type allows a default. A two-part id "Pool.Icon"
		/// requires the found pool to be named "Pool"; a three-part id compares its middle part. In
		/// every case the last part must be an id contained in the pool. The cast requires a string
		/// value.
		/// </summary>
		private void BasicTypeNodeStaticImageIDCheck(IBasicTypeNode node)
		{
			if (node.Value != null)
			{
				bool bAllowDefaultValue = false;
				if (node.Attributes.GetAttributeValue("EditorType") == "ImageWithDefaultValue")
				{
					bAllowDefaultValue = true;
				}
				
				string stImageIDToTest = (string)node.Value;
				if (stImageIDToTest == string.Empty)
					return;
				
				if (bAllowDefaultValue && stImageIDToTest.Equals("<default>"))
					return;

				ImagePool.IImagePoolSearcher imagePoolSearcher = APEnvironment.CreateImagePoolSearcher();
				int iVisuContainingProjectHandle = CreateArguments.VisuContainingProjectHandle;
				
				imagePoolSearcher.Initialize(iVisuContainingProjectHandle, _visualElem.OwningObjectGuid, false);
				ImagePool.IImagePoolObject imagePoolObject = imagePoolSearcher.SearchForImagePool(stImageIDToTest);
				bool bWarning = true;
				if (imagePoolObject != null)
				{
					bool bNameMatches = true;

					// An id without dots skips the name comparison, and the whole string is looked
					// up as the id.
					string[] natureOfID = stImageIDToTest.Split('.');
					
					//	bei 2 = 'ImagePoolName.StaticID'
					//	bei 3 = 'LibName.ImagePoolName.StaticID'
					
					if (natureOfID.Length == 2)
					{
						if (!imagePoolObject.MetaObject.Name.Equals(natureOfID[0]))
							bNameMatches = false;
					}
					else if (natureOfID.Length == 3)
					{
						if (!imagePoolObject.MetaObject.Name.Equals(natureOfID[1]))
							bNameMatches = false;	
					}
					
					if (bNameMatches)
					{
						int id = 0;
						if (imagePoolObject.ContainsID(natureOfID[natureOfID.Length - 1], ref id))
							bWarning = false;
					}
				}
				if (bWarning)
				{
					long lSourcePosition = DetermineSourcePosition(node);
					CreateArguments.VisuMessageManager.AddWarning(StringsVisuGenerated.Warning_UnresolvedStaticImageId, lSourcePosition);
				}
			}
		}
		
		/// <summary>
		/// Any exception, from a malformed guid string or from creation, becomes null, which
		/// BasicTypeNodeSpecialHandling reports as an invalid attribute value.
		/// </summary>
		private object CreateObjectByGuid(string stGuid)
		{
			try
			{
				return APEnvironment.Create(new Guid(stGuid));
			}
			catch
			{
				return null;
			}
		}
		#endregion
		
		/// <summary>
		/// Supplies the complex inputs for the fallback search. When the element supports
		/// IVisualElem19, the inputs come from the element that owns the node rather than from
		/// _visualElem itself.
		/// </summary>
		public IComplexInput[] DetermineComplexInputs(IBasicTypeNode node)
		{
			IComplexInput[] retarr = null;
			IVisualElem19 VisualElem19 = _visualElem as IVisualElem19;
			if (VisualElem19 == null)
				retarr = _visualElem.InputConfiguration.ComplexInputs;
			else
				retarr = VisualElem19.GetOwningElement(node).InputConfiguration.ComplexInputs;
			return retarr;
		}
	}
	#endregion
}
