/*
 * Displays the settings of one XY chart curve and routes user edits to a controller, following a
 * model/view split. The controller pushes state in through the public Show* methods and receives
 * changes through the ICurveControlViewListener set in Controller. Each Show* method raises
 * _fromController for its duration, so the change events it triggers are not sent back to the
 * controller as user edits. The line and bar colour panels are built in code and swapped into
 * _panelColor by chart type. The four variable editors exist only after
 * InitializeISVariableSelection has run for their position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.InputAssistant;
using PELTELOR.ElreVia.VisualElem.NVisualElem;
using PELTELOR.ElreVia.VisualElem.Trace;
using PELTELOR.ElreVia.VisualElem.Trace.Common;
using PELTELOR.ElreVia.VisualElem.XYChart;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualElem.XYChart.Curve
{
    public partial class CurveUserControl : UserControl, ICurveControlModelListener
    {
        /// <summary>
        /// Receives every user edit; each event handler checks it for null, so the control can run
        /// without a controller and simply reports nothing.
        /// </summary>
        ICurveControlViewListener _controlViewListener;
        /// <summary>
        /// Re-entrancy guard: true while a Show* method is writing to the controls, so handlers
        /// that fire from those writes skip the listener call. Each Show* method resets it in a
        /// finally block.
        /// </summary>
        bool _fromController;
        int _projectHandle;
        Guid _gdVisualization;
        Guid _gdApplication;

        #region IsVariableEditors
        /// <summary>
        /// Created lazily by InitializeISVariableSelection and null until then; ShowVariableName,
        /// OnKeyDown and the Update*Changed handlers rely on them.
        /// </summary>
        ISingleLineIECTextEditor10 _editorDataXVariable;
        ISingleLineIECTextEditor10 _editorDataYVariable;
        ISingleLineIECTextEditor10 _editorValueVariable;
        ISingleLineIECTextEditor10 _editorCurveVariable;
        #endregion
		
		#region Color Chart
        /// <summary>
        /// Created in code by the three-argument constructor and not by InitializeComponent, so at
        /// most one of them is placed inside _panelColor at a time (see ShowChartType).
        /// </summary>
        ChartLineParam _chartLineParam;
        ChartBarParam _chartBarParam;
		#endregion

        /// <summary>
        /// Chooses the icon ShowError uses, so TreatErrorsAsWarnings must be called before
        /// ShowError to take effect.
        /// </summary>
        bool _treatErrorsAsWarnings;

        /// <summary>
        /// Creates a new instance of the <see cref="CurveUserControl"/> class.
        /// </summary>
        public CurveUserControl()
        {
            // Builds only the designer controls; the chart parameter controls stay null, so most
            // Show* methods need the three-argument constructor instead.
            InitializeComponent();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CurveUserControl"/> class.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="gdApplication">The gd application.</param>
        /// <param name="gdVisualization">The gd visualization.</param>
        public CurveUserControl(int projectHandle, Guid gdApplication, Guid gdVisualization)
            : this()
        {
            _projectHandle = projectHandle;
            _gdApplication = gdApplication;
            _gdVisualization = gdVisualization;
			
            #region Color Chart
            // The line parameter control's events are wired to this class's handlers, so its edits
            // reach the controller through the same guarded path as the designer controls.
            _chartLineParam = new ChartLineParam();
            APEnvironment.DpiAdapter.AdaptControl(_chartLineParam);
            _chartLineParam.styleColorLine.SelectedColorChanged += new EventHandler(CmbStyleColorChanged);
            _chartLineParam.cmbLineType.SelectedIndexChanged += new EventHandler(CmbChartLineTypeChanged);
            _chartLineParam.cmbLineWidth.SelectedIndexChanged += new EventHandler(CmbChartLineWidthChanged);
            _chartLineParam.cmbLineStyle.SelectedIndexChanged += new EventHandler(CmbChartLineStyleChanged);
            _chartLineParam.cmbPointType.SelectedIndexChanged += new EventHandler(CmbChartPointTypeChanged);
            _chartLineParam.cbxLineColor.CheckedChanged += new EventHandler(CbxUseColorChanged);

            _chartBarParam = new ChartBarParam();
            // Both parameter controls are passed to the DPI adapter because InitializeComponent
            // does not create them.
            APEnvironment.DpiAdapter.AdaptControl(_chartBarParam);
            _chartBarParam.styleColorMain.SelectedColorChanged += new EventHandler(CmbStyleColorChanged);
            _chartBarParam.styleColorAlternate.SelectedColorChanged += new EventHandler(CmbStyleColorChanged);
            _chartBarParam.styleColorBorder.SelectedColorChanged += new EventHandler(CmbStyleColorChanged);
            _chartBarParam.cmbType.SelectedIndexChanged += new EventHandler(CmbChartBarTypeChanged);


            // Each style colour picker takes its tooltip text from the ToolTip component that owns
            // it, so the text set in the designer resources is also shown through the picker's own
            // ToolTip property.
            _chartLineParam.styleColorLine.ToolTip = _chartLineParam.tt.GetToolTip(_chartLineParam.styleColorLine);
            _chartBarParam.styleColorMain.ToolTip = _chartBarParam.tt.GetToolTip(_chartBarParam.styleColorMain);
            _chartBarParam.styleColorAlternate.ToolTip = _chartBarParam.tt.GetToolTip(_chartBarParam.styleColorAlternate);
            _chartBarParam.styleColorBorder.ToolTip = _chartBarParam.tt.GetToolTip(_chartBarParam.styleColorBorder);
            _styleColorRefCurve.ToolTip = _tt.GetToolTip(_styleColorRefCurve);
            #endregion
			
			// The chart parameter controls are disposed in OnDisposed, because the one not
			// currently in _panelColor is outside the control tree.
			Disposed += new EventHandler(OnDisposed);
		}

		/// <summary>
		/// Exposes the listener to the same assembly only; it can be replaced at any time and may
		/// be left null.
		/// </summary>
		internal ICurveControlViewListener Controller
		{
			get { return _controlViewListener; }
			set { _controlViewListener = value; }
		}

        /// <summary>
        /// Creates the IEC text editor for one variable position inside its panel, once only: a
        /// later call for the same position leaves the existing editor and ignores the new
        /// categories and callback. The editor's change event is routed to the matching
        /// Update*Changed handler. Its F2 key goes to OnKeyDown, and the panel's designer tooltip
        /// is copied onto the editor.
        /// </summary>
        public void InitializeISVariableSelection(ECvControlPosition varType, IInputAssistantCategory[] inputAssistantCategories, IntelliSenseItemsCallback callback)
        {
            switch (varType)
            {
                case ECvControlPosition.DataXVariable:
                    if (_editorDataXVariable == null)
                    {
                        _editorDataXVariable = Common.Common.CreateIECEditor(_panelDataXVariable, new EventHandler(UpdateDataXVariableChanged), true, inputAssistantCategories, callback);
                        _editorDataXVariable.KeyDown += new KeyEventHandler(OnKeyDown);
                        _editorDataXVariable.ToolTip = _tt.GetToolTip(_panelDataXVariable);
                    }
                    break;

                case ECvControlPosition.DataYVariable:
                    if (_editorDataYVariable == null)
                    {
                        _editorDataYVariable = Common.Common.CreateIECEditor(_panelDataYVariable, new EventHandler(UpdateDataYVariableChanged), true, inputAssistantCategories, callback);
                        _editorDataYVariable.KeyDown += new KeyEventHandler(OnKeyDown);
                        _editorDataYVariable.ToolTip = _tt.GetToolTip(_panelDataYVariable);
                    }
                    break;

                case ECvControlPosition.CursorVariable:
                    if (_editorValueVariable == null)
                    {
                        _editorValueVariable = Common.Common.CreateIECEditor(_panelValueVariable, new EventHandler(UpdateValueVariableChanged), true, inputAssistantCategories, callback);
                        _editorValueVariable.KeyDown += new KeyEventHandler(OnKeyDown);
                        _editorValueVariable.ToolTip = _tt.GetToolTip(_panelValueVariable);
                    }
                    break;

                case ECvControlPosition.CurveVariable:
                    if (_editorCurveVariable == null)
                    {
                        _editorCurveVariable = Common.Common.CreateIECEditor(_panelCurveVar, new EventHandler(UpdateCurveVariableChanged), true, inputAssistantCategories, callback);
                        _editorCurveVariable.KeyDown += new KeyEventHandler(OnKeyDown);
                        _editorCurveVariable.ToolTip = _tt.GetToolTip(_panelCurveVar);
                    }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the axis list with the "not assigned" entry always at index 0, followed by one
        /// entry per axis name. A null collection leaves only that first entry, and ShowAxisToUse
        /// falls back to it when a name is not found.
        /// </summary>
        public void ShowAvailAxes(ICollection<IAxisAvailable> availAxes)
        {
            _cmbAxisToUse.Items.Clear();
            _cmbAxisToUse.Items.Add(Resources.NotAssigned);
            if (availAxes != null)
            {
				foreach (IAxisAvailable axis in availAxes)
                    _cmbAxisToUse.Items.Add(axis.AxisName);
            }
        }

        /// <summary>
        /// Rebuilds the reference curve list with an empty entry at index 0 meaning no reference
        /// curve. ShowRefCurveToUse treats index 0 as "none" and hides the colour controls.
        /// </summary>
        public void ShowAvailCurves(ICollection<ICurveAvailable> availCurves)
        {
            _cmbRefCurveToUse.Items.Clear();
            _cmbRefCurveToUse.Items.Add(String.Empty);
            if (availCurves != null)
            {
				foreach (ICurveAvailable curve in availCurves)
                    _cmbRefCurveToUse.Items.Add(curve.CurveName);
            }
        }

        /// <summary>
        /// Gives the same colour list to all five style colour pickers, two line/bar sets and the
        /// reference curve, with the guard raised so any selection changes it causes are not
        /// reported.
        /// </summary>
        public void ShowStyleColors(ICollection<IVisualizationStyleEntry> styleColors)
        {
            _fromController = true;
            try
            {
                _chartLineParam.styleColorLine.SetStyleColors(styleColors);
                _chartBarParam.styleColorMain.SetStyleColors(styleColors);
                _chartBarParam.styleColorAlternate.SetStyleColors(styleColors);
                _chartBarParam.styleColorBorder.SetStyleColors(styleColors);
                _styleColorRefCurve.SetStyleColors(styleColors);
            }
            finally
            {
                _fromController = false;
            }
        }

        /// <summary>
        /// Fills the line type combo with one icon item per type, skipping types that have no
        /// localized name or no icon. ShowLineType and CmbChartLineTypeChanged use the combo index
        /// as the enum value, so this must give an unbroken list in enum order.
        /// </summary>
        public void ShowLineTypes(ICollection<EXYCurveLineType> lineTypes)
        {
            _fromController = true;
            try
            {
                _chartLineParam.cmbLineType.Items.Clear();
                foreach (EXYCurveLineType lineType in lineTypes)
                {
                    string sName = Common.Common.GetLocalizedName(lineType);
                    if (String.IsNullOrEmpty(sName) == false)
                    {
                        Icon icon = Common.Common.GetIcon(lineType);
                        if (icon != null)
                        {
                            IconComboBoxItem item = new IconComboBoxItem(sName, icon, lineType);
                            _chartLineParam.cmbLineType.Items.Add(item);
                        }
                    }
                }
            }
            finally
            {
                _fromController = false;
            }
        }

        public void ShowLineStyles(ICollection<EPenStyle> lineStyles)
        {
            _fromController = true;
            try
            {
                ShowLineStylesInComboBox(lineStyles, _chartLineParam.cmbLineStyle);
            }
            finally
            {
                _fromController = false;
            }
        }

        /// <summary>
        /// Shared filler for pen style combos: adds an icon item per style that has both a
        /// localized name and an icon. The selection code treats the resulting combo index as the
        /// EPenStyle value.
        /// </summary>
        void ShowLineStylesInComboBox(ICollection<EPenStyle> lineStyles, IconComboBox combo)
        {
            combo.Items.Clear();
            foreach (EPenStyle lineStyle in lineStyles)
            {
                string sName = PELTELOR.ElreVia.VisualElem.Trace.Common.Utils.GetLocalizedName(lineStyle);
                if (String.IsNullOrEmpty(sName) == false)
                {
                    Icon icon = PELTELOR.ElreVia.VisualElem.Trace.Common.Utils.GetIcon(lineStyle);
                    if (icon != null)
                    {
                        IconComboBoxItem item = new IconComboBoxItem(sName, icon, lineStyle);
                        combo.Items.Add(item);
                    }
                }
            }
        }

        public void ShowPointTypes(ICollection<EXYPointType> pointTypes)
        {
            _fromController = true;
            try
            {
                ShowPointTypesInComboBox(pointTypes, _chartLineParam.cmbPointType);
            }
            finally
            {
                _fromController = false;
            }
        }

        /// <summary>
        /// Same pattern for point types. ShowPointType and CmbChartPointTypeChanged treat the combo
        /// index as the EXYPointType value.
        /// </summary>
        void ShowPointTypesInComboBox(ICollection<EXYPointType> pointTypes, IconComboBox combo)
        {
            combo.Items.Clear();
            foreach (EXYPointType pointType in pointTypes)
            {
                string sName = Common.Common.GetLocalizedName(pointType);
                if (String.IsNullOrEmpty(sName) == false)
                {
                    Icon icon = Common.Common.GetIcon(pointType);
                    if (icon != null)
                    {
                        IconComboBoxItem item = new IconComboBoxItem(sName, icon, pointType);
                        combo.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Each width is shown as its number, and a width without an icon is skipped. ShowLineWidth
        /// selects by index equal to the width value, so for example width 3 selects the fourth
        /// item; the list is expected to start at 0 without gaps.
        /// </summary>
        public void ShowLineWidths(ICollection<Byte> lineWidths)
        {
            _fromController = true;
            try
            {
                _chartLineParam.cmbLineWidth.Items.Clear();

                foreach (Byte lineWidth in lineWidths)
                {
                    string sName = lineWidth.ToString();
                    if (!String.IsNullOrEmpty(sName))
                    {
                        Icon icon = PELTELOR.ElreVia.VisualElem.Trace.Common.Utils.GetIcon(lineWidth);
                        if (icon != null)
                        {
                            IconComboBoxItem item = new IconComboBoxItem(sName, icon, lineWidth);
                            _chartLineParam.cmbLineWidth.Items.Add(item);
                        }
                    }
                }
            }
            finally
            {
                _fromController = false;
            }
        }

        /// <summary>
        /// Finds the first item whose trimmed text equals axisToUse, ignoring case, and selects it.
        /// For example "Axis1" matches an item "AXIS1 ". If nothing matches, index stays 0 and the
        /// "not assigned" entry is selected.
        /// </summary>
        public void ShowAxisToUse(string axisToUse)
		{
			_fromController = true;
			try
			{
				int index = 0;
				int posInIndex = 0;
				foreach (Object axis in _cmbAxisToUse.Items)
				{
					if (0 == String.Compare(axisToUse, axis.ToString().Trim(), true))
					{
						index = posInIndex;
						break;
					}
					posInIndex++;
				}
				_cmbAxisToUse.SelectedIndex = index;
			}
			finally
			{
				_fromController = false;
			}
		}

        /// <summary>
        /// Writes the variable name into the editor for the position, which requires that
        /// InitializeISVariableSelection has already created it. Only the X and Y positions also
        /// get an element combo and label. An empty elements list hides both. Otherwise the combo
        /// is refilled with the string entries and the one equal to elementSelected
        /// (case-sensitive) is selected, defaulting to index 0.
        /// </summary>
        public void ShowVariableName(string variableName, ArrayList elements, string elementSelected, ECvControlPosition position)
		{
			_fromController = true;
            try
            {
                ComboBox combo = null;
                Label label = null;
                int selectedIndex = 0;
                switch (position)
                {
                    case ECvControlPosition.DataXVariable:
                        _editorDataXVariable.Text = variableName;
                        combo = _cmbXElement;
                        label = _lbXElement;
                        break;

                    case ECvControlPosition.DataYVariable:
                        _editorDataYVariable.Text = variableName;
                        combo = _cmbYElement;
                        label = _lbYElement;
                        break;

                    case ECvControlPosition.CursorVariable:
                        _editorValueVariable.Text = variableName;
                        break;

                    case ECvControlPosition.CurveVariable:
                        _editorCurveVariable.Text = variableName;
                        break;
                }
				
				if (combo != null && label != null)
				{
					if (elements.Count != 0)
					{
						label.Visible = true;
						combo.Visible = true;

						combo.Items.Clear();
						for (int i = 0; i < elements.Count; ++i)
						{
							string sElement = elements[i] as string;
							if (sElement != null)
							{
								combo.Items.Add(sElement);
								if (sElement == elementSelected)
									selectedIndex = i;
							}
						}
					}
					else
					{
						label.Visible = false;
						combo.Visible = false;
					}
					
					// The combo is cleared only when elements is non-empty, so with an empty list
					// the old items stay and the old selection is reset to the first of them while
					// hidden.
					if (combo.Items.Count != 0)
						combo.SelectedIndex = selectedIndex;
				}
			}
			finally
			{
				_fromController = false;
			}
		}

        /// <summary>
        /// Selects the chart type by its enum value as combo index. The designer fills this combo
        /// with two items. The finally block then reads the index back from the combo and shows the
        /// matching parameter control in _panelColor: line parameters for Line, bar parameters for
        /// Bar, and a hidden panel otherwise.
        /// </summary>
        public void ShowChartType(EXYCurveChartType chartType)
		{
			_fromController = true;
            try
            {
                int iIndex = (int)chartType;
                _cmbChart.SelectedIndex = iIndex;
            }
            finally
            {
                // Layout is suspended while the colour panel's child is replaced, so the panel is
                // laid out once after the swap rather than after each change.
                this.SuspendLayout();
                try
                {
                    UserControl chartColorParam = null;
                    chartType = (EXYCurveChartType)_cmbChart.SelectedIndex;
                    switch (chartType)
                    {
                        case EXYCurveChartType.Line:
                            chartColorParam = _chartLineParam;
                            break;
                        case EXYCurveChartType.Bar:
                            chartColorParam = _chartBarParam;
                            break;
                        case EXYCurveChartType.NONE:
                            break;
                    }
                    if (chartColorParam != null)
                    {
                        _panelColor.Controls.Clear();
                        _panelColor.Controls.Add(chartColorParam);
                        _panelColor.Visible = true;
                    }
                    else
                        _panelColor.Visible = false;
                }
                finally
                {
                    this.ResumeLayout();
                }
                _fromController = false;
            }
        }

        /// <summary>
        /// Sets or clears the message on the control for the position; an empty message normally
        /// removes the icon. The icon is a warning or an error depending on _treatErrorsAsWarnings
        /// at the time of the call. Positions not listed, and None, change nothing.
        /// </summary>
        public void ShowError(ECvControlPosition controlPosition, string stErrorMsg)
        {
            _errorProvider.Icon = _treatErrorsAsWarnings ? Resources.CheckWarning : Resources.Error;
            switch (controlPosition)
            {
                case ECvControlPosition.AxisToUse:
                    _errorProvider.SetError(_cmbAxisToUse, stErrorMsg);
                    _errorProvider.SetIconAlignment(_cmbAxisToUse, ErrorIconAlignment.MiddleLeft);
                    break;
                case ECvControlPosition.DataXVariable:
                    _errorProvider.SetError(_panelDataXVariable, stErrorMsg);
                    _errorProvider.SetIconAlignment(_panelDataXVariable, ErrorIconAlignment.MiddleLeft);
                    break;
                case ECvControlPosition.DataYVariable:
                    _errorProvider.SetError(_panelDataYVariable, stErrorMsg);
                    _errorProvider.SetIconAlignment(_panelDataYVariable, ErrorIconAlignment.MiddleLeft);
                    break;
                case ECvControlPosition.CursorVariable:
                    _errorProvider.SetError(_panelValueVariable, stErrorMsg);
                    _errorProvider.SetIconAlignment(_panelValueVariable, ErrorIconAlignment.MiddleLeft);
                    break;
                case ECvControlPosition.CurveVariable:
                    _errorProvider.SetError(_panelCurveVar, stErrorMsg);
                    _errorProvider.SetIconAlignment(_panelCurveVar, ErrorIconAlignment.MiddleLeft);

                    // The message is repeated on the group box that contains the editor, placed at
                    // its top left with negative padding. The designer starts this group
                    // collapsed, so the icon can still be seen there when the inner control is not
                    // shown.
                    _errorProvider.SetError(_expandableVar, stErrorMsg);
                    _errorProvider.SetIconAlignment(_expandableVar, ErrorIconAlignment.TopLeft);
                    _errorProvider.SetIconPadding(_expandableVar, -20);
                    break;
                case ECvControlPosition.RefCurveToUse:
                    _errorProvider.SetError(_cmbRefCurveToUse, stErrorMsg);
                    _errorProvider.SetIconAlignment(_cmbRefCurveToUse, ErrorIconAlignment.MiddleLeft);

                    // Same duplication for the reference curve group, which the designer also
                    // starts collapsed.
                    _errorProvider.SetError(_expandableRefCv, stErrorMsg);
                    _errorProvider.SetIconAlignment(_expandableRefCv, ErrorIconAlignment.TopLeft);
                    _errorProvider.SetIconPadding(_expandableRefCv, -20);
                    break;
                case ECvControlPosition.None:
                    break;
            }

        }
		#region Color Chart

		/// <summary>
		/// Selects a named style colour and colour index in the picker for the given position.
		/// Positions other than the five colour pickers are ignored.
		/// </summary>
		public void ShowSimpleColor(INamedStyleColor styleColor, int iColor, ECvControlPosition control)
		{
			_fromController = true;
			try
			{
				switch (control)
				{
					case ECvControlPosition.ChartLineColor:
						_chartLineParam.styleColorLine.SetSelectedNamedColor(styleColor, iColor);
						break;
					case ECvControlPosition.ChartBarColorMain:
						_chartBarParam.styleColorMain.SetSelectedNamedColor(styleColor, iColor);
						break;
					case ECvControlPosition.ChartBarColorAlt:
						_chartBarParam.styleColorAlternate.SetSelectedNamedColor(styleColor, iColor);
						break;
					case ECvControlPosition.ChartBarColorBorder:
						_chartBarParam.styleColorBorder.SetSelectedNamedColor(styleColor, iColor);
						break;
                    case ECvControlPosition.RefCurveColor:
                        _styleColorRefCurve.SetSelectedNamedColor(styleColor, iColor);
                        break;
				}
			}
			finally
			{
				_fromController = false;
			}
		}

        /// <summary>
        /// Only the line colour checkbox is handled. The colour label and picker are enabled to
        /// follow the checkbox, so turning it off greys out the colour choice.
        /// </summary>
        public void ShowUseColor(bool status, ECvControlPosition control)
        {
            _fromController = true;
            try
            {
                switch (control)
                {
                    case ECvControlPosition.ChartLineColor:
                        _chartLineParam.cbxLineColor.Checked = status;
                        _chartLineParam.lbLineColor.Enabled = _chartLineParam.cbxLineColor.Checked;
                        _chartLineParam.styleColorLine.Enabled = _chartLineParam.cbxLineColor.Checked;
                        break;
                }
            }
            finally
            {
                _fromController = false;
            }
        }

		/// <summary>
		/// Selects the line type by enum value as index. For the Bar line type, the width and style
		/// rows are hidden; any other type shows them again.
		/// </summary>
		public void ShowLineType(EXYCurveLineType lineType, ECvControlPosition control)
		{
			_fromController = true;
			try
			{
				switch (control)
				{
					case ECvControlPosition.ChartLineType:
                        bool bVisibility = true;
						_chartLineParam.cmbLineType.SelectedIndex = (int)lineType;

                        if (lineType == EXYCurveLineType.Bar)
                            bVisibility = false;

                        _chartLineParam.lbLineWidth.Visible = bVisibility;
                        _chartLineParam.cmbLineWidth.Visible = bVisibility;
                        _chartLineParam.lbLineStyle.Visible = bVisibility;
                        _chartLineParam.cmbLineStyle.Visible = bVisibility;
						break;
				}
			}
			finally
			{
				_fromController = false;
			}
		}

		/// <summary>
		/// The width value itself is used as the combo index, matching how ShowLineWidths builds
		/// the list.
		/// </summary>
		public void ShowLineWidth(byte lineWidth, ECvControlPosition control)
		{
			_fromController = true;
			try
			{
				switch (control)
				{
					case ECvControlPosition.ChartLineWidth:
						_chartLineParam.cmbLineWidth.SelectedIndex = (int)lineWidth;
						break;
				}
			}
			finally
			{
				_fromController = false;
			}
		}

		public void ShowLineStyle(EPenStyle lineStyle, ECvControlPosition control)
		{
			_fromController = true;
			try
			{
				switch (control)
				{
					case ECvControlPosition.ChartLineStyle:
						_chartLineParam.cmbLineStyle.SelectedIndex = (int)lineStyle;
						break;
				}
			}
			finally
			{
				_fromController = false;
			}
		}

		public void ShowPointType(EXYPointType pointType, ECvControlPosition control)
		{
			_fromController = true;
			try
			{
				switch (control)
				{
					case ECvControlPosition.ChartPointType:
						_chartLineParam.cmbPointType.SelectedIndex = (int)pointType;
						break;
				}
			}
			finally
			{
				_fromController = false;
			}
		}

		/// <summary>
		/// Bar type is selected by enum value as combo index, and CmbChartBarTypeChanged casts the
		/// index back the same way.
		/// </summary>
		public void ShowChartBarType(EXYChartBarType barType)
		{
			_fromController = true;

			try
			{
				_chartBarParam.cmbType.SelectedIndex = (int)barType;

			}
			finally
			{
				_fromController = false;
			}
		}
        #endregion

        /// <summary>
        /// Selects the reference curve by the same trimmed, case-insensitive match as
        /// ShowAxisToUse, falling back to the empty entry at index 0. The colour label and picker
        /// are shown only when a real curve, index above 0, is selected.
        /// </summary>
        public void ShowRefCurveToUse(string curveToUse)
        {
            _fromController = true;
            try
            {
                int index = 0;
                int posInIndex = 0;
                foreach (Object curve in _cmbRefCurveToUse.Items)
                {
                    if (0 == String.Compare(curveToUse, curve.ToString().Trim(), true))
                    {
                        index = posInIndex;
                        break;
                    }
                    posInIndex++;
                }
                _cmbRefCurveToUse.SelectedIndex = index;

                bool notNone = _cmbRefCurveToUse.SelectedIndex == 0 ? false : true;
                _lbColorRefCurve.Visible = notNone;
                _styleColorRefCurve.Visible = notNone;
            }
            finally
            {
                _fromController = false;
            }
        }

        /// <summary>
        /// Changes only the icon of later ShowError calls; errors already shown keep their icon.
        /// </summary>
        public void TreatErrorsAsWarnings(bool enable)
        {
            _treatErrorsAsWarnings = enable;
        }


		#region CallBacks from view
		/// <summary>
		/// F2 in any variable editor opens the input assistant for that editor's position, found by
		/// comparing sender with the four editor fields. Unlike the other handlers, this one does
		/// not check _fromController.
		/// </summary>
		void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (Keys.F2 == e.KeyCode && _controlViewListener != null)
			{
				ECvControlPosition? position = null;
				if (sender == _editorDataXVariable)
					position = ECvControlPosition.DataXVariable;
				else if (sender == _editorDataYVariable)
					position = ECvControlPosition.DataYVariable;
				else if (sender == _editorValueVariable)
					position = ECvControlPosition.CursorVariable;
				else if (sender == _editorCurveVariable)
					position = ECvControlPosition.CurveVariable;

				if (position != null)
					_controlViewListener.LauchInputAssistant(this, (ECvControlPosition)position);
			}
		}

        /// <summary>
        /// Sends the trimmed editor text on every text change that does not come from
        /// ShowVariableName. The same applies to the three handlers that follow.
        /// </summary>
        void UpdateDataXVariableChanged(object sender, EventArgs e)
		{
			if (_fromController == false && _controlViewListener != null)
				_controlViewListener.VariableChanged(_editorDataXVariable.Text.Trim(), ECvControlPosition.DataXVariable);
		}

        void UpdateDataYVariableChanged(object sender, EventArgs e)
        {
            if (_fromController == false && _controlViewListener != null)
                _controlViewListener.VariableChanged(_editorDataYVariable.Text.Trim(), ECvControlPosition.DataYVariable);
        }

        void UpdateValueVariableChanged(object sender, EventArgs e)
        {
            if (_fromController == false && _controlViewListener != null)
                _controlViewListener.VariableChanged(_editorValueVariable.Text.Trim(), ECvControlPosition.CursorVariable);
        }

        void UpdateCurveVariableChanged(object sender, EventArgs e)
        {
            if (_fromController == false && _controlViewListener != null)
                _controlViewListener.VariableChanged(_editorCurveVariable.Text.Trim(), ECvControlPosition.CurveVariable);
        }

		/// <summary>
		/// Shared by the four launch buttons. The position is chosen by comparing sender with each
		/// button field; the buttons' Tag values are not read.
		/// </summary>
		void OnClickLaunchInpAss(object sender, EventArgs e)
		{
			if (sender == _btLaunchIADataXVar)
			{
				if (_fromController == false && _controlViewListener != null)
					_controlViewListener.LauchInputAssistant(this, ECvControlPosition.DataXVariable);
			}
			else if (sender == _btLaunchIADataYVar)
			{
				if (_fromController == false && _controlViewListener != null)
					_controlViewListener.LauchInputAssistant(this, ECvControlPosition.DataYVariable);
			}
			else if (sender == _btLaunchIAValueVar)
			{
				if (_fromController == false && _controlViewListener != null)
					_controlViewListener.LauchInputAssistant(this, ECvControlPosition.CursorVariable);
			}
            else if (sender == _btLaunchIACurveVar)
			{
				if (_fromController == false && _controlViewListener != null)
					_controlViewListener.LauchInputAssistant(this, ECvControlPosition.CurveVariable);
			}
		}

		/// <summary>
		/// An index of 0 is the "not assigned" entry and is not reported, and neither is -1 when
		/// the list is empty, so choosing "not assigned" sends nothing to the controller.
		/// </summary>
		void CmbAxisToUseChanged(object sender, EventArgs e)
		{
			if (_fromController == false && _controlViewListener != null && _cmbAxisToUse.SelectedIndex > 0)
				_controlViewListener.AxisToUseChanged(_cmbAxisToUse.Items[_cmbAxisToUse.SelectedIndex].ToString().Trim());
		}

		/// <summary>
		/// Sends the trimmed text of the selected element. This handler runs only from a user
		/// selection, since ShowVariableName sets the index with the guard raised.
		/// </summary>
		void CmbXElementChanged(object sender, EventArgs e)
		{
			if (_fromController == false && _controlViewListener != null)
				_controlViewListener.XElementChanged(_cmbXElement.Items[_cmbXElement.SelectedIndex].ToString().Trim());
		}

		void CmbYElementChanged(object sender, EventArgs e)
		{
			if (_fromController == false && _controlViewListener != null)
				_controlViewListener.YElementChanged(_cmbYElement.Items[_cmbYElement.SelectedIndex].ToString().Trim());
		}
         
		/// <summary>
		/// The combo index is cast straight to EXYCurveChartType. The colour panel is not swapped
		/// here; that happens when the controller answers through ShowChartType.
		/// </summary>
		void CmbChartChanged(object sender, EventArgs e)
		{
			if (_fromController == false && _controlViewListener != null)
				_controlViewListener.ChartChanged((EXYCurveChartType)_cmbChart.SelectedIndex);
		}

		#region Color Chart

		/// <summary>
		/// Shared by all five style colour pickers. The sender decides which position is reported
		/// together with that picker's selected named colour. A sender that matches none of them
		/// reports nothing.
		/// </summary>
		void CmbStyleColorChanged(object sender, EventArgs e)
		{
			if (_fromController == false && _controlViewListener != null)
			{
                INamedStyleColor selectedColor = null;
                ECvControlPosition? controlToCheck = null;

				if (sender == _chartLineParam.styleColorLine)
				{
					selectedColor = _chartLineParam.styleColorLine.SelectedNamedColor;
					controlToCheck = ECvControlPosition.ChartLineColor;
				}
				else if (sender == _chartBarParam.styleColorAlternate)
				{
					selectedColor = _chartBarParam.styleColorAlternate.SelectedNamedColor;
					controlToCheck = ECvControlPosition.ChartBarColorAlt;
				}
				else if (sender == _chartBarParam.styleColorMain)
				{
					selectedColor = _chartBarParam.styleColorMain.SelectedNamedColor;
					controlToCheck = ECvControlPosition.ChartBarColorMain;
				}
				else if (sender == _chartBarParam.styleColorBorder)
				{
					selectedColor = _chartBarParam.styleColorBorder.SelectedNamedColor;
					controlToCheck = ECvControlPosition.ChartBarColorBorder;
				}
				else if (sender == _styleColorRefCurve)
				{
					selectedColor = _styleColorRefCurve.SelectedNamedColor;
					controlToCheck = ECvControlPosition.RefCurveColor;
				}


                if (controlToCheck.HasValue)
                {
                    _controlViewListener.StyleColorChanged(selectedColor, (ECvControlPosition)controlToCheck);
                }
			}
		}

        /// <summary>
        /// Only the line colour checkbox is wired here. The matching enable/disable of the colour
        /// row happens when the controller calls ShowUseColor.
        /// </summary>
        void CbxUseColorChanged(object sender, EventArgs e)
        {
            if (_fromController == false && _controlViewListener != null)
            {
                bool status = false;
                ECvControlPosition? controlToCheck = null;
                if (sender == _chartLineParam.cbxLineColor)
                {
                    status = _chartLineParam.cbxLineColor.Checked;
                    controlToCheck = ECvControlPosition.ChartLineColor;
                }

                if (controlToCheck.HasValue)
                {
                    _controlViewListener.UseColor(status, (ECvControlPosition)controlToCheck);
                }
            }
        }

		/// <summary>
		/// The combo index is reported as the line type, relying on ShowLineTypes having built the
		/// list in enum order.
		/// </summary>
		void CmbChartLineTypeChanged(object sender, EventArgs e)
		{
			if (_fromController == false && _controlViewListener != null)
				_controlViewListener.LineTypeChanged((EXYCurveLineType)_chartLineParam.cmbLineType.SelectedIndex, ECvControlPosition.ChartLineType);
		}

		/// <summary>
		/// The combo index is reported as the width itself, the reverse of ShowLineWidth.
		/// </summary>
		void CmbChartLineWidthChanged(object sender, EventArgs e)
		{
			if (_fromController == false && _controlViewListener != null)
				_controlViewListener.LineWidthChanged((byte)_chartLineParam.cmbLineWidth.SelectedIndex, ECvControlPosition.ChartLineWidth);
		}

		/// <summary>
		/// The index is converted to short before the cast to EPenStyle.
		/// </summary>
		void CmbChartLineStyleChanged(object sender, EventArgs e)
		{
			if (_fromController == false && _controlViewListener != null)
				_controlViewListener.LineStyleChanged((EPenStyle)(short)_chartLineParam.cmbLineStyle.SelectedIndex, ECvControlPosition.ChartLineStyle);
		}

		void CmbChartPointTypeChanged(object sender, EventArgs e)
		{
			if (_fromController == false && _controlViewListener != null)
				_controlViewListener.PointTypeChanged((EXYPointType)_chartLineParam.cmbPointType.SelectedIndex, ECvControlPosition.ChartPointType);
		}

		void CmbChartBarTypeChanged(object sender, EventArgs e)
		{
			if (_fromController == false && _controlViewListener != null)
				_controlViewListener.ChartBarTypeChanged((EXYChartBarType)_chartBarParam.cmbType.SelectedIndex);
		}
		#endregion
        
        #endregion

        /// <summary>
        /// Runs after the control is disposed. Both parameter controls are disposed and set to
        /// null, so Show* calls made after disposal hit a null field.
        /// </summary>
        private void OnDisposed(Object sender, EventArgs e)
        {
            if (_chartLineParam != null)
            {
                _chartLineParam.Dispose();
                _chartLineParam = null;
            }

            if (_chartBarParam != null)
            {
                _chartBarParam.Dispose();
                _chartBarParam = null;
            }            
        }

        /// <summary>
        /// Reports the trimmed text of the selected reference curve. Index 0 gives an empty string,
        /// which the controller receives as "no reference curve". Unlike ShowRefCurveToUse, this
        /// handler does not toggle the colour controls.
        /// </summary>
        void CmbRefCurveChanged(object sender, EventArgs e)
        {
            if (_fromController == false && _controlViewListener != null)
                _controlViewListener.RefCurveChanged(_cmbRefCurveToUse.Items[_cmbRefCurveToUse.SelectedIndex].ToString().Trim());
        }
    }
}
