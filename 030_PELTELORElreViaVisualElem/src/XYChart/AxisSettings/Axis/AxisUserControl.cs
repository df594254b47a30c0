using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.InputAssistant;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElem.APEnvironment;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.VisualElem.Trace.Common;
using PELTELOR.ElreVia.VisualElem.XYChart.Axis;

namespace PELTELOR.ElreVia.VisualElem.XYChart.AxisSettings.Axis
{
    /// <summary>
    /// Axis settings control.
    /// </summary>
    public partial class AxisUserControl : UserControl, IAxisControlModelListener
    {
        /// <summary>
        /// This negative padding is used in ShowError for the group box icons. It pulls each icon
        /// 20 pixels toward the box instead of placing it beside the box.
        /// </summary>
        private const int ERROR_PADDING = -20;
        /// <summary>
        /// Compared with an ID's length in ShowVariableName: an empty ID hides the options that
        /// depend on it.
        /// </summary>
        private const int CONST_ZERO = 0;
        /// <summary>
        /// These angles are exchanged with the controller. ShowLabelRotation and
        /// CmbLabelRotationChanged map them to and from EAxLabelRotation combo indexes.
        /// </summary>
        private const int LABEL_ROTATION_0 = 0;
        private const int LABEL_ROTATION_90 = 90;
        private const int LABEL_ROTATION_270 = 270;

        /// <summary>
        /// Set while a Show* method writes controller state into the controls. The change handlers
        /// that report to the controller check it, so values pushed by the controller are not
        /// echoed back as user edits. Each setter clears it in a finally block, so an exception
        /// cannot leave the panel ignoring the user from then on.
        /// </summary>
        private bool _fromController;
        private IAxisControlViewListener _controlViewListener;
        private ColorSetting _backgColorSetting;
        private GradientSetting _backgGradientSetting;
        private ImageSetting _backgImageSetting;

        private ISingleLineIECTextEditor10 _editorAxisVariable;

        private InputAssistantImagePoolEditor _imagePoolEditor;
        private InputAssistantTextListEditor _textEditorLabel;
        private InputAssistantTextListEditor _textEditorLLv;

        private Int32 _projectHandle;
        private Guid _gdApplication;
        private Guid _gdVisualization;
        /// <summary>
        /// This holds the last character from KeyPress in the image ID box; _char2 does the same
        /// for both text list ID boxes. The matching KeyUp handler consumes it and clears it.
        /// </summary>
        private char? _char;
        private char? _char2;

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public AxisUserControl()
        {
            InitializeComponent();
            // events registered in outside the CTor because they shouldn't properly listen for form-initialization start
            // otherwise CmbBackgroundChanged arises NullPointerException if it occurs faster than the main CTor is finished.
            _styleFontLabel.SelectedFontChanged += new EventHandler(SimpleFontPickerSelectedChanged);
            _styleFontLLv.SelectedFontChanged += new EventHandler(SimpleFontPickerSelectedChanged);
        }

        /// <summary>
        /// Parameterized Constructor.
        /// </summary>
        /// <param name="projectHandle">Handle of the project.</param>
        /// <param name="gdApplication">GUUID of the application.</param>
        /// <param name="gdVisualization">GUUID of the visualization.</param>
        public AxisUserControl(int projectHandle, Guid gdApplication, Guid gdVisualization)
            : this()
        {
            _projectHandle = projectHandle;
            _gdApplication = gdApplication;
            _gdVisualization = gdVisualization;

            // The three background editors are built here, not in the designer. Only one of them
            // at a time is a child of _panelColor (see ShowBackgroundType), so this control owns
            // all three and disposes them in OnDisposed. The default constructor leaves these and
            // the input assistant editors null, so only this constructor gives a usable panel.
            _backgColorSetting = new ColorSetting();
            DpiAdapter.AdaptControl(_backgColorSetting);
            _backgColorSetting.styleColorSelectionControl.SelectedColorChanged += BackGColorChanged;
            _backgColorSetting.colorAlphaControl.ValueChanged += BackAlphaColorChanged;
            _backgGradientSetting = new GradientSetting();
            DpiAdapter.AdaptControl(_backgGradientSetting);
            _backgGradientSetting.RegisterBtnGradientEditEvent(OnClickGradientEdit);

            _backgImageSetting = new ImageSetting();
            DpiAdapter.AdaptControl(_backgImageSetting);
            _backgImageSetting.btbImageId.Click += OnClickLaunchIAImage;
            _backgImageSetting.textBoxImageID.KeyPress += TbImageIDkeyPress;
            _backgImageSetting.textBoxImageID.KeyUp += TbImageIDkeyUp;
            _backgImageSetting.cbxTransp.CheckedChanged += CbxUseColorChanged;
            _backgImageSetting.styleColorTransp.SelectedColorChanged += SimpleColorPicker_SelectedColorChanged;
            _backgImageSetting.cmbBgImageStyle.SelectedIndexChanged += CmbBgImageStyleChanged;

            // instantiate object that allows intellisense and input assistant operating
            _imagePoolEditor = new InputAssistantImagePoolEditor(projectHandle, gdVisualization);
            // The image pool editor works on the ID text box of the image settings, so it must be
            // created after _backgImageSetting.
            _imagePoolEditor.TextBoxWorking = this._backgImageSetting.textBoxImageID as TextBox;
            _imagePoolEditor.RegisterIntelliSenseDoneEvent(TbImageIDIntelliSenseDone);

            // Both text list editors attach to text boxes from the designer. Their
            // IntelliSense-done events share one handler, which tells them apart by sender.
            _textEditorLabel = new InputAssistantTextListEditor(_textBoxLabelID, projectHandle, gdVisualization);
            _textEditorLabel.RegisterIntelliSenseDoneEvent(TbTextListsIDIntelliSenseDone);
            _textEditorLLv = new InputAssistantTextListEditor(_textBoxLLvLabelID, projectHandle, gdVisualization);
            _textEditorLLv.RegisterIntelliSenseDoneEvent(TbTextListsIDIntelliSenseDone);

            // The designer first assigns fixed English ToolTip strings to these custom controls
            // and then registers the resource-based tooltip with _tt. Copying _tt's text here
            // makes the custom controls show the localized text. This must run after
            // InitializeComponent.
            _styleColorAxis.ToolTip = _tt.GetToolTip(_styleColorAxis);
            _backgColorSetting.styleColorSelectionControl.ToolTip = _backgColorSetting.tt.GetToolTip(_backgColorSetting.styleColorSelectionControl); 
            _backgImageSetting.styleColorTransp.ToolTip = _backgImageSetting.tt.GetToolTip(_backgImageSetting.styleColorTransp); 
            _styleColorLabel.ToolTip = _tt.GetToolTip(_styleColorLabel);
            _styleColorLLv.ToolTip = _tt.GetToolTip(_styleColorLLv);
            _styleFontLabel.ToolTip = _tt.GetToolTip(_styleFontLabel);
            _styleFontLLv.ToolTip = _tt.GetToolTip(_styleFontLLv);

            // Required because the background editors that are not currently shown are outside the
            // control tree and would not be disposed with it.
            this.Disposed += OnDisposed;
        }

        /// <summary>
        /// Controller of this view.
        /// </summary>
        internal IAxisControlViewListener Controller
        {
            // While this is null, the handlers that check it drop user changes.
            get { return _controlViewListener; }
            set { _controlViewListener = value; }
        }

        #region IAxisControlModelListener Members

        /// <summary>
        /// Initializes the input assistant for the variable selection textboxes and registers the variable text changed event.
        /// </summary>
        /// <param name="controlPosition">The position in the view.</param>
        /// <param name="inputAssistantCategories">A list of input assistance categories that should be available at the position.</param>
        /// <param name="callback">IE function to be called for getting the data.</param>
        public void InitializeISVariableSelection(EAxControlPosition controlPosition, IInputAssistantCategory[] inputAssistantCategories, IntelliSenseItemsCallback callback)
        {
            // The IEC editor is created once. Later calls for the same position are ignored, and
            // other positions are not handled. ShowVariableName for AxisVariable uses this editor,
            // so this method must have run before it.
            if (controlPosition == EAxControlPosition.AxisVariable && _editorAxisVariable == null)
            {
                _editorAxisVariable = Common.CreateIECEditor(_panelAxisVar, AxisVariableTextChanged, true, inputAssistantCategories, callback);
                // F2 in the editor opens the input assistant; see OnKeyDown.
                _editorAxisVariable.KeyDown += new KeyEventHandler(OnKeyDown);
                _editorAxisVariable.ToolTip = _tt.GetToolTip(_panelAxisVar); 
            }
        }

        /// <summary>
        /// Shows the supported named colors which also might be used for the other visualization objects in this visualization.
        /// Each sub-control registers to "StyleColorsChanged" of the view and uses the named colors when showing the label and coloring its visible sub-control.
        /// </summary>
        /// <param name="styleColors">The named colors.</param>
        public void ShowStyleColors(ICollection<IVisualizationStyleEntry> styleColors)
        {
            // Setting the style lists can change the shown selection. The flag keeps any resulting
            // color change from reaching the controller.
            _fromController = true;
            try
            {
                _styleColorAxis.SetStyleColors(styleColors);
                _backgColorSetting.styleColorSelectionControl.SetStyleColors(styleColors);
                _backgImageSetting.styleColorTransp.SetStyleColors(styleColors);
                _styleColorLabel.SetStyleColors(styleColors);
                _styleColorLLv.SetStyleColors(styleColors);
            }
            finally
            {
                _fromController = false;
            }
        }
        /// <summary>
        /// Shows the supported named fonts which also might be used for the other visualization objects in this visualization.
        /// Each sub-control registers to "StyleFontsChanged" of the view and uses the named fonts when showing the label and switching the font of its visible sub-control.
        /// </summary>
        /// <param name="styleFonts">The named fonts.</param>
        public void ShowStyleFonts(ICollection<IVisualizationStyleEntry> styleFonts)
        {
            _fromController = true;
            try
            {
                _styleFontLabel.SetStyleFonts(styleFonts);
                _styleFontLLv.SetStyleFonts(styleFonts);
            }
            finally
            {
                _fromController = false;
            }
        }
        /// <summary>
        /// Shows the supported line styles.
        /// </summary>
        /// <param name="lineStyles">The suported line styles.</param>
        public void ShowLineStyles(ICollection<EPenStyle> lineStyles)
        {
            _fromController = true;
            try
            {
                ShowLineStylesInComboBox(lineStyles, _cmbZLLineStyle);
            }
            finally
            {
                _fromController = false;
            }
        }

        /// <summary>
        /// Only styles that have both a localized name and an icon get an item. ShowLineStyle and
        /// CmbLineStyleChanged treat an item's index as the EPenStyle value. So the list must hold
        /// the styles in enum order, starting at the first value, with none left out.
        /// </summary>
        private void ShowLineStylesInComboBox(ICollection<EPenStyle> lineStyles, IconComboBox combo)
        {
            // Clearing can change the selection. Callers hold _fromController, so that change is
            // not reported.
            combo.Items.Clear();

            foreach (EPenStyle ps in lineStyles)
            {
                string name = global::PELTELOR.ElreVia.VisualElem.Trace.Common.Utils.GetLocalizedName(ps);
                if (!string.IsNullOrEmpty(name))
                {
                    Icon icon = global::PELTELOR.ElreVia.VisualElem.Trace.Common.Utils.GetIcon(ps);
                    if (icon != null)
                    {
                        var item = new IconComboBoxItem(name, icon, ps);
                        combo.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the supported line widths.
        /// </summary>
        /// <param name="lineWidths">The supported line widths.</param>
        public void ShowLineWidths(ICollection<byte> lineWidths)
        {
            _fromController = true;
            try
            {
                // Each item's index is later taken as the width itself (see ShowLevelLineWidth and
                // CmbLevelLineWidth). So item n must stand for width n. For example, widths 0, 1,
                // 2 put width 2 at index 2.
                _cmbLLvWidth.Items.Clear();

                foreach (byte b in lineWidths)
                {
                    string name = b.ToString();
                    if (!string.IsNullOrEmpty(name))
                    {
                        Icon icon = global::PELTELOR.ElreVia.VisualElem.Trace.Common.Utils.GetIcon(b);
                        if (icon != null)
                        {
                            var item = new IconComboBoxItem(name, icon, b);
                            _cmbLLvWidth.Items.Add(item);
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
        /// Shows the validation error message of the title on the corresponding controller if there is any.
        /// </summary>
        /// <param name="controlPosition">The position in the view.</param>
        /// <param name="stErrorMsg">Error string message.</param>
        public void ShowError(EAxControlPosition controlPosition, String stErrorMsg)
        {
            // Each case puts the message on the field itself; an empty message clears the icon, as
            // usual for ErrorProvider. For fields inside collapsible group boxes, the same message
            // also goes on the box. Those boxes start collapsed (see the designer) and would
            // otherwise hide the field's icon.
            switch (controlPosition)
            {
                case EAxControlPosition.Position:
                    _errorProvider.SetError(_cmbPosition, stErrorMsg);
                    _errorProvider.SetIconAlignment(_cmbPosition, ErrorIconAlignment.MiddleLeft);
                    break;
                case EAxControlPosition.Min:
                    _errorProvider.SetError(_tbMin, stErrorMsg);
                    _errorProvider.SetIconAlignment(_tbMin, ErrorIconAlignment.MiddleLeft);
                    break;
                case EAxControlPosition.Max:
                    _errorProvider.SetError(_tbMax, stErrorMsg);
                    _errorProvider.SetIconAlignment(_tbMax, ErrorIconAlignment.MiddleLeft);
                    break;
                case EAxControlPosition.AxisVariable:
                    _errorProvider.SetError(_panelAxisVar, stErrorMsg);
                    _errorProvider.SetIconAlignment(_panelAxisVar, ErrorIconAlignment.MiddleLeft);
                    // TopLeft with ERROR_PADDING places the mirrored icon at the box header.
                    _errorProvider.SetError(_expandableVar, stErrorMsg);
                    _errorProvider.SetIconAlignment(_expandableVar, ErrorIconAlignment.TopLeft);
                    _errorProvider.SetIconPadding(_expandableVar, ERROR_PADDING);
                    break;
                case EAxControlPosition.ImageID:
                    _errorProvider.SetError(_backgImageSetting.textBoxImageID, stErrorMsg);
                    _errorProvider.SetIconAlignment(_backgImageSetting.textBoxImageID, ErrorIconAlignment.MiddleLeft);
                    break;
                case EAxControlPosition.LabelID:
                    _errorProvider.SetError(_textBoxLabelID, stErrorMsg);
                    _errorProvider.SetIconAlignment(_textBoxLabelID, ErrorIconAlignment.MiddleLeft);
                    _errorProvider.SetError(_expandableLabelParam, stErrorMsg);
                    _errorProvider.SetIconAlignment(_expandableLabelParam, ErrorIconAlignment.TopLeft);
                    _errorProvider.SetIconPadding(_expandableLabelParam, ERROR_PADDING);
                    break;
                case EAxControlPosition.LvLLabelID:
                    _errorProvider.SetError(_textBoxLLvLabelID, stErrorMsg);
                    _errorProvider.SetIconAlignment(_textBoxLLvLabelID, ErrorIconAlignment.MiddleLeft);
                    _errorProvider.SetError(_expandableLLvParam, stErrorMsg);
                    _errorProvider.SetIconAlignment(_expandableLLvParam, ErrorIconAlignment.TopLeft);
                    _errorProvider.SetIconPadding(_expandableLLvParam, ERROR_PADDING);
                    break;
                case EAxControlPosition.LvLLineValue:
                    _errorProvider.SetError(_tbLLvValue, stErrorMsg);
                    _errorProvider.SetIconAlignment(_tbLLvValue, ErrorIconAlignment.MiddleLeft);
                    _errorProvider.SetError(_expandableLLvParam, stErrorMsg);
                    _errorProvider.SetIconAlignment(_expandableLLvParam, ErrorIconAlignment.TopLeft);
                    _errorProvider.SetIconPadding(_expandableLLvParam, ERROR_PADDING);
                    break;
                // None and unknown positions leave every icon as it is.
                case EAxControlPosition.None:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows the axis position.
        /// </summary>
        /// <param name="axisPosition">The axis position.</param>
        public void ShowAxisPosition(EXYAxisPosition axisPosition)
        {
            _fromController = true;
            try
            {
                // The enum value is used as the combo index, so the order of the three resource
                // items must match EXYAxisPosition.
                int _val = (int)axisPosition;
                _cmbPosition.SelectedIndex = _val;
            }
            finally
            {
                _fromController = false;
            }
        }

        /// <summary>
        /// Shows the axis range minimum.
        /// </summary>
        /// <param name="value">The axis range minimum.</param>
        /// <param name="control">The position in the view.</param>
        public void ShowRange(string value, EAxControlPosition control)
        {
            _fromController = true;
            try
            {
                switch (control)
                {
                    // Only Min and Max are handled; other positions are ignored. The TextChanged
                    // this raises is stopped by the flag.
                    case EAxControlPosition.Min: _tbMin.Text = value; break;
                    case EAxControlPosition.Max: _tbMax.Text = value; break;
                    default: break;
                }
            }
            finally
            {
                _fromController = false;
            }
        }

        /// <summary>
        /// Shows the flag wether the axis range minimum is calculated or given.
        /// </summary>
        /// <param name="status"><i>true</i> if the minimum is calculated; otherwise, <i>false</i></param>
        public void ShowAutoscale(bool status)
        {
            _fromController = true;
            try
            {
                _cbxAutoscale.Checked = status;
            }
            finally
            {
                // This runs in finally and reads the checkbox rather than status, so visibility
                // always matches what the box shows. The minimum label and both range boxes are
                // hidden while autoscale is checked. Visibility changes only here, so a user's
                // click on the checkbox shows or hides the range only once the controller calls
                // this method.
                bool visibilityRangeMinSetting = !_cbxAutoscale.Checked;
                _lbMin.Visible = visibilityRangeMinSetting;
                _tbMin.Visible = visibilityRangeMinSetting;
                _tbMax.Visible = visibilityRangeMinSetting;
                _fromController = false;
            }
        }

        /// <summary>
        /// Shows the selected simple color and calls the method to set the axis color.
        /// </summary>
        /// <param name="styleColor">Color of the style.</param>
        /// <param name="iColor">The basic ARGB color, of the select simple color.</param>
        /// <param name="control">The position in the view.</param>
        public void ShowSimpleColor(INamedStyleColor styleColor, int iColor, EAxControlPosition control)
        {
            _fromController = true;
            try
            {
                switch (control)
                {
                    case EAxControlPosition.AxisCol:
                        // Both the named style color and the raw ARGB value are passed on.
                        // Positions other than these four are ignored.
                        _styleColorAxis.SetSelectedNamedColor(styleColor, iColor);
                        break;
                    case EAxControlPosition.ImageTrasparentCol:
                        _backgImageSetting.styleColorTransp.SetSelectedNamedColor(styleColor, iColor);
                        break;
                    case EAxControlPosition.LabelCol:
                        _styleColorLabel.SetSelectedNamedColor(styleColor, iColor);
                        break;
                    case EAxControlPosition.LvLLineColor:
                        _styleColorLLv.SetSelectedNamedColor(styleColor, iColor);
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                _fromController = false;
            }
        }
        /// <summary>
        /// Shows the selected simple font and calls the method to set the axis label font.
        /// </summary>
        /// <param name="fontStyle">The font style.</param>
        /// <param name="control">The position in the view.</param>
        public void ShowSimpleFont(INamedFontDescription fontStyle, EAxControlPosition control)
        {
            _fromController = true;
            try
            {
                // Other positions leave fontPicker null, and nothing is changed.
                IFontPicker fontPicker = null;
                switch (control)
                {
                    case EAxControlPosition.LabelFont:
                        fontPicker = _styleFontLabel.FontPicker;
                        break;
                    case EAxControlPosition.LvLLabelFont:
                        fontPicker = _styleFontLLv.FontPicker;
                        break;
                }
                if (fontPicker != null)
                {
                    fontPicker.NamedFontSelection = fontStyle;
                }
            }
            finally
            {
                _fromController = false;
            }
        }
        /// <summary>
        /// Shows the line style of the axis.
        /// </summary>
        /// <param name="lineStyle">The line style.</param>
        /// <param name="control">The position in the view.</param>
        public void ShowLineStyle(EPenStyle lineStyle, EAxControlPosition control)
        {
            IconComboBox combo = null;

            _fromController = true;
            try
            {
                if (control == EAxControlPosition.LvLLineStyle)
                {
                    combo = _cmbZLLineStyle;
                }
                // The EPenStyle value is used as the combo index; see ShowLineStylesInComboBox for
                // the ordering rule.
                combo.SelectedIndex = (int)lineStyle;
            }
            finally
            {
                _fromController = false;
            }
        }
        /// <summary>
        /// Shows the type of the background.
        /// </summary>
        /// <param name="type">The type.</param>
        public void ShowBackgroundType(EXYAxisBackgroundType type)
        {
            _fromController = true;
            try
            {
                // The enum value is the index into the four combo items.
                int _val = (int)type;
                _cmbBackground.SelectedIndex = _val;
            }
            finally
            {
                // Layout is suspended so the editor swap is laid out once.
                SuspendLayout();
                try
                {
                    UserControl ucType = null;
                    // The type is read back from the combo rather than taken from the argument.
                    // This keeps the panel in step with what the combo actually shows, even if
                    // setting the index above failed.
                    type = (EXYAxisBackgroundType)_cmbBackground.SelectedIndex;
                    switch (type)
                    {
                        case EXYAxisBackgroundType.Color:
                            ucType = _backgColorSetting;
                            break;
                        case EXYAxisBackgroundType.Gradient:
                            ucType = _backgGradientSetting;
                            break;
                        case EXYAxisBackgroundType.Image:
                            ucType = _backgImageSetting;
                            break;
                        // Any type other than Color, Gradient and Image gets no editor, and the
                        // panel is hidden.
                        default:
                            break;
                    }
                    if (ucType != null)
                    {
                        // Clear runs before Add so the panel holds exactly one editor. Clear only
                        // removes the old editor. It stays in its field and is reused on the next
                        // switch, which is why OnDisposed has to dispose all three.
                        _panelColor.Controls.Clear();
                        _panelColor.Controls.Add(ucType);
                        _panelColor.Visible = true;
                    }
                    else
                    {
                        _panelColor.Visible = false;
                    }
                }
                finally
                {
                    ResumeLayout();
                }
                // The flag is cleared only after the swap, so events raised while adding the
                // editor are not reported either.
                _fromController = false;
            }
        }
        /// <summary>
        /// Shows the color of the background.
        /// </summary>
        /// <param name="styleColor">Color of the style.</param>
        /// <param name="iColor">Color of the i.</param>
        public void ShowBackgroundColor(INamedStyleColor styleColor, int iColor)
        {
            _fromController = true;
            try
            {
                // The background editor takes both the named color and the raw value.
                _backgColorSetting.SetSelectedNamedColor(styleColor, iColor);
            }
            finally
            {
                _fromController = false;
            }
        }
        /// <summary>
        /// Shows the 8 bit alpha for the background color.
        /// </summary>
        /// <param name="iColor">Color of the background color.</param>
        public void ShowBackgroundAlphaColor(int iColor)
        {
            _fromController = true;
            try
            {
                // change the alpha in the selected namedstylecolor
                Color colorAlpha = Color.FromArgb(iColor, this._backgColorSetting.styleColorSelectionControl.SelectedNamedColor.OriginalColor);
                this._backgColorSetting.SetTranspColor(colorAlpha);
            }
            finally
            {
                _fromController = false;
            }
        }
        /// <summary>
        /// Shows the background color of the gradient.
        /// </summary>
        /// <param name="gradient">The highlight background color of the gradient.</param>
        public void ShowBackgroundGradient(GradientView gradient)
        {
            _fromController = true;
            try
            {
                _backgGradientSetting.SetGradient(gradient);
            }
            finally
            {
                _fromController = false;
            }
        }
        /// <summary>
        /// Shows the variable.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="variable">The position in the view.</param>
        public void ShowVariableName(string variableName, EAxControlPosition variable)
        {
            _fromController = true;
            try
            {
                switch (variable)
                {
                    case EAxControlPosition.AxisVariable:
                        // InitializeISVariableSelection must have run for AxisVariable, or the
                        // editor is null here.
                        _editorAxisVariable.Text = variableName;
                        break;
                    case EAxControlPosition.ImageID:
                        _backgImageSetting.textBoxImageID.Text = variableName;
                        // An empty image ID hides the transparency and image style options. The
                        // name must not be null, because its Length is read.
                        bool visImageOpt = variableName.Length != CONST_ZERO;
                        _backgImageSetting.lbTransp.Visible = visImageOpt;
                        _backgImageSetting.cbxTransp.Visible = visImageOpt;
                        _backgImageSetting.styleColorTransp.Visible = visImageOpt;
                        _backgImageSetting.lbImageStyle.Visible = visImageOpt;
                        _backgImageSetting.cmbBgImageStyle.Visible = visImageOpt;
                        break;
                    case EAxControlPosition.LabelID:
                        _textBoxLabelID.Text = variableName;
                        // An empty label ID hides the label's color, rotation and font settings
                        // and its color checkbox.
                        bool visLabeOpt = variableName.Length != CONST_ZERO;
                        _lbColor.Visible = visLabeOpt;
                        _styleColorLabel.Visible = visLabeOpt;
                        _lbRotation.Visible = visLabeOpt;
                        _cmbLabelRotation.Visible = visLabeOpt;
                        _lbFont.Visible = visLabeOpt;
                        _styleFontLabel.Visible = visLabeOpt;
                        _cbxLabelColor.Visible = visLabeOpt;
                        break;
                    case EAxControlPosition.LvLLabelID:
                        _textBoxLLvLabelID.Text = variableName;
                        // For level line labels, only position, rotation and font depend on the
                        // ID. The line's color checkbox stays visible.
                        bool visLvLbleOpt = variableName.Length != CONST_ZERO;
                        _lbLLvPosition.Visible = visLvLbleOpt;
                        _cmbLLvPosition.Visible = visLvLbleOpt;
                        _lbLLvRotation.Visible = visLvLbleOpt;
                        _cmbLLvRotation.Visible = visLvLbleOpt;
                        _lbLLvFont.Visible = visLvLbleOpt;
                        _styleFontLLv.Visible = visLvLbleOpt;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                _fromController = false;
            }
        }
        /// <summary>
        /// Shows the axis options.
        /// </summary>
        /// <param name="status"><i>true</i> if the option is activated; otherwise, <i>false</i></param>
        /// <param name="control">The position in the view.</param>
        public void ShowOption(bool status, EAxControlPosition control)
        {
            _fromController = true;
            try
            {
                switch (control)
                {
                    case EAxControlPosition.OptDispNum:
                        // For these display options the checkbox shows the opposite of the stored
                        // flag: checked means status false. OverW and NoExtraSpace are shown as
                        // they are. CbxOptionsCheckedChanged must invert exactly the same set, or
                        // one round trip through the controller flips the setting.
                        _cbxDispNum.Checked = !status;//inverse
                        break;
                    case EAxControlPosition.OptDispMin:
                        _cbxDispMin.Checked = !status;//inverse
                        break;
                    case EAxControlPosition.OptDispMax:
                        _cbxDispMax.Checked = !status;//inverse
                        break;
                    case EAxControlPosition.OptDispMid:
                        _cbxDispMiddle.Checked = !status;//inverse
                        break;
                    case EAxControlPosition.OptOverW:
                        _cbxOverW.Checked = status;
                        break;
                    case EAxControlPosition.OptDispRuler:
                        _cbxDispRuler.Checked = !status;//inverse
                        break;
                    case EAxControlPosition.OptNoExtraSpace:
                        _cbxNoExtraSpace.Checked = status;
                        break;
                    case EAxControlPosition.OptNoAxesOverlapOnOrigin:
                        // Also inverted, like the options marked inverse above.
                        _cbxNoAxesOverlapOnOrigin.Checked = !status;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                _fromController = false;
            }
        }
        /// <summary>
        /// Sets the visibility of the options in the view of the axis.
        /// </summary>
        /// <param name="status"><i>true</i> if the option is activated; otherwise, <i>false</i></param>
        /// <param name="control">The position in the view.</param>
        public void SetOptionVisible(bool status, EAxControlPosition control)
        {
            // This changes visibility only and raises no change event, so the flag is not needed.
            switch (control)
            {
                case EAxControlPosition.OptDispNum: _cbxDispNum.Visible = status; break;
                case EAxControlPosition.OptDispMin: _cbxDispMin.Visible = status; break;
                case EAxControlPosition.OptDispMax: _cbxDispMax.Visible = status; break;
                case EAxControlPosition.OptDispMid: _cbxDispMiddle.Visible = status; break;
                case EAxControlPosition.OptOverW: _cbxOverW.Visible = status; break;
                case EAxControlPosition.OptDispRuler: _cbxDispRuler.Visible = status; break;
                case EAxControlPosition.OptNoExtraSpace: _cbxNoExtraSpace.Visible = status; break;
                case EAxControlPosition.OptNoAxesOverlapOnOrigin: _cbxNoAxesOverlapOnOrigin.Visible = status; break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Show background image style.
        /// </summary>
        /// <param name="imageStyle">The style of the background image.</param>
        public void ShowBackgroundImageStyle(EXYBackgroundImageStyle imageStyle)
        {
            _fromController = true;
            try
            {
                // The enum value is the combo index.
                _backgImageSetting.cmbBgImageStyle.SelectedIndex = (int)imageStyle;
            }
            finally
            {
                _fromController = false;
            }
        }

        /// <summary>
        /// Shows whether the transparent color is displayed.
        /// </summary>
        /// <param name="status"><i>true</i> if status; otherwise, <i>false</i></param>
        /// <param name="control">The position in the view.</param>
        public void ShowUseColor(bool status, EAxControlPosition control)
        {
            _fromController = true;
            try
            {
                // The color label and picker are enabled or disabled only here. A user's click
                // reaches the controller through CbxUseColorChanged, and the enabled state follows
                // only when the controller calls this method back.
                switch (control)
                {
                    case EAxControlPosition.ImageTrasparentCol:
                        _backgImageSetting.cbxTransp.Checked = status;
                        _backgImageSetting.lbTransp.Enabled = this._backgImageSetting.cbxTransp.Checked;
                        _backgImageSetting.styleColorTransp.Enabled = this._backgImageSetting.cbxTransp.Checked;
                        break;
                    case EAxControlPosition.LabelCol:
                        _cbxLabelColor.Checked = status;
                        _lbColor.Enabled = _cbxLabelColor.Checked;
                        _styleColorLabel.Enabled = _cbxLabelColor.Checked;
                        break;
                    case EAxControlPosition.LvLLineColor:
                        _cbxLLvColor.Checked = status;
                        _lbLLvColor.Enabled = _cbxLLvColor.Checked;
                        _styleColorLLv.Enabled = _cbxLLvColor.Checked;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                _fromController = false;
            }
        }


        /// <summary>
        /// Shows the label rotation.
        /// </summary>
        /// <param name="value">Label rotation angle</param>
        /// <param name="control">The position in the view.</param>
        public void ShowLabelRotation(int value, EAxControlPosition control)
        {
            _fromController = true;
            try
            {
                // Angles other than 0, 90 and 270 fall back to Rot_0; for example, 180 selects the
                // first item. The combo index is the EAxLabelRotation value, so the three resource
                // items must be in enum order.
                EAxLabelRotation rotation = EAxLabelRotation.Rot_0;
                if (value == LABEL_ROTATION_0)
                {
                    rotation = EAxLabelRotation.Rot_0;
                }
                else if (value == LABEL_ROTATION_90)
                {
                    rotation = EAxLabelRotation.Rot_90;
                }
                else if (value == LABEL_ROTATION_270)
                {
                    rotation = EAxLabelRotation.Rot_270;
                }
                switch (control)
                {
                    case EAxControlPosition.LabelRotation:
                        _cmbLabelRotation.SelectedIndex = (int)rotation;
                        break;
                    case EAxControlPosition.LvLLabelRotation:
                        _cmbLLvRotation.SelectedIndex = (int)rotation;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                _fromController = false;
            }
        }

        /// <summary>
        /// Shows the number of the current level line beside the group box header "Level Line".
        /// </summary>
        /// <param name="value">The value which specifies at which number the selected level line has equipped in the collection.</param>
        public void ShowLevelLineNumber(int value)
        {
            _fromController = true;
            try
            {
                // NumericUpDown throws ArgumentOutOfRangeException for values outside
                // Minimum..Maximum, which the designer sets to 1..10.
                _numUpDown.Value = value;
                // Resources.LineParam is a format string that takes the number. The result is set
                // as the group header with one space on each side, so it does not touch the box
                // frame.
                string numDots = string.Format(Resources.LineParam, value);
                _groupZL.Text = string.Format(" {0} ", numDots);
            }
            finally
            {
                _fromController = false;
            }
        }

        /// <summary>
        /// Shows the horizontal line value
        /// </summary>
        /// <param name="value">The horizontal line value</param>
        public void ShowLevelLineValue(string value)
        {
            _fromController = true;
            try
            {
                _tbLLvValue.Text = value;
            }
            finally
            {
                _fromController = false;
            }
        }

        /// <summary>
        /// Shows the horizontal line width
        /// </summary>
        /// <param name="width">The horizontal line width</param>
        public void ShowLevelLineWidth(byte width)
        {
            _fromController = true;
            try
            {
                // The width is used directly as the index. A width at or beyond the item count
                // makes ComboBox throw ArgumentOutOfRangeException.
                _cmbLLvWidth.SelectedIndex = width;
            }
            finally
            {
                _fromController = false;
            }
        }


        /// <summary>
        /// Sets the position of the label of the horizontal line
        /// </summary>
        /// <param name="position">The position of the label of the horizontal line</param>
        public void ShowLevelLabelPos(EXYLvLLabelPosition position)
        {
            _fromController = true;
            try
            {
                // The enum value is the index into the five position items.
                _cmbLLvPosition.SelectedIndex = (int)position;
            }
            finally
            {
                _fromController = false;
            }
        }

        #endregion
        #region IAxisControlView Register and Event

        /// <summary>
        /// Handles selected color changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SimpleColorPicker_SelectedColorChanged(object sender, EventArgs e)
        {
            if ((!_fromController) && (_controlViewListener != null))
            {
                // decide in which control the color was changed
                if (sender == _styleColorAxis)
                {
                    // Only the four known pickers are reported; a color change from any other
                    // sender is ignored.
                    _controlViewListener.SimpleStyleColorChanged((INamedStyleColor)_styleColorAxis.SelectedNamedColor, EAxControlPosition.AxisCol);
                }
                else if (sender == this._backgImageSetting.styleColorTransp)
                {
                    _controlViewListener.SimpleStyleColorChanged((INamedStyleColor)_backgImageSetting.styleColorTransp.SelectedNamedColor, EAxControlPosition.ImageTrasparentCol);
                }
                else if (sender == _styleColorLabel)
                {
                    _controlViewListener.SimpleStyleColorChanged((INamedStyleColor)_styleColorLabel.SelectedNamedColor, EAxControlPosition.LabelCol);
                }
                else if (sender == _styleColorLLv)
                {
                    _controlViewListener.SimpleStyleColorChanged((INamedStyleColor)_styleColorLLv.SelectedNamedColor, EAxControlPosition.LvLLineColor);
                }
            }
        }
        /// <summary>
        /// Handles selected font changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SimpleFontPickerSelectedChanged(object sender, EventArgs e)
        {
            if ((!_fromController) && (_controlViewListener != null))
            {
                IFontPicker fontPicker = null;
                EAxControlPosition? posControl = null;

                // decide in which control the font was changed
                if (sender == _styleFontLabel)
                {
                    fontPicker = _styleFontLabel.FontPicker;
                    posControl = EAxControlPosition.LabelFont;
                }
                else if (sender == _styleFontLLv)
                {
                    fontPicker = _styleFontLLv.FontPicker;
                    posControl = EAxControlPosition.LvLLabelFont;
                }
                // do it only if a control could be identified
                if (posControl != null && fontPicker != null)
                {
                    // Reached only when the sender is one of the two font controls. Any other
                    // sender leaves both values null.
                    _controlViewListener.SimpleStyleFontChanged(fontPicker.NamedFontSelection, (EAxControlPosition)posControl);
                }
            }
        }

        /// <summary>
        /// Handle changed line style.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CmbLineStyleChanged(object sender, EventArgs e)
        {
            IconComboBox combo = null;
            EAxControlPosition? posControl = null;
            if (!_fromController && _controlViewListener != null)
            {
                if ((sender == _cmbZLLineStyle))
                {
                    combo = _cmbZLLineStyle;
                    posControl = EAxControlPosition.LvLLineStyle;
                }
                else
                {
                    // Only _cmbZLLineStyle is wired to this handler. Any other sender asserts in
                    // debug builds and is dropped.
                    Debug.Assert(false, "Unknown line style combo box");
                    return;
                }

                // The selected index maps straight back to the EPenStyle value, using the same
                // ordering rule as the list.
                _controlViewListener.LineStyleChanged((EPenStyle)(short)combo.SelectedIndex, (EAxControlPosition)posControl);
            }
        }

        /// <summary>
        /// Handle text changed of axis range minimum inputs.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void TbTextChanged(object sender, EventArgs e)
        {
            if ((!_fromController) && (_controlViewListener != null))
            {
                // decide in which control the text was changed
                if (sender == _tbMin)
                {
                    _controlViewListener.RangeChanged(_tbMin.Text, EAxControlPosition.Min);
                }
                else
                {
                    _controlViewListener.RangeChanged(_tbMax.Text, EAxControlPosition.Max);
                }
            }
        }
        /// <summary>
        /// Handle axis position changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CmbAxisPositionChanged(object sender, EventArgs e)
        {
            if ((!_fromController) && (_controlViewListener != null))
            {
                // The index goes back to the enum, using the same ordering rule as
                // ShowAxisPosition.
                _controlViewListener.AxisPositionChanged((EXYAxisPosition)_cmbPosition.SelectedIndex);
            }
        }
        /// <summary>
        /// Handle changed flag wether axis scaling is done manual or automatic.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CbxAutoscaleCheckedChanged(object sender, EventArgs e)
        {
            if ((!_fromController) && (_controlViewListener != null))
            {
                _controlViewListener.AutoscaleChanged(_cbxAutoscale.Checked);
            }
        }
        /// <summary>
        /// Handle changed background type.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CmbBackgroundChanged(object sender, EventArgs e)
        {
            if ((!_fromController) && (_controlViewListener != null))
            {
                // This only reports the new type. The editor in _panelColor is swapped only by
                // ShowBackgroundType, that is, once the controller shows the type back.
                _controlViewListener.BackgroundChanged((EXYAxisBackgroundType)_cmbBackground.SelectedIndex);
            }
        }
        /// <summary>
        /// Handle changed background color.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void BackGColorChanged(object sender, EventArgs e)
        {
            if ((!_fromController) && (_controlViewListener != null))
            {
                INamedStyleColor namedStyleColor = _backgColorSetting.styleColorSelectionControl.SelectedNamedColor;
                _controlViewListener.BackgroundStyleColorChanged(namedStyleColor);
            }
        }
        /// <summary>
        /// Handles changed transp background color.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void BackAlphaColorChanged(object sender, EventArgs e)
        {
            if ((!_fromController) && (_controlViewListener != null))
            {
                // This is the alpha value from the alpha control, passed on as an int.
                int namedStyleColor = _backgColorSetting.colorAlphaControl.Value;
                _controlViewListener.BackgroundAlphaColorChanged(namedStyleColor);
            }
        }
        /// <summary>
        /// Handle click of the gradient edit button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnClickGradientEdit(object sender, EventArgs e)
        {
            if ((!_fromController) && (_controlViewListener != null))
            {
                // The gradient is applied and reported only when the dialog ends with OK. Passing
                // the editor's own Gradient to SetGradient redisplays the edited value.
                DialogResult result = _backgGradientSetting.GadientEdit();
                if (result == DialogResult.OK)
                {
                    _backgGradientSetting.SetGradient(_backgGradientSetting.Gradient);
                    _controlViewListener.BackgroundGradientChanged(_backgGradientSetting.Gradient);
                }
            }
        }
        /// <summary>
        /// Handles changed axis variable.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void AxisVariableTextChanged(object sender, EventArgs e)
        {
            if ((!_fromController) && (_controlViewListener != null))
            {
                // The text is trimmed, so surrounding spaces never reach the controller.
                _controlViewListener.VariableChanged(_editorAxisVariable.Text.Trim(), EAxControlPosition.AxisVariable);
            }
        }
        /// <summary>
        /// Handle changed status of the axis option checkboxes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CbxOptionsCheckedChanged(object sender, EventArgs e)
        {
            if ((!_fromController) && (_controlViewListener != null))
            {
                // decide in which control the status was changed
                bool status = false;
                // If the sender matches none of the boxes, OptionChanged is still called, with
                // false and None.
                EAxControlPosition oppos = EAxControlPosition.None;
                if (sender == _cbxDispNum)
                {
                    // Must mirror the inversions in ShowOption. For example, checking the DispNum
                    // box reports false.
                    status = !_cbxDispNum.Checked;//inverse
                    oppos = EAxControlPosition.OptDispNum;
                }
                else if (sender == _cbxDispMin)
                {
                    status = !_cbxDispMin.Checked;//inverse
                    oppos = EAxControlPosition.OptDispMin;
                }
                else if (sender == _cbxDispMax)
                {
                    status = !_cbxDispMax.Checked;//inverse
                    oppos = EAxControlPosition.OptDispMax;
                }
                else if (sender == _cbxDispMiddle)
                {
                    status = !_cbxDispMiddle.Checked;//inverse
                    oppos = EAxControlPosition.OptDispMid;
                }
                else if (sender == _cbxOverW)
                {
                    status = _cbxOverW.Checked;
                    oppos = EAxControlPosition.OptOverW;
                }
                else if (sender == _cbxDispRuler)
                {
                    status = !_cbxDispRuler.Checked;//inverse
                    oppos = EAxControlPosition.OptDispRuler;
                }
                else if (sender == _cbxNoExtraSpace)
                {
                    status = _cbxNoExtraSpace.Checked;
                    oppos = EAxControlPosition.OptNoExtraSpace;
                }
                else if (sender == _cbxNoAxesOverlapOnOrigin)
                {
                    status = !_cbxNoAxesOverlapOnOrigin.Checked;
                    oppos = EAxControlPosition.OptNoAxesOverlapOnOrigin;
                }
                _controlViewListener.OptionChanged(status, oppos);
            }
        }

        /// <summary>
        /// Handle click of Launch intellisense Image IDs.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnClickLaunchIAImage(object sender, EventArgs e)
        {
            if (_controlViewListener != null && _imagePoolEditor != null)
            {
                string functionName = string.Empty;
                string selectedId = String.Empty;

                // The editor is re-initialized with the stored project and visualization before
                // each use.
                this._imagePoolEditor.Initialize(_projectHandle, _gdVisualization);

                selectedId = this._imagePoolEditor.OpenImagePoolInputAssistantDialog(this, this, functionName);
                // A null result leaves both the text box and the controller unchanged.
                if (selectedId != null)
                {
                    _backgImageSetting.textBoxImageID.Text = selectedId;
                    _controlViewListener.VariableChanged(_backgImageSetting.textBoxImageID.Text.Trim(), EAxControlPosition.ImageID);
                }
            }
        }

        /// <summary>
        /// retrieve acutal typed character.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyPressEventArgs"/> instance containing the event data.</param>
        private void TbImageIDkeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPress is raised only for keys that produce a character. KeyUp hands that
            // character to the image pool editor.
            _char = e.KeyChar;
        }
        /// <summary>
        /// Handle entering of ImageIDs char by char.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void TbImageIDkeyUp(object sender, KeyEventArgs e)
        {
            if (_char.HasValue && _controlViewListener != null && _imagePoolEditor != null)
            {
                // The editor is re-initialized before each character, as in OnClickLaunchIAImage.
                _imagePoolEditor.Initialize(_projectHandle, _gdVisualization);
                this._imagePoolEditor.TextBoxCharacterHandler(_char.Value);
                _controlViewListener.VariableChanged(_backgImageSetting.textBoxImageID.Text.Trim(), EAxControlPosition.ImageID);
            }
            else
            {
                Debug.Assert(false, "completion not possible! (IE or character-memory is dead)");
            }
            // The character is cleared after every KeyUp, so it is never passed on twice. A later
            // KeyUp from a non-character key, such as an arrow key, finds nothing stored.
            _char = null;
        }

        /// <summary>
        /// Handle if IntelliSense window closed after insertion has been done by CR or TAB
        /// </summary>
        /// <param name="sender">Object which raised this event</param>
        /// <param name="e">Argument of the event</param>
        private void TbImageIDIntelliSenseDone(object sender, EventArgs e)
        {
            _controlViewListener.VariableChanged(_backgImageSetting.textBoxImageID.Text.Trim(), EAxControlPosition.ImageID);
        }

        /// <summary>
        /// Handle click of Launch input assistant axis variables.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnClickLaunchInpAss(object sender, EventArgs e)
        {
            // The sender check keeps any other button from opening the axis variable assistant.
            if ((sender == _btLaunchIAAxisVar) && (!_fromController) && (_controlViewListener != null))
            {
                _controlViewListener.LauchInputAssistant(this, EAxControlPosition.AxisVariable);
            }
        }
        /// <summary>
        /// Handle pressed key.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // F2 is the only key handled here, and only the axis variable editor is mapped to a
            // position.
            if ((Keys.F2 == e.KeyCode) && (_controlViewListener != null))
            {
                EAxControlPosition? posControl;
                posControl = null;
                if (sender == _editorAxisVariable)
                {
                    posControl = EAxControlPosition.AxisVariable;
                }
                if (posControl != null)
                {
                    _controlViewListener.LauchInputAssistant(this, (EAxControlPosition)posControl);
                }
            }
        }

        /// <summary>
        /// Handle changed BgImageStyle
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CmbBgImageStyleChanged(object sender, EventArgs e)
        {
            if (!_fromController && (_controlViewListener != null))
            {
                // The index goes back to the enum, so the style items must be in
                // EXYBackgroundImageStyle order.
                _controlViewListener.BgImageStyleChanged((EXYBackgroundImageStyle)this._backgImageSetting.cmbBgImageStyle.SelectedIndex);
            }
        }

        /// <summary>
        /// Handle click at checkbox Allow transparent color for images default <i>false</i> or
        /// to switch the label color. At default is is set to <i>true</i>.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CbxUseColorChanged(object sender, EventArgs e)
        {
            if (!_fromController && (_controlViewListener != null))
            {
                // decide which checkbox triggers the event
                bool bOn = false;
                EAxControlPosition? posControl = null;
                // If the sender is unknown, posControl stays null and nothing is sent.
                if (sender == this._backgImageSetting.cbxTransp)
                {
                    bOn = this._backgImageSetting.cbxTransp.Checked;
                    posControl = EAxControlPosition.ImageTrasparentCol;
                }
                else if (sender == _cbxLabelColor)
                {
                    bOn = _cbxLabelColor.Checked;
                    posControl = EAxControlPosition.LabelCol;
                }
                else if (sender == _cbxLLvColor)
                {
                    bOn = _cbxLLvColor.Checked;
                    posControl = EAxControlPosition.LvLLineColor;
                }
                // do it only if a control could be identified
                if (posControl != null)
                {
                    _controlViewListener.UseColor(bOn, (EAxControlPosition)posControl);
                }
            }
        }

        /// <summary>
        /// Handle click of Launch Input Assistant label IDs and level line label IDs.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnClickLaunchInpAssTextLists(object sender, EventArgs e)
        {
            if (_controlViewListener != null)
            {
                string functionName = string.Empty;
                string selectedId = string.Empty;

                // The sender picks the editor. A null id from the dialog leaves the box and the
                // controller unchanged.
                if (sender == _btbLabelId && _textEditorLabel != null)
                {
                    selectedId = _textEditorLabel.OpenInputAssistantDialog(this);
                    if (selectedId != null)
                    {
                        _textBoxLabelID.Text = selectedId;
                        _controlViewListener.VariableChanged(_textBoxLabelID.Text.Trim(), EAxControlPosition.LabelID);
                    }
                }
                else if (sender == _btnLLvLabelId && _textEditorLLv != null)
                {
                    selectedId = _textEditorLLv.OpenInputAssistantDialog(this);
                    if (selectedId != null)
                    {
                        _textBoxLLvLabelID.Text = selectedId;
                        _controlViewListener.VariableChanged(_textBoxLLvLabelID.Text.Trim(), EAxControlPosition.LvLLabelID);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieve actually typed character in Id, text for the label and level line.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyPressEventArgs"/> instance containing the event data.</param>
        private void TbTextListsIDkeyPress(object sender, KeyPressEventArgs e)
        {
            _char2 = e.KeyChar;
        }

        /// <summary>
        /// Handle entering if IDs for both text pools char by char.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void TbTextListsIDkeyUp(object sender, KeyEventArgs e)
        {
            // This follows the same scheme as TbImageIDkeyUp, with one stored character shared by
            // both text list boxes. The sender selects the editor and the position.
            if (_char2.HasValue && _controlViewListener != null)
            {
                if (sender == _textBoxLabelID)
                {
                    _textEditorLabel.TextBoxCharacterHandler(_char2.Value);
                    _controlViewListener.VariableChanged(_textBoxLabelID.Text.Trim(), EAxControlPosition.LabelID);
                }
                else if (sender == _textBoxLLvLabelID)
                {
                    _textEditorLLv.TextBoxCharacterHandler(_char2.Value);
                    _controlViewListener.VariableChanged(_textBoxLLvLabelID.Text.Trim(), EAxControlPosition.LvLLabelID);
                }
                
            }
            else
            {
                Debug.Assert(false, "completion not possible! (IE or character-memory is dead)");
            }
            // Cleared for the same reason as _char in TbImageIDkeyUp.
            _char2 = null;
        }

        /// <summary>
        /// Handles changeds text in Id textbox for chart label or level line label
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void LabelIDTextChanged(object sender, EventArgs e)
        {
            if (_controlViewListener != null)
            {
                if (sender == _textBoxLabelID)
                {
                    _controlViewListener.VariableChanged(_textBoxLabelID.Text.Trim(), EAxControlPosition.LabelID);
                }
                else if (sender == _textBoxLLvLabelID)
                {
                    _controlViewListener.VariableChanged(_textBoxLLvLabelID.Text.Trim(), EAxControlPosition.LvLLabelID);
                }
            }
        }

        /// <summary>
        /// Handles if an item was chosen from the intellisense list
        /// </summary>
        /// <param name="sender">Sender that rised this event</param>
        /// <param name="e">Event arguments</param>
        private void TbTextListsIDIntelliSenseDone(object sender, EventArgs e)
        {
            // The sender is the text list editor, not a text box; that is what tells the two ID
            // boxes apart.
            if (sender == _textEditorLabel)
            {
                _controlViewListener.VariableChanged(_textBoxLabelID.Text.Trim(), EAxControlPosition.LabelID);
            }
            else if (sender == _textEditorLLv)
            {
                _controlViewListener.VariableChanged(_textBoxLLvLabelID.Text.Trim(), EAxControlPosition.LvLLabelID);
            }
        }

        /// <summary>
        /// Handles if an item by the label rotation angle was chosen
        /// </summary>
        /// <param name="sender">Object which iniates the event</param>
        /// <param name="e">Event arguments</param>
        private void CmbLabelRotationChanged(object sender, EventArgs e)
        {
            if (!_fromController && _controlViewListener != null)
            {
                // If the sender is unknown, no position is set and nothing is sent. If the index
                // is unknown, rotation stays 0. For example, selecting the Rot_270 item sends 270.
                int rotation = LABEL_ROTATION_0;
                EAxLabelRotation selectedIndex = EAxLabelRotation.Rot_0;

                EAxControlPosition? posControl = null;
                if (sender == _cmbLabelRotation)
                {
                    selectedIndex = (EAxLabelRotation)_cmbLabelRotation.SelectedIndex;
                    posControl = EAxControlPosition.LabelRotation;
                }
                else if (sender == _cmbLLvRotation)
                {
                    selectedIndex = (EAxLabelRotation)_cmbLLvRotation.SelectedIndex;
                    posControl = EAxControlPosition.LvLLabelRotation;
                }
                switch (selectedIndex)
                {
                    case EAxLabelRotation.Rot_0:
                        rotation = LABEL_ROTATION_0;
                        break;
                    case EAxLabelRotation.Rot_90:
                        rotation = LABEL_ROTATION_90;
                        break;
                    case EAxLabelRotation.Rot_270:
                        rotation = LABEL_ROTATION_270;
                        break;
                    default:
                        break;
                }
                // do it only if a control could be identified
                if (posControl != null)
                {
                    // The angle is sent, not the index; see the mapping above.
                    _controlViewListener.LabelRotationChanged(rotation, (EAxControlPosition)posControl);
                }
            }
        }

        /// <summary>
        /// Handles if the number of level line is chnaged
        /// </summary>
        /// <param name="sender">Control which rised the event</param>
        /// <param name="e">Event argument</param>
        private void UpDownLvLineChanged(object sender, EventArgs e)
        {
            if (!_fromController && _controlViewListener != null)
            {
                // The value stays within the 1..10 range set in the designer.
                _controlViewListener.LvLineChanged((int)_numUpDown.Value);
            }
        }

        /// <summary>
        /// Handles if the value of the level line is changed
        /// </summary>
        /// <param name="sender">Control which rised the event</param>
        /// <param name="e">Event argument</param>
        private void TbLvLineValueChanged(object sender, EventArgs e)
        {
            if (!_fromController && _controlViewListener != null)
            {
                // The raw text is passed on; unlike the ID handlers, it is not trimmed.
                _controlViewListener.LvLineValueChanged(_tbLLvValue.Text);
            }
        }

        /// <summary>
        /// Handles if the width of the level line is changed
        /// </summary>
        /// <param name="sender">Control which rised the event</param>
        /// <param name="e">Event argument</param>
        private void CmbLevelLineWidth(object sender, EventArgs e)
        {
            if (!_fromController && _controlViewListener != null)
            {
                // SelectedIndex is sent as the width. With no selection the index is -1, which the
                // unchecked byte cast turns into 255.
                _controlViewListener.LvLineWidthChanged((byte)_cmbLLvWidth.SelectedIndex);
            }
        }

        /// <summary>
        /// Handles if the value if the level line label is changed
        /// </summary>
        /// <param name="sender">Control which rised the event</param>
        /// <param name="e">Event argument</param>
        private void CmbLevelLabelPosChanged(object sender, EventArgs e)
        {
            if (!_fromController && _controlViewListener != null)
            {
                // The index goes back to EXYLvLLabelPosition, using the same five-item order as
                // ShowLevelLabelPos.
                _controlViewListener.LvLineLabelPosChanged((EXYLvLLabelPosition)_cmbLLvPosition.SelectedIndex);
            }
        }
        #endregion

        /// <summary>
        /// Handle disposed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnDisposed(object sender, EventArgs e)
        {
            // All three are disposed here, whichever is currently in _panelColor.
            if (_backgColorSetting != null)
            {
                _backgColorSetting.Dispose();
                _backgColorSetting = null;
            }
            if (_backgGradientSetting != null)
            {
                _backgGradientSetting.Dispose();
                _backgGradientSetting = null;
            }
            if (_backgImageSetting != null)
            {
                _backgImageSetting.Dispose();
                _backgImageSetting = null;
            }
        }
    }
}
