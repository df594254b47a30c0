/*
 * Decides whether a property node is shown by evaluating one 'VisibleIf' attribute value: a
 * comma-separated list whose first item picks a rule and whose later items are that rule's
 * arguments. The value rules find a node carrying a given attribute, either from the root of the
 * checked node's tree or in the description tree, and compare its value. NOTWITHSTYLE compares the
 * project's visualization style name and version against constraints. The evaluator is built with
 * all its inputs, and IsVisible reports visibility, plus, through an out flag, whether the whole
 * subtree should be hidden. An empty value or an unknown keyword leaves the node visible.
 */
using System;

using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualStyles;


namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Configurationattribute "VisibleIf"
    /// </summary>
    internal sealed class VisibilityConditionEvaluator
    {
        #region --- construction -----------------------------------------------------------------------
        /// <summary>
        /// Only stores the inputs; nothing is evaluated until IsVisible is called. The project
        /// handle and the owning object's Guid identify whose style NOTWITHSTYLE checks.
        /// </summary>
        internal VisibilityConditionEvaluator(string stAttrValue, ITypeNode nodeToCheck, ITypeNodeTree descriptionTree, bool bTargetVisuLight, int nProjectHandle, Guid owningObjectGuid)
        {
            _stAttrValue = stAttrValue;
            _nodeToCheck = nodeToCheck;
            _descriptionTree = descriptionTree;
            _bTargetVisuLight = bTargetVisuLight;
            _nProjectHandle = nProjectHandle;
            _owningObjectGuid = owningObjectGuid;
        }
        #endregion


        #region --- methods ----------------------------------------------------------------------------
        #region +++ Read Access +++
        /// <summary>
        /// Determines, if the targeteddescriptionnode is visible
        /// </summary>
        /// <returns>false, if node should be hidden</returns>
        internal bool IsVisible(out bool bHideCompleteSubTree)
        {
            // Defaults are visible with the subtree kept. Every path that matches no rule returns
            // these values.
            bHideCompleteSubTree = false;
            bool bIsVisible = true;

            if (!string.IsNullOrEmpty(_stAttrValue))
            {
                string[] stItems = this._stAttrValue.Split(',');
                if (1 <= stItems.Length)
                {
                    // The keyword and the "NOT" item are matched case-insensitively; the later
                    // items such as "TRUE" and "TARGETVISULIGHT" are compared case-sensitively.
                    switch (stItems[0].ToUpperInvariant())
                    {
                        // VisibleIf=ValueOfNodeWithAttr,typeattributId,valueType,value[,not][,hideCompleteSubTree][,workspace]
                        // e.g. ValueOfNodeWithAttr,brush,String,BORDERLESS,not
                        case "VALUEOFNODEWITHATTR":		// Don't change!, Keyword in IEC Code
                            {
                                // With fewer than four items the node stays visible and the
                                // subtree flag stays false.
                                if (4 <= stItems.Length)
                                {
                                    string stTypeAttrId = stItems[1];
                                    string stValueType = stItems[2];
                                    string stValue = stItems[3];
                                    string stNot = string.Empty;
                                    if (5 <= stItems.Length)
                                    {
                                        stNot = stItems[4];
                                    }
                                    // The literal '' in the attribute denotes an expected empty
                                    // string.
                                    if (stValue.Equals("''"))
                                    {
                                        stValue = string.Empty;
                                    }
                                    string stHideCompleteSubTree = string.Empty;
                                    if (6 <= stItems.Length)
                                    {
                                        stHideCompleteSubTree = stItems[5];
                                    }
                                    string stWorkspace = string.Empty;
                                    if (7 <= stItems.Length)
                                    {
                                        stWorkspace = stItems[6];
                                        // 'TargetVisuLight'
                                    }
                                    // If no node carries the attribute, the value tests and the
                                    // workspace override are skipped, but a TRUE subtree flag
                                    // still applies to the unchanged default.
                                    IBasicTypeNode tn = this.FindNodeFromRootWithAttribute(stTypeAttrId) as IBasicTypeNode;
                                    if (tn != null)
                                    {
                                        // BOOL compares parsed booleans and ignores NOT.
                                        // Convert.ToBoolean accepts 'true' or 'false' in any case
                                        // and throws FormatException for other text. A null node
                                        // value leaves the node visible.
                                        if ("BOOL".Equals(stValueType, StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            if (tn.Value != null)
                                            {
                                                bool bExpectedValue = Convert.ToBoolean(stValue);
                                                bool bValueOfRelatedTypeAttribute = Convert.ToBoolean(tn.Value);
                                                bIsVisible = bExpectedValue == bValueOfRelatedTypeAttribute;
                                            }
                                        }
                                        else
                                        {
                                            // With NOT, an equal value hides the node, so the
                                            // example in the format comment hides it when the
                                            // value text is BORDERLESS. A null value counts as
                                            // equal to an empty expected value.
                                            if (stNot.Equals("NOT", StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                if (tn.Value != null &&
                                                    tn.Value.ToString() == stValue)
                                                {
                                                    bIsVisible = false;
                                                }
                                                if (tn.Value == null &&
                                                    stValue == string.Empty)
                                                {
                                                    // tn.Value == null is to be equal to an empty string => Visible = false!
                                                    bIsVisible = false;
                                                }
                                            }
                                            else
                                            {
                                                // Without NOT, any different value text hides the
                                                // node, but a null value never does.
                                                if (tn.Value != null &&
                                                    tn.Value.ToString() != stValue)
                                                {
                                                    bIsVisible = false;
                                                }
                                            }
                                        }

                                        // issues similar to ELREVIA-14388 arose if combinations using HideCompleteSubTree on non-workspace
                                        // nodes led to inconsistent results; hence, a visualization node visibility shall only be controlled by
                                        // parameters only affecting workspace nodes.
                                        if (stWorkspace != string.Empty &&
                                            stWorkspace.Equals("TARGETVISULIGHT"))
                                        {
                                            // Applies only when the seventh item is exactly
                                            // TARGETVISULIGHT, compared case-sensitively. Outside
                                            // a light target the node is forced visible,
                                            // overriding the value test.
                                            if (!this._bTargetVisuLight)
                                            {
                                                bIsVisible = true;
                                            }
                                        }
                                    }
                                    // The subtree flag is set only for the exact text TRUE and
                                    // then mirrors the final result. A node forced visible
                                    // therefore never hides its subtree.
                                    if (stHideCompleteSubTree.Equals("TRUE"))
                                    {
                                        bHideCompleteSubTree = !bIsVisible;
                                    }
                                }
                                break;
                            }
                        // VisibleIf=AttachedElementInstanceNotSet
                        // e.g. VisuElemText
                        case "ATTACHEDELEMENTINSTANCENOTSET":		// Don't change!, Keyword in IEC Code
                            {
                                // Visible while the attached-instance node has no value or an
                                // empty text value. If no such node is found, the node stays
                                // visible.
                                string stAttributAttachedElement = "AttachedInstanceVariable";
                                IBasicTypeNode tn = this.FindNodeFromRootWithAttribute(stAttributAttachedElement) as IBasicTypeNode;
                                if (tn != null)
                                {
                                    bIsVisible = tn.Value == null || string.IsNullOrEmpty(tn.Value.ToString());
                                }
                                break;
                            }
                        // VisibleIf=NOTWITHSTYLE,Style,V3.0
                        case "NOTWITHSTYLE":		// Don't change!
                            {
                                // The node stays visible unless a constraint naming the current
                                // style is satisfied.
                                bIsVisible = true;
                                if (2 <= stItems.Length)
                                {
                                    string stProjectPath;
                                    IVisualizationStyle style = null;
                                    // The style is derived only when the handle resolves to a
                                    // project.
                                    if (APEnvironment.Engine.Projects.GetProjectByHandle(this._nProjectHandle) != null)
                                    {
                                        style = APEnvironment.StyleUtilities.DeriveStyle(this._nProjectHandle, this._owningObjectGuid, out stProjectPath);
                                    }
                                    string stStyleName = string.Empty;
                                    System.Version projectVersion = null;
                                    if (style == null)
                                    {
                                        // Without a style, the version is set to the maximum and
                                        // the style name stays empty, so only a constraint with an
                                        // empty name can match.
                                        projectVersion = new System.Version(int.MaxValue, 0, 0, 0);
                                    }
                                    else
                                    {
                                        IVisualizationStyleEntry entry;
                                        // The 'Style' entry supplies the name compared against the
                                        // constraints. If the entry is missing, the name stays
                                        // empty while the version still comes from the style.
                                        style.TryGetEntry("Style", out entry);
                                        projectVersion = style.Identification.Version;
                                        if (entry != null)
                                        {
                                            stStyleName = (string)entry.Value;
                                        }
                                    }

                                    // Each item from index 1 is either a bare name or a name
                                    // followed by an operator and a version. The first item whose
                                    // name equals the style name decides the result and ends the
                                    // loop.
                                    for (int i = 1; i < stItems.Length; ++i)
                                    {
                                        string stConstraintName = null;

                                        // The two-character operators are searched first so that
                                        // '>=' and '<=' are not read as '>' or '<'. For example,
                                        // 'X>=1.2' gives name X, operator >= and version 1.2.
                                        int nConstraintPosition = stItems[i].IndexOf(">=");
                                        int nConstraintLength = 0;
                                        if (0 <= nConstraintPosition)
                                        {
                                            nConstraintLength = 2;
                                        }
                                        else
                                        {
                                            nConstraintPosition = stItems[i].IndexOf("<=");
                                            if (0 <= nConstraintPosition)
                                            {
                                                nConstraintLength = 2;
                                            }
                                            else
                                            {
                                                nConstraintPosition = stItems[i].IndexOf(">");
                                                if (0 <= nConstraintPosition)
                                                {
                                                    nConstraintLength = 1;
                                                }
                                                else
                                                {
                                                    nConstraintPosition = stItems[i].IndexOf("<");
                                                    if (0 <= nConstraintPosition)
                                                    {
                                                        nConstraintLength = 1;
                                                    }
                                                }
                                            }
                                        }

                                        System.Version referenceVersion = null;
                                        Operator op = Operator.Unknown;
                                        if (0 <= nConstraintPosition)
                                        {
                                            stConstraintName = stItems[i].Substring(0, nConstraintPosition);
                                            string stOperator = stItems[i].Substring(nConstraintPosition, nConstraintLength);
                                            string stReferenceVersion = stItems[i].Substring(nConstraintPosition + nConstraintLength);
                                            switch (stOperator)
                                            {
                                                case ">=":
                                                    op = Operator.GreaterEqual;
                                                    break;
                                                case ">":
                                                    op = Operator.Greater;
                                                    break;
                                                case "<=":
                                                    op = Operator.LessEqual;
                                                    break;
                                                case "<":
                                                    op = Operator.Less;
                                                    break;
                                            }
                                            // An unparsable version is reported as an error and
                                            // replaced by the test version >= 0.0.0.0.
                                            if (!System.Version.TryParse(stReferenceVersion, out referenceVersion))
                                            {
                                                APEnvironment.MessageService.Error(string.Format(Strings.VisisbleIfInvalidVersionConstraint_Error, stReferenceVersion),
                                                    "VisisbleIfInvalidVersionConstraint_Error");
                                                referenceVersion = new System.Version(0, 0, 0, 0);
                                                op = Operator.GreaterEqual;
                                            }
                                        }
                                        else
                                        {
                                            stConstraintName = stItems[i];
                                            referenceVersion = new System.Version(0, 0, 0, 0);
                                            op = Operator.GreaterEqual;
                                        }

                                        // Style names are compared case-sensitively.
                                        if (stConstraintName.Equals(stStyleName))
                                        {
                                            bool bValsSatisfiesConstraint = false;
                                            switch (op)
                                            {
                                                case Operator.GreaterEqual:
                                                    bValsSatisfiesConstraint = projectVersion >= referenceVersion;
                                                    break;
                                                case Operator.Greater:
                                                    bValsSatisfiesConstraint = projectVersion > referenceVersion;
                                                    break;
                                                case Operator.LessEqual:
                                                    bValsSatisfiesConstraint = projectVersion <= referenceVersion;
                                                    break;
                                                case Operator.Less:
                                                    bValsSatisfiesConstraint = projectVersion < referenceVersion;
                                                    break;
                                            }
                                            // A satisfied constraint hides the node. For example,
                                            // with style X at version 1.3, 'X>=1.2' gives visible
                                            // = false, while 'X<1.2' keeps the node visible. This
                                            // break leaves the for loop; the break after the loop
                                            // leaves the switch.
                                            bIsVisible = !bValsSatisfiesConstraint;
                                            break;
                                        }

                                    }
                                }
                                break;
                            }
                        case "VALUEOFNODEWITHATTREXISTS":	//	dont'change, Keyword in IEC Code
                            {
                                // stItems[2] = <valueType>, e.g. "String"
                                string stTypeAttrId = stItems[1];
                                string stValueType = stItems[2];

                                IBasicTypeNode tn = this.FindNodeFromRootWithAttribute(stTypeAttrId) as IBasicTypeNode;
                                // Only the value type STRING has an effect. The node is visible
                                // when the value is a non-empty string; a non-string value counts
                                // as empty and hides it. With no node or a null value, the node
                                // stays visible.
                                if (tn != null && tn.Value != null && "STRING".Equals(stValueType, StringComparison.InvariantCultureIgnoreCase)) // String is only valueType doing anything here  (checking occurrence of attribute + proper type)
                                {
                                    bIsVisible = !String.IsNullOrEmpty(tn.Value as string); 
                                }
                                break;
                            }
                    }
                }
            }

            return bIsVisible;
        }

        /// <summary>
        /// Same Behavior as _nodeToCheck.FindAttributeByRecursion(stAttr);
        /// </summary>
        private ITypeNode FindNodeFromRootWithAttribute(string stAttr)
        {
            // Returns the first match. A node with no parent is searched only in the description
            // tree, when one is given. In every other case the search climbs to the root of the
            // node's own tree and falls back to the description tree if the root has no match.
            ITypeNode target = null;

            ITypeNode tn = this._nodeToCheck;
            if (tn != null && tn.Parent == null && this._descriptionTree != null)
            {
                ITypeNode[] searchResultWs = this._descriptionTree.FindTypeNodesByAttribute(stAttr);
                if (searchResultWs != null && searchResultWs.Length > 0)
                {
                    target = searchResultWs[0];
                }
            }
            else
            {
                // special handling for nodes not at top-level - only visu-nodes contain PropertyTextItems!
                // for all other nodes, we need to walk up the tree until reaching the ws-node or target visu-node in either local or global sizing tree - not more though!
                while (tn != null && tn.Parent != null)
                {
                    tn = tn.Parent;
                }

                ITypeNode[] searchResultWs = tn.FindTypeNodesByAttribute(stAttr);
                if (searchResultWs != null && searchResultWs.Length > 0)
                {
                    target = searchResultWs[0];
                }
                else if (this._descriptionTree != null)
                {
                    // Fall back to the description tree when it is available.
                    ITypeNode[] searchResultGlobalTypes = this._descriptionTree.FindTypeNodesByAttribute(stAttr);
                    if (searchResultGlobalTypes != null && searchResultGlobalTypes.Length > 0)
                    {
                        target = searchResultGlobalTypes[0];
                    }

                }

            }

            return target;
        }
        #endregion

        #endregion

		#region --- fields -----------------------------------------------------------------------------

        /// <summary>
        /// The unparsed VisibleIf value; it is split again on every IsVisible call.
        /// </summary>
        string _stAttrValue;

        ITypeNode _nodeToCheck;
        ITypeNodeTree _descriptionTree;

        /// <summary>
        /// Read only by the TARGETVISULIGHT workspace option.
        /// </summary>
        bool _bTargetVisuLight;
        int _nProjectHandle;
        Guid _owningObjectGuid;
		#endregion

	}
}
