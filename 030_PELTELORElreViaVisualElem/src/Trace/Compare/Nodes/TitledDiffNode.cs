/*
 * Compare-tree parent node identified by a fixed title and icon. Two nodes match when their titles
 * are equal. As a list member it has no position and ignores insert or delete requests; subclasses
 * override those to edit real data. GetPacketToModify finds the trace packet behind the node's
 * provider for those subclasses.
 */
namespace PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;

	using PELTELOR.ElreVia.ProjectCompare;
	using PELTELOR.ElreVia.Core.Objects;

	internal class TitledDiffNode : ParentDiffNode, IDiffGenericListMemberNode
	{
		private readonly String _stTitle;
		private readonly Icon _icon;

		internal TitledDiffNode(IDiffGenericContentProviderBase provider, String stTitle, Icon icon)
			: base(provider)
		{
			_stTitle = stTitle;
			_icon = icon;
		}

		#region IDiffGenericNode Members

		/// <summary>
		/// Title comparison uses string equality, which is ordinal and case-sensitive. Two null
		/// titles also match.
		/// </summary>
		public override bool EqualsFlat(IDiffGenericNode other)
		{
			TitledDiffNode otherTitledDiffNode = other as TitledDiffNode;

			return (otherTitledDiffNode != null) && (otherTitledDiffNode.GetString() == GetString());
		}

		public override Icon Icon
		{
			get
			{
				return _icon;
			}
		}

		public override String GetString()
		{
			return _stTitle;
		}

		#endregion

		#region IDiffGenerciListMemberNode Members

		public virtual void InsertAndDeleteFromList(IObject obj,
			IEnumerable<IDiffGenericListMemberNode> insertions,
			IEnumerable<IDiffGenericListMemberNode> deletions)
		{
			// do nothing
		}

		/// <summary>
		/// Always 0, and the setter discards its value; TraceMgrVariableDiffNode overrides it to
		/// keep a real index.
		/// </summary>
		public virtual int VirtualIndex
		{
			get
			{
				return 0;
			}
			set
			{
				// nothing to do here
			}
		}

		#endregion

		/// <summary>
		/// Returns null unless the provider is a snippet provider whose parent is a packet content
		/// provider.
		/// </summary>
		protected ITraceMgrPacket GetPacketToModify(IObject modifiableObject)
		{
			ITraceMgrPacket packetToModify = null;

			IDiffGenericSnippetProvider providerSnippet = _provider as IDiffGenericSnippetProvider;

			if (providerSnippet != null)
			{
				ITraceMgrPacketDiffGenericContentProvider provider = providerSnippet.Parent as ITraceMgrPacketDiffGenericContentProvider;

				if (provider != null)
				{
					packetToModify = provider.GetPacket(modifiableObject);
				}
			}

			return packetToModify;
		}
	}
}
