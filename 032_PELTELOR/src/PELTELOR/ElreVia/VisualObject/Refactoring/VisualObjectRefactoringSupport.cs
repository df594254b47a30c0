/*
 * Applies rename refactorings to visualization objects and adds renames for generated function
 * blocks that must follow a visualization or variable rename. It rewrites stored names in
 * elements, trace settings, input actions, hotkeys and interface text. Supports decides which
 * operation and object types reach this code. Perform splits the cross references by position,
 * decodes each position and dispatches to one of the private Perform helpers, which find the
 * element, type node or member and call the inherited Replace on the stored text. FindElementById
 * and FindTypeNodeById resolve ids, including ids of subelements and complex inputs, and report
 * through out parameters which container was hit. ProvideDependentRefactorings works separately on
 * a collection of pending operations and only appends new ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.VisualObject.CodeGenerationTableDefinition;
using PELTELOR.ElreVia.ObjectManagerUtilities;

namespace PELTELOR.ElreVia.VisualObject.Refactoring
{
    /// <summary>
    /// Visu object support for refactorings.
    /// Provides methods to look supported operations and perform refactorings.
    /// </summary>
    [PELTELOR.ElreVia.Core.Components.TypeGuid("{1ABAB545-837C-45A6-8CEB-01A0B8BF08E1}")]
    public class VisualObjectRefactoringSupport : AbstractRefactoringSupport, ISupportExternalRefactoring, IProvideDependentRefactorings
    {
        /// <summary>
        /// Suffix that turns a visualization name into the name of its generated function block,
        /// e.g. "Main" becomes "Main__vis". ProvideDependentRefactorings and GetVisuName add and
        /// strip it, and it is swapped for "__inp_vis" in the reason text of input renames.
        /// </summary>
        const string GENERATED_VISU_FB_SUFFIX = "__vis";
        #region ISupportExternalRefactoring Members

        /// <summary>
        /// Returns true only when objectType is VisualObject or derives from it, no embedded object
        /// types are given (null or empty array), and the operation is a signature, variable or
        /// language-model-providing-object rename. Any other combination yields false, including a
        /// visualization with embedded types.
        /// </summary>
        public bool Supports(Type operation, Type objectType, Type[] embeddedObjectTypes)
        {
            if (typeof(VisualObject).IsAssignableFrom(objectType))
            {
                if (embeddedObjectTypes == null || embeddedObjectTypes.Length == 0)
                {
                    return typeof(IRefactoringRenameSignatureOperation).IsAssignableFrom(operation)
                        || typeof(IRefactoringRenameVariableOperation).IsAssignableFrom(operation)
                        || typeof(IRefactoringRenameLanguageModelProvidingObjectOperation).IsAssignableFrom(operation);
                }
            }
            return false;
        }

        /// <summary>
        /// Rewrites each cross-referenced spot of the visualization in mo for the rename operation
        /// attached to it, and returns true if at least one spot changed. mo.Object must be a
        /// VisualObject, otherwise the cast throws. Nodes whose operation is not a rename are
        /// skipped.
        /// </summary>
        public bool Perform(RefactoringExecutionPerformerEventArgs refactoringEvent, IMetaObject mo, ICrossRefCollection crossReferences)
        {
            bool bResult = false;
            // Keys are the combined position and offset of spots already rewritten, so a second
            // node pointing at the same spot is skipped. A key is added only after a successful
            // rewrite, so a spot that failed can still be handled by a later node.
            Dictionary<long, object> setPerformed = new Dictionary<long, object>();
            // Elements whose table columns were already processed, so table columns are rewritten
            // once per element even when several type-node references fall on the same element.
            Dictionary<IVisualElem, object> setVisuElemsWithModifiedTables = new Dictionary<IVisualElem, object>();
            // Grouping by position id gives every group its own mapping from node to operation,
            // which is read through crossRefs[node] below.
            IDictionary<long, ICrossRefCollection> objectSpecificCrossRefsByPosition = crossReferences.SplitByPositionId();

            VisualObject visu = (VisualObject)mo.Object;
            foreach (ICrossRefCollection crossRefs in objectSpecificCrossRefsByPosition.Values)
            {
                if (crossRefs != null)
                {
                    foreach (ICrossReferenceNode node in crossRefs)
                    {
                        IRefactoringRenameOperation renameOp = crossRefs[node] as IRefactoringRenameOperation;
                        if (renameOp != null)
                        {
                            // Position and offset form one key, so two nodes with the same
                            // position but different offsets count as distinct spots.
                            long lPointTo = PositionHelper.CombinePosition(node.Position, node.PositionOffset);
                            if (!setPerformed.ContainsKey(lPointTo))
                            {
                                bool bPerformed = false;

                                // Decodes the packed position into the element number, type node
                                // id, and the hotkey, input and interface flags that the branches
                                // below test.
                                VisualSourcePosition visuPosition = new VisualSourcePosition(node.Position);
                                short iVisuElemIndex = visuPosition.ElementNumber;
                                bool bElementIdOfSubElement = false;
                                // A non-negative element number on a visualization that has
                                // elements selects the element branch. The hotkey and interface
                                // branches are reached only when the number is negative or the
                                // list is empty.
                                if (0 <= iVisuElemIndex && visu.VisualElemList.Count > 0)
                                {
                                    IVisualElem elemToModify = null;
                                    // When the first element carries ids (IVisualElem6), the
                                    // number is treated as an element id and searched through the
                                    // flattened tree and its subelements. Otherwise it is a plain
                                    // list index: e.g. 3 in a list of 5 picks the fourth element,
                                    // and 7 finds nothing.
                                    if (visu.VisualElemList[0] is IVisualElem6)
                                    {
                                        elemToModify = FindElementById(visu.VisualElemList, iVisuElemIndex, out bElementIdOfSubElement);
                                    }
                                    else if (iVisuElemIndex < visu.VisualElemList.Count)
                                    {
                                        elemToModify = visu.VisualElemList[iVisuElemIndex];
                                    }

                                    ushort usElementSpecificPos = 0;

                                    // element no longer exists, nothing to rewrite
                                    if (elemToModify == null)
                                    {
                                    }
                                    // typenode
                                    else if (visuPosition.IsTypeNodePosition)
                                    {
                                        // Type-node positions rewrite the member that the node id
                                        // points at; results are OR-ed so a later step cannot
                                        // clear an earlier success.
                                        bPerformed |= PerformTypeNodeRefactoring(visuPosition, elemToModify, renameOp, node);

                                        // rename variables in tables
                                        if (!setVisuElemsWithModifiedTables.ContainsKey(elemToModify))
                                        {
                                            // Table columns hold variable names outside the
                                            // type-node path, so they are scanned here on the
                                            // first type-node reference to the element and not
                                            // again.
                                            bPerformed |= PerformTableRefactoring(elemToModify, renameOp, node);
                                            setVisuElemsWithModifiedTables.Add(elemToModify, null);
                                        }
                                    }
                                    // element specific
                                    else if (visuPosition.IsElementSpecificPosition(out usElementSpecificPos))
                                    {
                                        // Element-specific positions carry a 16-bit editor
                                        // position, which PerformElementSpecificRefactoring maps
                                        // to a trace setting.
                                        bPerformed |= PerformElementSpecificRefactoring(usElementSpecificPos, elemToModify, renameOp, node);
                                    }
                                    // input configuration
                                    else if (visuPosition.ConfiguredInput)
                                    {
                                        // Input positions identify an event and an action of the
                                        // element's input configuration. bElementIdOfSubElement
                                        // tells the helper to look up the subelement whose id was
                                        // matched.
                                        bPerformed |= PerformInputRefactoring(visuPosition, elemToModify, renameOp, node, bElementIdOfSubElement);
                                    }
                                }
                                else if (visuPosition.HotkeyPosition && visuPosition.IsHotkeyActionPosition)
                                {
                                    // Hotkey actions live in the visualization's hotkey collection
                                    // rather than in an element, so no element lookup is needed.
                                    bPerformed |= PerformHotkeyRefactoring(visu.Hotkeys, renameOp, node);
                                }
                                else if (visuPosition.VisuInputdefinition)
                                {
                                    ITextDocument tdDocument = visu.Interface;
                                    long lPOUlineID = -1;
                                    short sCharPos = -1;
                                    PositionHelper.SplitPosition(visuPosition.Position, out lPOUlineID, out sCharPos);

                                    // Bits 16 to 35 of the position (shift by 16, 20-bit mask) are
                                    // passed as a line number to GetLineId. FindLineById then
                                    // gives the line position used to read and edit that line's
                                    // text.
                                    long lLineId = tdDocument.GetLineId((int)((visuPosition.Position >> 0x10) & 0x0FFFFF));
                                    int iPosinDoc = tdDocument.FindLineById(lLineId);
                                    string oldName = renameOp.OldName;
                                    // Only the first occurrence of the old name in that line is
                                    // replaced. If the name does not occur, nothing changes and
                                    // the spot is not marked as performed.
                                    int iOldPosInLine = tdDocument.GetLineText(iPosinDoc).IndexOf(oldName);
                                    if (0 <= iOldPosInLine)
                                    {
                                        int iStartTextLine = tdDocument.GetLineStartOffset(iPosinDoc);
                                        string fullText = tdDocument.Text;
                                        int iOldPos = iStartTextLine + iOldPosInLine;
                                        // Remove and Insert use the same absolute offset. E.g. a
                                        // line starting at offset 120 with the old name at column
                                        // 4: the old name's length is removed at 124 and the new
                                        // name is inserted at 124.
                                        tdDocument.Remove(iOldPos, oldName.Length);
                                        tdDocument.Insert(iOldPos, renameOp.NewName);

                                        bPerformed = true;
                                    }
                                }

                                // Results accumulate across all spots, so one success makes the
                                // whole call report a change.
                                bResult |= bPerformed;

                                if (bPerformed)
                                {
                                    setPerformed.Add(lPointTo, null);                                    
                                }
                            }
                        }
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Adds to the pending operations in args the renames a visualization needs. A
        /// visualization rename pulls in a rename of its generated function block, and a variable
        /// rename inside a visualization pulls in a rename in its hidden inputs function block.
        /// Existing operations are never removed or altered, and an addition is skipped when a
        /// matching operation is already pending.
        /// </summary>
        public void ProvideDependentRefactorings(RefactoringCollectDependingRefactoringsEventArgs args)
        {
            List<IRefactoringRenameLanguageModelProvidingObjectOperation> lstRenameOps = args.Operation.OfType<IRefactoringRenameLanguageModelProvidingObjectOperation>().ToList();

            //Rename generated Visu_FB if the visu is renamed
            string newGeneratedFB = null;
            string oldGeneratedFB = null;
            Guid oldOwner = Guid.Empty;
            // Only the first visualization rename in the collection is used; the loop stops there.
            // E.g. renaming "Main" to "Start" gives the old name Main__vis, the new name
            // Start__vis, and Main's object guid as owner.
            foreach (IRefactoringRenameLanguageModelProvidingObjectOperation refactoring in lstRenameOps)
            {
                if (typeof(IVisualObject).IsAssignableFrom(refactoring.MetaObjectStub.ObjectType))
                {
                    oldGeneratedFB = String.Format("{0}{1}", refactoring.MetaObjectStub.Name, GENERATED_VISU_FB_SUFFIX);
                    oldOwner = refactoring.MetaObjectStub.ObjectGuid;
                    newGeneratedFB = string.Format("{0}{1}", refactoring.NewName, GENERATED_VISU_FB_SUFFIX);
                    break;
                }
            }
            // Stays null when no visualization rename is pending, and then the whole block is
            // skipped.
            if (!string.IsNullOrEmpty(oldGeneratedFB))
            {
                List<IRefactoringRenameSignatureOperation> lstRenameSignatureOps = args.Operation.OfType<IRefactoringRenameSignatureOperation>().ToList();
                bool bVisuFBRenameOperationFound = false;
                // Looks for an already pending signature rename with exactly these old and new
                // names. The flag holds the latest comparison, and the loop stops as soon as it is
                // true.
                foreach (IRefactoringRenameSignatureOperation renameSigOp in lstRenameSignatureOps)
                {
                    bVisuFBRenameOperationFound = renameSigOp.OldName.Equals(oldGeneratedFB) && renameSigOp.NewName.Equals(newGeneratedFB);
                    if (bVisuFBRenameOperationFound)
                    {
                        break;
                    }
                }

                if (!bVisuFBRenameOperationFound) //Second check needed for Undo/Redo. Even if the object doesn't exist yet, there is no need to await the rename-event.
                {
                    IPreCompileContext usedContext = null;                    
                    // The generated block's signature is looked up by the visualization's object
                    // guid. If the language model has none, no operation is added.
                    ISignature generatedFB = APEnvironment.LanguageModelMgr.FindSignature(oldOwner, ref usedContext);
                    if (generatedFB != null)
                    {
                        // The new operation takes the resource text as its reason and the suffixed
                        // new name, e.g. Start__vis.
                        IRefactoringRenameSignatureOperation operation = APEnvironment.RefactoringService.Factories.CreateRenameSignatureOperation(generatedFB, Strings.RenameGeneratedVisuFB_Text, newGeneratedFB);
                        args.AddOperation(operation);
                    }
                }
            }

            //Rename hidden VisuInputs variables
            foreach (IRefactoringRenameVariableOperation refactoring in args.Operation.OfType<IRefactoringRenameVariableOperation>().ToList())
            {
                // The loop walks a snapshot taken with ToList, so operations added through
                // args.AddOperation below do not change the sequence being enumerated.
                Guid renameSignatureOwner = refactoring.Signature.ObjectGuid;
                IMetaObjectStub moStub;//owning object
                // The owner is resolved in the primary project. First comes the object whose guid
                // is the signature's MessageGuid (methods and properties), then the one with the
                // signature's ObjectGuid (variables). If neither exists, the rename is ignored
                // here.
                if (APEnvironment.ObjectMgr.ExistsObject(APEnvironment.Engine.Projects.PrimaryProject.Handle, refactoring.Signature.MessageGuid))
                {
                    moStub = APEnvironment.ObjectMgr.GetMetaObjectStub(APEnvironment.Engine.Projects.PrimaryProject.Handle, refactoring.Signature.MessageGuid); // case for methods/properties
                }
                else if (APEnvironment.ObjectMgr.ExistsObject(APEnvironment.Engine.Projects.PrimaryProject.Handle, renameSignatureOwner))
                {
                    moStub = APEnvironment.ObjectMgr.GetMetaObjectStub(APEnvironment.Engine.Projects.PrimaryProject.Handle, renameSignatureOwner); // case for variables
                }
                else
                {
                    continue;
                }
                // Only owners whose type implements IVisualObject5 qualify, since that interface
                // exposes the inputs function block guid read below.
                if (typeof(IVisualObject5).IsAssignableFrom(moStub.ObjectType))
                {
                    var lstRenameVariablesOps = args.Operation.OfType<IRefactoringRenameVariableOperation>().ToList();
                    bool bVariableRenameOpFound = false;
                    foreach (IRefactoringRenameVariableOperation renameVar in lstRenameVariablesOps)
                    {
                        // A match must have the same old and new names but a different signature.
                        // The operation under inspection is itself in the list, and this condition
                        // keeps it from matching itself.
                        bVariableRenameOpFound = renameVar.OldName.Equals(refactoring.OldName) && renameVar.NewName.Equals(refactoring.NewName) && !renameVar.Signature.Equals(refactoring.Signature);
                        if (bVariableRenameOpFound)
                        {
                            break;
                        }
                    }
                    if (!bVariableRenameOpFound) //Second check needed for Undo/Redo. Even if the object doesn't exist yet, there is no need to await the rename-event.
                    {
                        // The owner is opened only for reading, to get its language model guids;
                        // nothing is written to it here.
                        IVisualObject5 refer = ((IObjectManager)APEnvironment.ObjectMgr).GetObjectToRead(moStub.ProjectHandle, moStub.ObjectGuid).Object as IVisualObject5; 

                        IPreCompileContext usedContext = null;
                        Guid visuInputsFBGuid = refer.LanguageModelGuidInfo.VisuInputsFBGuid;
                        // If the inputs block has no signature in the language model, no operation
                        // is added.
                        ISignature visuInputsFB = APEnvironment.LanguageModelMgr.FindSignature(visuInputsFBGuid, ref usedContext);
                        if (visuInputsFB != null)
                        {
                            string inputsReason = refactoring.Reason;
                            // The reason text is copied with "__vis" replaced by "__inp_vis", e.g.
                            // a reason naming Main__vis then names Main__inp_vis. The old and new
                            // variable names stay unchanged.
                            inputsReason = inputsReason.Replace(GENERATED_VISU_FB_SUFFIX, "__inp_vis");
                            IRefactoringRenameVariableOperation operation = APEnvironment.RefactoringService.Factories.CreateRenameVariableOperation(visuInputsFBGuid,
                                                                                                                                                    refactoring.OldName, 
                                                                                                                                                    inputsReason,
                                                                                                                                                    refactoring.NewName);
                            args.AddOperation(operation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites variable names stored in the table columns of a table or combo box array
        /// element, matching the full text of each column value. Other element types return false
        /// at once. APEnvironment.SharedTableComplexElementDelegate is shared state: Initialize
        /// must run for this element before GetColumnCount, so that the count belongs to this
        /// element.
        /// </summary>
        private bool PerformTableRefactoring(IVisualElem elemToModify, IRefactoringRenameOperation renameOperation, ICrossReferenceNode node)
        {
            bool bResult = false;

            // only tables can contain variables
            if ("VisuFbElemTable".Equals(elemToModify.TypeName) || "VisuFbComboBoxArray".Equals(elemToModify.TypeName))
            {
                APEnvironment.SharedTableComplexElementDelegate.Initialize(elemToModify);
                int iColCount = APEnvironment.SharedTableComplexElementDelegate.GetColumnCount();

                for (int i = 0; i < iColCount; i++)
                {
                    // For each column index, the column's structured type node is searched for the
                    // node carrying the ColumnVariable attribute, and that node's complete path
                    // names the member holding the variable text. Columns without such a node or
                    // with a non-string value are left alone.
                    IStructuredTypeNode colVarNode = TypeNodeTreeUtilities.GetColumnNode(i, elemToModify);
                    if (colVarNode != null)
                    {
                        ITypeNode node2 = TypeNodeTreeUtilities.FindNodeByAttribute(colVarNode, "ColumnVariable");

                        if (node2 != null)
                        {
                            IVisualElemMember member = elemToModify.GetVisualElemMember(node2.CompletePath);

                            if (member != null && member.Value is String)
                            {
                                string stText = (String)member.Value;
                                string stNewText = Replace(stText, renameOperation, node, CrossReferenceMatchType.FullText);
                                member.Value = stNewText;

                                bResult = !stText.Equals(stNewText);
                            }
                        }
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Rewrites the element member that the position's type node id points at, and returns true
        /// when a supported value kind was found. A node id of -1 means there is no type node and
        /// returns false. The element type must also be installed in the repository and implement
        /// IVisualElem5. The old name serves as a filter when complex inputs are searched, so only
        /// input nodes whose string value contains it are accepted.
        /// </summary>
        private bool PerformTypeNodeRefactoring(VisualSourcePosition pos, IVisualElem elemToModify, IRefactoringRenameOperation renameOperation, ICrossReferenceNode node)
        {
            bool bResult = false;

            short sNodeId = pos.TypeNodeId;
            if (-1 != sNodeId)
            {
                Debug.Assert(sNodeId < 0x1000);
                if (IsElementInstalled(elemToModify.TypeName) && elemToModify is IVisualElem5)
                {
                    IVisualElem5 elem5 = (IVisualElem5)elemToModify;

                    IVisualElem8 elem8 = elemToModify as IVisualElem8;
                    IVisualElem18 elem18 = elemToModify as IVisualElem18;

                    IVisualElemMemberList memberList = elem5.MemberList;

                    IComplexInput ciInput;
                    // ciInput comes back non-null when the node was found in a complex input's
                    // tree. That switches the member lookup below to the input action and the
                    // match type to Start.
                    ITypeNode node2 = FindTypeNodeById(elemToModify, sNodeId, renameOperation.OldName, out ciInput);
                    if (null != node2)
                    {
                        IVisualElemMember member = null;
                        // default case - value is directly set as member
                        CrossReferenceMatchType eMatchType = CrossReferenceMatchType.FullText;
                        // For a direct member, elements implementing IVisualElem18 are queried by
                        // the node's CRC id and all others by its complete path.
                        if (null == ciInput)
                        {
                            if (elem18 == null)
                            {
                                member = elemToModify.GetVisualElemMember(node2.CompletePath);
                            }
                            else
                            {
                                member = elem18.GetVisualElemMember(node2.CRCIdNumber);
                            }

                            // check subelements
                            if (elem8 != null)
                            {
                                // A subelement whose instance name is a prefix of the node path
                                // owns the member instead. The first such subelement wins, and its
                                // member replaces the one found above.
                                IVisualElemList subElementList = elem8.GetSubElements();
                                if (subElementList != null)
                                {
                                    IVisualElem subElem = null;
                                    foreach (IVisualElem testIfIsSubElement in subElementList)
                                    {
                                        if (node2.CompletePath.StartsWith(testIfIsSubElement.InstanceName))
                                        {
                                            subElem = testIfIsSubElement;
                                            break;
                                        }
                                    }
                                    if (subElem != null)
                                    {
                                        member = subElem.GetVisualElemMember(node2.CompletePath);
                                    }
                                }
                            }
                        }
                        else // value is set in InputAction
                        {
                            IComplexInput3 iAction = ciInput as IComplexInput3;
                            if (iAction != null)
                            {
                                member = iAction.GetVisualElemMember(node2.CRCIdNumber);
                            }

                            // Values inside input actions are matched at the start of the text
                            // rather than as full text.
                            eMatchType = CrossReferenceMatchType.Start;
                        }

                        if (null != member)
                        {
                            string newStText = null;
                            // Each supported value kind keeps its name text in a different place.
                            // A member whose value is none of these kinds leaves the result false.
                            if (member.Value is String)
                            {
                                newStText = Replace((String)member.Value, renameOperation, node, eMatchType);
                                member.Value = newStText;

                                bResult = true;
                            }
                            else if (member.Value is IVariableWithConversion)
                            {
                                IVariableWithConversion varWithConversion = (IVariableWithConversion)member.Value;
                                // A conversion position rewrites only the conversion text; any
                                // other position rewrites only the variable text.
                                if (pos.IsSubValueConversion)
                                {
                                    newStText = Replace(varWithConversion.Conversion, renameOperation, node, eMatchType, true, false);
                                    varWithConversion.Conversion = newStText;
                                }
                                else
                                {
                                    newStText = Replace(varWithConversion.Variable, renameOperation, node, eMatchType);
                                    varWithConversion.Variable = newStText;
                                }

                                bResult = true;
                            }
                            else if (member.Value is IConstantWithOptionalExpression)
                            {
                                IConstantWithOptionalExpression constWithOptExpr = (IConstantWithOptionalExpression)member.Value;
                                // Only the optional expression can hold a name, and it is
                                // rewritten only for sub-value positions.
                                if (pos.IsSubValue)
                                {
                                    newStText = Replace(constWithOptExpr.Expression, renameOperation, node, eMatchType);
                                    constWithOptExpr.Expression = newStText;
                                }

                                bResult = true;
                            }
                            else if (member.Value is IVisualizationNode)
                            {
                                IVisualizationNode visuNode = (IVisualizationNode)member.Value;
                                // Visualization references store plain visualization names, so the
                                // generated block suffix is stripped from both rename names, e.g.
                                // Main__vis becomes Main.
                                string stReferencedVisualization = GetVisuName(renameOperation.OldName);
                                string stNewReferencedVisualization = GetVisuName(renameOperation.NewName);

                                IVisualFrameInfo visuFrameInfo = elemToModify.FrameInformation;
                                

                                // The frame changes only when it references the old name and its
                                // contained-visualization list also holds it. The matching array
                                // entry is replaced and the array is assigned back, so the list
                                // and the reference get the new name together.
                                if (stReferencedVisualization.Equals(visuNode.ReferencedVisualization) && visuFrameInfo != null)
                                {
                                    string[] lstVisus = visuFrameInfo.ContainedVisualizations;
                                    bool bVisuFound = false;
                                    if (lstVisus != null)
                                    {
                                        int iCounter = 0;
                                        // Linear search that stops at the first equal entry and
                                        // leaves iCounter at its index, e.g. ["A","Main","B"]
                                        // finds Main at 1.
                                        while (!bVisuFound && iCounter < lstVisus.Length)
                                        {
                                            bVisuFound = stReferencedVisualization.Equals(lstVisus[iCounter]);
                                            if (!bVisuFound)
                                            {
                                                iCounter++;
                                            }
                                        }
                                        if (bVisuFound)
                                        {
                                            lstVisus[iCounter] = stNewReferencedVisualization;
                                        }
                                    }
                                    if (bVisuFound)
                                    {
                                        visuFrameInfo.ContainedVisualizations = lstVisus;
                                        visuNode.ReferencedVisualization = stNewReferencedVisualization;
                                        bResult = true;
                                    }
                                }
                                
                            }
                            else if (member.Value is IFontSizeObject)
                            {
                                // Font size values carry an expression that may name a variable;
                                // it is rewritten with the current match type.
                                IFontSizeObject fontSizeMemberOfGraphicalType = member.Value as IFontSizeObject;
                                if (fontSizeMemberOfGraphicalType != null)
                                {
                                    newStText = Replace(fontSizeMemberOfGraphicalType.Expression, renameOperation, node, eMatchType);
                                    fontSizeMemberOfGraphicalType.Expression = newStText;
                                    bResult = true;
                                }                                
                            }
                        }
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// A string counts as a parameter when ParamLoc.Parse returns a non-null result for it. The
        /// flag is passed to Replace for trigger and trace variable names.
        /// </summary>
        private bool IsParameter(string stTraceableVariable)
        {
            return null != ParamLoc.Parse(stTraceableVariable);
        }
        /// <summary>
        /// Rewrites names in the trace settings of an element whose "Trace" member holds a trace
        /// packet container; other elements return false. The editor position calculator maps the
        /// 16-bit position to a setting kind and, for per-variable settings, writes a variable
        /// index into iVariableIndex. The result is true only for the setting kinds handled below,
        /// and only when the target exists.
        /// </summary>
        private bool PerformElementSpecificRefactoring(ushort usPosition, IVisualElem elemToModify, IRefactoringRenameOperation renameOperation, ICrossReferenceNode node)
        {
            bool bResult = false;

            EEditorPosition eEditorPosition = 0;
            int iVariableIndex = -1;
            IVisualElemMember traceMember = elemToModify.GetVisualElemMember("Trace");
            // we are interested only in trace objects
            if (traceMember != null && traceMember.Value is ITraceMgrPacketContainer)
            {
                // iVariableIndex starts at -1 and is filled by the calculator for positions that
                // refer to one trace or diagram variable.
                eEditorPosition = APEnvironment.EditorPositionCalculator.DetermineEditorPosition((EEditorPosition)usPosition, ref iVariableIndex);

                ITraceMgrPacket tPacket = ((ITraceMgrPacketContainer)traceMember.Value).Packet;

                ITraceMgrVariable[] lstTraceVariables = null;

                string stResult = null;
                switch (eEditorPosition)
                {
                    case EEditorPosition.TriggerVariable:
                        stResult = tPacket.TriggerVariable;
                        // Trigger and trace variable names are matched as full text, and
                        // IsParameter of the current text is passed as the last argument of
                        // Replace.
                        stResult = Replace(stResult, renameOperation, node, CrossReferenceMatchType.FullText, false, IsParameter(stResult));
                        tPacket.TriggerVariable = stResult;

                        bResult = true;
                        break;

                    case EEditorPosition.RecordCondition:
                        stResult = tPacket.Condition;
                        // The record condition is an expression and uses Replace's default
                        // matching.
                        stResult = Replace(stResult, renameOperation, node);
                        tPacket.Condition = stResult;

                        bResult = true;
                        break;

                    case EEditorPosition.Variable:
                        lstTraceVariables = tPacket.Variables;
                        // The calculated index is checked against the variable array. An index
                        // outside it, including -1, leaves the packet unchanged.
                        if (0 <= iVariableIndex && iVariableIndex < lstTraceVariables.Length)
                        {
                            stResult = lstTraceVariables[iVariableIndex].VariableName;
                            stResult = Replace(stResult, renameOperation, node, CrossReferenceMatchType.FullText, false, IsParameter(stResult));
                            lstTraceVariables[iVariableIndex].VariableName = stResult;

                            bResult = true;
                        }
                        break;

                    case EEditorPosition.VisibilityVariable:
                        lstTraceVariables = tPacket.Variables;
                        if (0 <= iVariableIndex && iVariableIndex < lstTraceVariables.Length)
                        {
                            // Visibility variables exist only on ITraceMgrVariable3 entries; for
                            // other entries the case breaks out and the result stays false.
                            ITraceMgrVariable3 mgrVariableV3 = lstTraceVariables[iVariableIndex] as ITraceMgrVariable3;
                            if (mgrVariableV3 == null)
                            {
                                break;
                            }

                            stResult = mgrVariableV3.VisibilityVariableName;
                            stResult = Replace(stResult, renameOperation, node);
                            mgrVariableV3.VisibilityVariableName = stResult;

                            bResult = true;
                        }
                        break;

                    case EEditorPosition.RecordCondDefVariable:
                        // Diagram variable settings are reached through null-conditional access. A
                        // missing appearance, a missing diagram, a diagram that is not
                        // IDiagramSettings5, or a missing settings list yields null and false.
                        IDiagramSettings5 trendSetting5 = tPacket?.Appearance?.Diagram as IDiagramSettings5;
                        ITrendVariableDisplayInfo varDisplInfo = trendSetting5?.VariableSettings?[iVariableIndex];
                        if (varDisplInfo == null)
                        {
                            break;
                        }
                        stResult = varDisplInfo.VariableName;
                        stResult = Replace(stResult, renameOperation, node);
                        varDisplInfo.VariableName = stResult;

                        bResult = true;
                        break;

                    case EEditorPosition.RecordCondDefValue:
                        ITrendVariableDisplayInfo varDisplInfo2 = (tPacket?.Appearance?.Diagram as IDiagramSettings5)?.VariableSettings?[iVariableIndex];
                        if (varDisplInfo2 == null)
                        {
                            break;
                        }
                        // The visibility value of a diagram variable is rewritten like a
                        // condition, with default matching.
                        stResult = varDisplInfo2.VisibilityValue;
                        stResult = Replace(stResult, renameOperation, node);
                        varDisplInfo2.VisibilityValue = stResult;
                        bResult = true;

                        break;
                }
            }

           

            return bResult;
        }

        /// <summary>
        /// Rewrites the name in one input action, picked from the position by event number and
        /// action number. The work goes to the action's own Rename when it implements
        /// IInputActionSupportsRefactoring; other actions give false.
        /// </summary>
        private bool PerformInputRefactoring(VisualSourcePosition pos, IVisualElem elemToModify, IRefactoringRenameOperation renameOperation, ICrossReferenceNode node, bool bElementIdOfSubElement)
        {
            bool bResult = false;

            int iActionId = pos.ConfiguredInputActionNr;
            int iInputEventNr = pos.ConfiguredInputEventNr;

            IVisualElem correctElementToConsider = elemToModify;
            // When FindElementById matched a subelement id, it returned the parent. The subelement
            // with that id is therefore looked up again among the parent's subelements; if none
            // matches, the parent itself is used.
            if (bElementIdOfSubElement)
            {
                IVisualElem8 pipeline = elemToModify as IVisualElem8;
                if (pipeline != null)
                {
                    foreach (IVisualElem subElem in pipeline.GetSubElements())
                    {
                        IVisualElem6 subElem2 = subElem as IVisualElem6;
                        if (subElem2 != null && subElem2.Id == pos.ElementNumber)
                        {
                            correctElementToConsider = subElem;
                            break;
                        }
                    }
                }
            }

            // check input configuration
            IInputConfiguration incInputConfiguration = correctElementToConsider.InputConfiguration;
            if (incInputConfiguration != null)
            {
                // Event and action numbers index directly into the configuration's event and
                // action lists.
                IInputActionSupportsRefactoring input = incInputConfiguration.InputEvents[iInputEventNr].Actions[iActionId] as IInputActionSupportsRefactoring;

                if (input != null)
                {
                    bResult |= input.Rename(renameOperation, node);
                }
            }

            return bResult;
        }

        /// <summary>
        /// Looks up an element by id over the flattened element tree. A direct id match wins. Only
        /// when there is none are the subelements of IVisualElem8 elements searched, and then the
        /// parent is returned with bElementIdOfSubElement set. E.g. with a parent of id 4 holding a
        /// subelement of id 9, searching 9 returns the parent and true. Returns null and false when
        /// nothing matches.
        /// </summary>
        private IVisualElem FindElementById(IVisualElemList visualElemList, int iId, out bool bElementIdOfSubElement)
        {
            bElementIdOfSubElement = false;

            // The wrapper flattens the nested element lists, so both passes also see nested
            // elements.
            IFlatVisualElementList flatVisualElementList = new FlatVisualElementWrapper();
            flatVisualElementList.Initialize(visualElemList);

            foreach(IVisualElem visualElem in flatVisualElementList)
            {
                IVisualElem6 visu6 = visualElem as IVisualElem6;
                if (visu6 != null && visu6.Id == iId)
                {
                    return visu6;
                }
            }

            //we might have an object on position of parent element
            foreach (IVisualElem visualElem in flatVisualElementList)
            {
                IVisualElem8 visu8 = visualElem as IVisualElem8;
                if (visu8 != null)
                {
                    foreach (object subElem in visu8.GetSubElements())
                    {
                        IVisualElem6 visu6 = subElem as IVisualElem6;
                        if (visu6 != null && visu6.Id == iId)
                        {
                            bElementIdOfSubElement = true;
                            return visu8;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// True when the visual element repository finds an installed element with this type name.
        /// </summary>
        private bool IsElementInstalled(string stTypeName) 
        {
            return APEnvironment.VisualElementRepository.FindInstalledElement(stTypeName) != null;
        }

        /// <summary>
        /// Finds the type node with id sId for an element and reports the complex input it belongs
        /// to. The element's own description tree is searched first, without the substring filter.
        /// Then come its complex inputs, then the complex inputs of its subelements, both with the
        /// filter. The first hit returns, and complexInput stays null for hits in the element's own
        /// tree.
        /// </summary>
        private ITypeNode FindTypeNodeById(IVisualElem elem, short sId, string stSubstringToCheck, out IComplexInput complexInput)
        {
            complexInput = null;

            //ignore substirng when searching through core description tree
            foreach (ITypeNode tnRoot in elem.DescriptionTree.TypeNodes)
            {
                // Passing null turns off HasSubstring here, so any node with the id matches.
                ITypeNode tnResult = FindTypeNodeById(tnRoot, sId, null);
                if (null != tnResult)
                {
                    return tnResult;
                }
            }

            //search in inputs
            if (elem.InputConfiguration != null)
            foreach (IComplexInput input in elem.InputConfiguration.ComplexInputs)
            {
                foreach (ITypeNode tnRoot in input.DescriptionTree.TypeNodes)
                {
                    ITypeNode tnResult = FindTypeNodeById(tnRoot, sId, stSubstringToCheck);
                    if (null != tnResult)
                    {
                        complexInput = input;
                        return tnResult;
                    }
                }
            }

            //search in subelements
            IVisualElem8 pipeline = elem as IVisualElem8;
            if (pipeline != null)
            {
                IVisualElemList subElementList = pipeline.GetSubElements();
                if (subElementList != null && 0 < subElementList.Count)
                {
                    //search through complex inputs
                    foreach (IVisualElem obj in subElementList)
                    {
                        if (obj.InputConfiguration != null)
                        foreach (IComplexInput input in obj.InputConfiguration.ComplexInputs)
                        {
                            foreach (ITypeNode tnRoot in input.DescriptionTree.TypeNodes)
                            {
                                ITypeNode tnResult = FindTypeNodeById(tnRoot, sId, stSubstringToCheck);
                                if (null != tnResult)
                                {
                                    complexInput = input;
                                    return tnResult;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first pre-order search: the parent is tested before its children, and the first
        /// matching node in child order is returned. A node matches when its id equals sId and it
        /// passes HasSubstring.
        /// </summary>
        private ITypeNode FindTypeNodeById(ITypeNode tnParent, short sId, string stSubstringToCheck)
        {
            Debug.Assert(null != tnParent);

            if (tnParent.IdNumber == sId && HasSubstring(tnParent, stSubstringToCheck))
            {
                return tnParent;
            }

            foreach (ITypeNode tnChild in tnParent)
            {
                ITypeNode tnResult = FindTypeNodeById(tnChild, sId, stSubstringToCheck);
                if (null != tnResult && HasSubstring(tnResult, stSubstringToCheck))
                {
                    return tnResult;
                }
            }
            return null;
        }

        /// <summary>
        /// Every node passes when no substring is given. Otherwise only basic type nodes whose
        /// value is a string containing the substring pass, e.g. value "x.myVar" with substring
        /// "myVar". Other nodes and non-string values fail.
        /// </summary>
        private bool HasSubstring(ITypeNode typeNode, string stSubstringToCheck)
        {
            bool bCheckPassed = false;

            if (stSubstringToCheck == null)
            {
                bCheckPassed = true;
            }
            else
            {
                IBasicTypeNode basicTypeNodeToCheck = typeNode as IBasicTypeNode;
                if (null != basicTypeNodeToCheck)
                {
                    string stValue = basicTypeNodeToCheck.Value as string;
                    if (null != stValue)
                    {
                        bCheckPassed = stValue.Contains(stSubstringToCheck);
                    }
                }
            }

            return bCheckPassed;
        }

        /// <summary>
        /// Strips the generated block suffix, e.g. "Main__vis" gives "Main". A name without the
        /// suffix gives String.Empty.
        /// </summary>
        private string GetVisuName(string stGeneratedVisuFbName)
        {
            string visuName = String.Empty;
            if (stGeneratedVisuFbName.EndsWith(GENERATED_VISU_FB_SUFFIX))
            {
                visuName = stGeneratedVisuFbName.Substring(0, stGeneratedVisuFbName.Length - GENERATED_VISU_FB_SUFFIX.Length);
            }
            return visuName;
        }

        #endregion
    }
}
