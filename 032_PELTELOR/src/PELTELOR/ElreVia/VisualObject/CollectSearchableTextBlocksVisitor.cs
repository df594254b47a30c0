/*
 * Collects searchable text blocks from a visual object, each pairing a piece of text with a
 * position id built by VisualSourcePosition. visit(IVisualObject) is the entry point: it records
 * the interface text line by line, then flattens the element list and, for each element with a
 * description tree, records the instance name, walks the tree through the node visit methods, and
 * finally walks the element's input configuration. The node visits add blocks for visible basic
 * values and recurse into children, while the input helpers turn configured input actions into
 * generated code text. All blocks land in _result, and every node-level and input-level block
 * takes its element number from _elemIndexOrID. That field therefore has to be set before an
 * element's tree and inputs are walked.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElement;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>Collects searchable text blocks of VisualObjects' type trees.</summary>
    internal class CollectSearchableTextBlocksVisitor : ITypeNodeVisitor
    {
        /// <summary>
        /// Blocks accumulate here for the visitor's lifetime; nothing clears the list, so visiting
        /// a second object appends to the first object's results.
        /// </summary>
        private LList<SearchableTextBlock> _result = new LList<SearchableTextBlock>();
        /// <summary>
        /// Current element, set in visit(IVisualObject) before each tree walk; any visit reached
        /// some other way sees whatever element was set last.
        /// </summary>
        private VisualElemIndexOrID _elemIndexOrID;

        public IList<SearchableTextBlock> Result { get { return _result; } }

        #region ITypeNodeVisitor Members
        public void visit(IVisualObject visualObject)
        {
            if (visualObject.Interface.Text != null && visualObject.Interface.Text.Length > 0)
            {
                string[] lines = visualObject.Interface.Text.Split(new char[] { '\n' });
                for (int i = 0; i < lines.Length; i++)
                {
                    this.CreateVisualSourcePosition(lines[i], i, false);
                }
            }
            FlatVisualElementList flat = new FlatVisualElementList(visualObject.VisualElemList);
            // nAll counts every flattened entry, including those without a tree, so
            // ElementIndexAll is the position in the full flat list; for example, the third entry
            // gets 2 even when the first entry has no tree.
            int nAll = 0;
            foreach (FlatVisualElementEntry entry in flat)
            {
                ITypeNodeTree tree = entry.Element.DescriptionTree;
                if (tree != null)
                {
                    entry.ElementIndexAll = nAll;
                    // This must run before tree.Accept and before the input configuration call,
                    // because both read the element number from this field.
                    _elemIndexOrID = entry.ElementIndexOrID;
                    this.CreateVisualSourcePosition(entry.Element.InstanceName, _elemIndexOrID._iElemIndexOrID, true);
                    tree.Accept(this);

                    // The input configuration is walked after the type tree, so its blocks come
                    // after the element's value blocks in the result.
                    this.CreateVisualSourcePosition(entry.Element.InputConfiguration, entry.Element, visualObject.MetaObject);
                }
                nAll++;
            }
        }

        public void visit(IBasicTypeNode node)
        {
            if (Utilities.NodeIsVisible(node))
                this.CreateVisualSourcePosition(node);
        }

        public void visit(IPointerTypeNode node)
        {
            if (Utilities.NodeIsVisible(node))
                this.CreateVisualSourcePosition(node);

            // A node's own visibility and its children's visibility are checked separately, so an
            // invisible node can still have its visible children walked.
            if (Utilities.NodeHasVisibleChilds(node))
            {
                foreach (ITypeNode child in node)
                {
                    child.Accept(this);
                }
            }
        }

        public void visit(IArrayTypeNode node)
        {
            if (Utilities.NodeIsVisible(node))
                this.CreateVisualSourcePosition(node);

            if (Utilities.NodeHasVisibleChilds(node))
            {
                foreach (ITypeNode child in node)
                {
                    child.Accept(this);
                }
            }
        }

        public void visit(IStructuredTypeNode node)
        {
            if (Utilities.NodeIsVisible(node))
                this.CreateVisualSourcePosition(node);

            if (Utilities.NodeHasVisibleChilds(node))
            {
                foreach (ITypeNode child in node)
                {
                    child.Accept(this);
                }
            }
        }

        /// <summary>
        /// A dynamic array node adds no block of its own; only its children can contribute.
        /// </summary>
        public void visit(IDynamicArrayNode node)
        {
            if (Utilities.NodeHasVisibleChilds(node))
            {
                foreach (ITypeNode child in node)
                {
                    child.Accept(this);
                }
            }
        }

        /// <summary>
        /// Unlike the other container nodes, a visualization node gates its children on its own
        /// visibility rather than on NodeHasVisibleChilds.
        /// </summary>
        public void visit(IVisualizationNode node)
        {
            if (Utilities.NodeIsVisible(node))
            {
                foreach (ITypeNode child in node)
                {
                    child.Accept(this);
                }
            }
        }
        #endregion

        /// <summary>Creates search positions for the value of a type node.</summary>
        /// <param name="node"></param>
        private void CreateVisualSourcePosition(ITypeNode node)
        {
            // Only nodes that are IBasicTypeNode and have a non-null value produce blocks; for any
            // other node this helper adds nothing.
            IBasicTypeNode basicType = node as IBasicTypeNode;
            if (basicType != null && basicType.Value != null)
            {
                // A variable with conversion gives up to two blocks on the same type node: the
                // variable text, and then the conversion flagged IsSubValueConversion.
                if (basicType.Value is IVariableWithConversion)
                {
                    IVariableWithConversion vwc = basicType.Value as IVariableWithConversion;
                    string st = vwc.Variable.ToString();

                    SearchableTextBlock stb = new SearchableTextBlock();
                    VisualSourcePosition vsPos = new VisualSourcePosition();
                    vsPos.ElementNumber = (short)_elemIndexOrID._iElemIndexOrID;
                    vsPos.TypeNodeId = basicType.IdNumber;
                    stb.Text = st;
                    stb.PositionIds = new long[] { -1, vsPos.Position };
                    stb.PositionOffsets = new int[2];
                    if (stb.Text.Length > 0)
                        _result.Add(stb);

                    // When Conversion equals the empty string, the second block repeats the
                    // variable text under the conversion flag.
                    if (vwc.Conversion != string.Empty)
                        st = vwc.Conversion;
                    stb = new SearchableTextBlock();
                    vsPos = new VisualSourcePosition();
                    vsPos.ElementNumber = (short)_elemIndexOrID._iElemIndexOrID;
                    vsPos.TypeNodeId = basicType.IdNumber;
                    vsPos.IsSubValueConversion = true;
                    stb.Text = st;
                    stb.PositionIds = new long[] { -1, vsPos.Position };
                    stb.PositionOffsets = new int[2];
                    if (stb.Text.Length > 0)
                        _result.Add(stb);
                }

                // This if is not chained to the one above, so a value that is an
                // IVariableWithConversion but not one of the next two kinds also falls into the
                // final else and gets a ToString block.
                if (basicType.Value is IConstantWithOptionalExpression)
                {
                    string st = (basicType.Value as IConstantWithOptionalExpression).Expression.ToString();

                    SearchableTextBlock stb = new SearchableTextBlock();
                    VisualSourcePosition vsPos = new VisualSourcePosition();
                    vsPos.ElementNumber = (short)_elemIndexOrID._iElemIndexOrID;
                    vsPos.TypeNodeId = basicType.IdNumber;
                    vsPos.IsSubValue = true;
                    stb.Text = st;
                    stb.PositionIds = new long[] { -1, vsPos.Position };
                    stb.PositionOffsets = new int[2];
                    if (stb.Text.Length > 0)
                        _result.Add(stb);
                }
                else if (basicType.Value is ITraceMgrPacketContainer)
                {
                    // If the packet or appearance is missing, or the diagram is not
                    // IDiagramSettings5, the chain yields null and no trend blocks are added.
                    IList<ITrendVariableDisplayInfo> variables = ((basicType.Value as ITraceMgrPacketContainer).Packet?.Appearance?.Diagram as IDiagramSettings5)?.VariableSettings;
                    if (variables != null)
                    {
                        for (int nVar = 0; nVar < variables.Count; nVar++)
                        {
                            // Trend blocks are positioned by an editor position code for variable
                            // index nVar, not by a type node id.
                            EEditorPosition posCode = APEnvironment.EditorPositionCalculator.CalculateEditorPosition(EEditorPosition.eVSEditor_TrendVariableName, nVar);
                            VisualSourcePosition vsPos = new VisualSourcePosition();
                            vsPos.ElementNumber = (short)_elemIndexOrID._iElemIndexOrID;
                            vsPos.SetElementSpecificPosition((ushort)posCode);
                            SearchableTextBlock obj;
                            obj = new SearchableTextBlock();
                            obj.Text = variables[nVar].VariableName;
                            obj.PositionIds = new long[2] { -1, vsPos.Position };
                            obj.PositionOffsets = new int[2];
                            if (obj.Text.Length > 0)
                                _result.Add(obj);
                            if (!string.IsNullOrEmpty(variables[nVar].VisibilityValue))
                            {
                                posCode = APEnvironment.EditorPositionCalculator.CalculateEditorPosition(EEditorPosition.eVSEditor_TrendVariableVisibility, nVar);
                                // The visibility block starts from the element's compile position,
                                // whereas the name block above starts from a fresh position.
                                vsPos = VisualSourcePosition.GetCompilePositionForElement(_elemIndexOrID);
                                vsPos.SetElementSpecificPosition((ushort)posCode);
                                obj = new SearchableTextBlock();
                                obj.Text = variables[nVar].VisibilityValue;
                                obj.PositionIds = new long[2] { -1, vsPos.Position };
                                obj.PositionOffsets = new int[2];
                                if (obj.Text.Length > 0)
                                    _result.Add(obj);
                            }
                        }
                    }
                }
                else
                {
                    // Any other value kind is searched through its ToString text; an empty result
                    // is skipped.
                    SearchableTextBlock stb = new SearchableTextBlock();
                    VisualSourcePosition vsPos = new VisualSourcePosition();
                    vsPos.ElementNumber = (short)_elemIndexOrID._iElemIndexOrID;
                    vsPos.TypeNodeId = basicType.IdNumber;
                    stb.Text = basicType.Value.ToString();
                    stb.PositionIds = new long[] { -1, vsPos.Position };
                    stb.PositionOffsets = new int[2];
                    if (stb.Text.Length > 0)
                        _result.Add(stb);
                }
            }
        }

        /// <summary>
        /// With bInstanceName set, iPos is an element number and the text is marked as the element
        /// name; otherwise iPos is a line of the interface text, marked as an input definition
        /// line. Null or empty text adds nothing.
        /// </summary>
        private void CreateVisualSourcePosition(string st, int iPos, bool bInstanceName)
        {
            if (st != null && st.Length > 0)
            {
                SearchableTextBlock stb = new SearchableTextBlock();
                VisualSourcePosition vsPos = new VisualSourcePosition();
                if (bInstanceName)
                {
                    vsPos.ElementName = true;
                    vsPos.ElementNumber = (short)iPos;
                }
                else
                {
                    vsPos.CompilePosition = true;
                    vsPos.VisuInputdefinition = true;
                    vsPos.VisuInputLine = iPos;
                }

                stb.Text = st;
                stb.PositionIds = new long[] { -1, vsPos.Position };
                stb.PositionOffsets = new int[2];
                _result.Add(stb);
            }
        }

        private void CreateVisualSourcePosition(IInputConfiguration inputConfig, IVisualElem elem, IMetaObject mo)
        {
            if (inputConfig != null)
            {
                foreach (IComplexInput complexInput in inputConfig.ComplexInputs)
                {
                    // Complex input trees are walked by this same visitor, so their blocks carry
                    // the current _elemIndexOrID.
                    complexInput.DescriptionTree.Accept(this);
                }

                {
                    // cnt advances only when an event reports at least one action, so events
                    // without actions use up no number; events with 2, 0 and 1 actions are
                    // numbered 0 and 1.
                    int cnt = 0;
                    foreach (IInputEvent ev in inputConfig.InputEvents)
                    {
                        if (CreateVisualSourcePosition(ev, cnt, elem, mo))
                            cnt++;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the event has no actions and true otherwise, since iAct then ends
        /// above zero.
        /// </summary>
        private bool CreateVisualSourcePosition(IInputEvent ev, int iEvent, IVisualElem elem, IMetaObject mo)
        {
            if (ev.Actions.Length == 0)
            {
                return false;
            }

            VisualSourcePosition vsPosBase = VisualSourcePosition.GetCompilePositionForElement(this._elemIndexOrID);
            vsPosBase.ConfiguredInput = true;
            vsPosBase.ConfiguredInputEventNr = iEvent;

            int iAct = 0;
            foreach (IInputAction inputAction in ev.Actions)
            {
                // Each action works on a clone, so setting the action number leaves the shared
                // base position unchanged for the next action.
                VisualSourcePosition vsPos = (VisualSourcePosition)vsPosBase.Clone();
                vsPos.ConfiguredInputActionNr = iAct;

                if (inputAction is IFindReplace)
                {
                    foreach (SearchableTextBlock block in (inputAction as IFindReplace).GetSearchableTextBlocks())
                    {
                        // Each find/replace block keeps the lowest six bits (mask 63) of its own
                        // position id and takes all other bits from this action's position.
                        long oldFlag = block.PositionIds[1] & 63L;
                        block.PositionIds[1] = vsPos.Position | oldFlag;
                        _result.Add(block);
                    }
                }
                else
                {
                    SearchableTextBlock stb;
                    stb = new SearchableTextBlock();

                    string st = "";
                    // vt4 supplies function block variables on its own; local variables come from
                    // the first match among vt3 and vt, and only when neither matches does
                    // hasDeclaration prepend a declaration snippet to the generated code.
                    PELTELOR.ElreVia.VisualElem.IInputActionHasDeclaration4 vt4 = inputAction as PELTELOR.ElreVia.VisualElem.IInputActionHasDeclaration4;
                    PELTELOR.ElreVia.VisualElem.IInputActionHasDeclaration3 vt3 = inputAction as PELTELOR.ElreVia.VisualElem.IInputActionHasDeclaration3;
                    PELTELOR.ElreVia.VisualElem.IInputActionHasDeclaration2 vt = inputAction as PELTELOR.ElreVia.VisualElem.IInputActionHasDeclaration2;
                    PELTELOR.ElreVia.VisualElem.IInputActionHasDeclaration hasDeclaration = inputAction as PELTELOR.ElreVia.VisualElem.IInputActionHasDeclaration;
                    PELTELOR.ElreVia.VisualElem.IVariableToDeclare[] fbInstances = null;
                    if (vt4 != null)
                    {
                        fbInstances = vt4.GetFbVariablesToDeclare(mo.ProjectHandle, mo.ObjectGuid, elem);
                    }
                    PELTELOR.ElreVia.VisualElem.IVariableToDeclare[] optVars = null;
                    if (vt3 != null)
                    {
                        optVars = vt3.GetVariablesToDeclare(mo.ProjectHandle, mo.ObjectGuid, elem);
                    }
                    else if (vt != null)
                    {
                        optVars = vt.GetVariablesToDeclare(elem);
                    }
                    else if (hasDeclaration != null)
                    {
                        st = hasDeclaration.GenerateDeclarationSnippet(elem);
                    }
                    // Variable names are assigned inside FillCodeGenVariablesData, before
                    // GenerateSTCode can use them.
                    IInputCodeGenerationData optData = FillCodeGenVariablesData(mo, vsPos.Position, elem, optVars, fbInstances);
                    string stFinal = inputAction.GenerateSTCode(optData);
                    st += stFinal;

                    stb.Text = st;
                    stb.PositionIds = new long[] { -1, vsPos.Position };
                    stb.PositionOffsets = new int[2];

                    if (st.Length > 0)
                        _result.Add(stb);
                }
                iAct++;
            }

            if (iAct > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// When either variable array is present, names are assigned and the full generation data
        /// carries both arrays; otherwise the base data holds only the position and the element.
        /// </summary>
        private IInputCodeGenerationData FillCodeGenVariablesData(IMetaObject mo, long basePosition,
            PELTELOR.ElreVia.VisualElem.IVisualElem elem,
            PELTELOR.ElreVia.VisualElem.IVariableToDeclare[] optLocalVars, PELTELOR.ElreVia.VisualElem.IVariableToDeclare[] optFbVars)
        {
            System.Diagnostics.Debug.Assert(mo != null, "mo != null");
            if (optFbVars != null || optLocalVars != null)
            {
                // One counter runs across both arrays so that names stay distinct: two local
                // variables and one function block variable get indices 1, 2 and 3.
                int index = 0; //create unique local variable names
                AssignVariableNames(optLocalVars, ref index);
                AssignVariableNames(optFbVars, ref index);
                return new PELTELOR.ElreVia.VisualObject.CodeGeneration.InputActionCodeGenerationData(
                    mo.ProjectHandle, mo.ObjectGuid, basePosition, elem, optLocalVars, optFbVars, 0);
            }
            else
            {
                return new PELTELOR.ElreVia.VisualObject.CodeGeneration.InputActionCodeGenerationDataBase(
                    basePosition, elem);
            }
        }
        private void AssignVariableNames(PELTELOR.ElreVia.VisualElem.IVariableToDeclare[] optVars, ref int index)
        {
            if (optVars != null)
            {
                foreach (PELTELOR.ElreVia.VisualElem.IVariableToDeclare variable in optVars)
                {
                    // The index is incremented before naming, so a variable with Count 2 at index
                    // 1 gets "__internal_dummy1_0" and "__internal_dummy1_1"; a Count of 0 gives
                    // an empty array.
                    index++;
                    List<string> names = new List<string>();
                    for (int i = 0; i < variable.Count; i++)
                        names.Add(string.Format("__internal_dummy{0}_{1}", index, i));
                    variable.VariableNames = names.ToArray();
                }
            }
        }
    }
}
