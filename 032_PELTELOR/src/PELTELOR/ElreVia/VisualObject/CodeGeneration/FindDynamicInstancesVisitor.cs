using System.Diagnostics;
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElem.CommonAlgorithms;
using PELTELOR.ElreVia.VisualObject.CodeGenerationTableDefinition;
using System.Collections;
using PELTELOR.ElreVia.TextList;
using PELTELOR.ElreVia.TextList.Common;
using PELTELOR.ElreVia.TextListClientInterface;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.CodeGenerationUtilities;
using PELTELOR.ElreVia.VisualElement;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// ITypeNodeVisitor implementation. It parses the input structure and find instances needed for dynamics.
	/// </summary>
	internal class FindDynamicInstancesVisitor : ITypeNodeVisitor
	{
		/// <summary>
		/// Element instance info
		/// </summary>
		private DynamicInstancesList_Base _InstancesInfo;

		/// <summary>
		/// Stack for flags of dynamics (animation).
		/// </summary>
		private Stack _FlagStack = new Stack();

		/// <summary>
		/// Usage of animations or not
		/// </summary>
		private bool _usedAnimation = false;

		/// <summary>
		/// Stack of nodes info.
		/// </summary>
		private Stack _TypeStack = new Stack();

		/// <summary>
		/// Visual element to be visited.
		/// </summary>
		private IVisualElem _currentVisualElem;

		/// <summary>
		/// Input configuration of the current visual element.
		/// </summary>
		private IInputConfiguration _currentInputConfig;

		/// <summary>
		/// Visual element index have the same life time as _currentVisualElem
		/// </summary>
		private VisualElemIndexOrID _visualElemIndexOrID;

		/// <summary>
		/// To get the element indices and IDs.
		/// Needed for anything "by id".
		/// </summary>
		private CodeGenContext _cgContext;

		/// <summary>
		/// Helper to find the name of each instance depending on whether they are array elements or not
		/// </summary>
		private IInstanceNameHelper _elementInstanceNameHelper;

		/// <summary>
		/// The text assignment list.
		/// </summary>
		private TextAssignmentList _textAssignmentList;

		/// <summary>
		/// All visual elements describes as type nodes.
		/// </summary>
		private ITypeNodeTree _typeNodeTree;

		/// <summary>
		/// The complex inputs for the element
		/// </summary>
		private IComplexInput[] _complexInputs;

		/// <summary>
		/// Container class for information gained by TAP
		/// </summary>
		private CodeGenerationInputs _inputsGeneration;
		private bool _ElementUsesRealCoordinatesPaintCommands = false;

		// holds nodes which needs the useranimationid to identify the animation-instance
		// needed, because node with child "hidden" is not allowed to add user-id (which should look like the following):
		// <MTX.boolean expression="false" />
		private HashSet<ITypeNode> _additionalAnimationNodes = new HashSet<ITypeNode>();
		

		/// <summary>
		/// Constructor
		/// </summary>
		internal FindDynamicInstancesVisitor(CodeGenContext cgContext, ComplexElementInitialization_Base complexElementInit, CodeGenerationInputs inputsGeneration, IInstanceNameHelper elementInstanceNameHelper)
		{
			// Only cgContext is checked. The other arguments may be null, and their uses here are
			// guarded.
			if (cgContext == null)
			{
				throw new ArgumentNullException("cgContext");
			}

			_cgContext = cgContext;
			_elementInstanceNameHelper = elementInstanceNameHelper;
			_inputsGeneration = inputsGeneration;
			// The instance list is created once per visitor and collects results across every
			// element visited.
			_InstancesInfo = _cgContext.ObjectFactory.CreateDynamicInstancesList(_cgContext, complexElementInit);
		}

		public DynamicInstancesList_Base UsedDynamicInstances
		{
			get
			{
				return _InstancesInfo;
			}
		}

		#region "Set..."
		/// <summary>
		/// Set the text assignment list.
		/// </summary>
		internal void SetTextAssignmentList(TextAssignmentList textAssignmentList)
		{
			_textAssignmentList = textAssignmentList;
		}

		/// <summary>
		/// Set the input configuration of the current visual element.
		/// </summary>
		internal void SetTypeNodeTree(ITypeNodeTree typeNodeTree, IInputConfiguration inputConfiguration)
		{
			_typeNodeTree = typeNodeTree;
			// A null configuration leaves _complexInputs from the previous tree in place.
			if (inputConfiguration != null)
			{
				_complexInputs = inputConfiguration.ComplexInputs;
			}
		}
		#endregion

		#region ITypeNodeVisitor implementation

		/// <summary>
		/// Visit a basic type node.
		/// </summary>
		/// <param name="node">the visited node.</param>
		public void visit(IBasicTypeNode node)
		{
			if (Utilities.NodeHasOldAttribute(node, CommonAttributes.AllocateText, "AllocateText"))
			{
				HandleTextStringNode(node);
			}

			// MTX-28909 added attribute to identify ComplexInitProvider nodes
			if (Utilities.NodeHasOldAttribute(node, CommonAttributes.ComplexInitProvider, "ComplexElementInitProvider"))
			{
				_InstancesInfo.AddComplexInitInstance(_currentVisualElem, node);
			}

			// do only in animation case
			if (_FlagStack.Count > 0 && (AnimationType)_FlagStack.Peek() == AnimationType.ANIMATION)
			{
				// find node, where input is connected to the complex input NodeTriggersAnimation
				if (UsedAnimationUtilitiy.NodeTriggersAnimation(node, true, _complexInputs))
				{
					// needed for correct setting of the _usedAnimation flag
					_usedAnimation = true;

					HandleTextListEnumeration(node, _typeNodeTree);
				}
				else if (_additionalAnimationNodes.Contains(node))
				{
					_usedAnimation = true; // set flag for code generation
					// Removed once counted, so a node that is visited again does not set the flag
					// a second time.
					_additionalAnimationNodes.Remove(node); // remove handled special TextlistEnumName node
				}
			}
		}

		/// <summary>
		/// Handle a TextListEnumeration node
		/// </summary>
		/// <param name="node"></param>
		private void HandleTextListEnumeration(IBasicTypeNode node, ITypeNodeTree tnt)
		{
			ITextListEnumerationInfo enumInfo = node.Value as ITextListEnumerationInfo;
			if (enumInfo != null)
			{
				// When the root carries ComboBoxIntegerAnalyzeNumVar, the text list name nodes
				// live in a separate node of the tree, not among this node's siblings. They are
				// marked so that visiting them later also sets _usedAnimation.
				if (GetRootNode(node).Attributes.HasAttribute("ComboBoxIntegerAnalyzeNumVar"))
				{
					// add all textlist-name nodes to the additional animation nodes
					ITypeNode structuredNode = GetOtherNodeByAttribute(tnt, "ComboBoxIntegerVisuStructDynamicTexts");
					if (structuredNode != null)
					{
						// Only the first child of the matched node is searched for Textlistname
						// children.
						ITypeNode childNode = structuredNode.GetChild(0);
						for (int i = 0; i < childNode.ChildCount; i++)
						{
							IBasicTypeNode childBasicNode = childNode.GetChild(i) as IBasicTypeNode;
							if (childBasicNode != null && childBasicNode.Attributes.HasAttribute("Textlistname")) 
							{
								_additionalAnimationNodes.Add(childBasicNode);
							}
						}
					}
				}
				else
				{
					ITypeNode parentNode = node.Parent;
					if(parentNode!=null)
					{
						for (int i = 0; i < parentNode.ChildCount; i++)
						{
							IBasicTypeNode childBasicNode = parentNode.GetChild(i) as IBasicTypeNode;
							if (childBasicNode != null)
							{
								if (childBasicNode.Attributes.HasAttribute("TextListEnumName"))
								{
									// Only the first sibling with TextListEnumName receives the
									// enumeration's type name.
									childBasicNode.Value = enumInfo.Type.ToString();	
									break;
								}
							}
						}
						
					}
				}
			}
		}

		/// <summary>
		/// Walks Parent links up to the top. The loop ends at the first node without a parent.
		/// </summary>
		private static ITypeNode GetRootNode(ITypeNode node)
		{
			while (node.Parent != null)
			{
				node = node.Parent;
			}
			return node;
		}

		/// <summary>
		/// Returns the first top-level node carrying the attribute. Returns null for an empty name,
		/// a null tree or no match.
		/// </summary>
		private static ITypeNode GetOtherNodeByAttribute(ITypeNodeTree tnt, string stAttribute)
		{
			if (!String.IsNullOrEmpty(stAttribute) && tnt != null)
			{
				foreach (ITypeNode crt in tnt.TypeNodes)
				{
					if (crt.Attributes.HasAttribute(stAttribute))
					{
						return crt;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Visit a pointer type node.
		/// </summary>
		/// <param name="node">the visited node.</param>
		public void visit(IPointerTypeNode node)
		{
			// Push only for pointers of anim
			if (node.IsPointerToAnimation)
			{
				// Popped again after the children, under the same condition, so the stacks are
				// balanced when this node is left.
				Push(AnimationType.POINTER_TO_ANIM, node);
			}

			// OEM animations: if the node has the attribute MultipleUsage, this means that it is used by more then one animation,
			// this doesn't work without defining two separated pointers, so a hint is created in the code to point to the same value. see JIRA CDS-31199
			if (Utilities.NodeHasOldAttribute(node, CommonAttributes.MultipleUsage, "MultipleUsage"))
			{
				// Handled before the children are visited.
				HandleMultipleUsagePointerNode(node);
			}

			foreach (ITypeNode child in node)
			{
				child.Accept(this);
			}

			if (node.IsPointerToAnimation)
			{
				Pop();
			}
		}

		/// <summary>
		/// Visit an array type node.
		/// </summary>
		/// <param name="node">the visited node.</param>
		public void visit(IArrayTypeNode node)
		{
			foreach (ITypeNode child in node)
			{
				child.Accept(this);
			}
		}

		/// <summary>
		/// Visit a structured type node.
		/// </summary>
		/// <param name="node">the visited node.</param>
		public void visit(IStructuredTypeNode node)
		{
			// Push only for anim
			if (node.IsAnimationFb)
			{
				// Popped again after the children, under the same condition, so the stacks are
				// balanced when this node is left.
				Push(AnimationType.ANIMATION, node);
			}

			foreach (ITypeNode child in node)
			{
				child.Accept(this);
			}

			if (node.IsAnimationFb)
			{
				// Test if Animation were used
				Pop();
				// Pop first so the peek sees the node that encloses this animation block. An
				// instance is recorded only when that enclosing node is a pointer to an animation
				// and some basic node inside the block triggered the animation.
				if (_usedAnimation && (AnimationType.POINTER_TO_ANIM == this.PeekAnimationType()))
				{
					IPointerTypeNode type = PeekTypeNode() as IPointerTypeNode;
					Debug.Assert(type != null);

					string complexInput;
					if (node.Attributes.HasAttribute("tapawarenessderivation") && _inputsGeneration != null && _inputsGeneration.IsTapElement(_currentVisualElem))
					{
						if (node.Parent.Attributes.HasAttribute("UseRealCoordinatesPaintFb"))
						{
							complexInput = GetRealCoordinatesValueOrDefault(node, true);
							string complexInputTAP = node.Attributes.GetAttributeValue("tapawarenessderivation");
							complexInput = _cgContext.OptionalTypesMap.GetNamespacePrefix(complexInputTAP) + complexInput;
						}
						else
						{
							complexInput = node.Attributes.GetAttributeValue("tapawarenessderivation");
							complexInput = _cgContext.OptionalTypesMap.GetNamespacePrefix(complexInput) + complexInput;
						}
					}
					else if (node.Parent.Attributes.HasAttribute("UseRealCoordinatesPaintFb"))
					{
						complexInput = GetRealCoordinatesValueOrDefault(node, false);
					}
					else
					{
						complexInput = Utilities.GetTypeWithOptionalNamespacePrefix(node, _cgContext.OptionalTypesMap);
					}

					_InstancesInfo.AddDynamicInstance(type, complexInput);
				}
				// Reset after every animation block, used or not, so a trigger found in one block
				// never carries over to the next block.
				_usedAnimation = false;
			}
		}

		/// <summary>
		/// Visit a dynamic array node.
		/// </summary>
		/// <param name="node">the visited node.</param>
		public void visit(IDynamicArrayNode node)
		{
			// Empty dynamic arrays are not recorded, but their children are still visited.
			if (node.ChildCount > 0)
			{
				_InstancesInfo.AddDynamicInstanceArray(node, _typeNodeTree);
			}
			foreach (ITypeNode child in node)
			{
				child.Accept(this);
			}
		}

		/// <summary>
		/// Visit a visualization anchor node.
		/// </summary>
		/// <param name="node">the visited node.</param>
		public void visit(IVisualizationNode node)
		{
			// The anchor's children are not visited.
			_InstancesInfo.AddVisualizationNodeInstance(node, CurrentElementNumberOrID);
		}

		#endregion


		#region Helper methods

		/// <summary>
		/// Gets the type of the node (StructuredTypeNode so far)
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="bTapAwareValue">Whether the TAP aware type is requested.</param>
		/// <returns>type name</returns>
		private string GetRealCoordinatesValueOrDefault(IStructuredTypeNode node, bool bTapAwareValue)
		{
			string stComplexInput = null;

			string stPaintFlagVarName = node.Parent.Attributes.GetAttributeValue("UseRealCoordinatesPaintFb");
			ITypeNode foundRealCoorFlag = FindNodeFromRootByName(stPaintFlagVarName);

			// The flag node must be a basic node whose value is a bool set to true. A non-null
			// value that is not a bool throws an InvalidCastException on the cast.
			if (foundRealCoorFlag != null && foundRealCoorFlag is IBasicTypeNode && ((IBasicTypeNode)foundRealCoorFlag).Value != null && (bool)((IBasicTypeNode)foundRealCoorFlag).Value)
			{
				// This is only ever set to true here. A caller must clear it through the property
				// between elements.
				_ElementUsesRealCoordinatesPaintCommands = true;

				if (bTapAwareValue == false && node.Attributes.HasAttribute("RealCoordinatesPaintFb"))
				{
					string stDataType = node.Attributes.GetAttributeValue("RealCoordinatesPaintFb");
					stComplexInput = stDataType;
					if (_cgContext.OptionalTypesMap != null)
					{
						string stOptionalPrefix = _cgContext.OptionalTypesMap.GetNamespacePrefix(node.Type.Name);

						if (stOptionalPrefix == null)
						{
							stComplexInput = stDataType;
						}
						else
						{
							// For example, prefix "P." and attribute value "RealFb" give
							// "P.RealFb". The prefix is looked up by the node's own type name, not
							// by the attribute value.
							stComplexInput = stOptionalPrefix + stDataType;
						}
					}
					return stComplexInput;
				}
				else if (bTapAwareValue == true && node.Attributes.HasAttribute("RealCoordinatesTapAwareFb"))
				{
					string stDataType = node.Attributes.GetAttributeValue("RealCoordinatesTapAwareFb");
					stComplexInput = stDataType;
					// The TAP-aware type is returned without a namespace prefix. The caller in
					// visit(IStructuredTypeNode) adds the prefix.
					return stComplexInput;
				}
			}

			// Fallback when the flag is missing, false or null, or when the matching attribute is
			// absent. It gives the same result as a node without real-coordinate painting.
			if (bTapAwareValue == false)
			{
				stComplexInput = Utilities.GetTypeWithOptionalNamespacePrefix(node, _cgContext.OptionalTypesMap);
			}
			else
			{
				stComplexInput = node.Attributes.GetAttributeValue("tapawarenessderivation");
			}

			return stComplexInput;
		}

		/// <summary>
		/// Finds a type node in the current element type node tree iff possible
		/// </summary>
		/// <param name="stName">Name of the node</param>
		/// <returns>type node found or null, if the whole thing isn't a type node tree</returns>
		private ITypeNode FindNodeFromRootByName(string stName)
		{
			// Null when no tree has been set with SetTypeNodeTree.
			ITypeNode foundTypeNode = null;
			if (_typeNodeTree != null)
			{
				foundTypeNode = Utilities.FindTypeNodeByName(_typeNodeTree, stName);
				return foundTypeNode;
			}

			return foundTypeNode;
		}

		#endregion Helper methods


		public IVisualElem CurrentElement
		{
			get
			{
				return _currentVisualElem;
			}
			set
			{
				Debug.Assert(value != null);

				_currentVisualElem = value;
				FlatVisualElementEntry element = _cgContext.AllElementsFlat.FindElementEntry(_currentVisualElem);
                // Stays null when the element is not in the flat element list. Text and
                // visualization instances then receive a null index or ID.
                _visualElemIndexOrID = (element != null) ? element.ElementIndexOrID : null;

				_currentInputConfig = Utilities.GetInputConfiguration(_currentVisualElem, _cgContext.DescriptionTrees);
			}
		}

		public bool ElementUsesRealCoordinatesPaintCommands
		{
			get
			{
				return _ElementUsesRealCoordinatesPaintCommands;
			}
			set
			{
				_ElementUsesRealCoordinatesPaintCommands = value;
			}
		}

		#region Inner types

		/// <summary>
		/// Limited type system, use type as a flag type instead of class types hierarchy.
		/// </summary>
		private enum AnimationType
		{
			INVALID,
			POINTER_TO_ANIM,
			ANIMATION,
		}


		#endregion Inner types


		#region More helper methods

		/// <summary>
		/// Push an animation's Flag and node onto their Stack.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="node"></param>
		private void Push(AnimationType type, ITypeNode node)
		{
			_FlagStack.Push(type);
			_TypeStack.Push(node);
		}

		/// <summary>
		/// Pop a value off of the flag and node Stacks.
		/// </summary>
		private void Pop()
		{
			_FlagStack.Pop();
			_TypeStack.Pop();
		}

		/// <summary>
		/// Return the animation type on top of the flag Stack.
		/// Return INVALID if the Stack is empty.
		/// </summary>
		/// <returns></returns>
		private AnimationType PeekAnimationType()
		{
			// INVALID lets callers compare the top flag without first checking for an empty stack.
			if (_FlagStack.Count == 0)
			{
				return AnimationType.INVALID;
			}
			return (AnimationType)_FlagStack.Peek();
		}

		/// <summary>
		/// Return what the top of the node Stack is pointing to.
		/// </summary>
		/// <returns></returns>
		private ITypeNode PeekTypeNode()
		{
			return (ITypeNode)_TypeStack.Peek();
		}

		/// <summary>
		/// Handle a node entering a multiple usage pointer.
		/// </summary>
		/// <param name="node">The visited node.</param>
		private void HandleMultipleUsagePointerNode(IPointerTypeNode node)
		{
			// Only the pointer's single child is registered.
			_InstancesInfo.MultipleUsages.AddInstanceIfNeeded(GetPointerChildNode(node));
		}

		/// <summary>
		/// Handle a textstring node.
		/// </summary>
		/// <param name="node">The node.</param>
		private void HandleTextStringNode(IBasicTypeNode node)
		{
			Debug.Assert(node != null);

			string textKey = node.Value as string;
			// A null or empty text key allocates nothing and records no assignment.
			if (textKey != null && textKey.Length > 0)
			{
				_InstancesInfo.AddTextstringInstance(node, textKey, CurrentElementNumberOrID);

				// in case of a variable store its assignment to the id
				if (_textAssignmentList != null && TextAssignment.IsTextVariable(node.CompletePath) && this._currentVisualElem != null)
				{
					bool isTooltip = node.Attributes.HasAttribute("TextIdNode") || node.Attributes.HasAttribute("TooltipIdNode");
                    // The array-aware instance name is used only when the name helper exists and
                    // the compiler-version flag is set. Otherwise the plain element instance name
                    // is used.
                    if (_elementInstanceNameHelper != null && CompilerVersions.GE_V32_0_4)
                    {
                        _textAssignmentList.Add(new TextAssignment(this._elementInstanceNameHelper.GetArrayInstanceName(this._currentVisualElem.InstanceName), node.CompletePath, textKey, isTooltip));
                    }
                    else
                    {
                        _textAssignmentList.Add(new TextAssignment(this._currentVisualElem.InstanceName, node.CompletePath, textKey, isTooltip));
                    }
				}
			}
		}


		/// <summary>
		/// Gets a pointer's child node.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private ITypeNode GetPointerChildNode(IPointerTypeNode node)
		{
			IEnumerator childEnumerator = node.GetEnumerator();
			bool hasChild = childEnumerator.MoveNext();
			Debug.Assert(hasChild);

			ITypeNode childNode = (ITypeNode)childEnumerator.Current;

			Debug.Assert(!childEnumerator.MoveNext());
			return childNode;
		}

		

		/// <summary>
		/// Return instance number of the current visual element in m_currVisualElem.
		/// </summary>
		/// <returns></returns>
		private VisualElemIndexOrID CurrentElementNumberOrID
		{
			get
			{
				return this._visualElemIndexOrID;
			}
		}

		#endregion
	} // end of class

	
} // namespace CodeGeneration
