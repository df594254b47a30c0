/*
 * Presents one CIPParameter as a leaf row of the ParamNModel table and writes cell edits back into
 * that parameter. The constructor prepares two lookup tables: enum values mapped to their text,
 * with FALSE/TRUE filled in for BOOL parameters, and positions 0 to 14 mapped to the IEC type
 * names offered in the data-type choice. GetValue turns the parameter's fields into cell values
 * per column. SetValue parses edits back and then calls the model's RaiseChanged so the view
 * redraws the row. The node never has children or a parent, and the tree navigation members answer
 * accordingly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Controls.Controls;
using _3S.ElreVia.DeviceEditorCIP.Extensions;

namespace _3S.ElreVia.DeviceEditorCIP
{
	public class ParamNNode : ITreeTableNode
	{
		/// <summary>
		/// The parameter shown by this row; SetValue writes edits into it.
		/// </summary>
		private CIPParameter _param;
		private ParamNModel _model;
		/// <summary>
		/// Enum value to enum text, rebuilt by the constructor and the ItemData setter.
		/// </summary>
		private Hashtable _cellItems      = new Hashtable();
		/// <summary>
		/// Position to IEC type name, used as the choice list for the data-type column.
		/// </summary>
		private Hashtable _dataTypeItems  = new Hashtable();
		
		private bool _bReadOnly;

		/// <summary>
		/// Order here fixes the selection index: BIT is 0, BOOL 1, INT 3 and so on up to LREAL 14.
		/// </summary>
		private string[] _stDataTypes = new string[] { "BIT", "BOOL", "BYTE", "INT", "UINT", "USINT", "SINT", "DINT", "UDINT", "LINT", "WORD", "DWORD", "LWORD", "REAL", "LREAL" };
		
		public ParamNNode(CIPParameter item, ParamNModel model )
		{
			_param = item;
			_model = model;
			// Gives a BOOL parameter an empty enum list when it has none, so the next block can
			// fill in its two values.
			if (item.Datatype == CIPDataType.BOOL && item.enumtypelist == null)
					item.enumtypelist = new List<EnumType>();

			if (item.enumtypelist !=null)
			{//Enum
				// Only an empty BOOL list gets the default pair FALSE = 0 and TRUE = 1; a list
				// that already has entries is left as is.
				if (item.Datatype == CIPDataType.BOOL && item.enumtypelist.Count == 0)
				{
					EnumType enumFalse = new EnumType();
					EnumType enumTrue = new EnumType();
					enumFalse.stEnumString = "FALSE";
					enumFalse.usEnumValue = 0;

					enumTrue.stEnumString = "TRUE";
					enumTrue.usEnumValue = 1;
					item.enumtypelist.Add(enumFalse);
					item.enumtypelist.Add(enumTrue);
				}
				_cellItems = new Hashtable(item.enumtypelist.Count);
				foreach (EnumType enumitem in item.enumtypelist)
				{
					// When two entries share a value, the first text wins and later ones are
					// skipped, avoiding the exception Hashtable.Add throws on a duplicate key.
					if (!_cellItems.Contains(enumitem.usEnumValue))
						_cellItems.Add(enumitem.usEnumValue, enumitem.stEnumString);
				}
			}
			_dataTypeItems = new Hashtable(_stDataTypes.Length);
			int i = 0;
			foreach (string str in _stDataTypes)
			{
				// Keys are the array positions, so key 3 maps to INT.
				_dataTypeItems.Add(i, str);
				++i;
			}
		}


		#region ITreeTableNode-implementation
		public object GetValue(int nColumnIndex)
		{
			ILanguageModelManager iLangMgr = (ILanguageModelManager)APEnvironment.LanguageModelMgr;
			iLangMgr.GetConverterToIEC(true, true, DisplayMode.ExtenedIl);
			// The int column index is cast to ParamNColumnIndex; a value with no matching case
			// falls through to the exception after the switch.
			ParamNColumnIndex nColIndex = (ParamNColumnIndex) nColumnIndex;
			switch (nColIndex)
			{
				case ParamNColumnIndex.Name:
					return _param.stParameterName;
				case ParamNColumnIndex.DataType:
					// Any exception while mapping or searching drops to the catch, which shows the
					// raw CIP type string in a plain cell instead of a choice.
					try
					{
						// The CIP type is turned into its IEC name so it can be found among the
						// choice entries.
						string stIecType = CIPHelper.MapCIPTypeToIECType(_param.Datatype.ToDataTypeString());

						// Counts the entries passed before the match; if none matches, the loop
						// ends with the index equal to the entry count, 15.
						int nIecIndex = 0;
						// get index of the type
						foreach (DictionaryEntry entr in _dataTypeItems)
						{
							if (entr.Value.ToString() == stIecType)
								break;

							++nIecIndex;
						}

						// The cell carries the selected position and all type names for the choice
						// editor.
						return new FixedChoiceCellTreeTableViewCellData(nIecIndex, _dataTypeItems.Values);
					}
					catch
					{
						//if we can't map, we display what we have
						return new Range32CellTreeTableViewCellData(_param.Datatype.ToDataTypeString(), false);
					}
				case ParamNColumnIndex.BitSize:
					// Bit size is shown as text, matching the text-box editor of this column.
					return _param.uiBitSize.ToString();
				case ParamNColumnIndex.Description:
					return _param.stHelpString;
			}
			throw new ArgumentOutOfRangeException("nColumnIndex");
		}

		public void SetValue(int nColumnIndex, object value)
		{
			// Stays true for the four known columns; only the last else clears it, so an unknown
			// column throws without anything being written.
			bool bChanged = true;
			if (nColumnIndex == (int)ParamNColumnIndex.Name)
				_param.stParameterName = value.ToString();
			else if ((int)ParamNColumnIndex.DataType == nColumnIndex)
			{	//Index des Items
				// For a choice cell from the editor, the selected entry's text is compared with
				// the current CIP type string; only a different type is parsed, and it also resets
				// uiBitSize to that type's size.
				if (typeof(FixedChoiceCellTreeTableViewCellData).IsAssignableFrom(value.GetType()))
				{
					FixedChoiceCellTreeTableViewCellData valueCasted = (FixedChoiceCellTreeTableViewCellData)value;
					string tempNew = (string)valueCasted.Items[valueCasted.Selection];
					if (!_param.Datatype.ToDataTypeString().Equals(tempNew))
					{
						_param.Datatype = ((string)valueCasted.Items[valueCasted.Selection]).ParseCIPDataType();
						_param.uiBitSize = (uint)_param.Datatype.GetBitSize();
					}
				}
				else
				{
					// Any other value is parsed from its text; uiBitSize keeps its old value in
					// this branch.
					_param.Datatype = value.ToString().ParseCIPDataType();
				}
				bChanged = true;
			}
			else if ((int)ParamNColumnIndex.BitSize == nColumnIndex)
				_param.uiBitSize = Convert.ToUInt32(value);
			else if ((int)ParamNColumnIndex.Description == nColumnIndex)
				_param.stHelpString = value.ToString();
			else
				bChanged = false;

			// Every successful write notifies the model, which raises a change event for this row.
			if (bChanged)
				_model.RaiseChanged(this);
			else throw new InvalidOperationException("This cell is read-only.");
		}

		public bool IsEditable(int nColumnIndex)
		{
			// Column 1, the data type, reports not editable even though SetValue handles it; any
			// index past 3 is read-only.
			if (nColumnIndex == (int)ParamNColumnIndex.Name)
				return true;				// stParameterName
			else if (1 == nColumnIndex)
				return false;               // data type
			else if (2 == nColumnIndex)
				return true;                // BitSize
			else if (3 == nColumnIndex)
				return true;                // Description
			return false;
		}

		public virtual void RemoveChild(ParamNNode node)
		{
		}

		/// <summary>
		/// Leaf node: no child can be found, so -1 is returned for every argument.
		/// </summary>
		public int GetIndex(ITreeTableNode node)
		{
            return -1;
		}

		public void SwapChildren(int nIndex1, int nIndex2)
		{
			//empty
		}

		public ITreeTableNode GetChild(int nIndex)
		{
			// Any index is out of range for a leaf.
			throw new ArgumentOutOfRangeException("nIndex"); //we are a leaf
		}

		public ITreeTableNode Parent
		{
			get
			{
				// Null makes ParamNModel look the row up among the top-level rows.
				return null;
			}
		}
		#endregion

		public CIPParameter ItemData
		{
			get
			{
				return _param;
			}
			// Rebuilds the enum table only when the new parameter has an enum list; otherwise the
			// previous table stays. The BOOL defaults from the constructor are not added here.
			set
			{
				_param = value;
				if (_param.enumtypelist != null)
				{
					_cellItems = new Hashtable(_param.enumtypelist.Count);
					foreach (EnumType enumitem in _param.enumtypelist)
					{
						if (!_cellItems.Contains(enumitem.usEnumValue))
							_cellItems.Add(enumitem.usEnumValue, enumitem.stEnumString);
					}
				}
			}
		}

		public bool ReadOnly
		{
			get { return _bReadOnly; }
			set { _bReadOnly = value; }
		}

		public bool HasChildren
		{
			get
			{
				return false;
			}
		}

		public int ChildCount
		{
			get
			{
				return 0;
			}
		}

	}
}
