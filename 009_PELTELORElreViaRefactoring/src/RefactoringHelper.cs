/*
 * Carries out refactoring operations on textual source: renaming, removing, adding and reordering
 * variables, each applied at the places that cross-reference nodes record. A node's location is a
 * line id plus an offset within that line, joined and split by PositionHelper; ReplaceText and
 * GetContentString turn it into an absolute document offset by adding the line's start offset.
 * PerformStandardOperationForTextDocument sends each node to the handler for its operation. The
 * snippet variants put loose lines into a temporary document, run that same dispatch and copy
 * changed lines back. For embedded objects, nodes are split into runs that go either to the
 * object's own refactoring support or to external supporters looked up through Common, and helpers
 * for chaining line number mappers complete the class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Refactoring
{
    /// <summary>
    /// Holds no state of its own apart from what each call creates, so one instance can serve
    /// several documents; all edits go straight into the ITextDocument passed in.
    /// </summary>
    public class RefactoringHelper : PELTELOR.ElreVia.Core.Refactoring.IRefactoringHelper3
    {
        /// <summary>
        /// Handles only nodes whose operation in the collection is a rename; other operations are
        /// skipped silently. The guid used to decide declaration handling is that of the embedded
        /// object's owner. The results are ORed, so the method returns true if any single node
        /// changed the text.
        /// </summary>
        public bool PerformRenameInText(ICrossRefCollection crossReferences, IEmbeddedObject embeddedObject, PELTELOR.ElreVia.TextDocument.ITextDocument textDocument)
        {
            bool bModified = false;
            foreach(ICrossReferenceNode node in crossReferences)
            {
                IRefactoringRenameOperation renameOperation = crossReferences[node] as IRefactoringRenameOperation;
                if (renameOperation != null)
                    bModified |= PerformRenameInText(embeddedObject.OwnerObject.MetaObject.ObjectGuid, textDocument, renameOperation, node);
            }
            return bModified;
        }
        /// <summary>
        /// Groups consecutive nodes that the same supporter must handle. A null ExternalSupporter
        /// means the embedded object performs the run itself through its own ISupportRefactoring.
        /// </summary>
        private struct SameSupporterOperation
        {
            internal ISupportEmbeddedExternalRefactoring ExternalSupporter;
            internal ICrossRefCollection Collection;
        }

        /// <summary>
        /// Picks one of three behaviours. A signature rename at its own declaring object edits the
        /// type name of the declared variable. A property rename at its own write-address position
        /// is ignored. Any other rename, except one for a language-model-providing object, edits
        /// the reference itself. Returns whether text changed.
        /// </summary>
        private bool PerformRenameInText(Guid objectGuid, ITextDocument textDocument, IRefactoringRenameOperation renameOperation, ICrossReferenceNode node)
        {
            bool bModified = false;

            string stNew = renameOperation.NewName;
            string stOld = renameOperation.OldName;

            // A signature rename is applied here only at the write-address node inside the object
            // it belongs to; the text replaced is the user-defined type name of the declared
            // variable, not the node's own span.
            if (renameOperation is IRefactoringRenameSignatureOperation && renameOperation.Signature.ObjectGuid == objectGuid
                && node.AccessInfo.Access == AccessFlag.WriteAddress)
            {
                // A node without a variable, or whose variable type is not an IUserdefType2,
                // yields no edit and leaves the result false.
                if (node.Variable != null)
                {
                    IUserdefType2 userdefType = node.Variable.Type as IUserdefType2;
                    if (userdefType != null)
                    {
                        ISourcePosition pos = ((IUserdefType2)userdefType).NameExpression.Position;
                        bModified |= ReplaceText(stOld, stNew, textDocument, pos.Position, pos.PositionOffset, pos.Length);
                    }
                }
            }
            else if (renameOperation is IRefactoringRenamePropertyOperation
                && (renameOperation as IRefactoringRenamePropertyOperation).PropertyGuid == objectGuid
                && node.AccessInfo.Access == AccessFlag.WriteAddress)
            {
                //ignore
            }
            //other rename operations do not get special handling here.
            else if ((renameOperation is IRefactoringRenameLanguageModelProvidingObjectOperation) == false)
            {
                // Shadowed nodes carry their own old and new text and are replaced with it instead
                // of the operation's names; an empty or null new text skips the node.
                if (node is ICrossReferenceNode2 && ((ICrossReferenceNode2)node).Shadowed)
                {
                    string newText = ((ICrossReferenceNode2)node).ShadowedNewText;
                    if(!string.IsNullOrEmpty(newText))
                        bModified |= ReplaceText(((ICrossReferenceNode2)node).ShadowedOldText, newText, textDocument, (ICrossReferenceNode2)node);
                }
                else if (node.MatchType.HasFlag(CrossReferenceMatchType.FirstDecl))
                {
                    // Outside the shadowed case, only nodes whose match type includes FirstDecl
                    // are rewritten; other matches of the same rename stay untouched here.
                    bModified |= ReplaceText(stOld, stNew, textDocument, node);
                }
            }

            return bModified;
        }

        /// <summary>
        /// Same loop as the embedded-object overload, but the caller supplies the guid of the
        /// object whose text is edited.
        /// </summary>
        public bool PerformRenameInText(ICrossRefCollection crossReferences, System.Guid objectGuid, PELTELOR.ElreVia.TextDocument.ITextDocument textDocument)
        {
            bool bModified = false;
            foreach (ICrossReferenceNode node in crossReferences)
            {
                IRefactoringRenameOperation renameOperation = crossReferences[node] as IRefactoringRenameOperation;
                if (renameOperation != null)
                    bModified |= PerformRenameInText(objectGuid, textDocument, renameOperation, node);
            }
            return bModified;
        }

        /// <summary>
        /// Replaces the span at the given position only if its current text equals stOldText,
        /// ignoring case, so "Counter" matches "COUNTER". Returns false when the text differs, the
        /// line id is unknown or GetContentString yields null. Example: on a line starting at
        /// document offset 100, with offset 4 and length 3 holding "abc", characters 104 to 106 are
        /// removed and stNewText is inserted at 104.
        /// </summary>
        public bool ReplaceText(string stOldText, string stNewText, PELTELOR.ElreVia.TextDocument.ITextDocument textDocument, long position, 
            short positionOffset, int length)
        {
            if(stOldText == null)
                throw new ArgumentNullException("stOldText");
            if(stNewText == null)
                throw new ArgumentNullException("stNewText");
            if(textDocument == null)
                throw new ArgumentNullException("textDocument");

            bool bModified = false;

            // The line id and in-line offset are packed into one value because GetContentString
            // takes and may rewrite the combined form.
            long lPosition = PositionHelper.CombinePosition(position, positionOffset);
            // With bWord set and a length of 0, GetContentString widens the span to the whole word
            // at the offset and updates lPosition and length, so the edit below uses the widened
            // span.
            string stReplacingTextAtPosition = GetContentString(textDocument, ref lPosition, ref length, true);
            //only replace if text at positionId matches old text
            if (stOldText.Equals(stReplacingTextAtPosition, StringComparison.OrdinalIgnoreCase))
            {
                // The line is located through the original position id; only the offset part of
                // the possibly updated lPosition is used below.
                int nLine = textDocument.FindLineById(position);
                if(nLine >= 0)
                {
                    long lLineId;
                    short sWordOffset;
                    PositionHelper.SplitPosition(lPosition, out lLineId, out sWordOffset);
                    // The absolute offset is the line's start plus the word offset split out of
                    // lPosition, which may differ from positionOffset after a word lookup.
                    int offset = textDocument.GetLineStartOffset(nLine) + sWordOffset;
                    // The old text is removed before the insert, so both calls use the same offset
                    // and nothing has to be shifted.
                    textDocument.Remove(offset, length);
                    textDocument.Insert(offset, stNewText);
                    bModified = true;
                }
            }

            return bModified;
        }
        
        /// <summary>
        /// Forwards to the position-based overload with the same texts and coordinates.
        /// </summary>
        public bool ReplaceText(string stOldText, string stNewText, IEmbeddedObject embeddedObject, PELTELOR.ElreVia.TextDocument.ITextDocument textDocument, long position, short positionOffset, int length)
        {
            return ReplaceText(stOldText, stNewText, textDocument, position, positionOffset, length);
        }

        public bool ReplaceText(string stOldText, string stNewText, IEmbeddedObject embeddedObject, ITextDocument textDocument, ICrossReferenceNode crossReferenceNode)
        {
            if (crossReferenceNode == null)
                throw new ArgumentNullException("crossReferenceNode");

            return ReplaceText(stOldText, stNewText, textDocument, crossReferenceNode.Position, crossReferenceNode.PositionOffset, crossReferenceNode.Length);
        }

        public bool ReplaceText(IRefactoringRenameOperation refRenameOperation, IEmbeddedObject embeddedObject, PELTELOR.ElreVia.TextDocument.ITextDocument textDocument, PELTELOR.ElreVia.LanguageModelUtilities.ICrossReferenceNode crossReferenceNode)
        {
            if (refRenameOperation == null)
                throw new ArgumentNullException("refRenameOperation");

            return ReplaceText(refRenameOperation.OldName, refRenameOperation.NewName, textDocument, crossReferenceNode.Position, crossReferenceNode.PositionOffset, crossReferenceNode.Length);
        }

        public bool ReplaceText(string stOldText, string stNewText, ITextDocument textDocument, ICrossReferenceNode crossReferenceNode)
        {
            if (crossReferenceNode == null)
                throw new ArgumentNullException("crossReferenceNode");

            return ReplaceText(stOldText, stNewText, textDocument, crossReferenceNode.Position, crossReferenceNode.PositionOffset, crossReferenceNode.Length);
        }

        public bool ReplaceText(IRefactoringRenameOperation refRenameOperation, ITextDocument textDocument, PELTELOR.ElreVia.LanguageModelUtilities.ICrossReferenceNode crossReferenceNode)
        {
            if (refRenameOperation == null)
                throw new ArgumentNullException("refRenameOperation");

            return ReplaceText(refRenameOperation.OldName, refRenameOperation.NewName, textDocument, crossReferenceNode.Position, crossReferenceNode.PositionOffset, crossReferenceNode.Length);     
        }

        public ICrossRefCollection CreateCrossRefCollection(IEnumerable<PELTELOR.ElreVia.LanguageModelUtilities.ICrossReferenceNode> nodes, IRefactoringOperation operation)
        {
            // Wraps the single operation in a mapper that returns it for every node.
            return CreateCrossRefCollection(nodes, delegate(PELTELOR.ElreVia.LanguageModelUtilities.ICrossReferenceNode node) { return operation; });
        }

        public ICrossRefCollection CreateCrossRefCollection(IEnumerable<PELTELOR.ElreVia.LanguageModelUtilities.ICrossReferenceNode> nodes, CrossRefNodeMapper operationMapping)
        {
           // A sequence that is already an IList is used as it is; any other sequence is first
           // turned into a list with ToLList.
           return new CrossRefCollection((nodes as IList<ICrossReferenceNode>) ?? nodes.ToLList(), operationMapping);
        }

        /// <summary>
        /// Find all supporters for the given combination of object type and embedded type for the given operation
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="objectType"></param>
        /// <param name="embeddedTypes"></param>
        /// <param name="supporter"></param>
        /// <returns></returns>
        public bool FindExternalRefactoringSupporterFor(Type operation, Type objectType, Type[] embeddedTypes, out ISupportExternalRefactoring supporter)
        {
            return Common.FindExternalRefactoringSupporterFor(operation, objectType, embeddedTypes, out supporter);
        }
        

        /// <summary>
        /// Find all supporters for the given combination of embedded type for the given operation
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="embeddedObjectType"></param>
        /// <param name="supporter"></param>
        /// <returns></returns>
        public bool FindExternalRefactoringSupporterFor(Type operation, Type embeddedObjectType, out ISupportEmbeddedExternalRefactoring supporter)
        {
            return Common.FindExternalRefactoringSupporterFor(operation, embeddedObjectType, out supporter);
        }

        /// <summary>
        /// Check if a there is a supporter for the given list of operations in all of the given embedded objects
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="candidates"></param>
        /// <returns></returns>
        public bool CheckRefactoringSupportForEmbeddedObjects(Type operation, params IEmbeddedObject[] candidates)
        {
            // Skips null candidates. An object passes if it implements ISupportRefactoring and
            // reports support for the operation, or else if an external supporter exists for its
            // runtime type. The first object failing both checks makes the result false, and an
            // empty candidate list yields true.
            foreach (IEmbeddedObject embeddedObject in candidates)
            {
                if (embeddedObject != null)
                {
                    if (!(embeddedObject is ISupportRefactoring && (embeddedObject as ISupportRefactoring).Supports(operation)))
                    {
                        ISupportEmbeddedExternalRefactoring _tmp;
                        if (!FindExternalRefactoringSupporterFor(operation, embeddedObject.GetType(), out _tmp))
                            return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Perform Refactoring in the given list of cross reference nodes in the given list of embedded objects
        /// </summary>
        /// <param name="refactoringEvent"></param>
        /// <param name="crossReferences"></param>
        /// <param name="candidates"></param>
        /// <returns></returns>
        public bool PerformRefactoringForEmbeddedObjects(RefactoringExecutionPerformerEventArgs refactoringEvent, ICrossRefCollection crossReferences, params PELTELOR.ElreVia.Core.Objects.IEmbeddedObject[] candidates)
        {
            // Each non-null candidate gets its runs from SplitBySupporter and performs them in
            // order. Edits made for earlier candidates stay in place when a later candidate
            // throws.
            bool bModifiedAny = false;
            foreach (var embeddedObject in candidates)
            {
                if (embeddedObject != null)
                {
                    IRefactoringOperation unsupportedOperation;
                    IEnumerable<SameSupporterOperation> supporterOperations = SplitBySupporter(crossReferences, embeddedObject, out unsupportedOperation);
                    // An operation with no supporter aborts this object before any of its runs is
                    // performed, because SplitBySupporter then returns null instead of a partial
                    // list.
                    if (unsupportedOperation != null)
                    {
                        throw new InvalidOperationException(string.Format("No Refactoring Support found for operation {0}({1} on embedded object {2}",unsupportedOperation.Description, unsupportedOperation.GetType().AssemblyQualifiedName, embeddedObject.GetType().AssemblyQualifiedName));
                    }

                    var objectInternalSupporter = embeddedObject as ISupportRefactoring;
                    foreach (SameSupporterOperation supporterOperation in supporterOperations)
                    {
                        var embeddedExternalSupporter = supporterOperation.ExternalSupporter;
                        var collection = supporterOperation.Collection;

                        // A run with a null supporter exists only where the object supported the
                        // operation itself, so objectInternalSupporter is an ISupportRefactoring
                        // in this branch.
                        if (embeddedExternalSupporter == null)
                        {
                            bModifiedAny |= objectInternalSupporter.Perform(refactoringEvent, collection);
                        }
                        else
                        {
                            bModifiedAny |= embeddedExternalSupporter.Perform(refactoringEvent, embeddedObject, collection);
                        }
                    }
                }
            }
            return bModifiedAny;
        }

        /// <summary>
        /// Get whether any applications in the primary project is online
        /// </summary>
        /// <returns></returns>
        public bool IsAnyApplicationInPrimaryProjectOnline()
        {
            return Common.IsAnyApplicationInPrimaryProjectOnline();
        }

        /// <summary>
        /// Get whether any device in the primary project is online
        /// </summary>
        /// <returns></returns>
        public bool IsAnyDeviceInPrimaryProjectOnline()
        {
            return Common.IsAnyDeviceInPrimaryProjectOnline();
        }

        /// <summary>
        /// Walks the nodes in collection order and keeps those whose position has text in the
        /// embedded object. Each kept node goes to the object's own support if it accepts the
        /// operation type, or else to an external supporter for operation type and object type. A
        /// change of supporter closes the current run. Example: nodes A internal, B and C external
        /// X, D internal give runs [A]/null, [B, C]/X, [D]/null.
        /// </summary>
        private static IEnumerable<SameSupporterOperation> SplitBySupporter(ICrossRefCollection affectedNodes, IEmbeddedObject embeddedObject, out IRefactoringOperation unsupportedOperation)
        {
            List<SameSupporterOperation> resultingList = new List<SameSupporterOperation>();
            List<ICrossReferenceNode> snippetNodes = new List<ICrossReferenceNode>();

            // Null when the embedded object has no refactoring support of its own; every node must
            // then find an external supporter.
            ISupportRefactoring internalRefactoring = embeddedObject as ISupportRefactoring;
            // Supporter of the run being collected; null while that run belongs to the object's
            // own support.
            ISupportEmbeddedExternalRefactoring externalRefactoring = null;
            foreach (ICrossReferenceNode node in affectedNodes)
            {
                // Copies are passed by ref, so a widened span reported by GetContentString never
                // reaches the node itself.
                long nodePosition = PositionHelper.CombinePosition(node.Position, node.PositionOffset);
                int nodeLength = node.Length;
                // The second lookup runs only when GetPositionText returns nothing. A node that
                // both lookups find empty is dropped from every run and is never performed.
                if (!String.IsNullOrEmpty(embeddedObject.GetPositionText(node.Position))
                    || !string.IsNullOrEmpty(embeddedObject.GetContentString(ref nodePosition, ref nodeLength, false)))
                {
                    IRefactoringOperation refactoringOperation = affectedNodes[node];
                    // Own support takes precedence over external supporters for the same operation
                    // type.
                    if (internalRefactoring != null && internalRefactoring.Supports(refactoringOperation.GetType()))
                    {
                        // An internal node that follows an external run closes that run;
                        // consecutive internal nodes keep collecting into the same list.
                        if (externalRefactoring != null && snippetNodes.Count > 0)
                        {
                            // Each run's collection resolves a node's operation through the
                            // original collection, so the operations stay the ones the caller
                            // assigned.
                            resultingList.Add(new SameSupporterOperation {
                                Collection = new CrossRefCollection(snippetNodes, delegate(ICrossReferenceNode searchedNode) { return affectedNodes.GetOperationFor(searchedNode); }),
                                ExternalSupporter = externalRefactoring
                            });
                            snippetNodes = new List<ICrossReferenceNode>();
                        }
                        snippetNodes.Add(node);
                        externalRefactoring = null;
                    }
                    else
                    {
                        ISupportEmbeddedExternalRefactoring currentExternalSupporter;
                        if (Common.FindExternalRefactoringSupporterFor(refactoringOperation.GetType(), embeddedObject.GetType(), out currentExternalSupporter))
                        {
                            // Supporters are compared by reference, so a different instance for
                            // the same type also starts a new run, as does the first external node
                            // after an internal run.
                            if (externalRefactoring != currentExternalSupporter && snippetNodes.Count > 0)
                            {
                                resultingList.Add(new SameSupporterOperation
                                {
                                    Collection = new CrossRefCollection(snippetNodes, delegate(ICrossReferenceNode searchedNode) { return affectedNodes.GetOperationFor(searchedNode); }),
                                    ExternalSupporter = externalRefactoring
                                });
                                snippetNodes = new List<ICrossReferenceNode>();
                            }
                            snippetNodes.Add(node);
                            externalRefactoring = currentExternalSupporter;
                        }
                        else
                        {
                            // Reports the first operation that cannot be handled; runs gathered so
                            // far are discarded by returning null.
                            unsupportedOperation = refactoringOperation;
                            return null;
                        }
                    }
                }
            }
            // Flushes the run still open after the loop; when no node passes the position check,
            // the returned list is empty.
            if (snippetNodes.Count > 0)
            {
                resultingList.Add(new SameSupporterOperation {
                    Collection = new CrossRefCollection(snippetNodes, delegate(ICrossReferenceNode searchedNode) { return affectedNodes.GetOperationFor(searchedNode); }),
                    ExternalSupporter = externalRefactoring
                });
            }
            unsupportedOperation = null;
            return resultingList;
        }

        /// <summary>
        /// Hands out line ids that are absent from a set of used ids, so lines added to a temporary
        /// document do not get an id that is already taken.
        /// </summary>
        class FreeIdGenerator : IUniqueIdGenerator
        {
            /// <summary>
            /// Scan start for the next free id; it begins at 0 and only moves upward, so ids below
            /// it are never offered again.
            /// </summary>
            long _candidate;
            /// <summary>
            /// When set, GetNext returns this value without consulting the used set; marking it as
            /// used clears it.
            /// </summary>
            internal long? NextId = null;
            readonly HashSet<long> _usedIds = new HashSet<long>();

            internal FreeIdGenerator(long position)
            {
                //make sure that position is used already
                _usedIds.Add(position);
            }

            /// <summary>
            /// Reserves every snippet key, so ids generated later never equal a snippet's line id.
            /// </summary>
            internal FreeIdGenerator(IList<KeyValuePair<long, string>> textSnippets)
            {
                 foreach(KeyValuePair<long, string> textSnippet in textSnippets)
                {
                    _usedIds.Add(textSnippet.Key);
                }
            }

            public void Reset()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Without a pending NextId, scans upward from the last candidate to the first unused
            /// id. Example: used {0, 1, 5} and a start at 0 give 2; with marking, the next call
            /// scans from 2, finds it used, and gives 3. Without marking, repeated calls return the
            /// same id.
            /// </summary>
            public long GetNext(bool bMarkAsUsed)
            {
                if (NextId.HasValue)
                    _candidate = NextId.Value;
                else
                {
                    while (_usedIds.Contains(_candidate))
                    {
                        _candidate++;
                    }
                }
                // Marking both reserves the id and drops a pending NextId, so the next call scans
                // again.
                if (bMarkAsUsed)
                {
                    _usedIds.Add(_candidate);
                    NextId = null;
                }
                return _candidate;
            }

            public void Use(long nId)
            {
                _usedIds.Add(nId);
            }

            public bool IsUsed(long nId)
            {
                return _usedIds.Contains(nId);
            }

            public void RestoreFromString(string st)
            {
                throw new NotSupportedException();
            }

            public string StoreToString()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the shared empty collection rather than a new instance per call.
        /// </summary>
        public PELTELOR.ElreVia.Core.Refactoring.ICrossRefCollection EmptyCrossReferenceCollection { get { return CrossRefCollection.EMTPY; } }

        /// <summary>
        /// Returns the text at a combined position, or null when the line id is unknown or reading
        /// fails. With a non-zero length it reads that span; with length 0 it returns the word at
        /// the offset (bWord) or the whole line, and then rewrites nPosition and nLength to
        /// describe what was returned.
        /// </summary>
        public string GetContentString(PELTELOR.ElreVia.TextDocument.ITextDocument textDocument, ref long nPosition, ref int nLength, bool bWord)
        {
            if (textDocument == null)
                throw new ArgumentNullException("textDocument");
            long lPosition;
            short sPositionOffset;
            PositionHelper.SplitPosition(nPosition, out lPosition, out sPositionOffset);
            int nLine = textDocument.FindLineById(lPosition);
            if (nLine < 0)
                return null;
            string stText = null;
            try
            {
                // A length of 0 means the span is not known, so it is derived from the line
                // content instead.
                if (nLength == 0)
                {
                    if (bWord)
                    {
                        string stLine = textDocument.GetLineText(nLine);
                        // An empty line, or an offset at or past the line end, has no word to
                        // return.
                        if (String.IsNullOrEmpty(stLine) || sPositionOffset >= stLine.Length)
                            return null;
                        int nWordStart = TextUtilities.FindWordStart(stLine, (int)sPositionOffset, null);
                        int nWordEnd = TextUtilities.FindWordEnd(stLine, (int)(sPositionOffset + 1), null);
                        // nPosition is moved to the word start and nLength to the word length, so
                        // callers can edit exactly the returned text.
                        nPosition = PositionHelper.CombinePosition(lPosition, (short)nWordStart);
                        nLength = nWordEnd - nWordStart;
                        stText = stLine.Substring(nWordStart, nLength);
                    }
                    else
                    {
                        // For the whole-line case the offset part is reset to 0 and the length
                        // becomes the line length.
                        nPosition = PositionHelper.CombinePosition(lPosition, 0);
                        nLength = textDocument.GetLineLength(nLine);
                        stText = textDocument.GetLineText(nLine);
                    }
                }
                else
                {
                    int offset = textDocument.GetLineStartOffset(nLine) + sPositionOffset;
                    int length = nLength;
                    // A negative length describes a span that ends at the offset. Example: offset
                    // 46 and length -3 read offsets 43 to 45.
                    if (length < 0)
                    {
                        offset += length;
                        length = -length;
                    }
                    // A span that would run past the document end is shortened to end there;
                    // nLength itself keeps the requested value.
                    if (offset + length > textDocument.Length)
                    {
                        length = textDocument.Length - offset;
                    }
                    stText = textDocument.GetText(offset, length);
                }
            }
            catch
            {
                // Any failure while reading, such as an offset outside the document, is turned
                // into a null result.
                stText = null;
            }
            return stText;
        }

        ///<inheritdoc/>
        public bool PerformRemoveVariableInText(ICrossRefCollection crossReferences, System.Guid objectGuid, PELTELOR.ElreVia.TextDocument.ITextDocument textDocument)
        {
            bool bModified = false;
            // Only nodes whose operation is a remove-variable operation are handled; the per-node
            // results are ORed.
            foreach (ICrossReferenceNode node in crossReferences)
            {
                IRefactoringRemoveVariableOperation removeOperation = crossReferences[node] as IRefactoringRemoveVariableOperation;
                if (removeOperation != null)
                    bModified |= PerformRemoveVariableInText(textDocument, removeOperation, node);
            }
            return bModified;
        }
        
        ///<inheritdoc/>
        public bool PerformAddVariableInText(ICrossRefCollection crossReferences, System.Guid objectGuid, PELTELOR.ElreVia.TextDocument.ITextDocument textDocument)
        {
            // Only nodes whose operation is an add-variable operation are handled; the per-node
            // results are ORed.
            bool bModified = false;
            foreach (ICrossReferenceNode node in crossReferences)
            {
                IRefactoringAddVariableOperation addOperation = crossReferences[node] as IRefactoringAddVariableOperation;
                if (addOperation != null)
                    bModified |= PerformAddVariableInText(textDocument, addOperation, node);
            }
            return bModified;
        }

        /// <summary>
        /// Returns true when the access line is the given attribute line, meaning the node was
        /// handled here; operationResult then tells whether text actually changed.
        /// </summary>
        private bool HandleRemoveInAttributeIfPresent(ITextDocument textDocument, ICrossReferenceNode node, string attribute, out bool operationResult)
        {
            operationResult = false;
            // introduce separate behaviour for variables in an attribute e.g. {attribute 'pin_presentation_order'
            int lineNumber = textDocument.FindLineById(node.AccessInfo.Position.Position);
            // All spaces are stripped before the prefix test, so "{attribute
            // 'pin_presentation_order' := 'a, b'}" matches the space-free prefix that the caller
            // passes.
            if (textDocument.GetLineText(lineNumber).Replace(" ", string.Empty).StartsWith(attribute))
            {
                // for attributes we need to delete the name of the variable in the literal, not the line
                operationResult = ReplaceText(node.Name, string.Empty, textDocument, node.Position, node.PositionOffset, node.Length);
                return true;
            }
            return false;
        }
        
		/// <summary>
		/// Remove all traces of the given variable in the given syntactical context
		/// </summary>
		/// <param name="textDocument"></param>
		/// <param name="removeOperation"></param>
		/// <param name="node"></param>
		/// <returns></returns>
		private bool PerformRemoveVariableInText(ITextDocument textDocument, IRefactoringRemoveVariableOperation removeOperation, ICrossReferenceNode node)
        {
            // References carrying none of the Structured, Read, Write or ReadAddress flags are
            // left unchanged and report no modification.
            AccessFlag accessValue = node.AccessInfo.Access;
            if(!(accessValue.HasFlag(AccessFlag.Structured)
                || accessValue.HasFlag(AccessFlag.Read)
                || accessValue.HasFlag(AccessFlag.Write)
                || accessValue.HasFlag(AccessFlag.ReadAddress)
                ))
                return false;
            
            // Produces trace output only while a debugger is attached; it does not affect the
            // edit.
            DebugPrintReferencePositions(textDocument, node);

			// The pre-compilation step is needed to identify the sub-operation for control expressions like if or for statements
			// In such references we must modify the condition but not the complete statement.
			// The very same mechanism allows us to ignore declarations because the applicable source position is in the declaration part
			// and hence searching an expression at that position is not possible.
			
			// The name reference might be found in calls as well as write references in assignments,
			// thus simply remove the name of the variable as replace for the existing name might break the syntax
			// (replacing by empty string means nothing will be removed)
			// Special case: remove the entire call/assignment in case of a non-optional parameter or var_in_out parameter
			IPreCompileContext precom;
            // Tries a statement first, then an assignment, then any expression; the first hit
            // decides the context, and precom comes from the search that produced it.
            IExprement enclosingExprement = APEnvironment.LanguageModelMgr.FindExpressionAtSourcePosition(node.AccessInfo.Position, WhatToFind.WhatFindStatement, out precom);
            if (enclosingExprement == null)
				// then it is assignment e.g. x := x+1
                enclosingExprement = APEnvironment.LanguageModelMgr.FindExpressionAtSourcePosition(node.AccessInfo.Position, WhatToFind.WhatFindAssignExpression, out precom);
            if (enclosingExprement == null)
				// it might be within a literal (only for attributes)
                enclosingExprement = APEnvironment.LanguageModelMgr.FindExpressionAtSourcePosition(node.AccessInfo.Position, WhatToFind.WhatFindExpression, out precom);

            //it might be a line containing the {attribute 'pin_presentation_order' label. 
			// {attribute 'pin_presentation_order' := 'varName'} if variable is not used in the subsequent code.
            if (enclosingExprement == null)
            {
                bool bOperationResult;
                if (HandleRemoveInAttributeIfPresent(textDocument, node, "{attribute'pin_presentation_order", out bOperationResult))
                {
                    return bOperationResult;
                }
                return false;
            }
            
            // These casts throw InvalidCastException if the language model returns a context or
            // signature that lacks the richer interfaces.
            IPreCompileContext9 preCompileContext = (IPreCompileContext9)precom;
            ISignature4 signature = (ISignature4)preCompileContext.GetSignature(node.AccessInfo.Position.ObjectGuid);
            IExpression expression = LmmAnalyzer.FindMatchingSubExpressionForControlStatements(enclosingExprement, node.AccessInfo.Position, signature, preCompileContext);

            if (expression == null)
                return false;

            // For a read-address reference the name is replaced by "_REFACTOR_" when the text
            // matches; only if that replacement fails does handling continue by expression kind.
            if (accessValue.HasFlag(AccessFlag.ReadAddress) && ReplaceText(node.Name, "_REFACTOR_", textDocument, node))
                return true;

			// Calls and assignments get their own handlers because removing a name there may mean
			// removing a whole parameter or statement; every other expression gets the plain
			// replacement.
			if(expression is ICallExpression) {
				ICallExpression expression2 = (ICallExpression)expression;
				return PerformRemoveVariableInCall(textDocument, removeOperation, node, expression2, signature, preCompileContext);
			}

			if(expression is IAssignmentExpression)
			{
                return PerformRemoveVariableInAssignment(textDocument, removeOperation, node, (IAssignmentExpression)expression, signature, preCompileContext, enclosingExprement);
			}

			return PerformRemoveVariableInOrdinaryExpression(textDocument, removeOperation, node, expression, signature, preCompileContext);
		}

        /// <summary>
        /// If the variable is the right side of a component access, the whole access text is
        /// removed; otherwise the variable's name at the node is replaced by "_REFACTOR_".
        /// </summary>
        private bool PerformRemoveVariableInOrdinaryExpression(ITextDocument textDocument, IRefactoringRemoveVariableOperation removeOperation, ICrossReferenceNode node, IExpression expression, ISignature4 signature, IPreCompileContext9 precom9)
		{
            if(expression is ICompoAccessExpression && LmmAnalyzer.ExpressionMatchesVariablePosition(((ICompoAccessExpression)expression).Right, node.AccessInfo.Position, signature, precom9)) {
                ICompoAccessExpression compoAccess = (ICompoAccessExpression)expression;
				// The offset is computed from the line holding the node plus the component
				// access's in-line offset, so the access must start on that line.
				int line = textDocument.FindLineById(node.Position);
                int indexOffset = textDocument.GetLineStartOffset(line) + compoAccess.Position.PositionOffset;
                textDocument.Remove(indexOffset, (int)compoAccess.Position.Length);
				return true;
			} 
			// default action: remove variable name from the expression
            return ReplaceText(removeOperation.Variable.OrgName, "_REFACTOR_", textDocument, node);
		}
		
		/// <summary>
		/// If the variable is the callee or the call condition, its name is replaced by
		/// "_REFACTOR_". Otherwise the parameter assignments are examined in source order, and only
		/// the first one referring to the variable is changed. Returns false when none refers to
		/// it.
		/// </summary>
		private bool PerformRemoveVariableInCall(ITextDocument textDocument, IRefactoringRemoveVariableOperation removeOperation, ICrossReferenceNode node, ICallExpression call, ISignature4 signature, IPreCompileContext9 precom9)
		{
            if (call.Callee != null && LmmAnalyzer.ExpressionMatchesVariablePosition(((ICallExpression)call).Callee, node.AccessInfo.Position, signature, precom9))
            {
                return ReplaceText(removeOperation.Variable.OrgName, "_REFACTOR_", textDocument, node);
            }
            else if (call.Condition != null && LmmAnalyzer.ExpressionMatchesVariablePosition(((ICallExpression)call).Condition, node.AccessInfo.Position, signature, precom9))
            {
                return ReplaceText(removeOperation.Variable.OrgName, "_REFACTOR_", textDocument, node);                
            }
			else {
                var visitor = new MinMaxOffsetVisitor(textDocument, signature, precom9);
                // Sorting by offset lets neighbouring assignments bound the text searched for
                // separators around the current one.
                var assignments = visitor.OrderParameterExpressions(call);
                for(int i = 0; i < assignments.Count; i++)
                {
                    IAssignmentExpression assignment = assignments[i].Assignment;
                    IExpression lValue = assignment.LValue;
                    IExpression rValue = assignment.RValue;
                    // we are currently inside an actual call assignment.
                    bool bAssignmentIsRedundant = false;
                    string stSnippetReplacingAssignment = null;

                    // The variable on the left side means it is the parameter being assigned; the
                    // right side is then checked for side effects.
                    if (LmmAnalyzer.ExpressionMatchesVariablePosition(lValue, node.AccessInfo.Position, signature, precom9))
                    {
                        // When the argument has side effects, or the variable is VAR_IN_OUT, the
                        // assignment is kept and only the name is replaced, so the call does not
                        // silently lose the argument.
                        if(Common.PreCompileUtilities7.ExpressionHasSideEffects(rValue, signature, precom9) || removeOperation.Variable.HasFlag(VarFlag.VarInOut))
                        {
                            stSnippetReplacingAssignment = removeOperation.Variable.OrgName;
                        } else
                        {
                            // remove assignment altogethe with the comma
                            bAssignmentIsRedundant = true;
                        }
                    }
                    else if (LmmAnalyzer.ExpressionMatchesVariablePosition(rValue, node.AccessInfo.Position, signature, precom9))
                    {
                        // this is the case for output parameters
                        if (lValue is INullExpression)
                        {
                            if(Common.PreCompileUtilities7.ExpressionHasSideEffects(rValue, signature, precom9) || removeOperation.Variable.HasFlag(VarFlag.VarInOut))
                            {
                                // The replacement then targets the text of the whole right side,
                                // and it succeeds only if that text equals the text at the node,
                                // ignoring case.
                                stSnippetReplacingAssignment = rValue.ToString();
                            }
                            else {
                                bAssignmentIsRedundant = true;
                            }
                        }
                        else
                        {
                            // A named assignment whose right side is the variable keeps its
                            // structure; only the variable name is replaced.
                            stSnippetReplacingAssignment = removeOperation.Variable.OrgName;
                        }
                    }

                    // Replacing the name ends the method at once, so later assignments in the same
                    // call are not inspected.
                    if (stSnippetReplacingAssignment != null)
                    {
                        return ReplaceText(stSnippetReplacingAssignment, "_REFACTOR_", textDocument, node);
                    }
                    
                    if (bAssignmentIsRedundant)
                    {
                        int nextMinOffset = assignments[i].MinOffset;
                        // The search for the separator after this assignment stops at the next
                        // assignment's start, or at this assignment's own end when it is the last
                        // one.
                        int lastOffset = (i == assignments.Count - 1 ? assignments[i].MaxOffset : assignments[i + 1].MinOffset);

                        int foundEndOfTheCall;
                        bool bFoundComma, bSearchBackwards;
                        LmmAnalyzer.FindCommaOrBracketAfterParameterAssignment(textDocument,
                            assignments[i].MaxOffset, lastOffset, 
                            out foundEndOfTheCall, out bFoundComma, out bSearchBackwards);

                        int? nOffsetToRemoveLiveParameters = null, nLiveParameterLength = null;

                        // Without a comma, removal starts at this assignment's own start offset.
                        int removalStartForCurrentAssignment = nextMinOffset;
                        if(bFoundComma)
                        {
                            // For the first assignment the backward search range starts at its own
                            // start offset; otherwise it starts at the end of the previous
                            // assignment.
                            int firstMinOffset = i == 0 ? nextMinOffset : assignments[i-1].MaxOffset;
                            IToken c;
                            // A token found before the assignment is recorded with its absolute
                            // offset so it can be removed as a second step.
                            LmmAnalyzer.FindCommaOrBrackedBeforeParameterAssignment(textDocument, firstMinOffset, assignments[i].MinOffset, bSearchBackwards, out removalStartForCurrentAssignment, out c);
                            if (c != null)
                            {
                                nOffsetToRemoveLiveParameters = firstMinOffset + c.SourceOffset;
                                nLiveParameterLength = c.Length;
                            }
                        }
                        // Clamps the end of removal to the last valid offset of the document.
                        if(foundEndOfTheCall > textDocument.Length - 1)
                        {
                            foundEndOfTheCall = textDocument.Length - 1;
                        }

                        // Removes from the chosen start up to the found end, which drops the
                        // assignment together with the separator located by the forward search.
                        textDocument.Remove(removalStartForCurrentAssignment, foundEndOfTheCall - removalStartForCurrentAssignment);

                        // The second removal is skipped when its offset no longer lies inside the
                        // shortened document, and its length shrinks one step at a time until it
                        // fits.
                        if (nOffsetToRemoveLiveParameters.HasValue && nOffsetToRemoveLiveParameters.Value < textDocument.Length - 1)
                        {
                            //if the call has already been removed we might be outside of range. Adjust the length to the maximum possible size.
                            while(nOffsetToRemoveLiveParameters.Value + nLiveParameterLength.Value >= textDocument.Length)
                            {
                                nLiveParameterLength -= 1;
                            }
                            textDocument.Remove(nOffsetToRemoveLiveParameters.Value, nLiveParameterLength.Value);
                        }

                        return true;
                    }
                }
            }
			return false;
		}

        /// <summary>
        /// With the variable assigned and a right side free of side effects, the whole statement is
        /// deleted, together with its line when nothing else is on it. With side effects, only the
        /// name is replaced. A variable on the right side also has its name replaced, and the
        /// results are ORed.
        /// </summary>
        private bool PerformRemoveVariableInAssignment(ITextDocument textDocument, IRefactoringRemoveVariableOperation removeOperation, ICrossReferenceNode node, IAssignmentExpression assignment, ISignature4 signature, IPreCompileContext9 precom9, IExprement enclosingExprement)
		{
            bool modified = false;
            IExpression lValue = ((IAssignmentExpression)assignment).LValue;
            IExpression rValue = ((IAssignmentExpression)assignment).RValue;
            if(LmmAnalyzer.ExpressionMatchesVariablePosition(lValue, node.AccessInfo.Position, signature, precom9)) {
                if (Common.PreCompileUtilities7.ExpressionHasSideEffects(rValue, signature, precom9))
                {
                    modified |= ReplaceText(removeOperation.Variable.OrgName, "_REFACTOR_", textDocument, node);
                } else
                {
                    // The removal range is based on the enclosing statement's position, not on the
                    // node, so the whole statement goes.
                    int nLine = textDocument.FindLineById(enclosingExprement.Position.Position);
                    int nLineStart = textDocument.GetLineStartOffset(nLine);
                    int nAssignmentPosition = nLineStart + enclosingExprement.Position.PositionOffset;
                    // The statement length comes from reparsing the text, because the enclosing
                    // statement's position is not used for its extent.
                    int enclosingSize = LmmAnalyzer.ReparseExprementLength(textDocument, enclosingExprement, signature, precom9);

                    // Checks whether the text before the statement on its first line is noise; if
                    // so, that leading part is removed too.
                    bool bIsLineNoisePrevLine = LmmAnalyzer.IsLineNoise(textDocument.GetLineText(nLine).Substring(0, (int)enclosingExprement.Position.PositionOffset));
                    // The statement may span lines, so the trailing text is taken from the line
                    // where it ends, starting right after its last character.
                    int lineStartOfLastExpression = textDocument.FindLineByOffset(nAssignmentPosition + enclosingSize);
                    int restOfLine = textDocument.GetLineStartOffset(lineStartOfLastExpression);
                    string lastPartOfLine = textDocument.GetLineText(lineStartOfLastExpression).Substring(
                                                                nAssignmentPosition + enclosingSize - restOfLine);
                    bool bIsLineNoise = LmmAnalyzer.IsLineNoise(lastPartOfLine);

                    // Widens the range back to the line start. Example: four characters of noise
                    // before the statement add 4 to the size.
                    if(bIsLineNoisePrevLine)
                    {
                        nAssignmentPosition = nLineStart;
                        enclosingSize += (int)enclosingExprement.Position.PositionOffset;
                    }
                    if(bIsLineNoise)
                    {
                        enclosingSize += (int) lastPartOfLine.Length;
                    }
                    // When both sides are noise the line is otherwise empty, so one character
                    // beyond the line end is removed as well, provided the document continues past
                    // it.
                    if(bIsLineNoisePrevLine && bIsLineNoise)
                    {
                        if(textDocument.Length > nAssignmentPosition + enclosingSize)
                        {
                            enclosingSize += 1;
                        }
                    }
                    textDocument.Remove(nAssignmentPosition, enclosingSize);
                    return true;
                }
            }  
	        // Runs even after an lValue replacement, so a statement like x := x + 1 gets both
	        // occurrences handled as separate nodes.
	        if(LmmAnalyzer.ExpressionMatchesVariablePosition(rValue, node.AccessInfo.Position, signature, precom9)) {
	        	modified |= ReplaceText(removeOperation.Variable.OrgName, "_REFACTOR_", textDocument, node);
	        }
            return modified;
        }
        /// <summary>
        /// Add variable in the given syntactical context.
        /// </summary>
        /// <remarks>
        /// If the context is a call we only add the variable when the call is empty in braces.
        /// Otherwise we do not know how to bind the new variable.
        /// </remarks>
        private bool PerformAddVariableInText(ITextDocument textDocument, IRefactoringAddVariableOperation addOperation, ICrossReferenceNode node)
        {
            // Inserts a new parameter assignment into the call found at a read-address reference.
            // If the call already has parameters, the new one goes after the closest preceding
            // signature variable present in the call, or after the last parameter. Otherwise it
            // goes inside the empty braces.
            DebugPrintReferencePositions(textDocument, node);
            //the usage type must be read address else we don't know what is required
            if (!node.AccessInfo.Access.HasFlag(AccessFlag.ReadAddress))
                return false;
                
            // Any other reference, or one whose position is not inside a call expression, is left
            // alone and reports no change.
            IPreCompileContext precom;
            //the context must be a call.
            ICallExpression call = APEnvironment.LanguageModelMgr.FindExpressionAtSourcePosition(node.AccessInfo.Position, 
                    WhatToFind.WhatFindCallExpression, out precom) as ICallExpression;
            if (call == null)
                return false;
            //look for the right signature
            IPreCompileContext9 preCompileContext = (IPreCompileContext9)precom;
            // These casts throw InvalidCastException if the language model's objects lack the
            // richer interfaces.
            ISignature4 signature = (ISignature4)precom.GetSignature(node.AccessInfo.Position.ObjectGuid);

            // Trace output documents the call as found before any edit.
            Trace.WriteLine("------------------------------");
            Trace.WriteLine("Original Call: " + call);
            Trace.WriteLine("------------------------------");

            //the call must be not-empty within some braces otherwise we do not know exactly where to put the variable
            if ((call.InputAssigns != null && call.InputAssigns.Length != 0) || (call.OutputAssigns != null && call.OutputAssigns.Length != 0))
            {
                //Parse the source code of the call again to find the first call expression in the source code
                // WITHOUT the inserted variable. 
                IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner("", true, true, true, true);
                string stSource = APEnvironment.STSnippetProvider.GetLanguageModelSnippet(textDocument, scanner);
                scanner.Initialize(stSource);
                scanner.IncludeComments = scanner.IncludePragmas = true;
                scanner.IncludeWhitespaces = scanner.IncludeEndOfLines = false;
                IParser parser = (IParser)APEnvironment.LanguageModelMgr.CreateParser(scanner);
                ISequenceStatement seqStatement = parser.ParseStatement();
                // The reparsed call supplies the assignments and offsets actually used for
                // insertion; the earlier call only decided that parameters exist.
                ICallExpression newCall = LmmAnalyzer.FindCallExpressionInStatement(signature, preCompileContext, seqStatement, call);
                MinMaxOffsetVisitor offsetVisitor = new MinMaxOffsetVisitor(textDocument, signature, preCompileContext);
                bool bHasInputs = newCall.InputAssigns != null && newCall.InputAssigns.Length != 0;
                bool bHasOutputs = newCall.OutputAssigns != null && newCall.OutputAssigns.Length != 0;
                // If the reparsed call has no parameters, control falls through to the
                // empty-braces insertion at the end.
                bool useOldBrackets = bHasInputs || bHasOutputs;
                IVariable[] allVariables = addOperation.Signature.All;
                bool bHasVariables = allVariables != null && allVariables.Length != 0;

                if (useOldBrackets) {
                    List<AssignmentExpressionWithOffset> sortedAssignments = offsetVisitor.OrderParameterExpressions(newCall);
                    // Whether the existing parameters span several lines decides between a ", " or
                    // a ",\n" separator for the new one.
                    bool bWasMultiLineBeforeAddingVar = CheckMultiLine(newCall);
                    if(bHasVariables)
                    {
                        // Maps each existing parameter name to its assignment, ignoring case;
                        // input assignments are keyed by their right side and all others by their
                        // left side, and a repeated key keeps the last assignment.
                        Dictionary<string, AssignmentExpressionWithOffset> dict = new Dictionary<string, AssignmentExpressionWithOffset>(StringComparer.OrdinalIgnoreCase);
                        foreach(AssignmentExpressionWithOffset old in sortedAssignments)
                        {
                            if(old.Assignment.KindOf == ELementKind.ELK_ASSIGN_IN)
                            {
                                dict[old.Assignment.RValue.ToString()] = old;
                            } else
                            {
                                dict[old.Assignment.LValue.ToString()] = old;
                            }
                        }
                        // search for the closest preceding variable
                        for(int i = addOperation.VariablePosition-1; i >= 0; i--)
                        {
                            IVariable variable = allVariables[i];
                            AssignmentExpressionWithOffset previous;
                            if(dict.TryGetValue(variable.Name, out previous))
                            {
                                // found it
                                return PerformAddCallParameterAfterOtherParameter(textDocument, addOperation, previous, bWasMultiLineBeforeAddingVar);
                            }
                        }
                    }
                    // not found: append after the last parameter of the call
                    AssignmentExpressionWithOffset lastParam = sortedAssignments[sortedAssignments.Count - 1];
                    // No preceding variable is present in the call, or the signature is empty, so
                    // the new parameter is appended after the parameter with the highest offset.
                    return PerformAddCallParameterAfterOtherParameter(textDocument, addOperation, lastParam, bWasMultiLineBeforeAddingVar);
                }
            }
            // Also reached when the first call has parameters but the reparsed one has none.
            return PerformAddCallParameterIntoEmptyBraces(textDocument, addOperation, call, signature, preCompileContext);
        }
        
        /// <summary>
        /// Reports a multi-line call when the non-null positions of the assignments and of their
        /// left and right sides do not all share the line id of the first one found. Inputs and
        /// outputs are examined together.
        /// </summary>
        private static bool CheckMultiLine(ICallExpression call)
        {
            long? currentCheckedPosition = null;
            foreach(var assignment in call.InputAssigns.ConcatNullable(call.OutputAssigns))
            {
                if(CheckMultiLinePosition(assignment.Position, ref currentCheckedPosition))
                {
                    return true;
                }
                var lexpr = assignment.LValue;
                if(lexpr != null && CheckMultiLinePosition(lexpr.Position, ref currentCheckedPosition))
                {
                    return true;
                }
                var rexpr = assignment.RValue;
                if(rexpr != null && CheckMultiLinePosition(rexpr.Position, ref currentCheckedPosition))
                {
                    return true;
                }   
            }
            return false;
        }
        
        /// <summary>
        /// The first non-null position sets the reference id; any later position with a different
        /// id makes the result true, and null positions are ignored.
        /// </summary>
        private static bool CheckMultiLinePosition(ISourcePosition position, ref long? firstId) {
            if(position == null) {
                return false;
            }
            long id = position.Position;
            if(firstId != null)
            {
                if(firstId.Value != id)
                {
                    return true;
                }
            } else
            {
                firstId = id;
            }
            return false;
        }

        /// <summary>
        /// only add the given variable in braces if there is not expression present at all in the call.
        /// </summary>
        /// <param name="textDocument"></param>
        /// <param name="addOperation"></param>
        /// <param name="call"></param>
        /// <param name="signature"></param>
        /// <returns></returns>
        private static bool PerformAddCallParameterIntoEmptyBraces(ITextDocument textDocument, IRefactoringAddVariableOperation addOperation, 
                     ICallExpression call, ISignature4 signature, IPreCompileContext9 precom9)
        {
            // The largest offset covered by the callee and the condition bounds the search for the
            // opening parenthesis.
            MinMaxOffsetVisitor offsetVisitor = new MinMaxOffsetVisitor(textDocument, signature, precom9);
            offsetVisitor.RegisterWithTraversal(call.Callee);
            offsetVisitor.RegisterWithTraversal(call.Condition);
            int closingBrace = offsetVisitor.MaxOffset;
            int lineStart = textDocument.GetLineStartOffset(textDocument.FindLineById(call.Position.Position));
            // The search start is just after the call's own recorded span; when the compiler
            // version check passes, it is shifted two characters further.
            int callStart = lineStart + call.Position.PositionOffset +  call.Position.Length;
            if (APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 12, 0))
            {
                callStart += 2;
            }
            // The declaration is inserted at the offset that this search returns, and the method
            // reports success without checking what was found.
            int foundBrace = LmmAnalyzer.FindOpeningParenthesesOfCall(textDocument, closingBrace, callStart);
            textDocument.Insert(foundBrace, addOperation.ParameterAssignmentDeclaration);
            return true;
        }
        
        /// <summary>
        /// Add a new call parameter after an existing one.
        /// </summary>
        /// <remarks>
        /// This will preserve the current formatting
        /// (inline vs. line break vs. nested)
        /// </remarks>
        private static bool PerformAddCallParameterAfterOtherParameter(ITextDocument textDocument, IRefactoringAddVariableOperation addOperation, 
            AssignmentExpressionWithOffset parameter, bool bMultiLine)
        {
            // The new text goes right at the end offset of the chosen parameter, so the earlier
            // parameters keep their positions.
            int endOffset = parameter.MaxOffset;
            int line = textDocument.FindLineByOffset(endOffset);
            int lineStart = textDocument.GetLineStartOffset(line);
            // For multi-line calls, the text from the line start up to the parameter end is
            // captured as a possible indentation prefix.
            string snippetInBetween = bMultiLine ? textDocument.GetText(lineStart, endOffset - lineStart) : "";
            string parameterAssignment = addOperation.ParameterAssignmentDeclaration;
            StringBuilder bob = new StringBuilder(snippetInBetween.Length + parameterAssignment.Length + 2);
            if(bMultiLine)
            {
                // something like ",\n"
                bob.Append(",\n");
            } else
            {
                // or ", "
                bob.Append(", ");
            }
            // The prefix is used only if it is entirely whitespace; otherwise the new parameter
            // starts directly after the line break. Example: a single-line call with declaration
            // "b := 2" receives ", b := 2".
            if(snippetInBetween.Length > 0 && string.IsNullOrWhiteSpace(snippetInBetween))
            {
                bob.Append(snippetInBetween);
            }
            bob.Append(parameterAssignment);
            // something like "x := 123, y => whitespace"
            textDocument.Insert(endOffset, bob.ToString());
            return true;
        }

        /// <summary>
        /// Traces the node's access details, its whole line and a marker line under the referenced
        /// span. It then prints the text of the expression at the node's access position, line by
        /// line. Exceptions are caught and traced so debugging never breaks the refactoring.
        /// </summary>
        private void DebugPrintReferencePositions(ITextDocument textDocument, ICrossReferenceNode node)
        {
            if (!Debugger.IsAttached)
            {
                return;
            }
            try
            {
                long position = node.Position;
                short offset = node.PositionOffset;
                short length = node.Length;
                int len_marker = 0;
                // A zero length with bWord false makes GetContentString return the whole line.
                string lineInQuestion = GetContentString(textDocument, ref position, ref len_marker, false);
                Trace.WriteLine(string.Format("{0} - {1} - {2} :", node.AccessInfo, node.AccessText, node.AddressText));
                // Tabs are shown as '?' so that each character takes one column and the marker
                // line below lines up with the text.
                Trace.WriteLine(lineInQuestion.Replace('\t', '?'));
                StringBuilder bob = new StringBuilder(offset + length + 1);
                for (int i = 0; i < offset; i++)
                {
                    bob.Append(' ');
                }
                // '^' marks each character of the span; a zero-length span is marked by a single
                // '!' at its offset.
                if (length != 0)
                {
                    for (int i = 0; i < length; i++)
                    {
                        bob.Append('^');
                    }
                }
                else
                {
                    bob.Append('!');
                }

                Trace.WriteLine(bob.ToString());

                IPreCompileContext preCompileContext;
                IExprement expression = APEnvironment.LanguageModelMgr.FindExpressionAtSourcePosition(node.AccessInfo.Position, WhatToFind.WhatFindExpression, out preCompileContext);
                if (expression != null)
                {
                    string subexpr = null;
                    // Prefers the document text of the expression and falls back to its ToString
                    // when no position is known or the text cannot be read.
                    if (expression.Position != null)
                    {
                        long pos = expression.Position.PositionCombination;
                        int len = expression.Position.Length;
                        subexpr = GetContentString(textDocument, ref pos, ref len, false);
                    }
                    if (subexpr == null)
                        subexpr = expression.ToString();
                    foreach (string s in subexpr.Split(new char[]{'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries))
                    {
                        Trace.WriteLine("| " + s);
                    }
                }
                else
                {
                    Trace.WriteLine("! No exprement found at position!");
                }
                Trace.WriteLine("");
            }
            catch (Exception e)
            {
                Trace.WriteLine("Problems during debug output:");
                Trace.WriteLine(e);
            }
        }

        public bool SupportsStandardOperationForText(Type operation)
        {
            // Lists the operation types handled directly on text; a type passes if it implements
            // any of the eight interfaces, derived interfaces included.
            return typeof(IRefactoringRenameVariableOperation).IsAssignableFrom(operation)
                   || typeof(IRefactoringRenamePropertyOperation).IsAssignableFrom(operation)
                   || typeof(IRefactoringRenameTransitionOperation).IsAssignableFrom(operation)
                   || typeof(IRefactoringRenameSignatureOperation).IsAssignableFrom(operation)
                   || typeof(IRefactoringRenameLanguageModelProvidingObjectOperation).IsAssignableFrom(operation)
                   || typeof(IRefactoringReorderVariablesOperation2).IsAssignableFrom(operation)
                   || typeof(IRefactoringAddVariableOperation).IsAssignableFrom(operation)
                   || typeof(IRefactoringRemoveVariableOperation).IsAssignableFrom(operation);
        }


        public bool PerformStandardOperationForTextDocument(RefactoringExecutionPerformerEventArgs refactoringEvent, ICrossRefCollection crossReferences, Guid objectGuid, ITextDocument textDocument)
        {
            bool bModified = false;
            foreach (ICrossReferenceNode node in crossReferences)
            {
                // The operation is tested in a fixed order: rename, remove, add, reorder. The
                // first matching interface decides the handler.
                IRefactoringOperation operation = crossReferences[node];
                IRefactoringRenameOperation refRenameOperation = operation as IRefactoringRenameOperation;
                if (refRenameOperation != null)
                    bModified |= PerformRenameInText(objectGuid, textDocument, refRenameOperation, node);
                else {
                    IRefactoringRemoveVariableOperation refRemoveVariableOperation = operation as IRefactoringRemoveVariableOperation;
                    if (refRemoveVariableOperation != null)
                        bModified |= PerformRemoveVariableInText(textDocument, refRemoveVariableOperation, node);
                    else {
                        IRefactoringAddVariableOperation refAddVariableOperation = operation as IRefactoringAddVariableOperation;
                        if (refAddVariableOperation != null)
                            bModified |= PerformAddVariableInText(textDocument, refAddVariableOperation, node);
                        else {
                            IRefactoringReorderVariablesOperation2 refReorderVariablesOperation = operation  as IRefactoringReorderVariablesOperation2;
                            if(refReorderVariablesOperation != null) {
                                bModified |= PerformReorderVariableInText(textDocument, refReorderVariablesOperation, node);
                            } else
                            {
                                // An unknown operation throws; edits already made for earlier
                                // nodes in the loop stay in the document.
                                throw new NotSupportedException(operation.GetType().AssemblyQualifiedName);
                            }
                        }
                    }
                }
            }
            return bModified;
        }

        public bool PerformStandardOperationForTextSnippets(RefactoringExecutionPerformerEventArgs refactoringEvent, ICrossRefCollection crossReferences, Guid objectGuid, IList<KeyValuePair<long, string>> textSnippets, out IList<bool> modifiedSnippets)
        {
            // Builds one document in which each snippet becomes a line whose id is the snippet
            // key, so node positions recorded against those ids resolve to the right line.
            ITextDocument2 textDocument = APEnvironment.CreateTextDocument();
            foreach (KeyValuePair<long, string> textSnippet in textSnippets)
            {
                // Trailing line breaks are dropped; a break left inside the text would split the
                // snippet across two lines and is rejected below.
                string stText = textSnippet.Value.TrimEnd('\r', '\n');
                // A fresh generator seeded with all snippet keys is installed before each insert,
                // so ids handed out for new lines skip every key.
                FreeIdGenerator g = new FreeIdGenerator(textSnippets);
                textDocument.SetUniqueIdGenerator(g);
                if (stText.Contains('\r') || stText.Contains('\n'))
                    throw new InvalidOperationException(string.Format("Linebreaks within snippet '{0}' @ {1}", textSnippet.Value, textSnippet.Key));
                textDocument.Insert(textDocument.Length, stText);
                // The id is assigned after inserting, to the last line, which holds the text just
                // appended.
                textDocument.SetLineId(textDocument.LineCount - 1, textSnippet.Key);
                // The trailing "\n" starts the line that receives the next snippet.
                textDocument.Insert(textDocument.Length, "\n");
            }
            bool bModified = PerformStandardOperationForTextDocument(refactoringEvent, crossReferences, objectGuid, textDocument);

            //put snippets back together
            if (bModified)
            {
                // The flags match the snippet list by index, and changed entries are written back
                // into the caller's list.
                modifiedSnippets = new LList<bool>(textSnippets.Count);
                for (int i = 0; i < textSnippets.Count; ++i)
                {
                    long id = textSnippets[i].Key;
                    string stOldValue = textSnippets[i].Value;
                    // Each snippet is read back by its id, so lines that edits moved or merged are
                    // still matched to their key.
                    string stNewValue = GetLineById(textDocument, id).TrimEnd('\r', '\n');
                    if (stNewValue != stOldValue)
                    {
                        textSnippets[i] = new KeyValuePair<long, string>(id, stNewValue);
                        modifiedSnippets.Add(true);
                    }
                    else
                    {
                        modifiedSnippets.Add(false);
                    }
                }
            }
            else
            {
                // Null rather than a list of false flags signals that nothing changed.
                modifiedSnippets = null;
            }
            return bModified;
        }
        
        ///<inheritdoc/>
        public bool PerformStandardOperationForTextSnippet(RefactoringExecutionPerformerEventArgs refactoringEvent, ICrossRefCollection crossReferences, Guid objectGuid, long position, ref string textSnippet)
        {
            // Works on a document built from the single string; the string is replaced only when
            // an edit happened.
            STSnippetTextDocument textDocument = new STSnippetTextDocument(textSnippet);
            bool bModified = PerformStandardOperationForTextDocument(refactoringEvent, crossReferences, objectGuid, textDocument);
            if (bModified)
            {
                textSnippet = textDocument.Text;
            }
            return bModified;
        }
        
        public ITextDocument CreateTextDocument(IEnumerable<KeyValuePair<long, string>> linePairs)
        {
            ITextDocument2 textDocument = APEnvironment.CreateTextDocument();
            foreach (KeyValuePair<long, string> idTextPair in linePairs)
            {
                // Each pair adds an empty line carrying the given id before any text is inserted.
                textDocument.AppendEmptyLine(idTextPair.Key);
                // Inserting one character before the end places the text ahead of that last
                // character; trailing line breaks are trimmed first.
                textDocument.Insert(textDocument.Length - 1, idTextPair.Value.TrimEnd('\r', '\n'));
            }
            return textDocument;
        }

        public ITextDocument CreateTextDocument(long positionId, string stText)
        {
            ITextDocument2 textDocument = APEnvironment.CreateTextDocument();
            textDocument.AppendEmptyLine(positionId);
            textDocument.Insert(textDocument.Length - 1, stText.TrimEnd('\r', '\n'));
            return textDocument;
        }
        
        /// <summary>
        /// Returns the text of the line carrying the given id, passing FindLineById's result to
        /// GetLineText without a check.
        /// </summary>
        public string GetLineById(ITextDocument textDocument, long positionId)
        {
            int nLine = textDocument.FindLineById(positionId);
            return textDocument.GetLineText(nLine);
        }

        /// <summary>
        /// If either mapper equals the fake mapper, the other one is returned unchanged. Otherwise
        /// the result asks first and falls back to second when first returns -1. Example: first
        /// gives -1 for position 42 and second gives 7, so the result is 7.
        /// </summary>
        public LineNumberMapper Combine(LineNumberMapper first, LineNumberMapper second)
        {
            if(first == FakeLineNumberMapper) {
                return second;
            }
            if(second == FakeLineNumberMapper) {
                return first;
            }
            return delegate (long position) {
                int first_line = first.Invoke(position);
                if(first_line == -1) {
                    first_line = second.Invoke(position);
                }
                return first_line;
            };
        }
        
        /// <summary>
        /// The array is captured by the returned delegate, so later changes to its elements affect
        /// the lookups.
        /// </summary>
        public LineNumberMapper Combine(params LineNumberMapper[] mappers)
        {
            return Combine<LineNumberMapper[]>(mappers);
        }

        /// <summary>
        /// The returned delegate walks the captured sequence on every call and returns the first
        /// result other than -1. It returns -1 when no mapper knows the position or the sequence is
        /// empty.
        /// </summary>
        public  LineNumberMapper Combine<T>(T mappers)  where T : System.Collections.Generic.IEnumerable<LineNumberMapper>
        {
            return delegate (long position){
                foreach(var mapper in mappers)
                {
                    int line = mapper(position);
                    if(line != -1) {
                        return line;
                    }
                }
                return -1;
            };    
        }
        
        public LineNumberMapper FakeLineNumberMapper
        {
            get { return delegate (long position) { return 0; }; }
        }
        
        public LineNumberMapper FindLineNumberMapper(IMetaObject mo, out ISupportExternalLineNumberMapping supporter)
        {
            return Common.FindLineNumberMapper(mo, out supporter);
        }
        
        public LineNumberMapper FindLineNumberMapper(IMetaObject mo, IEmbeddedObject embeddedObject, out ISupportEmbeddedExternalLineNumberMapping supporter)
        {
            return Common.FindLineNumberMapper(mo, embeddedObject, out supporter);
        }

        /// <summary>
        /// A write-address reference is the declaration and reorders the declaration part; a
        /// read-address reference is a use and reorders call parameters. The declaration case wins
        /// when both flags are set, and other references are ignored.
        /// </summary>
        private bool PerformReorderVariableInText(ITextDocument textDocument, IRefactoringReorderVariablesOperation2 reorderOperation, ICrossReferenceNode node)
        {
            AccessFlag access = node.AccessInfo.Access;
            if (access.HasFlag(AccessFlag.WriteAddress))
            {
                return PerformReorderVariableInDeclarationPart(textDocument, reorderOperation, node);
            }
            else if (access.HasFlag(AccessFlag.ReadAddress))
            {
                return PerformReorderVariableInImplementationPart(textDocument, reorderOperation, node);

            }
            return false;
        }

        /// <summary>
        /// Rearranges the parameters of one call to follow the new order. Each parameter slot is
        /// matched to a variable, and each slot whose variable should change receives the text of
        /// the variable that belongs there. Positional parameters are matched to the inputs by
        /// index, and named ones by name.
        /// </summary>
        private bool PerformReorderVariableInImplementationPart(ITextDocument textDocument, IRefactoringReorderVariablesOperation2 reorderOperation, ICrossReferenceNode node)
        {
            AccessFlag access = node.AccessInfo.Access;
            Trace.Assert(access.HasFlag(AccessFlag.ReadAddress));

            DebugPrintReferencePositions(textDocument, node);

            IPreCompileContext precom;
            // References not inside a call expression, or without a matching sub-expression, leave
            // the text unchanged.
            IExprement exprement = APEnvironment.LanguageModelMgr.FindExpressionAtSourcePosition(node.AccessInfo.Position, WhatToFind.WhatFindCallExpression, out precom);
            if (exprement == null)
                return false;
            IPreCompileContext9 preCompileContext = (IPreCompileContext9)precom;
            ISignature4 signature = (ISignature4)precom.GetSignature(node.AccessInfo.Position.ObjectGuid);
            IExpression expression = LmmAnalyzer.FindMatchingSubExpressionForControlStatements(exprement, node.AccessInfo.Position, signature, preCompileContext);
            if (expression == null)
            {
                return false;
            }

            ICallExpression call = expression as ICallExpression;
            if (call == null)
            {
                return false;
            }

            MinMaxOffsetVisitor offsetVisitor = new MinMaxOffsetVisitor(textDocument, signature, preCompileContext);
            List<AssignmentExpressionWithOffset> assignments = offsetVisitor.OrderParameterExpressions(call);
            if (assignments.Count == 0)
                return false;

            // SnippetExtender works on a copy of the text taken before any edit, so all ranges it
            // returns refer to the original layout.
            SnippetExtender snippets = new SnippetExtender(textDocument.Text);

            IVariable[] order = reorderOperation.Signature.AllInputs;
            IVariable[] variables = new IVariable[assignments.Count];
            for (int position = 0; position < assignments.Count; ++position)
            {
                IAssignmentExpression assignment = assignments[position].Assignment;
                IVariable variable;

                // A positional parameter gets the input at the same index; positions beyond the
                // inputs get null and are not reordered.
                if (assignment.LValue is INullExpression)
                {
                    if (position < order.Length)
                        variable = order[position];
                    else
                        variable = null;
                }
                else
                {
                    string stParameterName;
                    if (assignment.KindOf == ELementKind.ELK_ASSIGN_IN)
                    {
                        stParameterName = assignment.RValue.ToString();
                        variable = reorderOperation.Signature[stParameterName];
                    }
                    else
                    {
                        stParameterName = assignment.LValue.ToString();
                        variable = reorderOperation.Signature[stParameterName];
                    }
                }

                variables[position] = variable;
            }

            // Unmatched slots are excluded, so the new order is filtered down to the variables
            // actually present in this call.
            ICollection<IVariable> assignedVariables = new HashSet<IVariable>(from v in variables where v != null select v);

            IVariable[] snippets2 = new IVariable[assignments.Count];
            Dictionary<IVariable,Tuple<string,int,bool>> dict = new Dictionary<IVariable,Tuple<string,int,bool>>(assignments.Count);
            // Successive variables from this enumerator give the variable each filled slot should
            // hold, in slot order.
            IEnumerator<IVariable> orderEnumerator = reorderOperation.NewOrder.Where(assignedVariables.Contains).GetEnumerator();

            var calls = new Tuple<int,int,bool>[assignments.Count];

            for(int position = 0; position < variables.Length; ++position)
            {
                IVariable variable = variables[position];
                if (variable != null)
                {
                    Trace.Assert(orderEnumerator.MoveNext(), "new order enumerator cut short!");
                    IVariable replacement = orderEnumerator.Current;
                    // Only slots whose variable changes are recorded. Each variable's original
                    // text is stored once under its key, and dict.Add throws if a variable fills
                    // two slots.
                    if (replacement != variable)
                    {
                        snippets2[position] = replacement;

                        AssignmentExpressionWithOffset assignment = assignments[position];
                        int snippetste, snippet_start;
                        int snippetend, snippet_end;
						bool snippet_comma;
						bool snippet_linebreak = false;
                        // Extends the assignment's range to the surrounding context and reports
                        // whether a comma belongs to it and whether it ends with a line break.
                        snippets.ExtendCallWithContext(assignment.MinOffset, assignment.Length,out snippetste, out snippet_start, out snippetend, out snippet_end, out snippet_comma, out snippet_linebreak);
                        string snippet = textDocument.GetText(snippetste, snippetend);
                        if(snippet_linebreak)
                        {
                            snippet += '\r';
                        }
                        // The tuple holds the snippet text, the comma index relative to the
                        // snippet start, and whether the snippet contains a comma.
                        dict.Add(variable, Tuple.Create(snippet, snippet_end - snippetste, snippet_comma));
                        calls[position] = Tuple.Create(snippetste, snippetend, snippet_comma);
                    }
                }
            }

            // Every variable of the filtered new order must have been consumed; a leftover signals
            // a mismatch between slots and order.
            Trace.Assert(!orderEnumerator.MoveNext());

            if (dict.Count == 0)
                return false;

            // Rewriting from the last slot to the first keeps the recorded offsets of earlier
            // slots valid. Example: fb(a := 1, b := 2) with new order b, a first writes a's text
            // into slot 1 and then b's text into slot 0.
            for(int position = snippets2.Length - 1; position >= 0; --position)
            {
                IVariable variable = snippets2[position];
                if (variable != null)
                {
                    Tuple<int, int, bool> callRange = calls[position];
                    textDocument.Remove(callRange.Item1, callRange.Item2);

                    Tuple<string,int,bool> tuple = dict[variable];

                    // The moved text gets the comma of the slot it lands in, not of the slot it
                    // came from.
                    string snippet = CutOrAddCommaIfNecessary(tuple.Item1, tuple.Item2, tuple.Item3, callRange.Item3);
                    textDocument.Insert(callRange.Item1, snippet);
                }
            }

            return true;
        }

        /// <summary>
        /// Adjusts a snippet so its comma matches the target slot. Example: "a := 1," with comma
        /// index 6 and no comma needed becomes "a := 1"; the reverse case inserts "," at that
        /// index.
        /// </summary>
        private static string CutOrAddCommaIfNecessary(string snippet, int commapos, bool hascomma, bool needscomma)
        {
            if (hascomma == needscomma)
                return snippet;

            if (hascomma)
                return snippet.Substring(0, commapos) + snippet.Substring(commapos + 1);
            
            Trace.Assert(needscomma);
            return snippet.Substring(0, commapos) + "," + snippet.Substring(commapos);
        }

        /// <summary>
        /// Reorders input, output and in-out declarations by removing each affected declaration and
        /// reinserting the snippets, in the new order, where the first declaration of each kind
        /// stood. Multi-name declarations stay whole when their names remain adjacent in the new
        /// order and are split into one declaration per name otherwise.
        /// </summary>
        private bool PerformReorderVariableInDeclarationPart(ITextDocument textDocument, IRefactoringReorderVariablesOperation2 reorderOperation, ICrossReferenceNode node)
        {
            IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner("", true, true, true, true);
            string stSource = APEnvironment.STSnippetProvider.GetLanguageModelSnippet(textDocument, scanner);
            scanner.Initialize(stSource);
            scanner.IncludeComments = scanner.IncludePragmas = true;
            scanner.IncludeWhitespaces = scanner.IncludeEndOfLines = false;
            IParser3 parser = (IParser3)APEnvironment.LanguageModelMgr.CreateParser(scanner);
            IStatement statement = parser.ParseVariableDeclarationList();
            SnippetExtender snippets = new SnippetExtender(textDocument.Text);

            // The declaration block is taken directly or as the first one inside a statement
            // sequence; if none is found, nothing is changed.
            IPOUDeclarationStatement declaration = statement as IPOUDeclarationStatement;
            if (declaration == null)
            {
                ISequenceStatement statements = statement as ISequenceStatement;
                if(statements != null)
                {
                    declaration = statements.Statements.OfType<IPOUDeclarationStatement>().FirstOrDefault();
                }
            }

            IPreCompileContext9 preCompileContext = (IPreCompileContext9)APEnvironment.LanguageModelMgr.GetPrecompileContextOfSignature(reorderOperation.Signature);

            if(declaration == null)
            {
                return false;
            }

            /// map of all variables (not variable lists) by name
            var dict = new Dictionary<string,IVariableDeclarationStatement>(StringComparer.OrdinalIgnoreCase);
            /// map for each declaration statement to their code line (any text before the actual variable)
            var snippets2 = new Dictionary<string,string>(dict.Count, StringComparer.OrdinalIgnoreCase);
            /// start offset of the snippet of each variable declaration
            var spaces = new Dictionary<string,int>(dict.Count, StringComparer.OrdinalIgnoreCase);
            /// the order of a single line belonging to a variable
            var order = new List<string>(reorderOperation.NewOrder.Count);
            /// only store spaces for statements, as multiple variables can share a declaration but not vice versa
            var removals = new Dictionary<IVariableDeclarationStatement,Tuple<int,int>>();
            /// Keep track of which one is the last INPUT/OUTPUT/INOUT in the declaration part
            string last_input = null, last_output = null, last_inout = null;
            // Lists without declarations, and lists that are neither input, output nor in-out, are
            // skipped, so local variables keep their place.
            foreach(IVariableDeclarationListStatement list in declaration.DeclarationLists)
            {
                IVariableDeclarationStatement[] decls = list.Declarations;
                if (decls == null || decls.Length == 0)
                    continue;

                bool var_input = list.Flags.HasFlag(VarFlag.VarInput);
                bool var_inout = list.Flags.HasFlag(VarFlag.VarInOut);
                bool var_pout = list.Flags.HasFlag(VarFlag.VarOutput);

                if (!(var_input || var_inout || var_pout))
                    continue;

                foreach (IVariableDeclarationStatement decl in decls)
                {
                    if (decl.VariableNames == null || decl.VariableNames.Length == 0)
                        continue;

                    // For reasons unknown in the syntax tree all variables are listed as IVariableExpression instances, we must
                    //  index them all because we are not doing renaming...
                    var variable_expressions = decl.VariableNames.OfType<IVariableExpression>().ToList();
                    var variable_expression_count = variable_expressions.Count;
                    if(variable_expression_count == 0)
                        continue;

                    long pos = decl.Position.Position;
                    short length = decl.Position.Length;
                   
                    //property LineStart
                    int nLine = textDocument.FindLineById(pos);
                    // The declaration's absolute start is its line start plus its in-line offset.
                    int nLineStart = textDocument.GetLineStartOffset(nLine);
                    int nDeclarationLineStart = nLineStart + decl.Position.PositionOffset;

                    int snippetstart, snippetend, snippetlength;
					bool snippetcomma = false;
                    // The snippet is widened to surrounding context such as comments, and
                    // snippetcomma reports whether that context has a comma.
                    snippets.ExtendDeclarationWithContext(nDeclarationLineStart, length, out snippetstart,out snippetend, out snippetlength, ref snippetcomma);
                    string snippet = textDocument.GetText(snippetstart, snippetlength);

                    // Yes that's correct, but existing code could only handle comments at the end of variable declarations, not
                    // within the entire statement. That being said, it is possible to avoid unnecessary unsightly commas and whitespace
                    // in the var area: If a variable declaration is moved the /*...*/ could be appended as well but as one snippet this
                    // is not possible because we cannot distinguish between the case "VariableName : Type /*comment*/" and
                    // " /*comment*/ VariableName : Type /*another_comment */"
                    if(snippetcomma)
                    {
                        snippet += '\r';
                    }

                    // Removal ranges are kept per declaration statement, because several names can
                    // share one statement but one name never has two.
                    removals.Add(decl, Tuple.Create(snippetstart, snippetlength));
                    
                    IVariableExpression first = variable_expressions[0];
                    // A single name maps directly to the snippet and its start offset.
                    if(variable_expression_count == 1)
                    {
                        // Easy mode
                        dict.Add(first.Name, decl);
                        snippets2.Add(first.Name, snippet);
                        spaces.Add(first.Name, snippetstart);
                        order.Add(first.Name);
                        //end easy mode
                    } else {
                        // the harder way: find the offset between the first entity and the variable name
                        // variables can be declared like "var1, var2 : INT;", before comma is "var1" and after the colon we have the INT type.
                        var offset_visitor = new MinMaxOffsetVisitor(textDocument, (ISignature4)reorderOperation.Signature, preCompileContext);
                        // The visitor collects the offsets covered by all names, giving the start
                        // and extent of the name list.
                        foreach(IVariableExpression expression in variable_expressions) {
                            offset_visitor.visit(expression, default(AccessFlag), null);
                        }
                        int varlistposition = offset_visitor.MinOffset;
                        // Names that stay adjacent and ascending in the new order keep one shared
                        // snippet stored under the first name only, so the group is reinserted
                        // once.
                        if(VariablesAreInContinousSubsequence(variable_expressions, reorderOperation))
                        {
                            foreach (IVariableExpression var in variable_expressions)
                            {
                                dict.Add(var.Name, decl);
                                order.Add(var.Name);
                            }
                            snippets2.Add(first.Name, snippet);
                            spaces.Add(first.Name, snippetstart);
                        } else
                        {
                            // Slow mode. snippets must be split up to contain each the desired relevant variable at the position and no others
                            int variableNameOffset = offset_visitor.Length;
                            // Splits the snippet into the text before the name list, the name list
                            // and the text after it. Example: in "x, y : INT;" with the list
                            // covering "x, y", each name gets its own snippet, "x : INT;" and "y :
                            // INT;".
                            int commentsizebeforename = varlistposition - snippetstart;
                            int commentsizeaftername = snippet.Length - (commentsizebeforename + variableNameOffset);
                            foreach(IVariableExpression var in variable_expressions)
                            {
                                dict.Add(var.Name, decl);
                                spaces.Add(var.Name, snippetstart);
                                order.Add(var.Name);

                                // replace VariableName in snippet...
                                // "(* Comment *) VariableName, var0, var1, var2 : INT; (* Other comment *) // more comment // snippetto"
                                //                    ^snippetstart                  ^varlistto      ^varlistfrom     ^snippetlength

                                // -> into "(* Comment *) var0 : INT; (* Other comment *) // more comment // snippetto"...
                                // and so on
                                StringBuilder bob = new StringBuilder(snippet.Length);
                                // Every split snippet keeps the same surrounding text and the same
                                // start offset, differing only in the single name.
                                bob.Append(snippet, 0, commentsizebeforename);
                                bob.Append(var.Name);
                                bob.Append(snippet, commentsizebeforename + variableNameOffset, commentsizeaftername);
                                snippets2.Add(var.Name, bob.ToString());
                            }
                        }
                    }
                    // Records the first name of the first declaration met for each kind; that name
                    // serves as the insertion anchor for all variables of the kind.
                    if(last_input == null && var_input)  last_input = first.Name;
                    else if(last_output == null && var_pout)     last_output = first.Name;
                    else if(last_inout == null && var_inout)     last_inout = first.Name;
                }
            }

            List<IVariable> newOrder = reorderOperation.NewOrder.ToList();
            // iterate in the reverse order of the new order of the variables to avoid "shifting" area problems 
            newOrder.Reverse();
			// Processing names from the document end backward means each removal or insertion
			// touches only text after the offsets still to be used.
			order.Reverse();

			
            foreach(string variable in order)
            {
                IVariableDeclarationStatement decl = dict[variable];
                Tuple<int, int> tuple;
                // A shared declaration is removed for the first of its names that is processed;
                // the entry is then dropped, so the same range is not removed twice.
                if(removals.TryGetValue(decl, out tuple))
                {
                    textDocument.Remove(tuple.Item1, tuple.Item2);
                    removals.Remove(decl);
                } // else: 
                // More than one variable declared in a single line like "var1, var2, var3 : INT;"
                // and a reord operation could affect only one of them. As there is only one declaration
                // for all variables and this very declaration gets removed with the first removal operation
                // note that there are as many removals as variables, in this case the remaining ones do not
                // have to perform any operation as the declaration was removed before and as we only have very
                // limited support for comments, there is no need to search for all corresponding comments and
                // remove them with a (limited?) chance to have no regrets. See notes above for limitations.
                
                VarFlag flag = 0;

                // Only anchor names trigger insertion, and each is compared without regard to
                // case.
                if(StringComparer.OrdinalIgnoreCase.Equals(variable, last_input))
                {
                    flag = VarFlag.VarInput;
                } else if(StringComparer.OrdinalIgnoreCase.Equals(variable, last_output))
                {
                    flag = VarFlag.VarOutput;
                } else if(StringComparer.OrdinalIgnoreCase.Equals(variable, last_inout))
                {
                    flag = VarFlag.VarInOut;
                }
                if (flag != 0)
                {
                    int line;
                    if(spaces.TryGetValue(variable, out line))
                    {
                        // Every snippet of the anchor's kind is inserted at the same offset in
                        // reversed new order. Example: for inputs ordered a, b, c, inserting c,
                        // then b, then a leaves a, b, c in sequence.
                        foreach(IVariable var in newOrder)
                        {
                            string snippet;
                            // Snippets are looked up by OrgName, ignoring case; names without a
                            // stored snippet, such as later members of a shared group, are
                            // skipped.
                            if(var.GetFlag(flag) && snippets2.TryGetValue(var.OrgName, out snippet) && !string.IsNullOrEmpty(snippet))
                            {
                                textDocument.Insert(line, snippet);
                            }
                        }
                    }
                }
            }
            

            return true;
        }

        /// <summary>
        /// Returns true when each name's index in the new order is exactly one higher than that of
        /// the name before it. Example: new indices 2 and 3 pass; 3 and 2, or 2 and 4, fail.
        /// </summary>
        private bool VariablesAreInContinousSubsequence(List<IVariableExpression> variableExpressions,
            IRefactoringReorderVariablesOperation2 reorderOperation)
        {
            string str = variableExpressions[0].Name;
            int prev = reorderOperation.NewIndexOf(reorderOperation.Signature[str]);
            for(int i = 1; i < variableExpressions.Count; ++i)
            {
                string varname = variableExpressions[i].Name;
                int nName = reorderOperation.NewIndexOf(reorderOperation.Signature[varname]);
                int nExpected = prev + 1;
                if (nName != nExpected)
                {
                    return false;
                }
                prev = nName;
            }
            return true;
        }
    }
}
