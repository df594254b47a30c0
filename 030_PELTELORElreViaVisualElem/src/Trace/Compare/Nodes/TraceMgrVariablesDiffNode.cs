/*
 * Applies compare-tree insertions and deletions to a packet's variable list, with one node per
 * variable. Both kinds of change go into one working copy of the array, in an order set by
 * ListMemberNodeComparer. The copy is written back only when there was at least one change. Each
 * variable node keeps a VirtualIndex that serves as its position in the list, and it can rename
 * the variable it stands for.
 */
namespace PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;

	using PELTELOR.ElreVia.ProjectCompare;
	using PELTELOR.ElreVia.VisualElem.Trace.Compare.AssignmentDescription;
	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.Objects;

	internal sealed class TraceMgrVariablesDiffNode : TitledDiffNode, IDiffGenericListNode
	{
		internal TraceMgrVariablesDiffNode(IDiffGenericContentProviderBase provider)
			: base(provider, Strings.CompareTraceVariables_Text, null)
		{
		}

		#region IDiffGenericListNode

		public override void InsertAndDeleteFromList(IObject obj,
			IEnumerable<IDiffGenericListMemberNode> insertions,
			IEnumerable<IDiffGenericListMemberNode> deletions)
		{
			ITraceMgrPacket packetToModify = GetPacketToModify(obj);

			if (packetToModify != null)
			{
				// Works on a copy, so the packet's array is replaced in one assignment at the end.
				List<ITraceMgrVariable> addVariables = new List<ITraceMgrVariable>();
				addVariables.AddRange(packetToModify.Variables);

				List<TraceMgrVariableDiffNode> lMembers = new List<TraceMgrVariableDiffNode>();
				List<TraceMgrVariableDiffNode> lInserted = new List<TraceMgrVariableDiffNode>();

				bool bInsert = false;
				bool bDelete = false;
				bool bInsert2 = false;

				// The foreach casts each item to TraceMgrVariableDiffNode, so a list member of any
				// other type throws InvalidCastException.
				foreach (TraceMgrVariableDiffNode node in insertions)
				{
					bInsert = true;
					bInsert2 = true;

					lMembers.Add(node);
					lInserted.Add(node);
				}
				foreach (TraceMgrVariableDiffNode node in deletions)
				{
					bDelete = true;

					lMembers.Add(node);
				}

				if (bInsert || bDelete)
				{
					// bInsert2 is set exactly when bInsert is, so the comparer is told whether any
					// insertion is present. The order it produces decides which indices the later
					// steps see.
					lMembers.Sort(new ListMemberNodeComparer(bInsert2));

					if (bInsert)
					{
						// Inserts are applied in sorted order, and each index refers to the list
						// as already changed. From [A,B,C], inserting X at 1 gives [A,X,B,C]; an
						// index of 3 or more appends.
						foreach (TraceMgrVariableDiffNode node in lMembers)
						{
							if (!lInserted.Contains(node))
							{
								continue;
							}
							if (node.VirtualIndex >= addVariables.Count)
							{
								addVariables.Add(node.Variable);
							}
							else
							{
								addVariables.Insert(node.VirtualIndex, node.Variable);
							}
						}
					}

					// Deletions run after all insertions, so their indices refer to the list with
					// the insertions already in place. An index out of range makes RemoveAt throw
					// ArgumentOutOfRangeException.
					if (bDelete)
					{
						foreach (TraceMgrVariableDiffNode node in lMembers)
						{
							if (lInserted.Contains(node))
							{
								continue;
							}
							addVariables.RemoveAt(node.VirtualIndex);
						}
					}

					// Reached only when there was an insertion or a deletion; with both sequences
					// empty the packet is left unchanged.
					packetToModify.Variables = addVariables.ToArray();
				}
			}
		}

		#endregion	// IDiffGenericListNode
	}

	internal sealed class TraceMgrVariableDiffNode : TitledDiffNode, IDiffGenericNodeWithSimpleValue, IDiffGenericListMemberNode
	{
		private String _stVariableName;
		private ITraceMgrVariable _variable;
		private int _iIndex;

		private readonly IAssignmentDescription _assignmentDescription;

		/// <summary>
		/// The variable must not be null, because its name is read for the title. The name is
		/// captured once, so later renames of the variable do not change this node's title or
		/// Value.
		/// </summary>
		internal TraceMgrVariableDiffNode(IDiffGenericContentProviderBase provider, ITraceMgrVariable variable,
			IAssignmentDescription assignmentDescription, int iIndex)
			: base(provider, variable.VariableName, GetIcon("VarSmall"))
		{
			_stVariableName = variable.VariableName;

			_variable = variable;

			_assignmentDescription = assignmentDescription;

			_iIndex = iIndex;

			AddAttribute(EditableDiffNode.ATTRIBUTE_VARIABLE_ROOT_NODE);
		}

		#region IDiffGenericNodeWithSimpleValue Members

		/// <summary>
		/// Renames the variable at the index given by the assignment description, not at
		/// VirtualIndex. Nothing happens without a packet or a per-variable description, and a
		/// value that is not a string makes the cast throw.
		/// </summary>
		public void AssignValue(IObject modifiableObject, object value)
		{
			ITraceMgrPacket packetToModify = GetPacketToModify(modifiableObject);
			ITraceMgrVariable variableToModify = null;

			ITraceMgrVariableAssignmentDescription traceMgrVariableAssignmentDescription = _assignmentDescription as ITraceMgrVariableAssignmentDescription;

			if (traceMgrVariableAssignmentDescription != null && packetToModify != null)
			{
				variableToModify = packetToModify.Variables[traceMgrVariableAssignmentDescription.Index];
			}

			if (variableToModify != null)
			{
				variableToModify.VariableName = (String)value;
			}
		}

		public object Value
		{
			get
			{
				return _stVariableName;
			}
		}

		#endregion

		/// <summary>
		/// Loads an embedded .ico resource through the engine's resource manager. The given name is
		/// inserted into a fixed resource path.
		/// </summary>
		private static Icon GetIcon(String stIconName)
		{
			return APEnvironment.Engine.ResourceManager.GetIcon(typeof(TraceMgrVariableDiffNode), String.Format("PELTELOR.ElreVia.VisualElem.Resources.{0}.ico", stIconName));
		}

		#region Properties

		internal ITraceMgrVariable Variable
		{
			get
			{
				return _variable;
			}
		}

		/// <summary>
		/// Unlike the base class, this index is kept and settable. InsertAndDeleteFromList uses it
		/// as the list position when inserting or removing this variable.
		/// </summary>
		public override int VirtualIndex
		{
			get
			{
				return _iIndex;
			}
			set
			{
				_iIndex = value;
			}
		}

		#endregion
	}
}
