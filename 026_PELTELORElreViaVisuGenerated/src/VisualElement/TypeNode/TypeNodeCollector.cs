using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisuGenerated.Assignments;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisuGenerated.VisualElement.TypeNode
{
	/// <summary>
	/// The base of the type-node collectors, written from its callers (its derived classes' overrides,
	/// 026's InitializeAssignmentsCollector and 032's checking context): no file holds its source.
	/// It walks the type nodes of one element and collects the assignments that initialize the element's
	/// IEC instance (a value known as it stands) and those that update it (an expression watched online).
	/// The derived collectors decide through the hooks: special nodes, frames (a dynamic array of
	/// referenced visualisations) and how an update assignment is made.
	/// </summary>
	public abstract class TypeNodeCollector : ITypeNodeVisitor, ITypeNodeCollector
	{
		protected IVisualisationFactoryCreateArguments _createArguments;
		protected List<IUpdateAssignment> _updateAssignments = new List<IUpdateAssignment>();
		protected bool _bIgnoreOnlineExpressionErrors;
		/// <summary>The element whose nodes are collected, found by its position; null where the visual object has none there.</summary>
		protected IVisualElem _visualElem;
		private List<IAssignment> _initAssignments = new List<IAssignment>();

		protected TypeNodeCollector()
		{
		}

		protected IVisualisationFactoryCreateArguments CreateArguments
		{
			get { return _createArguments; }
		}

		/// <summary>The position (index or id) of the element whose nodes are collected.</summary>
		protected int TopLevelPosition { get; private set; }

		/// <summary>
		/// The namespace a frame's referenced visualisation name is taken in. A value no file gives: the
		/// names stand as the frame gives them, in the project's own namespace (empty).
		/// </summary>
		protected string EffectiveNamespace
		{
			get { return string.Empty; }
		}

		protected void Initialize(IVisualisationFactoryCreateArguments createArguments, IDynamicArrayProcessorDelegate dynamicArrayProcessorDelegate)
		{
			if (createArguments == null)
				throw new ArgumentNullException("createArguments");
			_createArguments = createArguments;
		}

		public void CollectAssignments(ITypeNodeTree typeNodes, int iTopLevelPosition, out IAssignment[] initializeAssignments, out IUpdateAssignment[] updateAssignments)
		{
			BeginCollection(iTopLevelPosition);
			typeNodes.Accept(this);
			EndCollection(out initializeAssignments, out updateAssignments);
		}

		public void CollectAssignments(ITypeNode typeNode, int iTopLevelPosition, out IAssignment[] initializeAssignments, out IUpdateAssignment[] updateAssignments)
		{
			BeginCollection(iTopLevelPosition);
			typeNode.Accept(this);
			EndCollection(out initializeAssignments, out updateAssignments);
		}

		#region hooks
		protected virtual void BeforeCollection()
		{
		}

		protected virtual void AfterCollection()
		{
		}

		/// <summary>Whether only the assignments of values known as they stand are collected, no update assignments.</summary>
		protected abstract bool IsCollectingInitAssignmentsOnly();

		/// <summary>True where the node was handled and needs no plain assignment.</summary>
		protected virtual bool BasicTypeNodeSpecialHandling(IBasicTypeNode node)
		{
			return false;
		}

		/// <summary>True where the node was handled and its children are not walked.</summary>
		protected virtual bool StructuredTypeNodeSpecialHandling(IStructuredTypeNode node)
		{
			return false;
		}

		/// <summary>The array of the visualisations a frame's dynamic array references; null, and no assignment, where none are made.</summary>
		protected virtual object GetVisualizationNodeInDynamicArrayAssignments(ITypeNode tnNodeParent, out bool bPreventAssignment)
		{
			bPreventAssignment = true;
			return null;
		}

		protected virtual void DynamicArrayNodeHandled(IDynamicArrayNode node, object array)
		{
		}

		protected virtual void AddUpdateAssignmentIfNecessary(ITypeNode typeNode, long lId, string stCompletePath, object value, long lSourcePosition)
		{
		}

		protected virtual void AddUpdateAssignmentIfNecessary(ITypeNode typeNode, long lId, string stCompletePath, object value, long lSourcePosition, object arrayElement, string stKey)
		{
		}

		/// <summary>For a value that is always a variable's reference (an address assigned).</summary>
		protected virtual void AddUpdateAssignmentIfNecessaryUnchecked(ITypeNode typeNode, long lId, string stCompletePath, object value, long lSourcePosition)
		{
		}
		#endregion

		#region ITypeNodeVisitor
		public void visit(IStructuredTypeNode node)
		{
			if (!StructuredTypeNodeSpecialHandling(node))
				TraverseChildren(node);
		}

		public void visit(IArrayTypeNode node)
		{
			TraverseChildren(node);
		}

		public void visit(IPointerTypeNode node)
		{
			TraverseChildren(node);
		}

		/// <summary>
		/// A node without a value gives nothing. A value that can be an expression (the node accepts one, a
		/// variable with conversion, a constant's optional expression where one is set) is watched: an update
		/// assignment, unless only init assignments are collected. Any other value is assigned as it stands,
		/// as is the constant of a constant with an optional expression (the initial code takes it).
		/// </summary>
		public void visit(IBasicTypeNode node)
		{
			if (BasicTypeNodeSpecialHandling(node))
				return;
			object value = node.Value;
			if (value == null || (value is string && ((string)value).Length == 0))
				return;
			IConstantWithOptionalExpression constantWithExpression = value as IConstantWithOptionalExpression;
			if (constantWithExpression != null)
			{
				AddAssignment(node, constantWithExpression.Constant);
				if (string.IsNullOrEmpty(constantWithExpression.Expression))
					return;
			}
			else if (!IsExpressionAllowed(node) && !(value is IVariableWithConversion))
			{
				AddAssignment(node, value);
				return;
			}
			if (IsCollectingInitAssignmentsOnly())
				return;
			if (node.Attributes.HasAttribute("AddressAssign"))
				AddUpdateAssignmentIfNecessaryUnchecked(node, node.CRCIdNumber, node.CompletePath, value, DetermineSourcePosition(node));
			else
				AddUpdateAssignmentIfNecessary(node, node.CRCIdNumber, node.CompletePath, value, DetermineSourcePosition(node));
		}

		/// <summary>A dynamic array of referenced visualisations (a frame's) is made into their array and assigned; any other is walked.</summary>
		public void visit(IDynamicArrayNode node)
		{
			if (node.ChildCount == 0 || !(node.GetChild(0) is IVisualizationNode))
			{
				TraverseChildren(node);
				return;
			}
			bool bPreventAssignment;
			object array = GetVisualizationNodeInDynamicArrayAssignments(node, out bPreventAssignment);
			if (array == null)
				return;
			DynamicArrayNodeHandled(node, array);
			if (!bPreventAssignment)
				AddAssignment(node, array);
		}

		public void visit(IVisualizationNode node)
		{
			TraverseChildren(node);
		}
		#endregion

		#region helpers for the derived collectors
		/// <summary>Adds the assignment of a value known as it stands (an init assignment).</summary>
		protected void AddAssignment(ITypeNode node, object value)
		{
			UpdateAssignment assignment = new UpdateAssignment();
			assignment.Initialize(node.CRCIdNumber, value, node.CompletePath, VisualizationData, false, DetermineSourcePosition(node), node.Type.Name);
			_initAssignments.Add(assignment);
		}

		/// <summary>The source position of the node: the element's position and the node's number.</summary>
		protected long DetermineSourcePosition(ITypeNode node)
		{
			VisualSourcePosition position = new VisualSourcePosition();
			position.ElementNumber = (short)TopLevelPosition;
			position.TypeNodeId = node.IdNumber;
			return position.Position;
		}

		protected bool IsExpressionAllowed(ITypeNode typeNode)
		{
			IBasicTypeNode btn = typeNode as IBasicTypeNode;
			return btn != null && btn.AcceptsExpression;
		}

		/// <summary>The IEC type the node's value must have exactly (its ExactType attribute); null where it names none.</summary>
		protected string GetExactType(ITypeNode typeNode)
		{
			return typeNode.Attributes.HasAttribute("ExactType") ? typeNode.Attributes.GetAttributeValue("ExactType") : null;
		}

		/// <summary>A node whose editor picks an application: its name is assigned as it stands, never watched.</summary>
		protected bool HandleApplication(IBasicTypeNode node)
		{
			string stEditorType = node.Attributes.HasAttribute("EditorType") ? node.Attributes.GetAttributeValue("EditorType") : null;
			if (stEditorType != "Application" && stEditorType != "Application2")
				return false;
			if (node.Value != null)
				AddAssignment(node, node.Value);
			return true;
		}

		/// <summary>A node naming the instance of an attached element: the name is assigned as it stands.</summary>
		protected bool HandleAttachedElementInstance(IBasicTypeNode node)
		{
			string stInstance = node.Value as string;
			if (!node.Attributes.HasAttribute("AttachedInstanceVariable") || string.IsNullOrEmpty(stInstance))
				return false;
			AddAssignment(node, stInstance);
			return true;
		}

		/// <summary>A style color: its value where the style lacks it is assigned.</summary>
		protected bool HandleNamedColorIf(IBasicTypeNode node, bool bAddAssignment)
		{
			INamedStyleObject namedObject = node.Value as INamedStyleObject;
			if (namedObject == null)
				return false;
			AddAssignment(node, namedObject.FallbackValue);
			return true;
		}

		/// <summary>A font structure set from a style font: the font is assigned as a whole.</summary>
		protected bool HandleFontDescriptionIf(IStructuredTypeNode node, bool bAddAssignment)
		{
			if (!(node.Value is INamedFontDescription) || !node.Attributes.HasAttribute("EditorType")
				|| !string.Equals(node.Attributes.GetAttributeValue("EditorType"), "Font", StringComparison.OrdinalIgnoreCase))
				return false;
			AddAssignment(node, node.Value);
			return true;
		}

		/// <summary>A gradient: its style colors are handled as such, its other members as usual.</summary>
		protected bool HandleNamedColorForGradient(IStructuredTypeNode node, bool bAddAssignment)
		{
			if (!node.Attributes.HasAttribute("EditorType") || node.Attributes.GetAttributeValue("EditorType") != "GradientColor")
				return false;
			foreach (ITypeNode child in node)
			{
				IBasicTypeNode btn = child as IBasicTypeNode;
				if (btn == null || !HandleNamedColorIf(btn, bAddAssignment))
					child.Accept(this);
			}
			return true;
		}
		#endregion

		private IVisualizationData VisualizationData
		{
			get { return _createArguments.VisualizationInstance != null ? _createArguments.VisualizationInstance.VisualizationData : null; }
		}

		private void BeginCollection(int iTopLevelPosition)
		{
			_initAssignments = new List<IAssignment>();
			_updateAssignments = new List<IUpdateAssignment>();
			TopLevelPosition = iTopLevelPosition;
			_visualElem = null;
			if (_createArguments.VisualObject != null)
				foreach (FlatVisualElementEntry entry in new FlatVisualElementList(_createArguments.VisualObject.VisualElemList))
					if (entry.ElementIndexOrID._iElemIndexOrID == iTopLevelPosition)
						_visualElem = entry.Element;
			BeforeCollection();
		}

		private void EndCollection(out IAssignment[] initializeAssignments, out IUpdateAssignment[] updateAssignments)
		{
			AfterCollection();
			initializeAssignments = _initAssignments.ToArray();
			updateAssignments = _updateAssignments.ToArray();
		}

		private void TraverseChildren(ITypeNode typeNode)
		{
			for (int i = 0; i < typeNode.ChildCount; i++)
				typeNode.GetChild(i).Accept(this);
		}
	}
}
