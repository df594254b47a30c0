namespace _3S.ElreVia.Ethercat
{
    using System;
    using System.Collections;
    using _3S.ElreVia.Controls.Controls;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.Utilities;
    using System.Windows.Forms;
    using System.Drawing;
    using _3S.ElreVia.Core.LanguageModel;
    using Evsatro.CYTATRO;

    #region MyLabelTreeTableViewRenderer

    /// <summary>
    /// Used to render string cells in a dc configuration tree
    /// </summary>
    internal class MyLabelTreeTableViewRenderer : LabelTreeTableViewRenderer
    {
        /// <summary>
        /// The standard string renderer
        /// </summary>
        private static ITreeTableViewRenderer s_normalString = new MyLabelTreeTableViewRenderer(false);

        /// <summary>
        /// Initializes an instance
        /// </summary>
        /// <param name="bPathEllipses">Whether to use ellipses notation  when the path is too long </param>
        public MyLabelTreeTableViewRenderer(bool bPathEllipses)
            : base(bPathEllipses)
        {
        }

        /// <summary>
        /// Get a foreground brush for this cell
        /// </summary>
        /// <param name="node">The tree node that the cell represents</param>
        /// <param name="nColumnIndex">The column containing the cell</param>
        /// <returns>Returns a brush</returns>
        /// <remarks>
        /// You must dispose of thsi brush after use
        /// </remarks>
        protected override Brush GetForeColorBrush(TreeTableViewNode node, int nColumnIndex)
        {
            SDONode sdoNode = node.View.GetModelNode(node) as SDONode;
            if (sdoNode != null && sdoNode.ReadOnly)
            {
                // Read-only parameters get a much lighter version of the view's foreground colour,
                // which greys out their text. The caller disposes the brush.
                return new SolidBrush(ControlPaint.LightLight(node.View.ForeColor));
            }
            else
            {
                return base.GetForeColorBrush(node, nColumnIndex);
            }
        }

        /// <summary>
        /// The standard for a string
        /// </summary>
        public static ITreeTableViewRenderer NormalString
        {
            get { return s_normalString; }
        }
    }

    #endregion // MyLabelTreeTableViewRenderer


    #region MyCheckBoxTreeTableViewRenderer

    /// <summary>
    /// Static class responsible for rendering a cell
    /// containing a CheckBox.
    /// </summary>
    internal class MyCheckBoxTreeTableViewRenderer : CheckBoxTreeTableViewRenderer
    {
        /// <summary>
        /// Renders a boolean value as a checkbox
        /// </summary>
        /// <param name="node">The tree node that the cell represents</param>
        /// <param name="nColumnIndex">The column containing the cell</param>
        /// <param name="g">The graphics context for drawing</param>
        public override void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if(node == null)
                throw new ArgumentNullException("node");

            object value = node.CellValues[nColumnIndex];
            Rectangle boundsAll = node.GetBounds(nColumnIndex, CellBoundsPortion.All);

            // Cells whose value is not a bool draw nothing at all.
            if (value is bool)
            {
                Image image = ((bool)value) ? s_checkedImage : s_uncheckedImage;				
                // The image is centred in the cell. For example, with a cell 40 wide and an image
                // 13 wide, the image starts 13 pixels in from the cell's left edge.
                g.DrawImageUnscaled(image, boundsAll.Left + (boundsAll.Width - image.Width) / 2, boundsAll.Top + (boundsAll.Height - image.Height) / 2, image.Width, image.Height);
				SDONode sdoNode = node.View.GetModelNode(node) as SDONode;
				// Read-only checkboxes are drawn normally and then covered with a semi-transparent
				// wash of the background colour. An alpha of 160 out of 255 leaves the box faintly
				// visible.
				if (sdoNode != null && sdoNode.ReadOnly)
				{
					using (Brush brush = new SolidBrush(Color.FromArgb(160, node.View.BackColor)))
					{
						g.FillRectangle(brush, boundsAll.Left + (boundsAll.Width - image.Width) / 2, boundsAll.Top + (boundsAll.Height - image.Height) / 2, image.Width, image.Height);
					}
				}
            }			
        }

        /// <summary>
        /// A ready-made renderer for CheckBox data
        /// </summary>
        public static ITreeTableViewRenderer CheckBox
        {
            get { return s_checkBox; }
        }

        /// <summary>
        /// These static fields are set up in declaration order, so both images are loaded before
        /// the shared renderer instance is created.
        /// </summary>
        private static Image s_checkedImage = ResourceHelper.LoadBitmap(typeof(TreeTableView), "PELTELOR.ElreVia.Controls.Controls.Checked.bmp", Point.Empty);		
		private static Image s_uncheckedImage = ResourceHelper.LoadBitmap(typeof(TreeTableView), "PELTELOR.ElreVia.Controls.Controls.Unchecked.bmp", Point.Empty);
        private static ITreeTableViewRenderer s_checkBox = new MyCheckBoxTreeTableViewRenderer();
    }

    #endregion // MyCheckBoxTreeTableViewRenderer

    #region RemoteDeviceSDOConfigModel

    /// <summary>
    /// This is the model for the tree that displays the values of the remote devices variables
    /// </summary>
    internal class RemoteDeviceSDOConfigModel : AbstractTreeTableModel
    {
        /// <summary>Initializes a new instance</summary>		
        public RemoteDeviceSDOConfigModel(TreeTableView view, bool bIsSercos)
        {
            m_isSercos = bIsSercos;
            this.m_view = view;
            UnderlyingModel.AddColumn(Evsatro.CYTATRO.Strings.TreetableColumnName, HorizontalAlignment.Left, MyLabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
            UnderlyingModel.AddColumn(Evsatro.CYTATRO.Strings.TreetableColumnValue, HorizontalAlignment.Left, GenericCellTreeTableViewRenderer.Generic, MyGenericCellTreeTableViewEditor.Silent, true);
            UnderlyingModel.AddColumn(Evsatro.CYTATRO.Strings.TreetableColumnComment, HorizontalAlignment.Left, MyLabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);			
        }

        /// <summary>Invalidates a node in the underlying model for the tree</summary>
        /// <param name="node">The node that should be invalidated</param>		
        public void RaiseChanged(SDONode node)
        {
	        if(node == null)
		        throw new ArgumentNullException("node");

	        // A node without a parent is a root, so its index is taken from the sentinel that
	        // holds the root nodes.
	        int nIndex = node.Parent != null ? node.Parent.GetIndex(node) : UnderlyingModel.Sentinel.GetIndex(node);
	        RaiseChanged(new TreeTableModelEventArgs(node, nIndex, node));
        }

        /// <summary>Removes a SDONode</summary>
        /// <param name="node">The node that should be removed</param>		
        public void RemoveNode(SDOTreeNode node)
        {
	        if(node == null)
		        throw new ArgumentNullException("node");

	        // The index has to be read before RemoveChild, because once the node is removed from
	        // the list its position can no longer be found.
	        int nIndex = node.Parent != null ? node.Parent.GetIndex(node) : UnderlyingModel.Sentinel.GetIndex(node);
	        if(node.Parent != null)
	        {
                SDOTreeNode parent = (SDOTreeNode)node.Parent;
                parent.RemoveChild(node);
                RaiseRemoved(new TreeTableModelEventArgs(parent, nIndex, node));
	        }
	        else
	        {
		        // Root nodes are removed through the underlying model, which raises its own
		        // notification, so no RaiseRemoved is sent for them.
		        UnderlyingModel.RemoveRootNode(nIndex);
	        }
        }

        /// <summary>Invalidates the underlying model</summary>		
        public void Invalidate()
        {
	        // With no roots there is nothing to anchor the event to, so an empty tree raises no
	        // structure change.
	        if (UnderlyingModel.Sentinel.ChildCount > 0)
	        {
		        ITreeTableNode firstNode = UnderlyingModel.Sentinel.GetChild(0);
		        int nIndex = firstNode.Parent != null ? firstNode.Parent.GetIndex(firstNode) : UnderlyingModel.Sentinel.GetIndex(firstNode);
		        // A null parent in the event marks the whole root level as changed, not one
		        // subtree.
		        RaiseStructureChanged(new TreeTableModelEventArgs(null, nIndex, firstNode));
	        }
        }

        //<summary> Clears the sentinel etc </summary>
        public void ClearAll()
        {
            UnderlyingModel.ClearRootNodes();
        }

        /// <summary>
        /// Adds a SDONode to the model.
        /// </summary>
        /// <param name="item">The SDONode to add</param>
        /// <returns>The new node</returns>
        public SDOTreeNode AddSDONode(SDOITEM item)
        {
            SDOTreeNode node = null;
            try
            {
                // BeginUpdate and EndUpdate are paired in try/finally, and the nested pairs below
                // rely on the view counting nested updates. The view repaints once, when the
                // outermost update ends.
                m_view.BeginUpdate();
                // Hidden parameters produce no node at all, and the method then returns null.
                // Callers must accept a null result.
                if (!CustomTagUtil.VerifyIsHidden(item.parameter))
                {
                    if (item.parameter.Section != null)
                    {
                        SectionNode sectionNode = null;
                        // Sections are matched by reference equality on the IParameterSection, so
                        // two section objects with the same name get two separate section nodes.
                        if (UnderlyingModel.Sentinel.ChildCount > 0)
                        {
                            for (int i = 0; i < UnderlyingModel.Sentinel.ChildCount; i++)
                            {
                                SDOTreeNode treeNode = UnderlyingModel.Sentinel.GetChild(i) as SDOTreeNode;
                                if ((treeNode is SectionNode) && ((treeNode as SectionNode).Section == item.parameter.Section))
                                {
                                    sectionNode = treeNode as SectionNode;
                                    break;
                                }
                            }
                        }
                        if (sectionNode == null)
                        {
                            // create section node
                            sectionNode = new SectionNode(null, item.parameter.Section);
                            // A section named "SDOs" is not added as a root here. Its parameter
                            // node is added as a root further down instead, so the section node
                            // exists only as the parent of that parameter node.
                            if (item.parameter.Section.Name != "SDOs")
                            {
                                UnderlyingModel.AddRootNode(sectionNode);
                            }
                        }

                        try
                        {
                            m_view.BeginUpdate();
                            node = new SDONode(item, sectionNode, this);
                            // The index is looked up after construction, so the SDONode
                            // constructor is expected to register itself in the parent's children.
                            // Otherwise GetIndex returns -1 for the inserted event.
                            RaiseInserted(new TreeTableModelEventArgs(sectionNode, sectionNode.GetIndex(node), node));
                        }
                        finally
                        {
                            m_view.EndUpdate();
                        }
                    }
                    else
                    {
                        node = new SDONode(item, this);
                        UnderlyingModel.AddRootNode(node);
                    }
                    // The null check on item.parameter comes after item.parameter has already been
                    // dereferenced above, so a null parameter fails earlier than this line.
                    if (item.parameter != null && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                    {
                        // A parameter with no section that still carries an SDO value element
                        // takes the else branch below.
                        if (item.parameter.Section != null && item.parameter.Section.Name == "SDOs")
                        {
                            // For the "SDOs" section the parameter node itself becomes a root, so
                            // its value sub-elements appear as its children rather than under a
                            // section header.
                            UnderlyingModel.AddRootNode(node);
                            IDataElement dataElement = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                            if (dataElement.HasSubElements)
                            {
                                foreach (IDataElement subElement in dataElement.SubElements)
                                {
                                    if (!CustomTagUtil.VerifyIsHidden(subElement))
                                    {
                                        AddSdoChild(subElement, node);
                                    }
                                }
                            }
                        }
                        else
                        {
                            IDataElement dataElement = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                            if (dataElement.HasSubElements)
                            {
                                foreach (IDataElement subElement in dataElement.SubElements)
                                {
                                    if (!CustomTagUtil.VerifyIsHidden(subElement))
                                    {
                                        AddSdoChild(subElement, node);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A parameter with no SDO value element is added as a root only while it
                        // has no children. If it was created under a section it is already
                        // reachable there, provided SDONode reports it through the section's
                        // children.
                        if (!node.HasChildren)
                        {
                            UnderlyingModel.AddRootNode(node);
                        }
                    }
                }
            }
            finally
            {
                m_view.EndUpdate();
            }
            return node;
        }

        public void AddSdoChild(IDataElement dataElement, SDOTreeNode parent)
        {
            try
            {
                m_view.BeginUpdate();
                // The node is expected to attach itself to the parent during construction, since
                // only then can GetIndex below find it.
                SDONode node = new SDONode(this, parent, dataElement);
                RaiseInserted(new TreeTableModelEventArgs(parent, parent.GetIndex(node), node));
            }
            finally
            {
                m_view.EndUpdate();
            }
        }

        /// <summary>
        /// Inserts a SDONode to the model
        /// </summary>
        /// <param name="iIndex">The index in the parent</param>
        /// <param name="item">The SDO item to insert</param>
        /// <param name="parent">The parent (null if root node)</param>		
        public void InsertSDONode(int iIndex, SDOITEM item, SDOTreeNode parent)
        {
            try
            {
                m_view.BeginUpdate();
                if (parent == null)
                {
                    SDONode node = new SDONode(item, this);
                    UnderlyingModel.InsertRootNode(iIndex, node);
                }
                else
                {
                    SDONode node = new SDONode(item, parent, this);
                    RaiseInserted(new TreeTableModelEventArgs(parent, parent.GetIndex(node), node));
                }
            }
            catch
            {
            }
            finally
            {
                m_view.EndUpdate();
            }
        }


        /// <summary>the treetableview that this model is used in</summary>
        public TreeTableView View
        {
            get { return this.m_view; }
        }

        /// <summary>The treetableview that this model is used in</summary>
        private TreeTableView m_view;
        private bool m_isSercos;

        public bool IsSercos { get { return m_isSercos; } }

    }

    #endregion

    #region MyGenericCellTreeTableViewEditor

    /// <summary>
    /// Edits a cell containing GenericCellTreeTableViewCellData
    /// </summary>
    /// <remarks>
    /// You must use either a member of the GenericCellTreeTableViewRenderer
    /// class as your renderer to use this object
    /// </remarks>
    public class MyGenericCellTreeTableViewEditor : ITreeTableViewEditor
    {
        /// <summary>
        /// Initializes an instance
        /// </summary>
        /// <param name="bSilent">
        /// When true the editor will silently truncate out-of-bounds
        /// values, if false it will display an error message
        /// </param>
        public MyGenericCellTreeTableViewEditor(bool bSilent)
        {
            _bSilent = bSilent;
        }

        /// <summary>
        /// Begins editing a cell
        /// </summary>
        /// <param name="node">The tree node that the cell represents</param>
        /// <param name="nColumnIndex">The column containing the cell</param>
        /// <param name="cImmediate">
        /// The character that started the edit (or '\0' if the
        /// operation was started by clicking or F2 etc)
        /// </param>
        /// <param name="bEditComplete">
        /// Can be used to create one-click editors, for example, a check box or
        /// a COM button.
        /// </param>
        /// <returns>Returns a new control to manipulate the cell</returns>
        /// <remarks>
        /// You are responsible for disposing of this control once editing
        /// is complete.
        ///
        /// The new control must be added to the TreeTableView's Controls
        /// collection and the user interface updated.  This is ready-made
        /// in the TextBox editor TextBoxTreeTableViewEditor.
        /// </remarks>
        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            if(node == null)
                throw new ArgumentNullException("node");

            TreeTableView view = node.View;
            if(view == null)
                throw new ArgumentException("The node is not associated with a view.");
            // Only generic cell data can be edited. Any other value is rejected with an exception
            // instead of being shown in an editor.
            GenericCellTreeTableViewCellData value = node.CellValues[nColumnIndex] as GenericCellTreeTableViewCellData;
            if(value == null)
                throw new ArgumentException("The node does not contain GenericCellTreeTableViewCellData.");

            if(value.Type == GenericCellDataType.FixedChoice)
            {
                FixedChoiceCellTreeTableViewCellData fixedChoice = value as FixedChoiceCellTreeTableViewCellData;
                if(fixedChoice != null)
                {
                    _ = view.Columns[nColumnIndex].TextAlign;

                    ComboBox comboBox = new ComboBox();
                    comboBox.BackColor = view.BackColor;
                    comboBox.Bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.EditorBounds);
                    comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    comboBox.Font = view.Font;
                    comboBox.ForeColor = view.ForeColor;
                    comboBox.IntegralHeight = true;
                    comboBox.Sorted = false;

                    foreach(object item in fixedChoice.Items)
                    {
                        comboBox.Items.Add(item.ToString());
                    }

                    // A selection outside the item list leaves the combo box with nothing
                    // selected, and AcceptEdit then returns index -1.
                    if (fixedChoice.Selection >= 0 && fixedChoice.Selection < comboBox.Items.Count)
                    {
                        comboBox.SelectedIndex = fixedChoice.Selection;
                    }					

                    comboBox.Tag = fixedChoice;
                    return comboBox;
                }
            }
            else if(value.Type == GenericCellDataType.Range32 || value.Type == GenericCellDataType.Real)
            {
                GenericCellTreeTableViewCellData data = value as GenericCellTreeTableViewCellData;
                if(data != null)
                {
                    HorizontalAlignment alignment = view.Columns[nColumnIndex].TextAlign;

                    TextBox textBox = new TextBox();
                    textBox.BackColor = view.BackColor;
                    textBox.BorderStyle = BorderStyle.FixedSingle;
                    textBox.Bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.EditorBounds);
                    textBox.Font = view.Font;
                    textBox.ForeColor = view.ForeColor;
                    // When the edit is started by typing, the typed character replaces the old
                    // value and the caret is placed after it. Otherwise the whole current value is
                    // selected so it can be overwritten.
                    textBox.Text = cImmediate == '\0' ? ConvertToString(data) : cImmediate.ToString();
                    textBox.TextAlign = alignment;
                    textBox.Tag = data;

                    if(cImmediate == '\0')
                    {
                        textBox.SelectAll();
                    }
                    else
                    {
                        textBox.Select(1, 0);
                    }
                    return textBox;
                }
            }
            // Other data types, or data whose runtime class does not match its Type, get no
            // editor.
            return null;
        }

        /// <summary>
        /// Ends editing a cell
        /// </summary>
        /// <param name="node">The tree node that the cell represents</param>
        /// <param name="control">
        /// The control you added to the TreeTableView.Controls collection
        /// from BeginEdit.
        /// </param>
        /// <returns>
        /// Returns a new cell value for the editing operation.  Can
        /// be null.  No validation is performed, it is your responsibilty
        /// to ensure that the value returned is legal for the cell you
        /// are editing.
        /// </returns>
        /// <remarks>
        /// You are responsible for removing the control from the view and
        /// updating the user interface.
        /// 
        /// The typical course of events is a mouse movement, user click,
        /// or press of the ESCAPE key will cancel an editing operation.
        /// 
        /// RUNTIME-EXCEPTIONS can be thrown to indicate failure.  This
        /// will place the tree in edit mode with the existing property.
        /// The exceptions message property should contain an accessible
        /// message as it is displayed in a message box.
        /// </remarks> 
        public object AcceptEdit(TreeTableViewNode node, Control control)
        {
            // The Tag was set in BeginEdit to the original cell data. It supplies the bounds,
            // choices and converter for the new value, because the control holds only the text.
            GenericCellTreeTableViewCellData originalCellData = (GenericCellTreeTableViewCellData) control.Tag;
            if(originalCellData.Type == GenericCellDataType.FixedChoice)
            {
                FixedChoiceCellTreeTableViewCellData fixedChoice = originalCellData as FixedChoiceCellTreeTableViewCellData;
                if(fixedChoice != null)
                {
                    // The new choice keeps the original item list. Only the selected index
                    // changes.
                    return new FixedChoiceCellTreeTableViewCellData(((ComboBox)control).SelectedIndex, fixedChoice.Items);
                }
            }
            else if(originalCellData.Type == GenericCellDataType.Range32)
            {
                Range32CellTreeTableViewCellData range = originalCellData as Range32CellTreeTableViewCellData;
                if(range != null)
                {
                    string result = ((TextBox)control).Text;
                    // Validate runs the converter, and text that cannot be parsed throws here even
                    // in silent mode. Only values that parse but fall out of range are clamped.
                    if(!range.Validate(result))
                    {
                        if(_bSilent == true)
                        {
                            result = range.Trim(result);
                        }
                        else
                        {
                            throw new Exception(Evsatro.CYTATRO.Strings.Error_Value_not_allowed);
                        }
                    }
                    // A new data object is returned rather than changing the original, and it
                    // carries over the original's bounds and converter.
                    return new Range32CellTreeTableViewCellData(result, range.Min, range.Max, range.Signed, range.Converter);
                }
            }
            else if(originalCellData.Type == GenericCellDataType.Real)
            {
                RealCellTreeTableViewCellData real = originalCellData as RealCellTreeTableViewCellData;
                if(real != null)
                {
                    string result = ((TextBox)control).Text;
                    if(!real.Validate(result))
                    {
                        if(_bSilent == true)
                        {
                            result = real.Trim(result);
                        }
                        else
                        {
                            throw new Exception(Evsatro.CYTATRO.Strings.Error_Value_not_allowed);
                        }
                    }
                    return new RealCellTreeTableViewCellData(result, real.Min, real.Max, real.Converter);
                }
            }
            return null;
        }

        /// <summary>
        /// Edits are not started by a single click.
        /// </summary>
        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            return false;
        }

        /// <summary>
        /// Converts a variety of editable values to a string that can be used
        /// for editing
        /// </summary>
        /// <param name="value">The data to be converted</param>
        /// <returns>Returns the data converted to a string, or an empty string if the value is not recognized</returns>
        protected string ConvertToString(object value)
        {
            GenericCellTreeTableViewCellData generic = value as GenericCellTreeTableViewCellData;
            if(generic == null)
                return string.Empty;

            return generic.ToString();
        }

        /// <summary>A silent editor, it just truncates values</summary>
        public static ITreeTableViewEditor Silent
        {
            get { return s_silent; }
        }

        /// <summary>A violent editor, it throws an exception</summary>
        public static ITreeTableViewEditor Prompt
        {
            get { return s_prompt; }
        }

        private static ITreeTableViewEditor s_silent = new MyGenericCellTreeTableViewEditor(true);
        private static ITreeTableViewEditor s_prompt = new MyGenericCellTreeTableViewEditor(false);

        private bool _bSilent;
    }

    #endregion

    #region RealCellTreeTableViewCellData

    /// <summary>
    /// Represents a real number that can be edited in a TreeTableView
    /// </summary>
    /// <seealso cref="MyGenericCellTreeTableViewEditor" />
    public class RealCellTreeTableViewCellData : GenericCellTreeTableViewCellData
    {
        /// <summary>
        /// Converts the string representation of an expression into its floating point value.
        /// The expression might be "1" or "23" but also "1.5" or "1,5".
        /// </summary>
        /// <param name="stValue">The string.</param>
        /// <returns>The value of stValue.</returns>
        /// <exception cref="System.ArgumentException">
        /// Thrown when the stValue cannot be interpreted as a number
        /// or is otherwise invalid for the converter.
        /// </exception>
        public delegate double RealValueConverter(string stValue);

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="stValue">The value</param>
        /// <param name="dMin">The minimum value</param>
        /// <param name="dMax">The maximum value</param>
        /// <param name="converter">The converter to be used</param>
        public RealCellTreeTableViewCellData(string stValue, double dMin, double dMax, RealValueConverter converter)
        {
            Initialize(stValue, dMin, dMax, converter);
        }

        /// <summary>
        /// Initializes a new instance with the full range of double values
        /// </summary>
        /// <param name="stValue">The value</param>
        public RealCellTreeTableViewCellData(string stValue)
        {
            // With no converter given, the default converter parses the text as an IEC literal.
            Initialize(stValue, double.MinValue, double.MaxValue, null);
        }

        /// <summary>
        /// Private helper function to reduce code copy-n-paste
        /// </summary>
        /// <param name="stValue">The value</param>
        /// <param name="dMin">The minimum value</param>
        /// <param name="dMax">The maximum value</param>
        /// <param name="converter">The converter to be used, or null for the default one</param>
        private void Initialize(string stValue, double dMin, double dMax, RealValueConverter converter)
        {
            _converter = converter;
            if (_converter == null)
            {
                _converter = new RealValueConverter(DefaultConverter);
            }
            _stValue = stValue;
            _dMin = dMin;
            _dMax = dMax;
        }

        /// <summary>
        /// Returns the data type of the cell renderer and editor
        /// </summary>
        public override GenericCellDataType Type
        {
            get { return GenericCellDataType.Real; }
        }

        /// <summary>
        /// Converts the value to a string
        /// </summary>
        /// <returns>The value as a string, or an empty string if there is no value</returns>
        public override string ToString()
        {
            try
            {
                // A null value makes ToString throw, and the catch turns that into an empty
                // string.
                return _stValue.ToString();
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// The Minimum value
        /// </summary>
        public double Min
        {
            get { return _dMin; }
        }

        /// <summary>
        /// The Maximum value
        /// </summary>
        public double Max
        {
            get { return _dMax; }
        }

        /// <summary>
        /// Checks if the given string is allowed as value for this class
        /// </summary>
        /// <param name="stValue">The value to make the validation</param>
        /// <returns>
        /// true if the content of the cell could be changed to
        /// the given value, false if not
        /// </returns>
        public bool Validate(string stValue)
        {
            double nValue = _converter(stValue);
            // The bounds are inclusive. For example, with a minimum of 0 and a maximum of 10, a
            // value of 10 passes.
            return nValue >= _dMin && nValue <= _dMax;
        }

        /// <summary>
        /// "Trims" the value to the Min. or Max. value if it exceeds them
        /// </summary>
        /// <param name="stValue">The value which has to be trimmed</param>
        /// <returns>The result string</returns>
        public string Trim(string stValue)
        {
            double nValue = _converter(stValue);
            // Values out of range are clamped to the nearest bound. For example, with bounds 0 to
            // 10, an input of 12.5 becomes "10".
            if (nValue < _dMin)
            {
                nValue = _dMin;
            }
            else if (nValue > _dMax)
            {
                nValue = _dMax;
            }
            // The clamped value is formatted with the current culture, so the decimal separator it
            // produces depends on the machine's settings.
            return nValue.ToString();
        }

        /// <summary>
        /// Returns the value as a string
        /// </summary>
        public string Value
        {
            get { return _stValue; }
        }

        /// <summary>
        /// Compares the string representation of this instance with that of another object
        /// </summary>
        /// <param name="obj">An object to compare with this instance</param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and the obj parameter
        /// </returns>
        public override int CompareTo(object obj)
        {
            // The comparison is on text, not on numeric value, so "10" sorts before "9".
            return ToString().CompareTo(obj.ToString());
        }

        /// <summary>
        /// Returns the converter.
        /// </summary>
        public RealValueConverter Converter
        {
            get
            {
                return _converter;
            }
        }

        /// <summary>
        /// Default implementation.
        /// </summary>
        /// <param name="stValue">Double value as string.</param>
        /// <returns>string stValue converted to a number as decimal point value.</returns>
        private double DefaultConverter(string stValue)
        {
            IConverterFromIEC converter = Evsatro.CYTATRO.AP.Deps.LanguageModelMgr.GetConverterFromIEC();
            try
            {
                object value;
                TypeClass typeClass;
                // The text is parsed as an IEC literal, and any parse or conversion failure is
                // reported as the localized not-allowed message.
                converter.GetLiteralValue(stValue, out value, out typeClass);
                return Convert.ToDouble(value);
            }
            catch
            {
                throw new Exception(Evsatro.CYTATRO.Strings.Error_Value_not_allowed);
            }
        }

        /// <summary>
        /// The value as a string
        /// </summary>
        private string _stValue;

        /// <summary>
        /// Contains the minimum value for the value
        /// </summary>
        private double _dMin;

        /// <summary>
        /// Contains the maximum value for the value
        /// </summary>
        private double _dMax;

        /// <summary>
        /// Gets the converter
        /// </summary>
        private RealValueConverter _converter;
    }

    #endregion

    #region SDOTreeNode

    /// <summary>
    /// base class for SDONode and SectionNode
    /// </summary>
    internal class SDOTreeNode : ITreeTableNode
    {
        /// <summary>Gets the parent node</summary>
        public ITreeTableNode Parent
        {
            get { return _parent; }
        }

        /// <summary>Gets the number of children</summary>
        public virtual int ChildCount
        {
            // The base class reports no children, even though it has a children list. Subclasses
            // that use the list have to override these members.
            get { return 0; }
        }

        /// <summary>Gets the indexed child</summary>
        /// <param name="nIndex">The index</param>
        /// <returns>The indexed node</returns>
        public virtual ITreeTableNode GetChild(int nIndex)
        {
            return null;
        }

        /// <summary>Gets the index of a node</summary>
        /// <param name="node">The child node to retrieve the index of</param>
        /// <returns>The index of the node</returns>
        public virtual int GetIndex(ITreeTableNode node)
        {
            return -1;
        }

        /// <summary>Gets the value of a column</summary>
        /// <param name="nColumnIndex">The index of the column to retrieve</param>
        /// <returns>The data value</returns>
        public virtual object GetValue(int nColumnIndex)
        {
            return null;
        }

        /// <summary>Returns whether the node has children</summary>
        public virtual bool HasChildren
        {
            get { return false; }
        }

        /// <summary>Gets whether a cell is editable</summary>
        /// <param name="nColumnIndex">The index of the column to check</param>
        /// <returns>Returns true iff the cell is editable</returns>
        public virtual bool IsEditable(int nColumnIndex)
        {
            return false;
        }

        /// <summary>Sets the value of a column</summary>
        /// <param name="nColumnIndex">The index of the column to retrieve</param>        
        /// <param name="value">The new data value</param>
        /// <remarks>
        /// Where possible, the cell editor should provide validation on the
        /// value being set.
        /// </remarks>
        public virtual void SetValue(int nColumnIndex, object value)
        {
        }

        /// <summary>Swaps the children at the specified indices</summary>
        /// <param name="nIndex1">The first child index</param>
        /// <param name="nIndex2">The second child index</param>
        public virtual void SwapChildren(int nIndex1, int nIndex2)
        {
        }

        /// <summary>Removes a child from the node</summary>
        /// <param name="node">The child node to remove</param>
        public void RemoveChild(SDOTreeNode node)
        {
            // Removing a node that is not in the list does nothing.
            _children.Remove(node);
        }

        /// <summary> This is an ArrayList that contains all children for this node.</summary>
        public ArrayList _children = new ArrayList();
        public SDOTreeNode _parent;
    }

    #endregion

    #region SectionNode

    /// <summary>
    /// Represents a section node in the real device model
    /// </summary>
    internal class SectionNode : SDOTreeNode
    {
        /// <summary> Contains the related parameter section </summary>
        private IParameterSection _section;

        /// <summary>Gets the parameter section of the node</summary>
        public IParameterSection Section
        {
            get { return _section; }
        }

        /// <summary>Initializes a new instance</summary>
        /// <param name="parent">The parent node (null if root node)</param>
        /// <param name="section">The parameter section associated with this node</param>		
        public SectionNode(SDOTreeNode parent, IParameterSection section)
        {
            _section = section;
            _parent = parent;
        }

        /// <summary>Gets the number of children</summary>
        public override int ChildCount
        {
            get { return _children.Count; }
        }

        /// <summary>Retrieves an indexed child node</summary>
        /// <param name="nIndex">The index of the child</param>
        /// <returns>The child node</returns>
        public override ITreeTableNode GetChild(int nIndex)
        {
            // Negative indices are not checked, so they throw from the ArrayList. Indices past the
            // end return null.
            if (nIndex < _children.Count)
                return (ITreeTableNode)_children[nIndex];
            else
                return null;
        }

        /// <summary>Gets the index of a node</summary>
        /// <param name="node">The child node to retrieve the index of</param>
        /// <returns>The index of the node</returns>
        public override int GetIndex(ITreeTableNode node)
        {
            return _children.IndexOf(node);
        }

        /// <summary>Gets the value of a column</summary>
        /// <param name="nColumnIndex">The index of the column to retrieve</param>
        /// <returns>The data value</returns>
        public override object GetValue(int nColumnIndex)
        {
            // Section rows show only their name, in the first column.
            if (nColumnIndex == 0)
            {
                return _section.Name;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>Returns whether the node has children</summary>
        public override bool HasChildren
        {
            get { return _children.Count > 0; }
        }

        /// <summary>Gets whether a cell is editable</summary>
        /// <param name="nColumnIndex">The index of the column to check</param>
        /// <returns>Returns true iff the cell is editable</returns>
        public override bool IsEditable(int nColumnIndex)
        {
            return false;
        }

        /// <summary>Sets the value of a column</summary>
        /// <param name="nColumnIndex">The index of the column</param>        
        /// <param name="value">The new data value</param>
        public override void SetValue(int nColumnIndex, object value)
        {
        }

        /// <summary>Swaps the children at the specified indices</summary>
        /// <param name="nIndex1">The first child index</param>
        /// <param name="nIndex2">The second child index</param>
        public override void SwapChildren(int nIndex1, int nIndex2)
        {
        }
    }
    #endregion
}
