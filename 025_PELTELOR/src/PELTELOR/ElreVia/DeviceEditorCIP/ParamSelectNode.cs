/*
 * Represents one row of the parameter selection table, either a parameter group or a single CIP
 * parameter, told apart by which of _group and _node is set. A parameter created with a parent
 * adds itself to that parent's child list, which backs ChildCount, GetChild and GetIndex. GetValue
 * shows only the name for a group. For a parameter it shows the parameter's fields plus the class,
 * instance and attribute of the first CIP object in its link path. Every cell is read-only:
 * SetValue throws and IsEditable returns false.
 */
using System;
using _3S.ElreVia.Controls.Controls;
using System.Collections;

namespace _3S.ElreVia.DeviceEditorCIP
{
	internal class ParamSelectNode : ITreeTableNode
	{
		private CIPParameterGroup _group = null;
		private CIPParameter _node = null;
		private ParamSelectModel _model;
		/// <summary>
		/// Set to this node for a top-level node; left null for a child.
		/// </summary>
		private ParamSelectNode _root = null;
		private ParamSelectNode _parent = null;

		#region ITreeTableNode-Implementation

		/// <summary>
		/// Children in insertion order; filled only by the parameter constructor.
		/// </summary>
		ArrayList _children = new ArrayList();

		public object GetValue(int nColumnIndex)
		{
			if (_group != null)
			{	//Group
				// A group has text only in the name column; other columns show an empty string.
				if (nColumnIndex == COLUMN_NAME)
					return _group.stGroupName;
				else
					return "";
			}
			// Only element 0 is read, so the link path must yield at least one CIP object or the
			// indexing throws.
			CIPObject[] CO = _node.LinkPath.GetCIPObjects();
			switch (nColumnIndex)
			{
				case COLUMN_NAME:
					return _node.stParameterName;
				case COLUMN_CLASS:
					return CO[0].usClass.ToString();
				case COLUMN_INSTANCE:
					return CO[0].uiInstance.ToString();
				case COLUMN_ATTRIBUTE:
					return CO[0].usAttribute.ToString();
				case COLUMN_TYPE:
					return _node.Datatype.ToDataTypeString();
				case COLUMN_DEFAULT:
					return _node.stDefault;
				case COLUMN_MINIMUM:
					return _node.stMinimum;
				case COLUMN_MAXIMUM:
					return _node.stMaximum;
			}
			throw new ArgumentOutOfRangeException("nColumnIndex");
		}

		public bool HasChildren
		{
			get
			{
				return ChildCount > 0;
			}
		}

		public int ChildCount
		{
			get
			{
				return _children.Count;
			}
		}

		public void SetValue(int nColumnIndex, object value)
		{
			throw new InvalidOperationException("This cell is read-only.");
		}

		public int GetIndex(ITreeTableNode node)
		{
			return _children.IndexOf(node);
		}

		public void SwapChildren(int nIndex1, int nIndex2)
		{
			//not implemented
		}

		public ITreeTableNode GetChild(int nIndex)
		{
			// An index at or past the count gives null instead of an exception; a negative index
			// is passed on to the ArrayList.
			if (nIndex < _children.Count)
				return (ITreeTableNode)_children[nIndex];
			else
				return null;
		}

		public bool IsEditable(int nColumnIndex)
		{
			return false;
		}

		public ITreeTableNode Parent
		{
			get
			{
				// Reports null for every node, parameters inside a group included.
				return null;
			}
		}

		#endregion

		/// <summary>
		/// Parameter data 
		/// </summary>
		public CIPParameter ParamData
		{
			get
			{
				return _node;
			}
			set
			{
				_node = value;
			}
		}
		/// <summary>
		/// Group data
		/// </summary>
		public CIPParameterGroup GroupData
		{
			get
			{
				return _group;
			}
		}
		/// <summary>
		/// IF TRUE this coloumn represent a group of paraemter
		/// </summary>
		public bool IsParamGroup
		{
			get
			{
				return _group != null;
			}
		}
		/// <summary>
		/// If true this node a parameter
		/// </summary>
		public bool IsParameter
		{
			get
			{
				return _node != null;
			}
		}

		#region ctros
		/// <summary>
		/// Creates a parameter node; without a parent it is a root node
		/// </summary>
		public ParamSelectNode(CIPParameter item, ParamSelectModel model, ParamSelectNode parent)
		{
			// A child registers itself with its parent here, which is how AddParameterGroup builds
			// its tree.
			if (parent == null)
				_root = this;
			else
				parent._children.Add(this);

			_group = null;
			_node = item;   // node
			_model = model;
			_parent = parent;
		}

		/// <summary>
		/// Group constructor: a group is always a root and holds no parameter.
		/// </summary>
		public ParamSelectNode(CIPParameterGroup item, ParamSelectModel model)
		{
			_root = this;
			_group = item;
			_model = model;
			_node = null;
		}


		#endregion


		/// <summary>
		/// Column indices in the order ParamSelectModel adds its columns.
		/// </summary>
		private const int COLUMN_NAME = 0;
		private const int COLUMN_CLASS = 1;
		private const int COLUMN_INSTANCE = 2;
		private const int COLUMN_ATTRIBUTE = 3;
		private const int COLUMN_TYPE = 4;
		private const int COLUMN_MINIMUM = 5;
		private const int COLUMN_MAXIMUM = 6;
		private const int COLUMN_DEFAULT = 7;
	}
}
