/*
 * Represents one visual element as a UI Automation node, with its nested elements or sub elements
 * as children, so the element hierarchy forms a tree below the element list node. Navigation finds
 * siblings by the element's position in the parent's sequence. That position also gives the
 * AutomationId and the last part of the runtime id. Through the read-only value pattern, the
 * element's property tree is flattened into nested dictionaries and returned as indented JSON
 * text.
 */
using PELTELOR.ElreVia.Controls.Common;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualElem;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;


namespace PELTELOR.ElreVia.VisualEditor
{
    internal class VisualElemUIAProvider : AbstractElemListFragmentProvider, IValueProvider
    {
        private readonly IVisualElem _elem;

        internal VisualElemUIAProvider(IVisualElem elem, AbstractElemListFragmentProvider fragmentParent) :
            base(ChildElems(elem), fragmentParent)
        {
            System.Diagnostics.Debug.Assert(elem != null, "elem != null");
            _elem = elem;

            // For explanations of UIA properties, see https://msdn.microsoft.com/en-us/library/ee671197%28v=vs.110%29.aspx?f=255&MSPPError=-2147217396
            AddStaticProperty(AutomationElementIdentifiers.ControlTypeProperty.Id, ControlType.Custom.Id);
            AddStaticProperty(AutomationElementIdentifiers.LocalizedControlTypeProperty.Id, "VisualElem");
            AddStaticProperty(30107, "UI Automation Provider for VisualElem"); // UIA_ProviderDescriptionPropertyId
            // The parent must contain elem, or Index throws ArgumentException. The id is the
            // position among siblings, for example "2" for the third element, so it is unique only
            // within one parent.
            AddStaticProperty(AutomationElementIdentifiers.AutomationIdProperty.Id, fragmentParent.Index(_elem).ToString());
            AddStaticProperty(AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id, false);
            AddStaticProperty(AutomationElementIdentifiers.IsControlElementProperty.Id, true);
        }


        protected override string GetName()
        {
            return _elem.InstanceName;
        }
        
        /// <summary>
        /// Only the value pattern is served here; it exposes the JSON property dump below.
        /// </summary>
        public override object GetPatternProvider(int patternId)
        {
            if (patternId == ValuePatternIdentifiers.Pattern.Id)
            {
                return this;                
            }

            return base.GetPatternProvider(patternId);
        }

        /// <summary>
        /// The fragment root must be a UIAProvider, or the cast throws; its editor control turns
        /// the element rectangle into screen coordinates.
        /// </summary>
        public override Rect BoundingRectangle
        {
            get
            {
                Rectangle r = Rectangle.Empty;
                _elem.GetRect(ref r, true, true);
                return UIAUtils.Rect(((UIAProvider)_fragmentRoot).CompoundEditor.VisualEditor.Control.RectangleToScreen(r));
            }
        }

        /// <summary>
        /// Runs in the base constructor call, before _elem is set. Nested elements are used when
        /// present, otherwise the sub elements; the element must implement IVisualElem8.
        /// </summary>
        private static IEnumerable<IVisualElem> ChildElems(IVisualElem elem)
        {
            System.Diagnostics.Debug.Assert(elem != null, "elem != null");
            IVisualElem8 elem8 = elem as IVisualElem8;
            System.Diagnostics.Debug.Assert(elem8 != null, "elem8 != null");

            if (elem8.NestedElements != null)
            {
                return elem8.NestedElements;
            }

            return elem8.GetSubElements().Cast<IVisualElem>();
        }

        private AbstractElemListFragmentProvider Parent
        {
            get
            {
                return (AbstractElemListFragmentProvider)_fragmentParent;
            }
        }

        /// <summary>
        /// Returns null at the last position and otherwise wraps the next element; for example,
        /// index 1 of 4 yields the element at index 2.
        /// </summary>
        protected override IRawElementProviderFragment GetNextSibling()
        {
            int idx = Parent.Index(_elem);
            if (idx == Parent._elems.Count() - 1)
            {
                return null;
            }
            return new VisualElemUIAProvider(Parent._elems.ElementAt<IVisualElem>(idx + 1), Parent);
        }

        /// <summary>
        /// Position 0 has no predecessor; otherwise the element one before is wrapped with the same
        /// parent.
        /// </summary>
        protected override IRawElementProviderFragment GetPreviousSibling()
        {
            int idx = Parent.Index(_elem);
            if (idx == 0)
            {
                return null;
            }
            return new VisualElemUIAProvider(Parent._elems.ElementAt(idx - 1), Parent);
        }

        public override int[] GetRuntimeId()
        {
            // For example, a parent id of [0, 0] and position 2 give [0, 0, 2]; each deeper
            // element level adds one entry.
            return UIAUtils.JoinIds(_fragmentParent.GetRuntimeId(), ((AbstractElemListFragmentProvider)_fragmentParent).Index(_elem));
        }


        

        /// <summary>
        /// Needs an element implementing IVisualElem18; when there is no property root, a fixed
        /// placeholder text is returned instead of JSON.
        /// </summary>
        public string Value
        {
            get
            {
                IVisualElem18 elem18 = _elem as IVisualElem18;
                System.Diagnostics.Debug.Assert(elem18 != null, "elem != null");
                IPropertyViewNode root = elem18.GetPropertyRootNodeForDiff();
                if (root == null)
                {
                    return "<no information available>";
                }

                return JsonifyProperties(root); ;
            }
        }

        /// <summary>
        /// Copies a property view tree into nested string-keyed dictionaries ready for JSON
        /// serialization; all the work is done in the constructor.
        /// </summary>
        private class PropertiesDumper
        {
            private Dictionary<string, object> _content = new Dictionary<string, object>();

            internal PropertiesDumper(IPropertyViewNode root)
            {
                System.Diagnostics.Debug.Assert(root != null, "root != null");
                Traverse(_content, root);
            }

            internal Dictionary<string, object> Content
            {
                get
                {
                    return _content;
                }
            }

            /// <summary>
            /// A node with a non-empty value adds that value under its name. If the node has
            /// children, the root's children go straight into destination, while any other node
            /// gets a nested dictionary stored under its name as well. A node with both a value and
            /// children therefore yields, for example, "Font" for the value and "Font (1)" for the
            /// dictionary.
            /// </summary>
            private void Traverse(Dictionary<string, object> destination, IPropertyViewNode node)
            {
                System.Diagnostics.Debug.Assert(destination != null, "destination != null");

                string value = ValueFromNode(node);
                if (!String.IsNullOrEmpty(value))
                {
                    destination.Add(UniqueNodeName(node.Item.Name, destination), value);
                }

                // Children are read through IPropertyViewNode2, which every node must implement.
                IPropertyViewNode2 node2 = node as IPropertyViewNode2;
                System.Diagnostics.Debug.Assert(node2 != null, "node2 != null");
                if (node.ChildCount > 0)
                {
                    Dictionary<string, object> currentDestination;
                    if (node.ParentNode == null)
                    {
                        currentDestination = destination;
                    }
                    else
                    {
                        currentDestination = new Dictionary<string, object>();
                        destination.Add(UniqueNodeName(node.Item.Name, destination), currentDestination);
                    }
                    foreach (IPropertyViewNode child in SortedChildren(node2))
                    {
                        Traverse(currentDestination, child);
                    }
                }
            }

            /// <summary>
            /// Each child must also implement IPropertyViewNode3, or the cast throws. OrderBy is
            /// stable, so children with equal SortFlag keep their index order.
            /// </summary>
            private IEnumerable<IPropertyViewNode> SortedChildren(IPropertyViewNode2 node)
            {
                System.Diagnostics.Debug.Assert(node != null, "node != null");
                List<IPropertyViewNode3> result = new List<IPropertyViewNode3>();
                for (int i = 0; i < node.ChildCount; i++)
                {
                    result.Add((IPropertyViewNode3)(object)node.GetChild(i));
                }

                return result.OrderBy(sortNode => sortNode.SortFlag);
            }

            /// <summary>
            /// Keeps dictionary keys unique among siblings: if "Pos" is taken, "Pos (1)", then "Pos
            /// (2)" and so on are tried until one is free.
            /// </summary>
            private string UniqueNodeName(string name, Dictionary<string, object> entries)
            {
                System.Diagnostics.Debug.Assert(name != null, "name != null");
                System.Diagnostics.Debug.Assert(entries != null, "entries != null");

                if (!entries.ContainsKey(name))
                {
                    return name;
                }

                int number = 1;
                while (entries.ContainsKey(NumberedName(name, number)))
                {
                    number++;
                }

                return NumberedName(name, number);
            }

            private string NumberedName(string prefix, int number)
            {
                return String.Format("{0} ({1})", prefix, number);
            }

            /// <summary>
            /// Checks, in this order, the object wrapper's standard object, a variable with
            /// conversion rendered as "variable, conversion", and then the plain data object. Null
            /// means the node adds no entry for its own value.
            /// </summary>
            private string ValueFromNode(IPropertyViewNode node)
            {
                if (node.Item.ObjectWrapper != null)
                {
                    return node.Item.ObjectWrapper.StandardObject.ToString();
                }

                IVariableWithConversion varCon = node.Item.DataObject as IVariableWithConversion;
                if (varCon != null)
                {
                    return varCon.Variable + ", " + varCon.Conversion;
                }

                if (node.Item.DataObject != null)
                {
                    return node.Item.DataObject.ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// Any exception while dumping or serializing is turned into a short placeholder string, so
        /// reading Value does not throw from here.
        /// </summary>
        private string JsonifyProperties(IPropertyViewNode root)
        {
            try
            {
                PropertiesDumper dumper = new PropertiesDumper(root);
                return Newtonsoft.Json.JsonConvert.SerializeObject(dumper.Content, Newtonsoft.Json.Formatting.Indented);
            }
            catch (Newtonsoft.Json.JsonSerializationException)
            {
                return "<JsonSerializationException>";
            }
            catch
            {
                return "<Exception>";
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The value is read-only, matching IsReadOnly, so any attempt to set it throws.
        /// </summary>
        public void SetValue(string value)
        {
            throw new InvalidOperationException();
        }
    }
}
