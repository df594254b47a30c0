/*
 * Builds and edits a three-column tree table (name, value, comment) of device parameters.
 * GeneralParametersTable turns each visible ParameterItem into a row, either under a shared
 * SectionNode root row or at root level. Non-hidden sub-elements of the parameter's "Value"
 * element become child rows. TreeTableNode chooses cell data per row (fixed choice, real or
 * integer range) from the parameter's type. It writes edited values back through
 * ParameterHelper.SetParameter and the shared device editor, then saves and raises a change.
 * RealCellTreeTableViewCellData carries a real value with inclusive bounds and a text-to-double
 * converter used to validate and clamp input.
 */
using _3S.ElreVia.Controls.Controls;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using Evsatro.Utilities;
using System.Diagnostics.CodeAnalysis;
using Evsatro.Resources;

namespace Evsatro.Forms.ModulePages.GeneralParameters
{
    public class GeneralParametersTable : AbstractTreeTableModel
    {
        /// <summary>
        /// Used only to bracket row insertions with BeginUpdate/EndUpdate calls; each AddNode and
        /// AddNodeChild call pairs them on every path.
        /// </summary>
        private readonly TreeTableView _view;
        /// <summary>
        /// Handed to every TreeTableNode created here, which writes values through it and saves it
        /// after each edit.
        /// </summary>
        private readonly Editor _deviceEditor;
        
        public GeneralParametersTable(TreeTableView view, Editor deviceEditor)
        {
            _view = view;
            _deviceEditor = deviceEditor;
            // Column order here must match the ColumnName, ColumnValue and ColumnComment constants
            // (0, 1, 2) in TreeTableNode.
            UnderlyingModel.AddColumn(Strings.TreetableColumnName, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
            UnderlyingModel.AddColumn(Strings.TreetableColumnValue, HorizontalAlignment.Left, GenericCellTreeTableViewRenderer.Generic, CellTreeTableViewEditor.Silent, true);
            UnderlyingModel.AddColumn(Strings.TreetableColumnComment, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);
        }

        public void RaiseChanged(ParameterTreeNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            // A child row is looked up in its parent's list, where ArrayList.IndexOf gives -1 if
            // absent; a root row has no parent, so its position among the sentinel's children is
            // used.
            int index = node.Parent != null ? node.Parent.GetIndex(node) : UnderlyingModel.Sentinel.GetIndex(node);
            RaiseChanged(new TreeTableModelEventArgs(node, index, node));
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public void RemoveNode(ParameterTreeNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            // The index is taken before removal, because afterwards the node is no longer in the
            // list and later siblings have shifted down by one.
            int index = node.Parent != null ? node.Parent.GetIndex(node) : UnderlyingModel.Sentinel.GetIndex(node);
            if (node.Parent != null)
            {
                ParameterTreeNode parent = node.Parent;
                parent.RemoveChild(node);
                RaiseRemoved(new TreeTableModelEventArgs(parent, index, node));
            }
            else
            {
                // Root rows have no parent list to edit, so they are removed by position through
                // the underlying model.
                UnderlyingModel.RemoveRootNode(index);
            }
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public void Invalidate()
        {
            // With no root rows nothing is raised; otherwise the first root row is reported with a
            // null parent as the changed structure.
            if (UnderlyingModel.Sentinel.ChildCount > 0)
            {
                ITreeTableNode node = UnderlyingModel.Sentinel.GetChild(0);
                // A root row has no parent, so for these rows the sentinel index is used.
                int index = node.Parent != null ? node.Parent.GetIndex(node) : UnderlyingModel.Sentinel.GetIndex(node);
                RaiseStructureChanged(new TreeTableModelEventArgs(null, index, node));
            }
        }

        public void ClearAll()
        {
            UnderlyingModel.ClearRootNodes();
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public ParameterTreeNode AddNode(ParameterItem item, bool showSections)
        {
            ParameterTreeNode node = null;
            // Paired with the EndUpdate before the return, including when the parameter is hidden
            // and null is returned.
            _view.BeginUpdate();
            if (!ParameterHelper.IsHidden(item.Parameter))
            {
                if (item.Parameter.Section != null)
                {
                    SectionNode sectionNode = null;
                    // Linear search of root rows for a section row with an equal section, so all
                    // parameters of one section share one row; root rows that are not SectionNode
                    // are skipped by the cast.
                    if (UnderlyingModel.Sentinel.ChildCount > 0)
                    {
                        for (int i = 0; i < UnderlyingModel.Sentinel.ChildCount; i++)
                        {
                            SectionNode sNode = UnderlyingModel.Sentinel.GetChild(i) as SectionNode;
                            if (sNode != null && sNode.Section.Equals(item.Parameter.Section))
                            {
                                sectionNode = sNode;
                                break;
                            }
                        }
                    }

                    // A section node is created even when sections are hidden, but it is added to
                    // the model only when showSections is true.
                    if (sectionNode == null)
                    {
                        sectionNode = new SectionNode(null, item.Parameter.Section);
                        if (showSections)
                        {
                            UnderlyingModel.AddRootNode(sectionNode);
                        }
                    }

                    _view.BeginUpdate();

                    // The constructor appends the node to sectionNode.Children, so GetIndex finds
                    // it at the end: a section that already had 2 rows reports index 2.
                    node = new TreeTableNode(item, sectionNode, this, _deviceEditor);
                    RaiseInserted(new TreeTableModelEventArgs(sectionNode, sectionNode.GetIndex(node), node));

                    _view.EndUpdate();
                }

                // A root-level node is created only when the parameter has no section node shown
                // in the model; otherwise the node created under the section is returned.
                if (item.Parameter.Section == null || !showSections)
                {
                    // This constructor sets no parent, so the row's index is later resolved
                    // through the sentinel. When showSections is false, this row replaces the one
                    // built under the detached section as the return value.
                    node = new TreeTableNode(item, this, _deviceEditor);
                    UnderlyingModel.AddRootNode(node);
                }

                // A structured Value element gets one child row per non-hidden sub-element,
                // attached under whichever node is returned.
                if (item.Parameter != null && item.Parameter.SubElements.Contains("Value"))
                {
                    IDataElement valueChild = item.Parameter.SubElements["Value"];

                    if (valueChild.HasSubElements)
                    {
                        foreach (IDataElement subElem in valueChild.SubElements)
                        {
                            if (!ParameterHelper.IsHidden(subElem))
                            {
                                AddNodeChild(subElem, node, item.Parameter);
                            }
                        }
                    }
                }
            }

            _view.EndUpdate();
            return node;
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public void AddNodeChild(IDataElement dataElement, ParameterTreeNode parent, IParameter parameter)
        {
            _view.BeginUpdate();

            // The constructor dereferences parent.Children, so parent must not be null; the new
            // row is appended and reported at its final index.
            TreeTableNode node = new TreeTableNode(this, parent, dataElement, _deviceEditor, parameter);

            RaiseInserted(new TreeTableModelEventArgs(parent, parent.GetIndex(node), node));
            _view.EndUpdate();
        }        
    }

    /// <summary>
    /// Base row type holding a parent link and an ordered child list; by default it shows empty
    /// cells, is never editable and ignores SetValue.
    /// </summary>
    public class ParameterTreeNode : ITreeTableNode
    {
        /// <summary>
        /// Null for root rows; row lookups in the table model use this to choose between the parent
        /// list and the sentinel.
        /// </summary>
        ParameterTreeNode _parent;

        private readonly ArrayList _children = new ArrayList();

        /// <summary>
        /// Exposed so TreeTableNode constructors can append themselves to their parent directly.
        /// </summary>
        public ArrayList Children => _children;

        public ParameterTreeNode Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public virtual bool HasChildren => _children.Count > 0;

        public virtual int ChildCount => _children.Count;

        /// <summary>
        /// Through the interface the view sees the stored parent, or null for a root row.
        /// </summary>
        ITreeTableNode ITreeTableNode.Parent => _parent;

        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Hungarian notation is unnecessary.")]
        public virtual ITreeTableNode GetChild(int index)
        {
            // An index at or beyond the count yields null, while a negative index reaches the
            // ArrayList indexer, which throws ArgumentOutOfRangeException.
            if (index < _children.Count)
            {
                return (ITreeTableNode)_children[index];
            }

            return null;
        }

        public virtual int GetIndex(ITreeTableNode node)
        {
            // Returns -1 when the node is not a direct child.
            return _children.IndexOf(node);
        }

        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Hungarian notation is unnecessary.")]
        public virtual object GetValue(int columnIndex)
        {
            return string.Empty;
        }

        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Hungarian notation is unnecessary.")]
        public virtual bool IsEditable(int columnIndex)
        {
            return false;
        }

        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Hungarian notation is unnecessary.")]
        public virtual void SetValue(int columnIndex, object value)
        {
        }

        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Hungarian notation is unnecessary.")]

        public virtual void SwapChildren(int index1, int index2)
        {
            // The first element is cast to TreeTableNode, so swapping when a SectionNode sits at
            // index1 throws InvalidCastException.
            var tmp = (TreeTableNode)_children[index1];
            _children[index1] = _children[index2];
            _children[index2] = tmp;
        }

        public virtual void RemoveChild(ParameterTreeNode node)
        {
            // ArrayList.Remove drops the first matching entry and does nothing if the node is
            // absent; the removed node keeps its Parent reference.
            _children.Remove(node);
        }
    }

    /// <summary>
    /// Cell data for a REAL value: the displayed text plus inclusive bounds and a converter that
    /// turns user text into a double.
    /// </summary>
    public class RealCellTreeTableViewCellData : GenericCellTreeTableViewCellData
    {
        /// <summary>
        /// Implementations may throw on text they cannot parse; Validate and Trim let such
        /// exceptions propagate.
        /// </summary>
        public delegate double RealValueConverter(string value);

        private readonly double _min;
        private readonly double _max;
        private readonly string _value;
        private readonly RealValueConverter _converter;

        public RealCellTreeTableViewCellData(string value, double min, double max, RealValueConverter converter)
        {
            _converter = converter;
            if (_converter == null)
            {
                // A null converter falls back to IEC literal parsing.
                _converter = DefaultConverter;
            }

            _value = value;
            _min = min;
            _max = max;
        }

        /// <summary>
        /// Bounds span the whole double range, so Validate accepts any finite converted value.
        /// </summary>
        public RealCellTreeTableViewCellData(string value)
        {
            _converter = DefaultConverter;
            _value = value;
            _min = double.MinValue;
            _max = double.MaxValue;
        }

        public double Min => _min;

        public double Max => _max;

        public string Value => _value;

        public RealValueConverter Converter => _converter;

        public override GenericCellDataType Type => GenericCellDataType.Real;

        public bool Validate(string value)
        {
            // Inclusive check: with min 0 and max 10, "10" passes and "10.5" fails.
            var d = _converter(value);
            return d >= _min && d <= _max;
        }

        public string Trim(string value)
        {
            // Clamps to the bounds and returns invariant-culture text: with min 0 and max 10,
            // "12.5" becomes "10". The result is reformatted, so "5.0" comes back as "5".
            var d = _converter(value);

            if (d < _min)
            {
                d = _min;
            }
            else if (d > _max)
            {
                d = _max;
            }

            return d.ToString(CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            if (_value == null)
            {
                return string.Empty;
            }

            return _value;
        }

        public override int CompareTo(object obj)
        {
            // Ordinal comparison of displayed text, so "10" sorts before "9".
            return string.Compare(ToString(), obj == null ? null : obj.ToString(), StringComparison.Ordinal);
        }

        private double DefaultConverter(string value)
        {
            // Parses the text as an IEC literal through the language model converter, then
            // converts the parsed object to double.
            IConverterFromIEC converterFromIec = _3S.ElreVia.Core.SystemInstances.LanguageModelMgr.GetConverterFromIEC();

            try
            {
                object result = null;
                TypeClass valueTypeClass = default(TypeClass);
                converterFromIec.GetLiteralValue(value, ref result, ref valueTypeClass);
                return Convert.ToDouble(result, CultureInfo.InvariantCulture);
            }
            catch
            {
                throw new Exception("Value not allowed.");
            }
        }
    }

    /// <summary>
    /// Root row grouping the parameters of one section; it inherits empty cells and no editing.
    /// </summary>
    public class SectionNode : ParameterTreeNode
    {
        private readonly IParameterSection _section;

        public SectionNode(ParameterTreeNode parent, IParameterSection section)
        {
            _section = section;
            Parent = parent;
        }

        public IParameterSection Section => _section;
    }

    /// <summary>
    /// A row wraps either a ParameterItem (_node) or a sub-element of a parameter (_dataElement
    /// with its owning _parameter); the constructor used decides which fields are set.
    /// </summary>
    public class TreeTableNode : ParameterTreeNode
    {
        /// <summary>
        /// Must match the column order added in GeneralParametersTable's constructor.
        /// </summary>
        private const int ColumnName = 0;
        private const int ColumnValue = 1;
        private const int ColumnComment = 2;

        private readonly ParameterItem _node;
        private readonly GeneralParametersTable _model;
        private readonly IDataElement _dataElement;
        private readonly IParameter _parameter;

        private bool _readOnly;
        private readonly Editor _deviceEditor;

        /// <summary>
        /// Root-level row: no parent is set and it is added to no child list; the caller adds it to
        /// the model.
        /// </summary>
        public TreeTableNode(ParameterItem item, GeneralParametersTable model, Editor deviceEditor)
        {
            _node = item;
            _model = model;
            _deviceEditor = deviceEditor;
            _readOnly = item.ReadOnly;
        }

        /// <summary>
        /// Appends itself to the parent's child list, so parent must not be null.
        /// </summary>
        public TreeTableNode(ParameterItem item, ParameterTreeNode parent, GeneralParametersTable model, Editor deviceEditor)
        {
            _node = item;
            _model = model;
            Parent = parent;
            Parent.Children.Add(this);
            _deviceEditor = deviceEditor;
            _readOnly = item.ReadOnly;
        }

        /// <summary>
        /// Sub-element row: no ParameterItem, so _readOnly stays false and edits are written into
        /// _parameter at the element's identifier.
        /// </summary>
        public TreeTableNode(GeneralParametersTable model, ParameterTreeNode parent, IDataElement dataElement, Editor deviceEditor, IParameter parameter)
        {
            _model = model;
            Parent = parent;
            Parent.Children.Add(this);
            _dataElement = dataElement;
            _deviceEditor = deviceEditor;
            _parameter = parameter;
        }

        public ParameterItem Node => _node;

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Can be safely ignored")]
        public override object GetValue(int columnIndex)
        {
            switch (columnIndex)
            {
                case 0:
                    {
                        // The item name takes precedence; sub-element rows show the element's
                        // visible name.
                        if (_node != null)
                        {
                            return _node.Name;
                        }

                        if (_dataElement != null)
                        {
                            return _dataElement.VisibleName;
                        }

                        return string.Empty;
                    }

                case 1:
                    {
                        if (_node != null)
                        {
                            // Value cells are tried in order: enumeration Value element,
                            // structured Value element (empty, since its child rows carry the
                            // values), enumeration parameter, enum text table, REAL data type,
                            // then integer range.
                            if (_node.Parameter != null && _node.Parameter.SubElements.Contains("Value"))
                            {
                                IDataElement id = _node.Parameter.SubElements["Value"];

                                IEnumerationDataElement sEE = _node.Parameter.SubElements["Value"] as IEnumerationDataElement;
                                if (sEE != null)
                                {
                                    // The selection is the position reported by
                                    // GetValueEnumerationIndex within EnumerationValues.
                                    return new FixedChoiceCellTreeTableViewCellData(sEE.GetValueEnumerationIndex(), sEE.EnumerationValues);
                                }

                                if (id.HasSubElements)
                                {
                                    return string.Empty;
                                }
                            }
                            else if (_node.Parameter.IsEnumeration && _node.Parameter is IEnumerationDataElement)
                            {
                                var enumParam = _node.Parameter as IEnumerationDataElement;
                                return new FixedChoiceCellTreeTableViewCellData(enumParam.GetValueEnumerationIndex(), enumParam.EnumerationValues);
                            }

                            // The selection is the position of the key equal to the parsed value
                            // in the table's enumeration order, matching the order of Values
                            // passed as choices. Keys enumerating as 5, 7, 9 with Value "7" give
                            // index 1; a non-integer Value gives 0, and an unmatched one gives the
                            // entry count.
                            if (_node.HtEnumTexts != null && _node.HtEnumTexts.Count > 0)
                            {
                                int id;
                                int index = 0;
                                if (int.TryParse(_node.Value, out id))
                                {
                                    foreach (DictionaryEntry e in _node.HtEnumTexts)
                                    {
                                        if ((int)e.Key == id)
                                        {
                                            break;
                                        }

                                        index++;
                                    }
                                }

                                return new FixedChoiceCellTreeTableViewCellData(index, _node.HtEnumTexts.Values);
                            }

                            // A substring test, so any type name containing REAL, such as LREAL,
                            // gets an unbounded real cell.
                            if (_node.DataType.ToUpperInvariant().Contains("REAL"))
                            {
                                return new RealCellTreeTableViewCellData(_node.Value);
                            }

                            // Default bounds are the full long range; with no data type, Size
                            // gives the bit width. For Size 8: max = (1 << 8) - 1 = 255 and min =
                            // -(1 << 7) = -128, so the unsigned maximum and the signed minimum are
                            // combined.
                            var max = long.MaxValue;
                            var min = long.MinValue;
                            if (string.IsNullOrWhiteSpace(_node.DataType))
                            {
                                byte mult = (byte)_node.Size;
                                max = (1L << mult) - 1L;
                                min = -(1L << (mult - 1));
                            }

                            if (_node.Parameter != null && _node.Parameter.SubElements.Contains("Value"))
                            {
                                IDataElement valueChild = _node.Parameter.SubElements["Value"];

                                // A range-typed Value element supplies bounds; for a REAL base
                                // type an unparsable bound falls back to the matching double
                                // extreme.
                                if (valueChild.IsRangeType)
                                {
                                    if (valueChild.BaseType.ToUpperInvariant().Equals("REAL"))
                                    {
                                        double tmpMin;
                                        if (!double.TryParse(valueChild.MinValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tmpMin))
                                        {
                                            tmpMin = double.MinValue;
                                        }

                                        double tmpMax;
                                        if (!double.TryParse(valueChild.MaxValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tmpMax))
                                        {
                                            tmpMax = double.MaxValue;
                                        }
                                        return new RealCellTreeTableViewCellData(_node.Value, tmpMin, tmpMax,
                                            RealRangeConverter);
                                    }

                                    // long.TryParse sets its out value to 0 on failure, so an
                                    // unparsable bound becomes 0 rather than keeping the earlier
                                    // default.
                                    long.TryParse(valueChild.MinValue, out min);
                                    long.TryParse(valueChild.MaxValue, out max);
                                }
                            }

                            // The integer cell is created in signed mode with RangeConverter,
                            // which parses each entry.
                            return new Range32CellTreeTableViewCellData(_node.Value, min, max, true, RangeConverter);
                        }

                        if (_dataElement != null && (_dataElement as IDataElement2).HasBaseType)
                        {
                            // One-bit elements become a FALSE/TRUE choice. bool.TryParse ignores
                            // case, so "TRUE" selects 1, while "1" or other text falls back to 0
                            // (FALSE).
                            if (_dataElement.GetBitSize() == 1)
                            {
                                var coll = new ArrayList();
                                coll.Add("FALSE");
                                coll.Add("TRUE");
                                bool val;
                                if (bool.TryParse(_dataElement.Value, out val))
                                {
                                    return new FixedChoiceCellTreeTableViewCellData((val) ? 1 : 0, coll);
                                }

                                return new FixedChoiceCellTreeTableViewCellData(0, coll);
                            }

                            // Other sub-elements with a base type get an unbounded integer cell.
                            long max = long.MaxValue;
                            long min = long.MinValue;

                            return new Range32CellTreeTableViewCellData(_dataElement.Value, min, max, true, RangeConverter);
                        }

                        return string.Empty;
                    }

                case 2:
                    {
                        // Only parameter rows have a comment; sub-element rows show an empty cell.
                        if (_node != null)
                        {
                            return _node.Comment;
                        }

                        return string.Empty;
                    }
            }

            return string.Empty;
        }

        public override void SetValue(int columnIndex, object value)
        {
            // Only the value column is written; edits to other columns are ignored.
            if (ColumnValue == columnIndex)
            {
                bool change = false;
                // Null unless the editor passed fixed-choice data; the enumeration and one-bit
                // branches below require that type.
                var valueAsFixedCellData = value as FixedChoiceCellTreeTableViewCellData;

                if (_node != null && _node.Parameter != null)
                {
                    if (_node.Parameter.HasSubElements && _node.Parameter.SubElements.Contains("Value"))
                    {
                        IDataElement id = _node.Parameter.SubElements["Value"];

                        if (id.IsEnumeration && id is IEnumerationDataElement)
                        {
                            // For enumerations the selection index is written as invariant text,
                            // not the displayed choice text.
                            ParameterHelper.SetParameter(valueAsFixedCellData.Selection.ToString(CultureInfo.InvariantCulture), _deviceEditor, _node.Parameter, "Value");
                            change = true;
                        }
                        else
                        {
                            ParameterHelper.SetParameter(value.ToString(), _deviceEditor, _node.Parameter, "Value");
                            change = true;
                        }
                    }
                    else if (_node.Parameter.IsEnumeration && _node.Parameter is IEnumerationDataElement)
                    {
                        ParameterHelper.SetParameter(valueAsFixedCellData.Selection.ToString(CultureInfo.InvariantCulture), _deviceEditor, _node.Parameter);
                        change = true;
                    }
                    else
                    {
                        ParameterHelper.SetParameter(value.ToString(), _deviceEditor, _node.Parameter);
                        change = true;
                    }
                }

                // Sub-element rows write into the owning parameter's Value at this element's
                // identifier.
                if (_dataElement != null && _parameter != null && (_dataElement as IDataElement2).HasBaseType)
                {
                    if (_dataElement.GetBitSize() == 1)
                    {
                        // For one-bit elements the chosen item's text, "FALSE" or "TRUE", is
                        // written rather than its index.
                        ParameterHelper.SetParameter(valueAsFixedCellData.Items[valueAsFixedCellData.Selection].ToString(), _deviceEditor, _parameter, "Value", _dataElement.Identifier);
                        change = true;
                    }
                    else
                    {
                        ParameterHelper.SetParameter(value.ToString(), _deviceEditor, _parameter, "Value", _dataElement.Identifier);
                        change = true;
                    }
                }

                // Any successful write saves the editor and reports this row changed, passing the
                // column index as the event index.
                if (change)
                {
                    _deviceEditor.Save(true);
                    _model.RaiseChanged(new TreeTableModelEventArgs(this, columnIndex, this));
                }
                else
                {
                    // Reached when the row has neither a parameter nor a sub-element with a base
                    // type and an owning parameter.
                    VeltebexMessageBox.ShowError("This cell is read-only.");
                }
            }
        }

        public override bool IsEditable(int columnIndex)
        {
            // Read-only rows and rows with child rows are never editable, since a structured value
            // is edited through its children.
            if (ReadOnly || Children.Count > 0)
            {
                return false;
            }

            if (_node != null)
            {
                switch (columnIndex)
                {
                    case ColumnName:
                        return false;

                    case ColumnValue:
                        // For parameter rows only the value column can be edited, and only when
                        // CompleteAccess is false.
                        return !_node.CompleteAccess;

                    case ColumnComment:
                        return false;
                }
            }
            else if (_dataElement != null)
            {
                // Sub-element rows allow editing of the value column alone.
                if (ColumnValue == columnIndex)
                {
                    return true;
                }
            }

            return false;
        }

        private long RangeConverter(string value, bool signed)
        {
            // Parses the text as an IEC literal, then narrows it to Int32 when signed or UInt32
            // otherwise.
            IConverterFromIEC converterFromIec = _3S.ElreVia.Core.SystemInstances.LanguageModelMgr.GetConverterFromIEC();

            try
            {
                object result = null;
                TypeClass valueTypeClass = default(TypeClass);
                converterFromIec.GetLiteralValue(value, ref result, ref valueTypeClass);

                // Convert throws outside those ranges, so a signed literal such as 3000000000
                // fails even though the long bounds allow it.
                return signed ? (long)Convert.ToInt32(result, CultureInfo.InvariantCulture) : Convert.ToUInt32(result, CultureInfo.InvariantCulture);
            }
            catch
            {
                // Every failure is replaced by a plain Exception with a fixed message.
                throw new Exception("Value not allowed");
            }
        }

        private double RealRangeConverter(string value)
        {
            // Same IEC parsing path as DefaultConverter, used for range-typed REAL cells together
            // with their parsed bounds.
            IConverterFromIEC converterFromIec = _3S.ElreVia.Core.SystemInstances.LanguageModelMgr.GetConverterFromIEC();

            try
            {
                object result = null;
                TypeClass valueTypeClass = default(TypeClass);
                converterFromIec.GetLiteralValue(value, ref result, ref valueTypeClass);

                return Convert.ToDouble(result, CultureInfo.InvariantCulture);
            }
            catch
            {
                throw new Exception("Value not allowed");
            }
        }
    }
}
