/*
 * Base for compare-tree nodes that hold child nodes. It keeps the provider and an ordered child
 * list that builders fill through AddChild. Subclasses define equality, icon and display text.
 */
namespace PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes
{
	using System.Collections.Generic;
	using System.Drawing;

	using PELTELOR.ElreVia.ProjectCompare;

	using PELTELOR.ElreVia.Utilities;

	abstract class ParentDiffNode : AttributedDiffNode, IDiffGenericNodeWithProvider
	{
		protected IDiffGenericContentProviderBase _provider;
		/// <summary>
		/// Created empty in the constructor and never replaced.
		/// </summary>
		private LList<IDiffGenericNode> _children;

		abstract public bool EqualsFlat(IDiffGenericNode other);
		abstract public Icon Icon { get; }
		abstract public string GetString();

		internal ParentDiffNode(IDiffGenericContentProviderBase provider)
		{
			_provider = provider;
			_children = new LList<IDiffGenericNode>();
		}

		#region IDiffGenericNodeWithProvider Members

		public IDiffGenericContentProviderBase Provider
		{
			get
			{
				return _provider;
			}
		}

		#endregion

		#region IDiffGenericNode Members

		/// <summary>
		/// Returns the live list, not a copy, so changes made through it show up in the node.
		/// </summary>
		public IList<IDiffGenericNode> ChildNodes
		{
			get
			{
				return _children;
			}
		}

		#endregion

		/// <summary>
		/// Children keep the order they are added in.
		/// </summary>
		internal void AddChild(IDiffGenericNode node)
		{
			_children.Add(node);
		}
	}
}
