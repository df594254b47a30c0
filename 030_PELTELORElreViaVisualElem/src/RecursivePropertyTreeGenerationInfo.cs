/*
 * Tracks which property nodes to hide, and which descriptions to replace, while a property tree is
 * built by recursively walking type nodes. Names in the element's 'HideChildByName' attribute are
 * read once in the constructor and hide a node together with its whole subtree for the life of the
 * object. During the walk, PushIfNeeded adds a type node's hide names and description overrides
 * when the node is entered, and PopIfNeeded removes them when it is left. The two must be called
 * in matched pairs on the same node. IsHidden and GetOverrideDescriptionIf are asked about the
 * nodes visited in between.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualElemRepository;
using System.Diagnostics;


namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Used for generation the PropertyTree from PropertyTextItems
    /// <see cref="VisuElemVisualObject.GeneratedPropertyTreeForPropertyWindow"/>
    /// VisualElement PropertyAttribute 'HideChildByName'
    /// VisualElement PropertyAttribute 'DescriptionRecursiveOverrideByName'
    /// </summary>
    internal class RecursivePropertyTreeGenerationInfo
    {
        #region Constructor

        /// <summary>
        /// Both arguments may be null. Without an identification, the complete-subtree set stays
        /// empty. Without constraints, no hide list is skipped.
        /// </summary>
        public RecursivePropertyTreeGenerationInfo(IVisualElemTargetConstraint[] targetConstraints, IVisualElementIdentification5 veIdent)
        {
            _targetConstraints = targetConstraints;
            _veIdent = veIdent;
            if (_veIdent != null &&
                 _veIdent.HasAttribute("HideChildByName"))
            {
                string stHideChildByNameRecursive = _veIdent.GetAttributeValue("HideChildByName");
                if (!String.IsNullOrEmpty(stHideChildByNameRecursive))
                {
                    // The split keeps empty segments, but an empty name never matches because
                    // IsHidden rejects empty input. For example, 'A|B' hides A and B together with
                    // their subtrees.
                    string[] stPropSets = stHideChildByNameRecursive.Split('|');
                    foreach (string curProp in stPropSets)
                    {
                        this._dictRecursivelyHiddenNodesCompleteSubTree[curProp] = 1;
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// True when neither hide set holds a name. Description overrides are not counted.
        /// </summary>
        public bool Empty
        {
            get
            {
                return this._dictRecursivelyHiddenNodes.Count == 0 && this._dictRecursivelyHiddenNodesCompleteSubTree.Count == 0;
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Returns the localized description that an enclosing PushIfNeeded registered for the
        /// node's name, matched case-insensitively, or null if there is none.
        /// </summary>
        public string GetOverrideDescriptionIf(ITypeNode tn)
        {
            Debug.Assert(tn != null, "tn != null");

            string description;
            if (!string.IsNullOrEmpty(tn.Name) &&
                 this._dictDescriptionOverrideByVarName.TryGetValue(tn.Name, out description))
            {
                return description;
            }

            return null;
        }

        /// <summary>
        /// Names from the constructor hide the complete subtree. Names pushed during the walk
        /// report hidden but leave bHideCompleteSubTree false. A name in both sets returns true
        /// with the subtree flag set.
        /// </summary>
        public bool IsHidden(string stNode, out bool bHideCompleteSubTree)
        {
            bHideCompleteSubTree = false;

            if (string.IsNullOrEmpty(stNode))
            {
                return false;
            }

            if (_dictRecursivelyHiddenNodesCompleteSubTree.ContainsKey(stNode))
            {
                bHideCompleteSubTree = true;
            }

            return _dictRecursivelyHiddenNodes.ContainsKey(stNode) || this._dictRecursivelyHiddenNodesCompleteSubTree.ContainsKey(stNode);
        }



        public void PushIfNeeded(ITypeNode tn)
        {
            if (tn == null)
            {
                return;
            }

            // The method returns before pushing anything, and before registering description
            // overrides, in two cases: the attribute value is empty, or any listed name equals the
            // name of an active target constraint. PopIfNeeded repeats the same checks so that it
            // undoes exactly what this method did.
            if (tn.Attributes.HasAttribute("HideChildByName"))
            {
                string stHideChildByNameRecursive = tn.Attributes.GetAttributeValue("HideChildByName");
                if (string.IsNullOrEmpty(stHideChildByNameRecursive))
                {
                    return;
                }

                string[] stPropSets = stHideChildByNameRecursive.Split('|');
                if (this._targetConstraints != null)
                {
                    foreach (string curPropName in stPropSets)
                    {
                        foreach (IVisualElemTargetConstraint limit in this._targetConstraints)
                        {
                            if (limit.Active && curPropName.Equals(limit.Name))
                            {
                                // targetsetting has the same name like this category
                                // AND this target is active
                                // -> ignore this category
                                return;
                            }
                        }
                    }
                }
                foreach (string curProp in stPropSets)
                {
                    this.Push(curProp);
                }
            } // :HideChildByName
            foreach (KeyValuePair<string, string> entry in GetDescriptionOverrides(tn))
            {
                // A later override for the same name replaces the earlier one.
                this._dictDescriptionOverrideByVarName[entry.Key] = entry.Value;
            }


            return;
        }

        /// <summary>
        /// Parses 'name:key' pairs separated by '|' and localizes each key through the node's
        /// library, so 'Text:TextDesc' maps Text to the localized TextDesc. Pairs with fewer than
        /// two parts, or with an empty localization, are skipped. Nodes that are not ITypeNode3
        /// yield nothing. Because this is an iterator, it reads the attribute again on each
        /// enumeration, so PopIfNeeded gets the same keys that PushIfNeeded added.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> GetDescriptionOverrides(ITypeNode tn)
        {
            if (tn.Attributes.HasAttribute("DescriptionRecursiveOverrideByName"))
            {
                ITypeNode3 tn3 = tn as ITypeNode3;
                if (tn3 != null)
                {
                    string[] descriptionOverrides = tn.Attributes.GetAttributeValue("DescriptionRecursiveOverrideByName").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string descriptionOverride in descriptionOverrides)
                    {
                        string[] parts = descriptionOverride.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length >= 2)
                        {
                            string localized = LocalizedProperties.Singleton.GetLocalizedName(tn3.LibraryId, parts[1]);
                            if (!string.IsNullOrEmpty(localized))
                            {
                                yield return new KeyValuePair<string, string>(parts[0], localized);
                            }                            
                        }
                    }
                }
            }
        }

        public void PopIfNeeded(ITypeNode tn)
        {
            if (tn == null)
            {
                return;
            }

            if (tn.Attributes.HasAttribute("HideChildByName"))
            {
                string stHideChildByNameRecursive =
                  tn.Attributes.GetAttributeValue("HideChildByName");
                if (string.IsNullOrEmpty(stHideChildByNameRecursive))
                {
                    return;
                }

                string[] stPropSets = stHideChildByNameRecursive.Split('|');
                if (this._targetConstraints != null)
                {
                    foreach (string curPropName in stPropSets)
                    {
                        foreach (IVisualElemTargetConstraint limit in this._targetConstraints)
                        {
                            if (limit.Active
                             && curPropName.Equals(limit.Name))
                            {
                                // targetsetting has the same name like this category
                                // AND this target is active
                                // -> ignore this category
                                return;
                            }
                        }
                    }
                }
                foreach (string curProp in stPropSets)
                {
                    this.Pop(curProp);
                }
            } // :HideChildByName
            foreach (KeyValuePair<string, string> entry in GetDescriptionOverrides(tn))
            {
                this._dictDescriptionOverrideByVarName.Remove(entry.Key);
            }

            return;
        }

        /// <summary>
        /// Reference-counted: nested nodes that hide the same name each add one. For example, two
        /// pushes of 'Color' leave a count of 2, so one pop keeps it hidden.
        /// </summary>
        public void Push(string stNode)
        {
            if (string.IsNullOrEmpty(stNode))
            {
                return;
            }

            int value;
            if (_dictRecursivelyHiddenNodes.TryGetValue(stNode, out value))
            {
                this._dictRecursivelyHiddenNodes[stNode] = value + 1;
            }
            else
            {
                this._dictRecursivelyHiddenNodes[stNode] = 1;
            }
        }


        /// <summary>
        /// Requires an earlier Push of the same name; otherwise the indexer throws
        /// KeyNotFoundException. The entry is removed when its count would reach zero, so Empty and
        /// IsHidden no longer see it.
        /// </summary>
        public void Pop(string stNode)
        {
            if (string.IsNullOrEmpty(stNode))
            {
                return;
            }

            int value = this._dictRecursivelyHiddenNodes[stNode];
            if (value == 1)
            {
                this._dictRecursivelyHiddenNodes.Remove(stNode);
            }
            else
            {
                this._dictRecursivelyHiddenNodes[stNode] = value - 1;
            }
        }
        #endregion
        #region Fields
        /// <summary>
        /// All three maps compare names ordinally and case-insensitively, so 'Color' and 'COLOR'
        /// are one entry. For this map only the keys are read.
        /// </summary>
        private Dictionary<string, int> _dictRecursivelyHiddenNodesCompleteSubTree = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, int> _dictRecursivelyHiddenNodes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> _dictDescriptionOverrideByVarName = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private IVisualElemTargetConstraint[] _targetConstraints;
        private IVisualElementIdentification5 _veIdent;
        #endregion
    }
}
