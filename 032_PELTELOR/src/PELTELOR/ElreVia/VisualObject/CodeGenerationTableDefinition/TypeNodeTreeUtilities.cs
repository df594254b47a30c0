using System;
using System.Collections.Generic;
using System.Text;

using Core = PELTELOR.ElreVia.Core;
using Elem = PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
namespace PELTELOR.ElreVia.VisualObject.CodeGenerationTableDefinition
{
    /// <summary>
    /// Helps accessing deeply nested tree elements and keeps
    /// namespaces in other source files reasonably clean.
    /// </summary>
    internal sealed class TypeNodeTreeUtilities
    {
        /// <summary>
        /// The private constructor prevents instances, so every member is reached through the type.
        /// </summary>
        private TypeNodeTreeUtilities() { } // This utility class is for static use only.

        /// <summary>
        /// Pre-order depth-first search: the node itself is tested before its children, and
        /// children are visited by ascending index. The result is the first node whose CompletePath
        /// ends with sPathSuffix, or null if node is null or nothing matches. For example,
        /// "m_pTextChanges..pVarText" finds the first descendant whose full path ends that way.
        /// </summary>
        internal static Elem.ITypeNode FindNodeByPathSuffix(Elem.ITypeNode node, string sPathSuffix)
        {
            Elem.ITypeNode nodeResult = null;
            if (null != node)
            {
                if (node.CompletePath.EndsWith(sPathSuffix))
                {
                    nodeResult = node;
                }
                else
                {
                    int iCount = node.ChildCount;
                    int i = 0;

                    // bContinue becomes true as soon as a child subtree returns a match, which
                    // ends the loop. Null children are skipped and leave nodeResult null.
                    bool bContinue = false;

                    Elem.ITypeNode nodeTemp = null;
                    while (!bContinue && i < iCount)
                    {
                        nodeTemp = node.GetChild(i);
                        if (null != nodeTemp)
                        {
                            nodeResult = FindNodeByPathSuffix(nodeTemp, sPathSuffix);
                        }

                        if (null == nodeResult)
                        {
                            i++;
                        }
                        else
                        {
                            bContinue = true;
                        }
                    }
                }
            }

            return nodeResult;
        }

        /// <summary>
        /// Recursive call that searchs a node with a specified attribute<p />
        /// Return value is the first node found with the attribute
        /// </summary>
        /// <param name="node">Node form where to start the search</param>
        /// <param name="sAttribute">Name of the attribute to search for</param>
        /// <returns>Node with searched attribute, null when not found</returns>
        internal static Elem.ITypeNode FindNodeByAttribute(Elem.ITypeNode node, string sAttribute)
        {
            // Same traversal as FindNodeByPathSuffix. It only checks that the attribute is
            // present, not its value.
            Elem.ITypeNode nodeResult = null;
            if (null != node)
            {
                if (node.Attributes.HasAttribute(sAttribute))
                {
                    nodeResult = node;
                }
                else
                {
                    int iCount = node.ChildCount;
                    int i = 0;

                    bool bContinue = false;

                    Elem.ITypeNode nodeTemp = null;
                    while (!bContinue && i < iCount)
                    {
                        nodeTemp = node.GetChild(i);
                        if (null != nodeTemp)
                        {
                            nodeResult = FindNodeByAttribute(nodeTemp, sAttribute);
                        }

                        if (null == nodeResult)
                        {
                            i++;
                        }
                        else
                        {
                            bContinue = true;
                        }
                    }
                }
            }

            return nodeResult;
        }

        /// <summary>
        /// Expects this shape: the "Columns" member's value is a structured node whose first child
        /// is a dynamic array, and the array's children are the columns. If any step has another
        /// shape, or iColumnIndex is not below the array's child count, the method returns null.
        /// Column nodes that are not structured nodes also give null.
        /// </summary>
        internal static Elem.IStructuredTypeNode GetColumnNode(int iColumnIndex, Elem.IVisualElem visuElem)
        {
            Elem.IStructuredTypeNode result = null;

            Elem.IVisualElemMember visuElemMemberCols = visuElem.GetVisualElemMember("Columns");
            Elem.IStructuredTypeNode nodeStructCols = null;
            Elem.ITypeNode nodeTemp = null;
            Elem.IDynamicArrayNode nodeCols = null;

            if (null != visuElemMemberCols && null != visuElemMemberCols.Value && visuElemMemberCols.Value is Elem.IStructuredTypeNode)
            {
                nodeStructCols = visuElemMemberCols.Value as Elem.IStructuredTypeNode;
                // Only the first child is examined for the column array; further children of the
                // Columns node are ignored.
                if (0 < nodeStructCols.ChildCount)//Has array
                {
                    nodeTemp = nodeStructCols.GetChild(0);
                }

                if (null != nodeTemp && nodeTemp is Elem.IDynamicArrayNode)
                {
                    nodeCols = nodeTemp as Elem.IDynamicArrayNode;
                }
            }

            if (null != nodeCols)
            {
                int iColumnCount = nodeCols.ChildCount;
                if (iColumnIndex < iColumnCount)
                {
                    nodeTemp = nodeCols.GetChild(iColumnIndex);
                    if (null != nodeTemp && nodeTemp is Elem.IStructuredTypeNode)
                    {
                        result = nodeTemp as Elem.IStructuredTypeNode;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the column's data expression. When the TemplateSelectionNode flag is true, it
        /// uses the value of the node whose path ends in m_pTextChanges..pVarText; otherwise it
        /// uses the value of the node carrying the ColumnVariable attribute. Both nodes must exist,
        /// even though only one is read, or the result is null. The result is also null when the
        /// chosen node is not a basic node holding a string.
        /// </summary>
        internal static string GetColumnDataVariable(int iColumn, Elem.IVisualElem visuElem)
        {
            string result = null;

            Elem.ITypeNode nodeTempCol = visuElem.GetVisualElemMember("Columns").Value as Elem.ITypeNode;
            Elem.ITypeNode nodeTemplateSelection = null;
            Elem.ITypeNode nodeColumnVariable = null;
            Elem.ITypeNode nodeVarText = null;
            bool bIsTemplateSelected = false;

            if (null != nodeTempCol)//nodeTempCol denotes column nodeCols
            {
                if (0 < nodeTempCol.ChildCount)//nodeTempCol is the array and has children
                {
                    nodeTempCol = nodeTempCol.GetChild(0);
                    if (null != nodeTempCol && nodeTempCol is Elem.IDynamicArrayNode)//nodeTempCol denotes children of nodeCols
                    {
                        Elem.IDynamicArrayNode nodeCols = nodeTempCol as Elem.IDynamicArrayNode;
                        if (null != nodeCols && nodeCols.ChildCount > iColumn)
                        {
                            Elem.ITypeNode nodeColumn = nodeCols.GetChild(iColumn);

                            nodeTemplateSelection = FindNodeByAttribute(nodeColumn, "TemplateSelectionNode");
                            nodeColumnVariable = FindNodeByAttribute(nodeColumn, "ColumnVariable");
                            nodeVarText = FindNodeByPathSuffix(nodeColumn, "m_pTextChanges..pVarText");
                            if (null != nodeVarText && null != nodeColumnVariable)
                            {
                                // A missing, non-basic or non-bool template selection node leaves
                                // the flag false, so the ColumnVariable node is used.
                                if (nodeTemplateSelection is Elem.IBasicTypeNode)
                                {
                                    Elem.IBasicTypeNode templateSelection = nodeTemplateSelection as Elem.IBasicTypeNode;
                                    if (null != templateSelection.Value && templateSelection.Value is bool)
                                    {
                                        bIsTemplateSelected = (bool)templateSelection.Value;
                                    }
                                }

                                if (bIsTemplateSelected)
                                {
                                    nodeTempCol = nodeVarText;
                                }
                                else
                                {
                                    nodeTempCol = nodeColumnVariable;
                                }

                                if (nodeTempCol is Elem.IBasicTypeNode)
                                {
                                    Elem.IBasicTypeNode colvar = nodeTempCol as Elem.IBasicTypeNode;
                                    if (null != colvar.Value && colvar.Value is string)
                                    {
                                        result = (string)colvar.Value;
                                        // On the newer compiler version, an empty column variable
                                        // is replaced by the name msEmptyStringVar.
                                        if(CompilerVersions.GE_V35_7_20 && string.IsNullOrEmpty(result))
                                        {
                                            result = "msEmptyStringVar";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        internal static string GetColumnDataVariable(int iColumn, int iRow, int iRowIndexForIndexPlaceholder, Elem.IVisualElem visuElem, Elem.ITableComplexElementDelegate del, VisualSourcePosition position, Elem.ITypeNode tnComboboxDataArray, List<string> cellDataUpdateStatements)
        {
            string result = GetColumnDataVariable(iColumn, visuElem);

            string sWithToken = result;

            if (null != result)
            {
                if (null != position)
                {
                    if (null != tnComboboxDataArray)
                    {
                        // Without a combobox array node, the position keeps whatever type node id
                        // it already had.
                        position.SetTypeNodeId(tnComboboxDataArray.IdNumber);
                    }

                    result = String.Format("{{p {0}}}", position.Position) + result;
                }

                if (null != cellDataUpdateStatements)
                {
                    cellDataUpdateStatements.Add(result);
                }

                if (CompilerVersions.GE_V33_1_10)
                {
                    string s = iRow.ToString();
                    if (CompilerVersions.GE_V35_6 && StatementQueue.INDEX_SUBSTRING.Equals(sWithToken))
                    {
                        return string.Format("mTempElemsTextRowHeaderText[{0}]", iRowIndexForIndexPlaceholder);
                    }

                    result = del.ReplaceTokenInString(result, StatementQueue.INDEX_SUBSTRING, s);
                    result = del.ReplaceTokenInString(result, StatementQueue.ROWCONST_SUBSTRING, s);
                }
                else
                {
                    StringBuilder stb = new StringBuilder();
                    stb.Append(iRow).Append("]");
                    // The older path replaces INDEX only when directly followed by "]", so an
                    // INDEX elsewhere in the expression is kept.
                    result = result.Replace(StatementQueue.INDEX_SUBSTRING + "]", stb.ToString());
                    result = result.Replace(StatementQueue.ROWCONST_SUBSTRING, iRow.ToString());
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true if this node or any descendant is a basic node whose CompletePath contains
        /// sVariable as a substring and whose Value is not null. The search stops at the first hit.
        /// The starting node must not be null, because its CompletePath is read directly.
        /// </summary>
        internal static bool IsVariableUsed(Elem.ITypeNode node, string sVariable)
        {
            bool bResult = false;

            if (node.CompletePath.IndexOf(sVariable) >= 0 && node is Elem.IBasicTypeNode)
            {
                bResult = ((Elem.IBasicTypeNode)node).Value != null;
            }

            if (!bResult)
            {
                int iCount = node.ChildCount;
                int i = 0;

                Elem.ITypeNode nodeTemp = null;
                while (!bResult && i < iCount)
                {
                    nodeTemp = node.GetChild(i);
                    if (null != nodeTemp)
                    {
                        bResult = IsVariableUsed(nodeTemp, sVariable);
                    }
                    if (!bResult)
                    {
                        i++;
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// True only when a TemplateSelectionNode exists, is a basic node, and holds the bool true.
        /// Any other case gives false.
        /// </summary>
        internal static bool IsTemplateSelected(Elem.IStructuredTypeNode columnNode)
        {
            bool bResult = false;
            Elem.ITypeNode templateSelection = FindNodeByAttribute(columnNode, "TemplateSelectionNode");
            if (null != templateSelection && templateSelection is Elem.IBasicTypeNode)
            {
                Elem.IBasicTypeNode selectionState = (Elem.IBasicTypeNode)templateSelection;
                if (selectionState.Value != null && selectionState.Value is bool)
                {
                    bResult = (bool)selectionState.Value;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Reads whether a column is selected from the node carrying the AssignDest attribute. A
        /// null value falls back to the column's ConfigurationDefault attribute, compared
        /// case-insensitively with "true". For example, "True" with a null value gives true. A
        /// missing or non-basic AssignDest node, or a value that is not a bool, gives false.
        /// </summary>
        internal static bool IsColumnNodeSelected(Elem.IStructuredTypeNode columnNode)
        {
            Elem.ITypeNode nodeTemp = null;
            Elem.IBasicTypeNode basicTypeNode = null;
            bool bResult = false;
            bool bDefault = false;
            
            // read default
            if (columnNode.Attributes.HasAttribute("ConfigurationDefault"))
            {
                bDefault = "true".Equals(columnNode.Attributes.GetAttributeValue("ConfigurationDefault").ToLowerInvariant());
            }
            
            // evaluate node value
            nodeTemp = FindNodeByAttribute(columnNode, "AssignDest");
            if (null != nodeTemp && nodeTemp is Elem.IBasicTypeNode)
            {
                basicTypeNode = (Elem.IBasicTypeNode)nodeTemp;
                if (basicTypeNode.Value == null)
                {
                    bResult = bDefault;
                }
                else if (basicTypeNode.Value is bool)
                {
                    bResult = (bool)basicTypeNode.Value;
                }
            }

            return bResult;
        }
    }
}
