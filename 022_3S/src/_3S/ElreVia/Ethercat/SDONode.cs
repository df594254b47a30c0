/*
 * Shows one EtherCAT SDO entry, or one sub-element of a data element, as a row in an editable tree
 * table, and writes cell edits back to the item or element it wraps. GetValue builds each cell,
 * picking a drop-down, real or integer-range editor from the item's data type, enumeration texts
 * and range parameters. SetValue reverses that mapping for the value column, stores the other
 * edited cells on the SDOITEM, then raises the model's change event. IsEditable decides which
 * cells can reach SetValue. Children share the parent's _children list, which the constructors
 * fill and SwapChildren reorders.
 */
using System;
using System.Collections;
using _3S.ElreVia.Controls.Controls;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// A row is backed either by an SDOITEM (_node) or by an IDataElement (_dataElement); the
    /// constructors never set both, and each column checks _node first.
    /// </summary>
    internal class SDONode : SDOTreeNode
    {
        /// <summary>
        /// Item whose fields feed most columns; null for rows built from a data element.
        /// </summary>
        SDOITEM _node;
        /// <summary>
        /// Model used to choose the Sercos index format and to raise change events after an edit.
        /// </summary>
        RemoteDeviceSDOConfigModel _model;
        /// <summary>
        /// Set only by the data-element constructor; used for the name, value and length columns
        /// when _node is null.
        /// </summary>
        IDataElement _dataElement;

        /// <summary>
        /// Root-level constructor: no parent is set and the node is not added to any child list.
        /// </summary>
        public SDONode(SDOITEM item, RemoteDeviceSDOConfigModel model)
        {
            _node = item;
            _model = model;
            _bReadOnly = item.bReadOnly;
        }

        /// <summary>
        /// Adds itself to the parent's child list, so the child's position there is its row order
        /// under that parent.
        /// </summary>
        public SDONode(SDOITEM item, SDOTreeNode parent, RemoteDeviceSDOConfigModel model)
        {
            _node = item;
            _model = model;
            _parent = parent;
            _parent._children.Add(this);
            _bReadOnly = item.bReadOnly;
        }

        /// <summary>
        /// Builds a row for a data element with no SDOITEM; _bReadOnly keeps its default false.
        /// </summary>
        public SDONode(RemoteDeviceSDOConfigModel model, SDOTreeNode parent, IDataElement dataElement)
        {
            _model = model;
            _parent = parent;
            _parent._children.Add(this);
            _dataElement = dataElement;
        }

        public SDOITEM ItemData
        {
            get { return _node; }
        }

        private bool _bReadOnly;

        /// <summary>
        /// When true, IsEditable returns false for every column, whatever the item allows.
        /// </summary>
        public bool ReadOnly
        {
            get { return _bReadOnly; }
            set { _bReadOnly = value; }
        }

        #region ICANSDOTreeTableNode Members

        /// <summary>
        /// Column numbers the tree table passes to GetValue, SetValue and IsEditable; the name
        /// column is 0 and the jump-line column is 8.
        /// </summary>
        private const int COLUMN_NAME = 0;

        private const int COLUMN_VALUE = 1;

        private const int COLUMN_COMMENT = 2;

        private const int COLUMN_LINE = 3;

        private const int COLUMN_INDEX = 4;

        private const int COLUMN_LENGTH = 5;

        private const int COLUMN_CHECKABORT = 6;

        private const int COLUMN_CHECKJUMP = 7;

        private const int COLUMN_JUMPLINE = 8;

        /// <summary>
        /// Returns either a plain value or a cell-data object that tells the view which editor to
        /// show; columns a row cannot fill give an empty string.
        /// </summary>
        public override object GetValue(int nColumnIndex)
        {
            // Decimal display mode, so the index and sub-index are written as decimal integers.
            _3S.ElreVia.Core.LanguageModel.IConverterToIEC cti = Evsatro.CYTATRO.AP.Deps.LanguageModelMgr.GetConverterToIEC(true, true, Core.LanguageModel.DisplayMode.Decimal);
            switch (nColumnIndex)
            {
                case COLUMN_LINE:
                    if (_node != null)
                        return _node.uiLine.ToString();
                    else
                        return string.Empty;
                case COLUMN_INDEX:
                    if (_node != null)
                    {
                        // Sercos rows show the index as an IDN built from the low 16 bits of
                        // uiIndex, with no sub-index.
                        if (_model.IsSercos)
                        {
                            IDN idn = new IDN() { Bin = (ushort)_node.uiIndex };
                            return idn.ToString();
                        }
                        else
                        {
                            string sIndex = cti.GetInteger(_node.uiIndex, Core.LanguageModel.TypeClass.SInt);
                            string sSubIndex = cti.GetInteger(_node.usSubIndex, Core.LanguageModel.TypeClass.LWord);
                            // Pads the sub-index to at least two characters, so a sub-index
                            // written as "1" is shown as "01" after the colon.
                            sSubIndex = sSubIndex.PadLeft(2, '0');
                            sIndex += ":" + sSubIndex;
                            return sIndex;
                        }
                    }
                    else
                        return string.Empty;
                case COLUMN_NAME:
                    if (_node != null)
                        return _node.sName;
                    else if (_dataElement != null)
                        return _dataElement.VisibleName;
                    else
                        return string.Empty;
                case COLUMN_VALUE:
                    if (_node != null)
                    {
                        // An enumeration value parameter takes priority over the item's own
                        // enumeration texts; a value parameter with sub-elements shows an empty
                        // cell.
                        if (_node.parameter != null && _node.parameter.SubElements.Contains(Evsatro.CYTATRO.ETCConstants.CAN_PARAMETER_SDO_VALUE))
                        {
                            IDataElement pde = _node.parameter.SubElements[Evsatro.CYTATRO.ETCConstants.CAN_PARAMETER_SDO_VALUE];
                            if (pde.IsEnumeration && pde is IEnumerationDataElement)
                            {
                                IEnumerationDataElement enumDataElem = pde as IEnumerationDataElement;
                                return new FixedChoiceCellTreeTableViewCellData(enumDataElem.GetValueEnumerationIndex(), enumDataElem.EnumerationValues);
                            }
                            else if (pde.HasSubElements)
                                return string.Empty;
                        }
                        // Position of the current value among the enumeration texts, counted in
                        // the table's enumeration order; the drop-down index must match that same
                        // order.
                        if (_node.htEnumTexts != null && _node.htEnumTexts.Count > 0)
                        {
                            try
                            {
                                int iValue;
                                // A value that does not parse leaves iValue at 0; if no key
                                // matches, iPos ends equal to the entry count. A non-int key
                                // throws, the catch swallows it, and the cell falls through to the
                                // real or integer editors.
                                int.TryParse(_node.sValue, out iValue);
                                int iPos = 0;
                                foreach (DictionaryEntry entry in _node.htEnumTexts)
                                {
                                    if ((int)entry.Key == iValue)
                                        break;
                                    iPos++;
                                }
                                return new FixedChoiceCellTreeTableViewCellData(iPos, _node.htEnumTexts.Values);
                            }
                            catch
                            { }
                        }

                        // check for Real-Values
                        if (_node.sDataType.ToLowerInvariant().Contains("real"))
                            return new RealCellTreeTableViewCellData(_node.sValue);

                        // Default bounds cover the whole long range when the item has a named data
                        // type.
                        long lMax = long.MaxValue;
                        long lMin = long.MinValue;

                        // An untyped item takes its bounds from its size in bits; for uiSize 8,
                        // lMax = (1 << 8) - 1 = 255 and lMin = -(1 << 7) = -128.
                        if (_node.sDataType == "")
                        {
                            byte bBitSize = (byte)_node.uiSize;
                            lMax = (1L << bBitSize) - 1L;
                            lMin = -(1L << (bBitSize - 1));
                        }

                        if (_node.parameter != null && _node.parameter.SubElements.Contains(Evsatro.CYTATRO.ETCConstants.CAN_PARAMETER_SDO_VALUE))
                        {
                            IDataElement valueElement = _node.parameter.SubElements[Evsatro.CYTATRO.ETCConstants.CAN_PARAMETER_SDO_VALUE];
                            // A range-typed value parameter narrows the bounds; a real base type
                            // switches to a real editor instead.
                            if (valueElement.IsRangeType)
                            {
                                if (valueElement.BaseType.ToLower().Equals("real"))
                                {
                                    double dMin;
                                    // An unparsable bound falls back to the widest double so that
                                    // side is not limited.
                                    if (!double.TryParse(valueElement.MinValue, out dMin))
                                        dMin = double.MinValue;
                                    double dMax;
                                    if (!double.TryParse(valueElement.MaxValue, out dMax))
                                        dMax = double.MaxValue;

                                    return new RealCellTreeTableViewCellData(_node.sValue, dMin, dMax, RealRangeConverter);
                                }

                                // A bound that fails to parse keeps its earlier value.
                                long lParsed;
                                if (long.TryParse(valueElement.MinValue, out lParsed))
                                    lMin = lParsed;
                                if (long.TryParse(valueElement.MaxValue, out lParsed))
                                    lMax = lParsed;
                            }
                        }

                        // Typed entries write text through RangeConverter, which parses IEC
                        // literals such as typed constants before the range check.
                        return new Range32CellTreeTableViewCellData(_node.sValue, lMin, lMax, true, RangeConverter);
                    }
                    else if (_dataElement != null && (_dataElement as IDataElement2).HasBaseType)
                    {
                        // One-bit elements are shown as a FALSE/TRUE drop-down; index 1 is TRUE,
                        // matching the list order.
                        if (_dataElement.GetBitSize() == 1)
                        {
                            ArrayList ar = new ArrayList();
                            ar.Add("FALSE");
                            ar.Add("TRUE");
                            bool iValue;
                            // Anything bool.TryParse rejects is shown as FALSE.
                            bool.TryParse(_dataElement.Value, out iValue);
                            return new FixedChoiceCellTreeTableViewCellData((iValue) ? 1 : 0, ar);
                        }
                        else
                        {
                            // Wider elements get no bound apart from the long range itself.
                            long lMax = long.MaxValue;
                            long lMin = long.MinValue;
                            return new Range32CellTreeTableViewCellData(_dataElement.Value, lMin, lMax, true, RangeConverter);
                        }
                    }
                    else
                        return string.Empty;
                // Item rows show uiSize and element rows show the element's bit size.
                case COLUMN_LENGTH:
                    if (_node != null)
                        return _node.uiSize;
                    else if (_dataElement != null)
                        return _dataElement.GetBitSize();
                    else
                        return string.Empty;
                case COLUMN_CHECKABORT:
                    if (_node != null)
                        return _node.bAbortWhenError;
                    else
                        return string.Empty;
                case COLUMN_CHECKJUMP:
                    if (_node != null)
                        return _node.bJumpLineWhenError;
                    else
                        return string.Empty;
                case COLUMN_JUMPLINE:
                    if (_node != null)
                        return _node.uiJumpLine;
                    else
                        return string.Empty;
                case COLUMN_COMMENT:
                    if (_node != null)
                        return _node.sComment;
                    else
                        return string.Empty;
                default:
                    // Any index outside 0 to 8 is rejected.
                    throw new ArgumentOutOfRangeException("nColumnIndex");

            }
        }

        /// <summary>
        /// Turns text typed into an integer cell into a number using the IEC literal parser, so the
        /// range editor can check it against its bounds.
        /// </summary>
        private long RangeConverter(string stValue, bool bSigned)
        {
            _3S.ElreVia.Core.LanguageModel.IConverterFromIEC cfi = Evsatro.CYTATRO.AP.Deps.LanguageModelMgr.GetConverterFromIEC();
            try
            {
                object literalValue;
                _3S.ElreVia.Core.LanguageModel.TypeClass type;
                cfi.GetLiteralValue(stValue, out literalValue, out type);

                // Converts to Int32 or UInt32, so a literal outside the 32-bit range for the
                // requested signedness throws here even when the long bounds would allow it.
                if (bSigned)
                    return Convert.ToInt32(literalValue);
                else
                    return Convert.ToUInt32(literalValue);

            }
            catch (Exception)
            {
                // Every parse or conversion failure is reported with the same "value not allowed"
                // message; the original exception is dropped.
                throw new Exception(Evsatro.CYTATRO.Strings.Error_Value_not_allowed);
            }
        }

        /// <summary>
        /// Real counterpart of RangeConverter, used by the real range editor built in GetValue.
        /// </summary>
        private double RealRangeConverter(string stValue)
        {
            _3S.ElreVia.Core.LanguageModel.IConverterFromIEC cfi = Evsatro.CYTATRO.AP.Deps.LanguageModelMgr.GetConverterFromIEC();
            try
            {
                object literalValue;
                _3S.ElreVia.Core.LanguageModel.TypeClass type;
                cfi.GetLiteralValue(stValue, out literalValue, out type);

                return Convert.ToDouble(literalValue);

            }
            catch (Exception)
            {
                throw new Exception(Evsatro.CYTATRO.Strings.Error_Value_not_allowed);
            }
        }

        /// <summary>
        /// Child count comes only from the shared _children list, which the constructors and
        /// RemoveChild change.
        /// </summary>
        public override bool HasChildren
        {
            get
            {
                return (_children.Count > 0);
            }
        }

        public override int ChildCount
        {
            get
            {
                return _children.Count;
            }
        }

        /// <summary>
        /// Removes the node from this list only; the child keeps its reference to this node as
        /// parent.
        /// </summary>
        public virtual void RemoveChild(SDONode node)
        {
            _children.Remove(node);
        }

        /// <summary>
        /// Every successful write raises the model's change event for this node and column; a
        /// column that was not handled throws InvalidOperationException instead.
        /// </summary>
        public override void SetValue(int nColumnIndex, object value)
        {
            bool bOk = false;
            if (COLUMN_VALUE == nColumnIndex)
            {
                if (_node != null)
                {
                    if (_node.parameter != null && _node.parameter.SubElements.Contains(Evsatro.CYTATRO.ETCConstants.CAN_PARAMETER_SDO_VALUE))
                    {
                        IDataElement pde = _node.parameter.SubElements[Evsatro.CYTATRO.ETCConstants.CAN_PARAMETER_SDO_VALUE];
                        // Enumeration parameters get the selected enumeration value written back,
                        // and sValue is then copied from the parameter so both stay in step.
                        if (pde.IsEnumeration && pde is IEnumerationDataElement)
                        {
                            FixedChoiceCellTreeTableViewCellData ce = (FixedChoiceCellTreeTableViewCellData)value;
                            IEnumerationDataElement enumDataElem = pde as IEnumerationDataElement;
                            int iNewSel = ce.Selection;
                            // A negative selection means nothing was chosen; bOk stays false and
                            // the value is written by the fallback below.
                            if (iNewSel >= 0)
                            {
                                pde.EnumerationValue = enumDataElem.EnumerationValues[iNewSel];
                                _node.sValue = pde.Value;
                                bOk = true;
                            }
                        }
                    }

                    // Fallback for items without an enumeration parameter: drop-down text is
                    // mapped back to its key, and any other value is stored as text.
                    if (!bOk)
                    {
                        if (typeof(FixedChoiceCellTreeTableViewCellData).IsAssignableFrom(value.GetType()))
                        {
                            // it's a DropList
                            FixedChoiceCellTreeTableViewCellData ce = (FixedChoiceCellTreeTableViewCellData)value;
                            string se = (string)ce.Items[ce.Selection];
                            // Looks up the key whose text matches the selected text; if no text
                            // matches, sValue is left unchanged.
                            foreach (DictionaryEntry entry in _node.htEnumTexts)
                            {
                                if ((string)entry.Value == se)
                                {
                                    _node.sValue = entry.Key.ToString();
                                }
                            }
                        }
                        else
                            _node.sValue = value.ToString();
                    }
                    // Set for every item row, so the value column of an item never reaches the
                    // read-only exception.
                    bOk = true;
                }
                else if (_dataElement != null && (_dataElement as IDataElement2).HasBaseType)
                {
                    // Stores "FALSE" or "TRUE" from the selected item, the same texts GetValue
                    // lists for one-bit elements.
                    if (_dataElement.GetBitSize() == 1)
                    {
                        // it's a DropList
                        FixedChoiceCellTreeTableViewCellData ce = (FixedChoiceCellTreeTableViewCellData)value;
                        _dataElement.Value = ce.Items[ce.Selection].ToString();
                        bOk = true;
                    }
                    else
                    {
                        _dataElement.Value = value.ToString();
                        bOk = true;
                    }
                }

            }

            // The next four columns write straight to the SDOITEM, so these cells are meant only
            // for item rows.
            if (COLUMN_COMMENT == nColumnIndex)
            {
                _node.sComment = value.ToString();
                bOk = true;
            }
            if (COLUMN_CHECKABORT == nColumnIndex)
            {
                _node.bAbortWhenError = (bool)value;
                bOk = true;
            }
            if (COLUMN_CHECKJUMP == nColumnIndex)
            {
                _node.bJumpLineWhenError = (bool)value;
                bOk = true;
            }
            if (COLUMN_JUMPLINE == nColumnIndex)
            {
                // The jump-line cell must hold a boxed uint; any other boxed type makes this cast
                // throw.
                _node.uiJumpLine = (uint)value;
                bOk = true;
            }
            if (bOk)
                _model.RaiseChanged(new TreeTableModelEventArgs((ITreeTableNode)this, nColumnIndex, (ITreeTableNode)this));
            else
                throw new InvalidOperationException("This cell is read-only.");
        }

        /// <summary>
        /// Returns -1 when the node is not a child of this node.
        /// </summary>
        public override int GetIndex(ITreeTableNode node)
        {
            return _children.IndexOf(node);
        }

        /// <summary>
        /// Swaps the order of two children in place; both indices must be valid and the child at
        /// nIndex1 must be an SDONode.
        /// </summary>
        public override void SwapChildren(int nIndex1, int nIndex2)
        {
            SDONode node = (SDONode)_children[nIndex1];
            _children[nIndex1] = _children[nIndex2];
            _children[nIndex2] = node;
        }

        /// <summary>
        /// An index past the end gives null rather than throwing; a negative index is not checked
        /// here.
        /// </summary>
        public override ITreeTableNode GetChild(int nIndex)
        {
            if (nIndex < _children.Count)
                return (ITreeTableNode)_children[nIndex];
            else
                return null;
        }

        /// <summary>
        /// Rows with children are never editable, so only leaf rows can change values.
        /// </summary>
        public override bool IsEditable(int nColumnIndex)
        {
            if (ReadOnly || (_children.Count > 0))
                return false;
            if (_node != null)
            {
                // Items marked for complete access keep the value cell locked.
                if (COLUMN_VALUE == nColumnIndex && !_node.bCompleteAccess)
                    return true;
                // The comment column is reported as not editable even though SetValue can store
                // it.
                if (COLUMN_COMMENT == nColumnIndex)
                    return false;
                if (COLUMN_CHECKABORT == nColumnIndex)
                    return true;
                if (COLUMN_CHECKJUMP == nColumnIndex)
                    return true;
                // The jump-line target can be edited only while jump-on-error is enabled for the
                // item.
                if (COLUMN_JUMPLINE == nColumnIndex && _node.bJumpLineWhenError)
                    return true;
            }

            // For data-element rows only the value cell can be edited.
            if (_dataElement != null && COLUMN_VALUE == nColumnIndex)
                return true;

            return false;
        }

        #endregion
    }
}
