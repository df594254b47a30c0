/*
 * Applies variable and rename refactorings to visualization objects by editing their stored data
 * in place. Each support class pairs Supports, which filters by operation type and object type and
 * requires that no embedded object types are given, with Perform, which splits the cross
 * references by position id, walks every node and reports whether anything changed. For
 * VisualObject, Perform decodes each node's position into an element number and a position kind,
 * locates the element, and dispatches to a type-node, element-specific (trace), configured-input
 * or hotkey handler. Code text is rewritten through the refactoring helper's
 * PerformStandardOperationForTextSnippet. The web and target classes only rewrite the StartVisu
 * view setting when a rename node sits at the hard-coded start-visu position.
 */
#region Using directives

using System;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.Core.Refactoring;
using System.Diagnostics;
using System.Collections.Generic;
using System.Reflection;

#endregion

namespace PELTELOR.ElreVia.VisualObject.Refactoring
{
  [TypeGuid("{F0DC5DC9-2305-4D82-9EFB-1D1A4A26936E}")]
  public partial class VisualObjectGenericRefactoringSupport : AbstractRefactoringSupport
                                                            , ISupportExternalRefactoring
  {
    #region ISupportExternalRefactoring Members

    /// <summary>
    /// Accepts only VisualObject or derived targets, and only when embeddedObjectTypes is null or
    /// empty. The operation type must implement the remove, add or reorder variable interface. For
    /// example, any operation passed with one embedded type yields false.
    /// </summary>
    public bool Supports(Type operation, Type objectType, Type[] embeddedObjectTypes)
    {
      if (typeof(VisualObject).IsAssignableFrom(objectType))
      {
        if (
            (null == embeddedObjectTypes) ||
            (0 == embeddedObjectTypes.Length)
           )
        {
          return
          (
            (typeof(IRefactoringRemoveVariableOperation).IsAssignableFrom(operation)) ||
            (typeof(IRefactoringAddVariableOperation).IsAssignableFrom(operation)) ||
            (typeof(IRefactoringReorderVariablesOperation).IsAssignableFrom(operation))
          );
        }
      }
      return false;
    }

    /// <summary>
    /// Edits the VisualObject in place and returns true if at least one handler reported a change.
    /// mo.Object is cast directly, so any other object type throws InvalidCastException; the
    /// Supports check above is what rules that out.
    /// </summary>
    public bool Perform(RefactoringExecutionPerformerEventArgs refactoringEvent,
                        IMetaObject mo, ICrossRefCollection crossReferences)
    {
      bool bResult = false;
      // Only the keys matter. A combined position is added only after a handler reported a change,
      // so later nodes at that position are skipped. A position whose handler changed nothing
      // stays open for another node at the same position.
      Dictionary<long, object> crPositions = new Dictionary<long,object>();

      // Grouping by position id lets the loops below see the nodes of one position together; the
      // dictionary keys themselves are not used afterwards.
      IDictionary<long, ICrossRefCollection> byPositionId = crossReferences.SplitByPositionId();

      VisualObject visuObject = (VisualObject) mo.Object;

      // Without IRefactoringHelper3 no snippet can be rewritten, so the loops are skipped and
      // false is returned.
      IRefactoringHelper3 helper = APEnvironment.RefactoringService.Helper as IRefactoringHelper3;
      if(null != helper)
      {
        foreach(ICrossRefCollection crossRefs in byPositionId.Values)
        {
          if(null != crossRefs)
          {
            foreach(ICrossReferenceNode crossRef in crossRefs)
            {
              // Each node carries its own operation, so nodes with other operations in the same
              // collection are passed over.
              if ((crossRefs[crossRef] is IRefactoringRemoveVariableOperation ||
                  (crossRefs[crossRef] is IRefactoringAddVariableOperation) ||
                  (crossRefs[crossRef] is IRefactoringReorderVariablesOperation)))
              {
                ICrossRefCollection _crossRefCollection = null;
                // Handlers get a one-node collection holding just this node and its operation, so
                // the helper's snippet operation acts only on this reference.
                _crossRefCollection = helper.CreateCrossRefCollection(new ICrossReferenceNode[] { crossRef }, crossRefs[crossRef]);

                // Position and offset form one key, so two nodes with equal Position but different
                // offsets count as different positions.
                long position = PositionHelper.CombinePosition(crossRef.Position, crossRef.PositionOffset);
                if (!crPositions.ContainsKey(position))
                {
                  bool visitedOne = false;

                  VisualSourcePosition pos = new VisualSourcePosition(crossRef.Position);
                  short sElementNumber = pos.ElementNumber;
                  bool bElementIdOfSubElement = false;
                  // A negative element number, or an empty element list, means no element applies.
                  // Only the hotkey branch below is then considered.
                  if (0 <= sElementNumber && 0 < visuObject.VisualElemList.Count)
                  {
                    IVisualElem elemToModify = null;
                    // Treat the element id as the absolute element index.
                    // Element ids should match within a given exchange unit
                    // for any variant.
                    if (visuObject.VisualElemList[0] is IVisualElem6)
                    {
                      // Whether ids are used is judged by the first element alone. When the id
                      // belongs to a child of a group, the group is returned and
                      // bElementIdOfSubElement is set.
                      elemToModify = FindElementById(visuObject.VisualElemList, sElementNumber, out bElementIdOfSubElement);
                    }
                    else if (sElementNumber < visuObject.VisualElemList.Count)
                    {
                      // The index is bounded by Count above; a number past the end leaves
                      // elemToModify null.
                      elemToModify = visuObject.VisualElemList[sElementNumber];
                    }

                    // Set only by IsElementSpecificPosition below; otherwise it stays 0.
                    ushort usElementSpecificPosition = 0;
                    if (null == elemToModify)
                    {
                      // No element matches the position, so nothing is changed for it.
                    }
                    else if (pos.IsTypeNodePosition)
                    {
                      // The kinds are tried in this order: type node, element-specific, configured
                      // input. A position matching none leaves visitedOne false, so the position
                      // is not recorded.
                      visitedOne |= PerformTypeNodeRefactoring(pos, elemToModify, helper, refactoringEvent, _crossRefCollection, mo.ObjectGuid, crossRef);
                    }
                    else if (pos.IsElementSpecificPosition(out usElementSpecificPosition))
                    {

                      visitedOne |= PerformElementSpecificRefactoring(usElementSpecificPosition, elemToModify, helper, refactoringEvent,  _crossRefCollection, mo.ObjectGuid, crossRef);

                    }
                    else if (pos.ConfiguredInput)
                    {
                      // The flag tells the handler that elemToModify is the enclosing group and
                      // that the real source must be found among its children.
                      visitedOne |= PerformInputRefactoring(pos, elemToModify, helper, refactoringEvent, _crossRefCollection, mo.ObjectGuid, crossRef, bElementIdOfSubElement);
                    }
                  }
                  else if (pos.HotkeyPosition && pos.IsHotkeyActionPosition)
                  {
                    // Hotkeys belong to the visual object itself, so no element lookup is needed
                    // for this branch.
                    visitedOne |= PerformHotkeyRefactoring(visuObject.Hotkeys, helper, refactoringEvent, _crossRefCollection, mo.ObjectGuid, crossRef);
                  }

                  bResult |= visitedOne;
                  if (visitedOne)
                  {
                    crPositions.Add(position, null);
                  }
                }
              }
            }
          }
        }  // foreach position
      }

      return bResult;
    }

    /// <summary>
    /// Resolves the type node with the position's type node id, finds the member it addresses and
    /// rewrites that member's code text through the helper. Returns the helper's result, or false
    /// when the id is -1, the element type is not installed, or no node or member is found.
    /// </summary>
    private bool PerformTypeNodeRefactoring(VisualSourcePosition pos, IVisualElem elemToModify, IRefactoringHelper3 refactoringHelper3,
                                            RefactoringExecutionPerformerEventArgs refactoringEvent, ICrossRefCollection crossReferences,
                                            Guid objectGuid, ICrossReferenceNode node)
    {
      bool bResult = false;

      short sTypeNodeId = pos.TypeNodeId;
      if (-1 != sTypeNodeId)
      {
        // This only checks in debug builds; release builds pass larger ids on unchanged.
        Debug.Assert(sTypeNodeId < 4096);

        // Elements whose type is not found in the repository are left unchanged.
        if(IsElementInstalled(elemToModify.TypeName))
        {
          if(elemToModify is IVisualElem5)
          {
            //get the Ve, needed for camless comparison
            IVisualElem8 pveGroup = (IVisualElem8)(elemToModify as IVisualElem8);
            //get the Version, indicator for camless Runtime, because of backwards compatiblity reasons
            IVisualElem18 pveGroupCamLess = (IVisualElem18)(elemToModify as IVisualElem18);

            IComplexInput complexInput = null;
            // The node's name text filters complex-input matches to type nodes whose string value
            // contains it. complexInput is set only when the node came from a complex input.
            ITypeNode typeNode = FindTypeNodeById(elemToModify, sTypeNodeId, node.NameText, out complexInput);
            if (null != typeNode)
            {
              IVisualElemMember member = null;
              if (null == complexInput)
              {

                // Elements without IVisualElem18 are looked up by complete path; those with it are
                // looked up by CRC id number.
                if (pveGroupCamLess == null)
                  member = elemToModify.GetVisualElemMember(typeNode.CompletePath);
                else
                  //get with CRC,because of camless
                  //only vizu attributes, for dynamic textsnippets in local dictionary use existing code before
                  member = pveGroupCamLess.GetVisualElemMember(typeNode.CRCIdNumber);

                // For groups, the first sub-element in list order whose InstanceName prefixes the
                // complete path supplies the member and replaces the earlier lookup. For example,
                // path "Frame1.Text" with child "Frame1" uses that child's member. If no child
                // matches, the earlier result stays.
                if (pveGroup != null)
                {
                  //instance name with the name of the subelement as prefix is stored in CompletePath
                  IVisualElemList subElemList = pveGroup.GetSubElements();
                  if (subElemList != null)
                  {
                    IVisualElem expectedElement = null;
                    foreach (IVisualElem item in subElemList)
                    {
                      if (typeNode.CompletePath.StartsWith(item.InstanceName))
                      {
                        expectedElement = item;
                        break;
                      }
                    }
                    
                      if (expectedElement != null)
                        member = expectedElement.GetVisualElemMember(typeNode.CompletePath);
                  }
                }
              }
              else
              {
                // Complex-input members are found by CRC id only when the input implements
                // IComplexInput3; otherwise member stays null.
                IComplexInput3 complexInputx3 = complexInput as IComplexInput3;
                if (complexInputx3 != null)
                 member = complexInputx3.GetVisualElemMember(typeNode.CRCIdNumber);
              }

              // Three value shapes are handled: plain string, variable with conversion, and
              // constant with optional expression. Any other value type leaves the result false.
              if (null != member)
              {
                string stSnippet = null;
                if (member.Value is string)
                {
                  stSnippet = (string)member.Value;
                  bResult = refactoringHelper3.PerformStandardOperationForTextSnippet(refactoringEvent, crossReferences, objectGuid, node.Position, ref stSnippet);
                  // The value is written back whatever the helper returned, since the snippet is
                  // passed by ref.
                  member.Value = stSnippet;
                }
                else if (member.Value is IVariableWithConversion)
                {
                  IVariableWithConversion variableWithConversion = (IVariableWithConversion)member.Value;

                  // Only modify the variable if the sub value does not has the flag subValueConversion.
                  // Otherwise the variable could be modified, which would result in an invalid conversion source.
                  if (!pos.IsSubValueConversion)
                  {
                    stSnippet = variableWithConversion.Variable;
                    bResult = refactoringHelper3.PerformStandardOperationForTextSnippet(refactoringEvent, crossReferences, objectGuid, node.Position, ref stSnippet);
                    // Here too the variable is assigned back regardless of the helper's result.
                    variableWithConversion.Variable = stSnippet;
                  }
                }
                else if (member.Value is IConstantWithOptionalExpression)
                {
                  IConstantWithOptionalExpression constExpAttr = (IConstantWithOptionalExpression)member.Value;

                  // Only modify the expression if the position refers to the sub value.
                  if (pos.IsSubValue)
                  {
                    stSnippet = constExpAttr.Expression;
                    bResult = refactoringHelper3.PerformStandardOperationForTextSnippet(refactoringEvent, crossReferences, objectGuid, node.Position, ref stSnippet);
                    constExpAttr.Expression = stSnippet;
                  }
                }
              }
            }
          }
        }
      }
      return bResult;
    }

    /// <summary>
    /// Handles positions inside the element's "Trace" member, which holds a trace packet. The
    /// editor position calculator maps usPosition to a packet field and, for list fields, to an
    /// index. Remove operations blank the field or drop the list entry without calling the helper.
    /// Other operations rewrite the text and store it only when the helper reports success.
    /// </summary>
    private bool PerformElementSpecificRefactoring(ushort usPosition,
                                                   IVisualElem elemToModify, IRefactoringHelper3 refactoringHelper3,
                                                   RefactoringExecutionPerformerEventArgs refactoringEvent,
                                                   ICrossRefCollection crossReferences,
                                                   Guid objectGuid, ICrossReferenceNode node)
    {
      bool bResult  = false;
      EEditorPosition eEditorPosition = 0;
      // -1 means no list entry until the calculator sets an index.
      int iIndex = -1;

      IVisualElemMember trace = elemToModify.GetVisualElemMember("Trace");
      if (null!= trace && trace.Value is ITraceMgrPacketContainer)
      {
        eEditorPosition = APEnvironment.EditorPositionCalculator.DetermineEditorPosition((EEditorPosition)usPosition, ref iIndex);
        ITraceMgrPacket packet = ((ITraceMgrPacketContainer)trace.Value).Packet;

        // The node's own operation decides between clearing and rewriting.
        bool isRemoveOperation = (crossReferences[node] is IRefactoringRemoveVariableOperation);

        ITraceMgrVariable[] variables = null;
        string stCodeSnippet = null;
        switch (eEditorPosition)
        {
          case EEditorPosition.epTriggerVariable :
            if (isRemoveOperation)
            {
              // A removal clears the whole trigger field instead of editing text inside it.
              packet.TriggerVariable = String.Empty;
              bResult = true;
            }
            else
            {
              stCodeSnippet = packet.TriggerVariable;
              bResult = refactoringHelper3.PerformStandardOperationForTextSnippet(refactoringEvent, crossReferences, objectGuid, node.Position, ref stCodeSnippet);
              if (bResult)
              {
                packet.TriggerVariable = stCodeSnippet;
              }
            }
            break;

          case EEditorPosition.epConditionVariable :
            if (isRemoveOperation)
            {
              packet.Condition = String.Empty;
              bResult = true;
            }
            else
            {
              stCodeSnippet = packet.Condition;
              bResult = refactoringHelper3.PerformStandardOperationForTextSnippet(refactoringEvent, crossReferences, objectGuid, node.Position, ref stCodeSnippet);
              if (bResult)
              {
                packet.Condition = stCodeSnippet;
              }
            }
            break;

          case EEditorPosition.epVariableList :
            variables = packet.Variables;
            // An index outside 0 to Length-1 leaves the packet unchanged and the result false.
            if ((0 <= iIndex) && (iIndex < variables.Length))
            {
              if (isRemoveOperation)
              {
                // IList<> would allow to remove a variable directly
                // Since the setter only accepts arrays we have to do the removal manually.
                List<ITraceMgrVariable> removalList = new List<ITraceMgrVariable>();
                // Example: with variables [v0, v1, v2] and iIndex 1, the list becomes [v0, v2] and
                // that new array replaces packet.Variables.
                removalList.AddRange(variables);
                removalList.RemoveAt(iIndex);
                packet.Variables = removalList.ToArray();
                bResult = true;
              }
              else
              {
                stCodeSnippet = variables[iIndex].VariableName;
                bResult = refactoringHelper3.PerformStandardOperationForTextSnippet(refactoringEvent, crossReferences, objectGuid, node.Position, ref stCodeSnippet);
                if (bResult)
                {
                  // The rename writes into the existing array element, so packet.Variables is not
                  // reassigned.
                  variables[iIndex].VariableName = stCodeSnippet;
                }
              }
            }
            break;

          case EEditorPosition.epVisibilitySwitchVariable :
            variables = packet.Variables;
            if ((0 <= iIndex) && (iIndex < variables.Length))
            {
              // Only variables implementing ITraceMgrVariable3 carry a visibility switch; others
              // yield false.
              ITraceMgrVariable3 variable3 = variables[iIndex] as ITraceMgrVariable3;
              if (null != variable3)
              {
                if (isRemoveOperation)
                {
                  variable3.VisibilityVariableName = String.Empty;
                  bResult = true;
                }
                else
                {
                  stCodeSnippet = variable3.VisibilityVariableName;
                  bResult = refactoringHelper3.PerformStandardOperationForTextSnippet(refactoringEvent, crossReferences, objectGuid, node.Position, ref stCodeSnippet);
                  if (bResult)
                  {
                    variable3.VisibilityVariableName = stCodeSnippet;
                  }
                }
              }
            }
            break;
        }
      }

      return bResult;
    }

    /// <summary>
    /// Locates the input action given by the position's event and action numbers and hands the node
    /// to that action's own Refactor method. Returns false when there is no input configuration or
    /// the action lacks IInputActionSupportsGenericRefactoring.
    /// </summary>
    private bool PerformInputRefactoring(VisualSourcePosition pos, IVisualElem elemToModify, IRefactoringHelper3 refactoringHelper3,
                                          RefactoringExecutionPerformerEventArgs refactoringEvent, ICrossRefCollection crossReferences,
                                          Guid objectGuid, ICrossReferenceNode node, bool bElementIdOfSubElement)
    {
      bool bResult = false;

      int iActionNr = pos.ConfiguredInputActionNr;
      int iEventNr = pos.ConfiguredInputEventNr;

      IVisualElem pveEffectiveSource = elemToModify;
      // When the id matched a child, elemToModify is the group. The first child with that id
      // becomes the source; if none matches, the group's own configuration is used.
      if (bElementIdOfSubElement)
      {
        IVisualElem8 pveGroup = pveEffectiveSource as IVisualElem8;
        if (null != pveGroup)
        {
          foreach (IVisualElem child in pveGroup.GetSubElements())
          {
            IVisualElem6 pveChild = child as IVisualElem6;
            if ((null != pveChild) && (pveChild.Id == pos.ElementNumber))
            {
              pveEffectiveSource = child;
              break;
            }
          }
        }
      }

      IInputConfiguration pInputConfiguration = pveEffectiveSource.InputConfiguration;
      if (null != pInputConfiguration)
      {
        // The event number selects the input event and the action number selects the action within
        // it.
        IInputActionSupportsGenericRefactoring pInputActionRenaming = pInputConfiguration.InputEvents[iEventNr].Actions[iActionNr] as IInputActionSupportsGenericRefactoring;
        if (null != pInputActionRenaming)
        {
          bResult |= pInputActionRenaming.Refactor(refactoringHelper3, refactoringEvent, crossReferences, objectGuid, node);
        }
      }

      return bResult;
    }

    /// <summary>
    /// Searches twice over the element list built by FlatVisualElementWrapper and returns null when
    /// nothing matches. The first pass returns any element whose own id matches. The second pass
    /// looks at the children of each group and returns the group, not the child, setting the out
    /// flag. For example, id 7 found only as a child of group G returns G with the flag true.
    /// </summary>
    private IVisualElem FindElementById(IVisualElemList visualElemList, int iId, out bool bElementIdOfSubElement)
    {
      // The flag is reset first, so it is false on every path except a child match.
      bElementIdOfSubElement = false;
      // Init wrapper...
      IFlatVisualElementList flatElements = new FlatVisualElementWrapper();
      flatElements.Initialize(visualElemList);
      // 1. consider parent element id's first...
      foreach (IVisualElem current in flatElements)
      {
        IVisualElem6 pveIdElem = current as IVisualElem6;
        if (null != pveIdElem)
        {
          if (pveIdElem.Id == iId)
          {
            return pveIdElem;
          }
        }
      }
      foreach (IVisualElem current in flatElements)
      {
        IVisualElem8 pveGroup = current as IVisualElem8;
        if (null != pveGroup)
        {
          foreach (object each in pveGroup.GetSubElements())
          {
            IVisualElem6 pveChild = each as IVisualElem6;
            if ((null != pveChild) && ((pveChild.Id == iId)))
            {
              bElementIdOfSubElement = true;
              return pveGroup;
            }
          }
        }
      }

      return null;
    }

    private bool IsElementInstalled(string stTypeName)
    {
      // A null result from the repository means the type is not installed.
      return (APEnvironment.VisualElementRepository.FindInstalledElement(stTypeName) != null);
    }

    /// <summary>
    /// Search order: the element's own description tree, then the element's complex inputs, then
    /// the complex inputs of each direct sub-element of a group. The first match wins. complexInput
    /// is assigned only for the latter two sources.
    /// </summary>
    private ITypeNode FindTypeNodeById(IVisualElem elem, short sId, string stSubstringToCheck, out IComplexInput complexInput)
    {
      complexInput = null;
      foreach (ITypeNode typeNode in elem.DescriptionTree.TypeNodes)
      {
        // Recursive because the type attributes complete path may contain index positions which
        // must be considered...
        ITypeNode result = FindTypeNodeById(typeNode, sId, null);
        if (null != result)
        {
          return result;
        }
      }

      if (elem.InputConfiguration != null)
      foreach (IComplexInput complexCandidateInput in elem.InputConfiguration.ComplexInputs)
      {
        foreach (ITypeNode typeNode in complexCandidateInput.DescriptionTree.TypeNodes)
        {
          // Here the name text must appear in the node's string value, so nodes with the same id
          // but unrelated text are skipped.
          ITypeNode resultCandidate = FindTypeNodeById(typeNode, sId, stSubstringToCheck);
          if(null != resultCandidate)
          {
            complexInput = complexCandidateInput;
            return resultCandidate;
          }
        }
      }

      // ref: 327225 extended the visualization type attribute for camless support
      // and the CRC for the case, that attribute type has to be found
      // this allows us to check every version and find references independent of the
      // camless option
      IVisualElem8 container = elem as IVisualElem8;
      if(container != null)
      {
        IVisualElemList subElements = container.GetSubElements();
        // Null or empty sub-element lists end the search with null.
        if(subElements != null && 0 < subElements.Count)
        {
          foreach(IVisualElem subElement in subElements)
          {
            //CRC example: "MyGroup%1%1>ForeGround"
            //nested subelems: MyGroup1%1%1>ForeGround"

            // for each subelement check the complexInputs inluding their TypeNodes/VisualElemMembers
            if (subElement.InputConfiguration != null)
            foreach (IComplexInput complexCandidateInput in subElement.InputConfiguration.ComplexInputs)
            {
              foreach (ITypeNode typeNode in complexCandidateInput.DescriptionTree.TypeNodes)
              {
                ITypeNode resultCandidate = FindTypeNodeById(typeNode, sId, stSubstringToCheck);
                if (null != resultCandidate)
                {
                  complexInput = complexCandidateInput;
                  return resultCandidate;
                }
              }
            }
          }
        }
      }
      
      return null;
    }

    /// <summary>
    /// Depth-first search in which the parent is tested before its children and the first hit in
    /// child order wins; returns null when no node in the subtree matches.
    /// </summary>
    private ITypeNode FindTypeNodeById(ITypeNode tnParent, short sId, string stSubstringToCheck)
    {
      Debug.Assert(null != tnParent);
      
      // CR: only non-empty cross ref texts
      if ((tnParent.IdNumber == sId) && HasSubstring(tnParent, stSubstringToCheck))
      {
        return tnParent;
      }

      foreach (ITypeNode child in tnParent)
      {
        ITypeNode result = FindTypeNodeById(child, sId, stSubstringToCheck);
        // CR: only non-empty cross ref texts
        if ((null != result) && HasSubstring(result, stSubstringToCheck))
        {
          return result;
        }
      }

      return null;
    }

    /// <summary>
    /// A null substring means no filter and returns true. Otherwise only basic type nodes with a
    /// string value qualify, and they must contain the text. For example, value "a := b" with
    /// substring "b" gives true, while a non-string value gives false.
    /// </summary>
    private bool HasSubstring(ITypeNode typeNode, string stSubstringToCheck)
    {
      bool retVal = false;

      if (null == stSubstringToCheck)
      {
        retVal = true;
      }
      else
      {
        IBasicTypeNode basicTypeNode = typeNode as IBasicTypeNode;
        if (null != basicTypeNode)
        {
          string stNodeValue = basicTypeNode.Value as string;
          if (null != stNodeValue)
          {
            retVal = stNodeValue.Contains(stSubstringToCheck);
          }
        }
      }

      return retVal;
    }

    #endregion
  }

  [TypeGuid("{B8ACDB73-F9CE-413E-B6BD-9A4125B77E1A}")]
  public class WebVisualizationObjectRefactoringSupport : AbstractRefactoringSupport
                                                               , ISupportExternalRefactoring
  {
    #region ISupportExternalRefactoring Members

    /// <summary>
    /// Accepts only WebVisualizationObject targets without embedded types, for signature, variable
    /// and language-model-providing object renames.
    /// </summary>
    public bool Supports(Type operation, Type objectType, Type[] embeddedObjectTypes)
    {
      if (typeof(WebVisualizationObject).IsAssignableFrom(objectType))
      {
        if (
            (null == embeddedObjectTypes) ||
            (0 == embeddedObjectTypes.Length)
           )
        {
          return (typeof(IRefactoringRenameSignatureOperation).IsAssignableFrom(operation) ||
                  typeof(IRefactoringRenameVariableOperation).IsAssignableFrom(operation) ||
                  typeof(IRefactoringRenameLanguageModelProvidingObjectOperation).IsAssignableFrom(operation));
        }
      }
      return false;
    }

    /// <summary>
    /// Only rename operations whose combined position equals STARTVISU_HARDCODED_POSITION change
    /// anything; they set StartVisu to the new name. mo.Object is cast with as, so another object
    /// type returns false instead of throwing.
    /// </summary>
    public bool Perform(RefactoringExecutionPerformerEventArgs refactoringEvent,
                        IMetaObject mo, ICrossRefCollection crossReferences)
    {
      bool bResult = false;

      Dictionary<long, object> crPositions = new Dictionary<long, object>();

      IDictionary<long, ICrossRefCollection> byPositionId = crossReferences.SplitByPositionId();

      WebVisualizationObject webVisuObject = mo.Object as WebVisualizationObject;

      if (null != webVisuObject)
      {
        foreach (ICrossRefCollection crossRefs in byPositionId.Values)
        {
          if (null != crossRefs)
          {
            foreach (ICrossReferenceNode crossRef in crossRefs)
            {
              IRefactoringRenameOperation renameOperation = crossRefs[crossRef] as IRefactoringRenameOperation;
              if (null != renameOperation)
              {
                long pos = PositionHelper.CombinePosition(crossRef.Position, crossRef.PositionOffset);
                if (VisualizationCrossReferenceProvider.STARTVISU_HARDCODED_POSITION == pos)
                {
                  // Only the first rename at that position is applied in a call; later nodes there
                  // are ignored.
                  if (!crPositions.ContainsKey(pos))
                  {
                    // The new name replaces the whole setting; no snippet helper is involved.
                    webVisuObject.ViewSettings.StartVisu = renameOperation.NewName;
                    bResult = true;
                    crPositions.Add(pos, null);
                  }
                }
              }
            }
          }
        }  // foreach position
      }

      return bResult;
    }

    #endregion
  }

  /// <summary>
  /// Pairs a configured code snippet with its decoded position. The internal constructor and
  /// read-only properties mean only this assembly creates it and its values are fixed after
  /// construction.
  /// </summary>
  public sealed class CrossReferenceCandidate
  {
    private string _stConfiguredCodeSnippet;
    private VisualSourcePosition _position;
    internal CrossReferenceCandidate(string stConfiguredCodeSnippet, VisualSourcePosition position)
    {
      _stConfiguredCodeSnippet = stConfiguredCodeSnippet;
      _position = position;
    }

    internal string ConfiguredCodeSnippet
    {
      get { return _stConfiguredCodeSnippet; }
    }

    internal VisualSourcePosition Position
    {
      get { return _position; }
    }
  }

  /// <summary>
  /// Mirrors the web class for ITargetVisualizationObject targets: same operation filter and the
  /// same single StartVisu rename at the hard-coded position.
  /// </summary>
  [TypeGuid("{BC1BD173-2B28-4F21-9088-AE6F78487AD8}")]
  public class TargetVisualizationObjectRefactoringSupport : AbstractRefactoringSupport
                                                               , ISupportExternalRefactoring
  {
    #region ISupportExternalRefactoring Members

    public bool Supports(Type operation, Type objectType, Type[] embeddedObjectTypes)
    {
      if (typeof(ITargetVisualizationObject).IsAssignableFrom(objectType))
      {
        if (
            (null == embeddedObjectTypes) ||
            (0 == embeddedObjectTypes.Length)
           )
        {
          return (typeof(IRefactoringRenameSignatureOperation).IsAssignableFrom(operation) ||
                  typeof(IRefactoringRenameVariableOperation).IsAssignableFrom(operation) ||
                  typeof(IRefactoringRenameLanguageModelProvidingObjectOperation).IsAssignableFrom(operation));
        }
      }
      return false;
    }

    public bool Perform(RefactoringExecutionPerformerEventArgs refactoringEvent,
                        IMetaObject mo, ICrossRefCollection crossReferences)
    {
      bool bResult = false;

      Dictionary<long, object> crPositions = new Dictionary<long, object>();

      IDictionary<long, ICrossRefCollection> byPositionId = crossReferences.SplitByPositionId();

      // A target that does not implement the interface gives null, and Perform then returns false.
      ITargetVisualizationObject targetVisuObject = mo.Object as ITargetVisualizationObject;

      if (null != targetVisuObject)
      {
        foreach (ICrossRefCollection crossRefs in byPositionId.Values)
        {
          if (null != crossRefs)
          {
            foreach (ICrossReferenceNode crossRef in crossRefs)
            {
              IRefactoringRenameOperation renameOperation = crossRefs[crossRef] as IRefactoringRenameOperation;
              if (null != renameOperation)
              {
                long pos = PositionHelper.CombinePosition(crossRef.Position, crossRef.PositionOffset);
                if (VisualizationCrossReferenceProvider.STARTVISU_HARDCODED_POSITION == pos)
                {
                  if (!crPositions.ContainsKey(pos))
                  {
                    targetVisuObject.ViewSettings.StartVisu = renameOperation.NewName;
                    bResult = true;
                    crPositions.Add(pos, null);
                  }
                }
              }
            }
          }
        }  // foreach position
      }

      return bResult;
    }

    #endregion
  }
}
