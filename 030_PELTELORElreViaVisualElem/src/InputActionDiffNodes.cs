using System.Collections.Generic;
using PELTELOR.ElreVia.ProjectCompare;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>Changes a setting of an input action to the value a compared node holds.</summary>
    public delegate void InputActionValueAssignment(IInputAction actToModify, object value);

    /// <summary>The project compare's content provider for the input actions of an element.</summary>
    public abstract class InputActionsDiffSnippetProviderBase : IDiffGenericContentProviderBase
    {
    }

    /// <summary>A node that groups the nodes of one setting of an input action under its title.</summary>
    public class InputActionCategoryNode : IDiffGenericNode
    {
        private readonly InputActionsDiffSnippetProviderBase _provider;
        private readonly string _stTitle;
        private readonly List<IDiffGenericNode> _children = new List<IDiffGenericNode>();

        public InputActionCategoryNode(InputActionsDiffSnippetProviderBase provider, string stTitle)
        {
            _provider = provider;
            _stTitle = stTitle;
        }

        public void AddChild(IDiffGenericNode child)
        {
            _children.Add(child);
        }

        public IList<IDiffGenericNode> ChildNodes
        {
            get { return _children; }
        }

        /// <summary>Categories match by their title.</summary>
        public bool EqualsFlat(IDiffGenericNode other)
        {
            InputActionCategoryNode otherNode = other as InputActionCategoryNode;
            return otherNode != null && otherNode._stTitle == _stTitle;
        }

        public System.Drawing.Icon Icon
        {
            get { return null; }
        }

        public string GetString()
        {
            return _stTitle;
        }
    }

    /// <summary>A node with one value of an input action's setting and the way to write a value back into an action.</summary>
    public class InputActionSimpleValueAssignmentNode : IDiffGenericNode
    {
        private readonly InputActionsDiffSnippetProviderBase _provider;
        private readonly IDiffGenericSnippetContext _ctx;
        private readonly object _value;
        private readonly InputActionValueAssignment _assignment;

        public InputActionSimpleValueAssignmentNode(InputActionsDiffSnippetProviderBase provider, IDiffGenericSnippetContext ctx, object value, InputActionValueAssignment assignment)
        {
            _provider = provider;
            _ctx = ctx;
            _value = value;
            _assignment = assignment;
        }

        public IList<IDiffGenericNode> ChildNodes
        {
            get { return new IDiffGenericNode[0]; }
        }

        /// <summary>Values match when both are null or equal.</summary>
        public bool EqualsFlat(IDiffGenericNode other)
        {
            InputActionSimpleValueAssignmentNode otherNode = other as InputActionSimpleValueAssignmentNode;
            return otherNode != null && Equals(otherNode._value, _value);
        }

        public System.Drawing.Icon Icon
        {
            get { return null; }
        }

        public string GetString()
        {
            return _value == null ? string.Empty : _value.ToString();
        }
    }
}
