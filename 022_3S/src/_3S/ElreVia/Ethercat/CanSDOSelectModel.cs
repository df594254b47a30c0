/*
 * Backs a read-only tree table that lists SDO items in five text columns: index/sub-index, name,
 * flags, type and default. EthercatSDOSelectModel registers the columns once. It adds root nodes
 * through the underlying model, and adds children by building an SDOSelectNode with a parent and
 * raising an insert event, each inside a BeginUpdate/EndUpdate pair on the view. The node
 * constructor links a child into its parent's list, so the model only has to report the new
 * position. Expertmode keeps a single flag in a static field, so every instance reads and writes
 * the same value.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using _3S.ElreVia.Controls.Controls;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.OnlineUI;

namespace _3S.ElreVia.Ethercat
{
	internal class EthercatSDOSelectModel : AbstractTreeTableModel
   {
      public EthercatSDOSelectModel(TreeTableView view)
		{
			_view = view;
			// Column order here must match the COLUMN_ constants in SDOSelectNode, since GetValue
			// maps column numbers 0 to 4 onto these headers in this order.
			UnderlyingModel.AddColumn(Evsatro.CYTATRO.Strings.TreetableColumnIndexSubIndex, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			UnderlyingModel.AddColumn(Evsatro.CYTATRO.Strings.TreetableColumnName, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
		   UnderlyingModel.AddColumn(Evsatro.CYTATRO.Strings.TreetableColumnFlags, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
		   UnderlyingModel.AddColumn(Evsatro.CYTATRO.Strings.TreetableColumnType, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
		   UnderlyingModel.AddColumn(Evsatro.CYTATRO.Strings.TreetableColumnDefault, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
		}

		public SDOSelectNode AddSDORootNode(SDOITEM item)
		{
			SDOSelectNode node=null;
			try
			{
				// EndUpdate sits in the finally block, so the view is not left suspended when node
				// creation or AddRootNode throws.
				_view.BeginUpdate();
				node=new SDOSelectNode(item, this, null);
				UnderlyingModel.AddRootNode(node);
			}
			finally
			{
				_view.EndUpdate();
			}
			return node;
		}
		
		public void AddSDOChild(SDOITEM item, SDOSelectNode parent)
		{
			try
			{
				_view.BeginUpdate();
				SDOSelectNode child=new SDOSelectNode(item, this, parent);
				// The constructor has already appended the child to the parent's list, so GetIndex
				// returns its last position, e.g. 2 for a third child. The parent must not be null
				// here.
				RaiseInserted(new TreeTableModelEventArgs(parent, parent.GetIndex(child), child));
			}
			finally
			{
				_view.EndUpdate();
			}
		}
	
		public TreeTableView View 
		{
			get 
			{
				return _view;
			}
		}

      private _3S.ElreVia.Controls.Controls.TreeTableView _view;

   }

	
	internal class SDOSelectNode : ITreeTableNode
	{
		public SDOITEM ItemData
		{
			get 
			{
				return _node;
			}
		}
		
		private ArrayList _children=new ArrayList();	//<SDOSelectNode>
		private SDOITEM _node;
		private EthercatSDOSelectModel _model;
		private SDOSelectNode _root;
		private SDOSelectNode _parent;
		
		public SDOSelectNode(SDOITEM item, EthercatSDOSelectModel model, SDOSelectNode parent)
		{
			if (parent==null)
				_root=this;
			else
				parent._children.Add(this);

			_node = item;
			_model = model;
			_parent = parent;
		}
		
		private const int COLUMN_INDEX = 0;
		private const int COLUMN_NAME = 1;
		private const int COLUMN_FLAGS = 2;
		private const int COLUMN_TYPE = 3;
		private const int COLUMN_DEFAULT = 4;

		public object GetValue(int nColumnIndex)
		{
         IConverterToIEC converter = Evsatro.CYTATRO.AP.Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hex);
			switch (nColumnIndex)
			{
				case COLUMN_INDEX:
					// A zero index marks an entry that is shown by name only. Otherwise a root
					// with sub-index 0 shows its index through the hex IEC converter followed by
					// ":16#00". Every other node shows only ":" plus its converted sub-index.
					if(_node.uiIndex !=0)
					{
						string stIndex;
						if(_node.usSubIndex==0 && _parent == null)
							stIndex = converter.GetInteger(_node.uiIndex, TypeClass.Int) + ":16#00";
						else
                     stIndex = ":" + converter.GetInteger(_node.usSubIndex, TypeClass.SInt);

						return stIndex;
					}
					else
					{
						return _node.sName;
					}
               
            case COLUMN_NAME:
					return _node.sName;

				case COLUMN_FLAGS:
					return _node.sFlags;

				case COLUMN_TYPE:
					return _node.sDataType;

            case COLUMN_DEFAULT:
					return _node.sDefault;

				default:
					throw new ArgumentOutOfRangeException("nColumnIndex");
			}
		}

      public bool HasChildren
		{
			get 
			{
            return ChildCount>0;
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
		}
		
		public ITreeTableNode GetChild(int nIndex)
		{
			// An index at or past the child count gives null instead of an exception.
			if(nIndex<_children.Count)
				return _children[nIndex] as ITreeTableNode;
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
            return null;
         }
		}
	}

	public class Expertmode
	{
		private static bool bstate;
		public Expertmode()
		{

		}
		public bool bExpertstate
		{
			get
			{
				return bstate;
			}
			set
			{
				bstate = value;
			}
		}
	}
}
