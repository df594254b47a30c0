/*
 * Builds and drives a Windows Forms panel for editing one trace variable: its variable and
 * visibility expressions, signal, attached Y axis, description, graph colour, line type, width and
 * style, point type, and lower and upper warning limits with their colours. The controller pushes
 * state in through the public Show*, SetEnabled, SetVisible and ShowError methods. Each Show*
 * method raises _bFromController for its duration, so the change events its own assignments fire
 * are not echoed back. Real user edits reach the listener given to Controller through the private
 * handlers. A nested layout engine places every child in code, scaled by a factor read once when
 * the engine is first requested.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.InputAssistant;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.VisualElem.Trace.Common;

namespace PELTELOR.ElreVia.VisualElem.Trace.Variable
{
    /// <summary>
    /// Serves as the view half of a controller pair: the interface it implements is what the
    /// controller calls, while user input flows the other way through the
    /// IVariableSettingsControlViewListener held in _variableSettingsControlViewListener.
    /// </summary>
    public class VariableSettingsControl : UserControl, IVariableSettingsControlModelListener
    {
        #region Variables

        /// <summary>
        /// Stays null until the Controller setter runs. The change handlers test it for null, but
        /// the two input-assistant buttons and the F2 handler call it directly, so it must be set
        /// before those can be used.
        /// </summary>
        private IVariableSettingsControlViewListener    _variableSettingsControlViewListener;
        /// <summary>
        /// Created lazily by InitializeVariableSelection, using _panelTraceVariable as its
        /// placeholder. It is null before that call, which ShowVariable does not tolerate and the
        /// layout engine checks for.
        /// </summary>
        private ISingleLineIECTextEditor3               _editorTraceVariable;
        /// <summary>
        /// Created together with _editorTraceVariable in InitializeVariableSelection, with
        /// _panelVisibilityVariable as its placeholder. Until then it is null.
        /// </summary>
        private ISingleLineIECTextEditor3               _editorVisibilityVariable;
        /// <summary>
        /// Set to true only inside the try blocks of the Show* methods. Every change handler
        /// returns early while it is true, so values written by the controller are not sent back to
        /// it as user edits.
        /// </summary>
        private bool _bFromController = false;

        /// <summary>
        /// Reserves the rectangle for the trace-variable editor. ShowError attaches the variable's
        /// error icon to this panel, not to the editor.
        /// </summary>
        private System.Windows.Forms.Panel _panelTraceVariable;
        /// <summary>
        /// Holds IconComboBoxItem entries built by ShowLineTypes. The selected position is read and
        /// written as the numeric ELineType value.
        /// </summary>
        private IconComboBox _cmbLineType;
        private System.Windows.Forms.Button _btLauchInputAssistant;
        private System.Windows.Forms.GroupBox _groupBoxVariableSettings;
        private System.Windows.Forms.Label _labelGraphColor;
        private System.Windows.Forms.Label _labelGraphType;
        private System.Windows.Forms.CheckBox _checkBoxActivateMinWarningArea;
        private System.Windows.Forms.Label _labelMinWarningColor;
        private System.Windows.Forms.TextBox _textBoxCriticalLowerLimit;
        private System.Windows.Forms.Label _labelCriticalLowerLimit;
        private System.Windows.Forms.Label _labelMaxWarningColor;
        private System.Windows.Forms.TextBox _textBoxCriticalUpperLimit;
        private System.Windows.Forms.Label _labelCriticalUpperLimit;
        private System.Windows.Forms.CheckBox _checkBoxActivateMaxWarningArea;
        /// <summary>
        /// Owned by components and bound to this control. ShowError uses it to put an icon beside a
        /// single field.
        /// </summary>
        private System.Windows.Forms.ErrorProvider _errorProvider;
        /// <summary>
        /// Starts with two items loaded from resources. The selected index is converted to and from
        /// ESignal by numeric value.
        /// </summary>
        private System.Windows.Forms.ComboBox _cbSignal;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip m_tt;
        /// <summary>
        /// Starts with three items loaded from resources, which ShowPointTypes clears and replaces.
        /// The selected index is treated as the EPointType value.
        /// </summary>
        private IconComboBox _cmbPointType;
        private System.Windows.Forms.Label _labelPointType;
        private PELTELOR.ElreVia.VisualElem.Trace.Common.StyleColorSelectionControl _MaxWarningColorSelectionControl;
        private PELTELOR.ElreVia.VisualElem.Trace.Common.StyleColorSelectionControl _MinWarningColorSelectionControl;
        private System.Windows.Forms.Panel _panelVisibilityVariable;
        private System.Windows.Forms.Label _labelVisibility;
        private System.Windows.Forms.Button _btLauchInputAssistantVisibility;
        private System.Windows.Forms.GroupBox _gbDynamicAppearance;
        /// <summary>
        /// Shows the cue text from Strings even while focused. Changes are reported on every
        /// keystroke and again when focus is lost.
        /// </summary>
        private PELTELOR.ElreVia.Controls.Controls.TextBoxCue _textBoxDescription;
        private System.Windows.Forms.Label _labelDescription;
        private System.Windows.Forms.CheckBox _checkBoxDisplayVariableName;
        private System.Windows.Forms.Label _labelAttachedYAxis;
        /// <summary>
        /// Index 0 is treated as the automatic axis, both when selecting (ShowAttacedYAxis) and
        /// when reporting (the SelectedIndexChanged handler sends null for it).
        /// </summary>
        private System.Windows.Forms.ComboBox _cmbAttachedYAxis;
        private PELTELOR.ElreVia.VisualElem.Trace.Common.StyleColorSelectionControl _GraphColorSelectionControl;
        private System.Windows.Forms.Label _labelLineStyle;
        private IconComboBox _cmbLineStyle;
        private System.Windows.Forms.Label _labelLineWidth;
        /// <summary>
        /// Item position is line width minus one: width 1 sits at index 0, width 3 at index 2.
        /// </summary>
        private IconComboBox _cmbLineWidth;

        #endregion

        public const string HelpURL = "core_Visualization.chm::/visu_trace_configuration_variable_settings.htm";

        /// <summary>
        /// Only builds and wires the child controls. The IEC editors, the listener and every list's
        /// contents are supplied later by the controller through InitializeVariableSelection,
        /// Controller and the Show* methods.
        /// </summary>
        public VariableSettingsControl()
        {
            InitializeComponent();
        }

        #region Initialize component

        /// <summary>
        /// Creates every child and applies the localized resources for text and initial size. It
        /// also hooks each input's change event to the matching handler below. Layout is suspended
        /// on the outer group boxes and on this control while children are added, then resumed once
        /// at the end. Most positions set here from resources are overwritten by
        /// VariableSettingsControlLayoutEngine. The ErrorProvider and ToolTip are created with
        /// components, which is why Dispose releases that container.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariableSettingsControl));
            this._panelTraceVariable = new System.Windows.Forms.Panel();
            this._cmbLineType = new IconComboBox();
            this._labelGraphType = new System.Windows.Forms.Label();
            this._labelGraphColor = new System.Windows.Forms.Label();
            this._btLauchInputAssistant = new System.Windows.Forms.Button();
            this._groupBoxVariableSettings = new System.Windows.Forms.GroupBox();
            this._cmbAttachedYAxis = new System.Windows.Forms.ComboBox();
            this._labelAttachedYAxis = new System.Windows.Forms.Label();
            this._textBoxDescription = new PELTELOR.ElreVia.Controls.Controls.TextBoxCue();
            this._labelDescription = new System.Windows.Forms.Label();
            this._checkBoxDisplayVariableName = new System.Windows.Forms.CheckBox();
            this._gbDynamicAppearance = new System.Windows.Forms.GroupBox();
            this._labelVisibility = new System.Windows.Forms.Label();
            this._panelVisibilityVariable = new System.Windows.Forms.Panel();
            this._btLauchInputAssistantVisibility = new System.Windows.Forms.Button();
            this._cmbPointType = new IconComboBox();
            this._labelPointType = new System.Windows.Forms.Label();
            this._cbSignal = new System.Windows.Forms.ComboBox();
            this._labelMaxWarningColor = new System.Windows.Forms.Label();
            this._textBoxCriticalUpperLimit = new System.Windows.Forms.TextBox();
            this._checkBoxActivateMaxWarningArea = new System.Windows.Forms.CheckBox();
            this._labelCriticalUpperLimit = new System.Windows.Forms.Label();
            this._labelMinWarningColor = new System.Windows.Forms.Label();
            this._textBoxCriticalLowerLimit = new System.Windows.Forms.TextBox();
            this._checkBoxActivateMinWarningArea = new System.Windows.Forms.CheckBox();
            this._labelCriticalLowerLimit = new System.Windows.Forms.Label();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_tt = new System.Windows.Forms.ToolTip(this.components);
            this._MaxWarningColorSelectionControl = new PELTELOR.ElreVia.VisualElem.Trace.Common.StyleColorSelectionControl();
            this._MinWarningColorSelectionControl = new PELTELOR.ElreVia.VisualElem.Trace.Common.StyleColorSelectionControl();
            this._GraphColorSelectionControl = new PELTELOR.ElreVia.VisualElem.Trace.Common.StyleColorSelectionControl();
            this._cmbLineWidth = new IconComboBox();
            this._labelLineWidth = new System.Windows.Forms.Label();
            this._cmbLineStyle = new IconComboBox();
            this._labelLineStyle = new System.Windows.Forms.Label();
            this._groupBoxVariableSettings.SuspendLayout();

            this._gbDynamicAppearance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _panelTraceVariable
            // 
            resources.ApplyResources(this._panelTraceVariable, "_panelTraceVariable");
            this._panelTraceVariable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._panelTraceVariable.Name = "_panelTraceVariable";
            // 
            // _cmbLineType
            // 
            this._cmbLineType.DrawMode = DrawMode.OwnerDrawFixed;
            this._cmbLineType.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._cmbLineType, "_cmbLineType");
            this._cmbLineType.Name = "_cmbLineType";
            this.m_tt.SetToolTip(this._cmbLineType, resources.GetString("_cmbLineType.ToolTip"));
            this._cmbLineType.SelectedIndexChanged += new System.EventHandler(this._cbLineType_SelectedIndexChanged);
            // 
            // _labelGraphType
            // 
            resources.ApplyResources(this._labelGraphType, "_labelGraphType");
            this._labelGraphType.Name = "_labelGraphType";
            // 
            // _labelGraphColor
            // 
            resources.ApplyResources(this._labelGraphColor, "_labelGraphColor");
            this._labelGraphColor.Name = "_labelGraphColor";
            // 
            // _btLauchInputAssistant
            // 
            resources.ApplyResources(this._btLauchInputAssistant, "_btLauchInputAssistant");
            this._btLauchInputAssistant.Name = "_btLauchInputAssistant";
            this._btLauchInputAssistant.Click += new System.EventHandler(this._btLauchInputAssistant_Click);
            // 
            // _groupBoxVariableSettings
            // 
            this._groupBoxVariableSettings.Controls.Add(this._labelLineStyle);
            this._groupBoxVariableSettings.Controls.Add(this._cmbLineStyle);
            this._groupBoxVariableSettings.Controls.Add(this._labelLineWidth);
            this._groupBoxVariableSettings.Controls.Add(this._cmbLineWidth);
            this._groupBoxVariableSettings.Controls.Add(this._cmbAttachedYAxis);
            this._groupBoxVariableSettings.Controls.Add(this._labelAttachedYAxis);
            this._groupBoxVariableSettings.Controls.Add(this._textBoxDescription);
            this._groupBoxVariableSettings.Controls.Add(this._labelDescription);
            this._groupBoxVariableSettings.Controls.Add(this._checkBoxDisplayVariableName);
            this._groupBoxVariableSettings.Controls.Add(this._gbDynamicAppearance);
            this._groupBoxVariableSettings.Controls.Add(this._MaxWarningColorSelectionControl);
            this._groupBoxVariableSettings.Controls.Add(this._MinWarningColorSelectionControl);
            this._groupBoxVariableSettings.Controls.Add(this._GraphColorSelectionControl);
            this._groupBoxVariableSettings.Controls.Add(this._cmbPointType);
            this._groupBoxVariableSettings.Controls.Add(this._labelPointType);
            this._groupBoxVariableSettings.Controls.Add(this._panelTraceVariable);
            this._groupBoxVariableSettings.Controls.Add(this._cbSignal);
            this._groupBoxVariableSettings.Controls.Add(this._cmbLineType);
            this._groupBoxVariableSettings.Controls.Add(this._labelGraphType);
            this._groupBoxVariableSettings.Controls.Add(this._labelMaxWarningColor);
            this._groupBoxVariableSettings.Controls.Add(this._labelGraphColor);
            this._groupBoxVariableSettings.Controls.Add(this._textBoxCriticalUpperLimit);
            this._groupBoxVariableSettings.Controls.Add(this._btLauchInputAssistant);
            this._groupBoxVariableSettings.Controls.Add(this._checkBoxActivateMaxWarningArea);
            this._groupBoxVariableSettings.Controls.Add(this._labelCriticalUpperLimit);
            this._groupBoxVariableSettings.Controls.Add(this._labelMinWarningColor);
            this._groupBoxVariableSettings.Controls.Add(this._textBoxCriticalLowerLimit);
            this._groupBoxVariableSettings.Controls.Add(this._checkBoxActivateMinWarningArea);
            this._groupBoxVariableSettings.Controls.Add(this._labelCriticalLowerLimit);
            resources.ApplyResources(this._groupBoxVariableSettings, "_groupBoxVariableSettings");

            this._groupBoxVariableSettings.Name = "_groupBoxVariableSettings";
            this._groupBoxVariableSettings.TabStop = false;
            // 
            // _cmbAttachedYAxis
            // 
            this._cmbAttachedYAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbAttachedYAxis.FormattingEnabled = true;

            resources.ApplyResources(this._cmbAttachedYAxis, "_cmbAttachedYAxis");
            this._cmbAttachedYAxis.Name = "_cmbAttachedYAxis";
            this._cmbAttachedYAxis.SelectedIndexChanged += new System.EventHandler(this._cmbAttachedYAxis_SelectedIndexChanged);
            // 
            // _labelAttachedYAxis
            // 
            resources.ApplyResources(this._labelAttachedYAxis, "_labelAttachedYAxis");
            this._labelAttachedYAxis.Name = "_labelAttachedYAxis";
            // 
            // _textBoxDescription
            // 
            resources.ApplyResources(this._textBoxDescription, "_textBoxDescription");
            this._textBoxDescription.CueText = Strings.TraceVariableDescriptionHint_Text;

            this._textBoxDescription.Name = "_textBoxDescription";
            this._textBoxDescription.ShowEvenIfFocused = true;
            this._textBoxDescription.TextChanged += new System.EventHandler(this._textBoxDescription_TextChanged);
            this._textBoxDescription.LostFocus += new System.EventHandler(this._textBoxDescription_LostFocus);
            // 
            // _labelDescription
            // 
            resources.ApplyResources(this._labelDescription, "_labelDescription");
            this._labelDescription.Name = "_labelDescription";
            // 
            // _checkBoxDisplayVariableName
            // 
            resources.ApplyResources(this._checkBoxDisplayVariableName, "_checkBoxDisplayVariableName");
            this._checkBoxDisplayVariableName.Name = "_checkBoxDisplayVariableName";
            this._checkBoxDisplayVariableName.CheckedChanged += new System.EventHandler(this._checkBoxDisplayVariableName_CheckedChanged);
            // 
            // _gbDynamicAppearance
            // 
            resources.ApplyResources(this._gbDynamicAppearance, "_gbDynamicAppearance");
            this._gbDynamicAppearance.Controls.Add(this._labelVisibility);
            this._gbDynamicAppearance.Controls.Add(this._panelVisibilityVariable);
            this._gbDynamicAppearance.Controls.Add(this._btLauchInputAssistantVisibility);
            this._gbDynamicAppearance.Name = "_gbDynamicAppearance";
            this._gbDynamicAppearance.TabStop = false;
            // 
            // _labelVisibility
            // 
            resources.ApplyResources(this._labelVisibility, "_labelVisibility");
            this._labelVisibility.Name = "_labelVisibility";
            // 
            // _panelVisibilityVariable
            // 
            resources.ApplyResources(this._panelVisibilityVariable, "_panelVisibilityVariable");
            this._panelVisibilityVariable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._panelVisibilityVariable.Name = "_panelVisibilityVariable";
            // 
            // _btLauchInputAssistantVisibility
            // 
            resources.ApplyResources(this._btLauchInputAssistantVisibility, "_btLauchInputAssistantVisibility");
            this._btLauchInputAssistantVisibility.Name = "_btLauchInputAssistantVisibility";
            this._btLauchInputAssistantVisibility.Click += new System.EventHandler(this._btLauchInputAssistantVisibility_Click);
            // 
            // _cmbPointType
            // 
            this._cmbPointType.DrawMode = DrawMode.OwnerDrawFixed;
            this._cmbPointType.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cmbPointType.Items.AddRange(new object[] {
            resources.GetString("_cmbPointType.Items"),
            resources.GetString("_cmbPointType.Items1"),
            resources.GetString("_cmbPointType.Items2")});
            resources.ApplyResources(this._cmbPointType, "_cmbPointType");
            this._cmbPointType.Name = "_cmbPointType";
            this.m_tt.SetToolTip(this._cmbPointType, resources.GetString("_cmbPointType.ToolTip"));
            this._cmbPointType.SelectedIndexChanged += new System.EventHandler(this._cbPointType_SelectedIndexChanged);
            // 
            // _labelPointType
            // 
            resources.ApplyResources(this._labelPointType, "_labelPointType");
            this._labelPointType.Name = "_labelPointType";
            // 
            // _cbSignal
            // 
            this._cbSignal.BackColor = System.Drawing.SystemColors.Control;
            this._cbSignal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._cbSignal, "_cbSignal");
            this._cbSignal.FormattingEnabled = true;
            this._cbSignal.Items.AddRange(new object[] {
            resources.GetString("_cbSignal.Items"),
            resources.GetString("_cbSignal.Items1")});
            this._cbSignal.Name = "_cbSignal";
            this._cbSignal.SelectedIndexChanged += new System.EventHandler(this._cbSignal_SelectedIndexChanged);
            // 
            // _labelMaxWarningColor
            // 
            resources.ApplyResources(this._labelMaxWarningColor, "_labelMaxWarningColor");
            this._labelMaxWarningColor.Name = "_labelMaxWarningColor";
            // 
            // _textBoxCriticalUpperLimit
            // 
            resources.ApplyResources(this._textBoxCriticalUpperLimit, "_textBoxCriticalUpperLimit");
            this._textBoxCriticalUpperLimit.Name = "_textBoxCriticalUpperLimit";
            this._textBoxCriticalUpperLimit.TextChanged += new System.EventHandler(this._textBoxCriticalUpperLimit_TextChanged);
            // 
            // _checkBoxActivateMaxWarningArea
            // 
            resources.ApplyResources(this._checkBoxActivateMaxWarningArea, "_checkBoxActivateMaxWarningArea");
            this._checkBoxActivateMaxWarningArea.Name = "_checkBoxActivateMaxWarningArea";
            this._checkBoxActivateMaxWarningArea.CheckedChanged += new System.EventHandler(this._checkBoxActivateMaxWarningArea_CheckedChanged);
            // 
            // _labelCriticalUpperLimit
            // 
            resources.ApplyResources(this._labelCriticalUpperLimit, "_labelCriticalUpperLimit");
            this._labelCriticalUpperLimit.Name = "_labelCriticalUpperLimit";
            // 
            // _labelMinWarningColor
            // 
            resources.ApplyResources(this._labelMinWarningColor, "_labelMinWarningColor");
            this._labelMinWarningColor.Name = "_labelMinWarningColor";
            // 
            // _textBoxCriticalLowerLimit
            // 
            resources.ApplyResources(this._textBoxCriticalLowerLimit, "_textBoxCriticalLowerLimit");
            this._textBoxCriticalLowerLimit.Name = "_textBoxCriticalLowerLimit";
            this._textBoxCriticalLowerLimit.TextChanged += new System.EventHandler(this._textBoxCriticalLowerLimit_TextChanged);
            // 
            // _checkBoxActivateMinWarningArea
            // 
            resources.ApplyResources(this._checkBoxActivateMinWarningArea, "_checkBoxActivateMinWarningArea");
            this._checkBoxActivateMinWarningArea.Name = "_checkBoxActivateMinWarningArea";
            this._checkBoxActivateMinWarningArea.CheckedChanged += new System.EventHandler(this._checkBoxActivateMinWarningArea_CheckedChanged);
            // 
            // _labelCriticalLowerLimit
            // 
            resources.ApplyResources(this._labelCriticalLowerLimit, "_labelCriticalLowerLimit");
            this._labelCriticalLowerLimit.Name = "_labelCriticalLowerLimit";
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // _MaxWarningColorSelectionControl
            // 
            resources.ApplyResources(this._MaxWarningColorSelectionControl, "_MaxWarningColorSelectionControl");
            this._MaxWarningColorSelectionControl.Name = "_MaxWarningColorSelectionControl";
            this._MaxWarningColorSelectionControl.OwningWindow = this;
            this._MaxWarningColorSelectionControl.SelectedColorChanged += new System.EventHandler(this._colorPickerMaxWarningColor_SelectedColorChanged);
            // 
            // _MinWarningColorSelectionControl
            // 
            resources.ApplyResources(this._MinWarningColorSelectionControl, "_MinWarningColorSelectionControl");
            this._MinWarningColorSelectionControl.Name = "_MinWarningColorSelectionControl";
            this._MinWarningColorSelectionControl.OwningWindow = this;
            this._MinWarningColorSelectionControl.SelectedColorChanged += new System.EventHandler(this._colorPickerMinWarningColor_SelectedColorChanged);
            // 
            // _GraphColorSelectionControl
            // 
            resources.ApplyResources(this._GraphColorSelectionControl, "_GraphColorSelectionControl");
            this._GraphColorSelectionControl.Name = "_GraphColorSelectionControl";
            this._GraphColorSelectionControl.OwningWindow = this;
            this._GraphColorSelectionControl.SelectedColorChanged += new System.EventHandler(this.GraphColorPicker_SelectedColorChanged);
            // 
            // _cmbLineWidth
            // 
            this._cmbLineWidth.DrawMode = DrawMode.OwnerDrawFixed;
            this._cmbLineWidth.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cmbLineWidth.SelectedIndexChanged += new System.EventHandler(this._cbLineWidth_SelectedIndexChanged);
            resources.ApplyResources(this._cmbLineWidth, "_cmbLineWidth");
            this._cmbLineWidth.Name = "_cmbLineWidth";
            this.m_tt.SetToolTip(this._cmbLineWidth, resources.GetString("_cmbLineWidth.ToolTip"));
            // 
            // _labelLineWidth
            // 
            resources.ApplyResources(this._labelLineWidth, "_labelLineWidth");
            this._labelLineWidth.Name = "_labelLineWidth";
            // 
            // _cmbLineStyle
            // 
            this._cmbLineStyle.DrawMode = DrawMode.OwnerDrawFixed;
            this._cmbLineStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._cmbLineStyle, "_cmbLineStyle");
            this._cmbLineStyle.Name = "_cmbLineStyle";
            this._cmbLineStyle.SelectedIndexChanged += new System.EventHandler(this._cbLineStyle_SelectedIndexChanged);
            this.m_tt.SetToolTip(this._cmbLineStyle, resources.GetString("_cmbLineStyle.ToolTip"));
            // 
            // _labelLineStyle
            // 
            resources.ApplyResources(this._labelLineStyle, "_labelLineStyle");
            this._labelLineStyle.Name = "_labelLineStyle";
            // 
            // VariableSettingsControl
            // 
            this.Controls.Add(this._groupBoxVariableSettings);
            resources.ApplyResources(this, "$this");
            this.Name = "VariableSettingsControl";
            this._groupBoxVariableSettings.ResumeLayout(false);
            this._groupBoxVariableSettings.PerformLayout();
            this._gbDynamicAppearance.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Initialize component

        #region Implementation of IVariableSettingsControlModelListener

        /// <summary>
        /// Write-only hook for the object that receives user edits. Handlers read it on each event,
        /// so replacing it at any time redirects subsequent notifications.
        /// </summary>
        internal IVariableSettingsControlViewListener Controller 
        {
            set 
            {
                _variableSettingsControlViewListener = value;
            }
        }

        /// <summary>
        /// Releases the components container when disposing explicitly, then lets the base class
        /// dispose the child controls held in its Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the ErrorProvider and ToolTip, which are not in the Controls tree
            // and so would not be disposed by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enables or disables the label and input that belong to one editor position. Positions
        /// not listed here, such as Variable or Signal, are ignored without error.
        /// </summary>
        public void SetEnabled(EditorPosition editorPosition, bool bEnable)
        {
            // MinWarningArea and MaxWarningArea affect only the limit label and text box. The
            // activation check boxes stay usable, so the user can switch an area back on.
            switch (editorPosition)
            {
                case EditorPosition.MinWarningArea:
                    this._labelCriticalLowerLimit.Enabled = bEnable;
                    this._textBoxCriticalLowerLimit.Enabled = bEnable;
                    break;
                case EditorPosition.MinColor:
                    this._labelMinWarningColor.Enabled = bEnable;
                    this._MinWarningColorSelectionControl.Enabled = bEnable;
                    break;
                case EditorPosition.MaxWarningArea:
                    this._labelCriticalUpperLimit.Enabled = bEnable;
                    this._textBoxCriticalUpperLimit.Enabled = bEnable;
                    break;
                case EditorPosition.MaxColor:
                    this._labelMaxWarningColor.Enabled = bEnable;
                    this._MaxWarningColorSelectionControl.Enabled = bEnable;
                    break;
                case EditorPosition.DisplayVariableName:
                    this._checkBoxDisplayVariableName.Enabled = bEnable;
                    break;
                case EditorPosition.LineStyle:
                    this._labelLineStyle.Enabled = bEnable;
                    this._cmbLineStyle.Enabled = bEnable;
                    break;
                case EditorPosition.LineWidth:
                    this._labelLineWidth.Enabled = bEnable;
                    this._cmbLineWidth.Enabled = bEnable;
                    break;
            }
        }

        /// <summary>
        /// Only three positions react. VisibilityVariable hides the whole dynamic-appearance group
        /// box, including its label, editor and button. Description toggles only the text box, and
        /// its label is not touched here.
        /// </summary>
        public void SetVisible(EditorPosition editorPosition, bool bVisible)
        {
            switch (editorPosition)
            {
                case EditorPosition.VisibilityVariable:
                    this._gbDynamicAppearance.Visible = bVisible;
                    break;
                case EditorPosition.DisplayVariableName:
                    this._checkBoxDisplayVariableName.Visible = bVisible;
                    break;
                case EditorPosition.Description:
                    this._textBoxDescription.Visible = bVisible;
                    break;
            }
        }

        /// <summary>
        /// Passes the message to ErrorProvider.SetError, where an empty message removes the icon.
        /// Every handled position aligns the icon to the middle left of its field.
        /// </summary>
        public void ShowError(EditorPosition editorPosition, string stErrorMsg)
        {
            switch (editorPosition)
            {
                case EditorPosition.Variable:
                    // The error for the variable goes on the placeholder panel, since the editor
                    // is a separate object that ErrorProvider does not track here.
                    this._errorProvider.SetError(_panelTraceVariable, stErrorMsg);
                    this._errorProvider.SetIconAlignment(_panelTraceVariable, ErrorIconAlignment.MiddleLeft);
                    break;
                case EditorPosition.VisibilityVariable:
                    this._errorProvider.SetError(_panelVisibilityVariable, stErrorMsg);
                    this._errorProvider.SetIconAlignment(_panelVisibilityVariable, ErrorIconAlignment.MiddleLeft);
                    break;
                case EditorPosition.MinWarningArea:
                    this._errorProvider.SetError(_textBoxCriticalLowerLimit, stErrorMsg);
                    this._errorProvider.SetIconAlignment(_textBoxCriticalLowerLimit, ErrorIconAlignment.MiddleLeft);
                    break;
                case EditorPosition.MaxWarningArea:
                    this._errorProvider.SetError(_textBoxCriticalUpperLimit, stErrorMsg);
                    this._errorProvider.SetIconAlignment(_textBoxCriticalUpperLimit, ErrorIconAlignment.MiddleLeft);
                    break;
                case EditorPosition.Description:
                    this._errorProvider.SetError(_textBoxDescription, stErrorMsg);
                    this._errorProvider.SetIconAlignment(_textBoxDescription, ErrorIconAlignment.MiddleLeft);
                    break;
                // Colour positions are accepted but have no visible error. Any other unlisted
                // position also falls through and does nothing.
                case EditorPosition.MinColor:
                case EditorPosition.MaxColor:
                    break;
            }
        }

        /// <summary>
        /// Creates the two IEC editors once. A second call keeps the existing editors and ignores
        /// the new categories and callback. This must run before ShowVariable or
        /// ShowVisibilityVariable, which dereference the editor fields without a null check.
        /// </summary>
        public void InitializeVariableSelection(IInputAssistantCategory[] inputAssistantCategories, IntelliSenseItemsCallback callback)
        {
            // Panel = Placeholder für Editor erstellen
            if (null == _editorTraceVariable)
            {
                // The editor reports text changes through TraceVariable_TextChanged. It receives
                // the same input-assistant categories and IntelliSense callback as the visibility
                // editor.
                _editorTraceVariable = Utils.CreateIECEditor(_panelTraceVariable, TraceVariable_TextChanged, true, inputAssistantCategories, callback);
                // Both editors share OnKeyDown, which tells them apart by comparing the sender
                // with each field.
                _editorTraceVariable.KeyDown += new System.Windows.Forms.KeyEventHandler(OnKeyDown);
            }

            // Panel = Placeholder für Editor erstellen
            if (null == _editorVisibilityVariable)
            {
                _editorVisibilityVariable = Utils.CreateIECEditor(_panelVisibilityVariable, VisibilityVariable_TextChanged, true, inputAssistantCategories, callback);
                _editorVisibilityVariable.KeyDown += new System.Windows.Forms.KeyEventHandler(OnKeyDown);
            }
        }

        /// <summary>
        /// Writes the expression into the trace-variable editor. Any TextChanged raised during the
        /// assignment is swallowed by TraceVariable_TextChanged because the flag is set.
        /// </summary>
        public void ShowVariable(string stVariable)
        {
            // This set/try/finally pattern repeats in every Show* method: raise the flag, change
            // the control, then lower the flag even if the change throws.
            _bFromController = true;
            try
            {
                _editorTraceVariable.Text = stVariable;
            }
            finally
            {
                // Resetting in finally matters: if the flag stayed true after an exception, every
                // later user edit on the panel would be silently dropped.
                _bFromController = false;
            }
        }

        /// <summary>
        /// Same as ShowVariable, but for the visibility editor, whose TextChanged goes to
        /// VisibilityVariable_TextChanged.
        /// </summary>
        public void ShowVisibilityVariable(string stVariable)
        {
            _bFromController = true;
            try
            {
                _editorVisibilityVariable.Text = stVariable;
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Selects by numeric value, so ESignal value 0 selects the first resource item and 1 the
        /// second. A value beyond the item count makes the ComboBox throw, and finally still clears
        /// the flag.
        /// </summary>
        public void ShowSignal(ESignal eSignal)
        {
            _bFromController = true;
            try
            {
                _cbSignal.SelectedIndex = (byte)eSignal;
            }
            finally
            {
                _bFromController = false;
            }
        }
        /// <summary>
        /// Forwards the colour and the integer unchanged to the picker. The picker's
        /// SelectedColorChanged is then ignored by GraphColorPicker_SelectedColorChanged.
        /// </summary>
        public void ShowGraphColor(INamedStyleColor styleColor, int iColor)
        {
            _bFromController = true;
            try
            {
                _GraphColorSelectionControl.SetSelectedNamedColor(styleColor, iColor);
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Rebuilds the line-type list from the given enum values in their enumeration order. Call
        /// it before ShowLineType, which selects by position.
        /// </summary>
        public void ShowLineTypes(System.Collections.Generic.ICollection<ELineType> lineTypes)
        {
            _bFromController = true;
            try
            {
                // Clearing removes the current selection, and any SelectedIndexChanged this raises
                // is suppressed by the flag.
                _cmbLineType.Items.Clear();

                foreach(ELineType eLineType in lineTypes)
                {
                    string stLineType = Utils.GetLocalizedName(eLineType);
                    // A value with no localized name, or with a name but no icon, is skipped.
                    // Every later item then moves up one position, so index and enum value only
                    // match while nothing is skipped.
                    if (!string.IsNullOrEmpty(stLineType))
                    {
                        Icon icon = Utils.GetIcon(eLineType);
                        if (null != icon)
                        {
                            IconComboBoxItem icoItem = new IconComboBoxItem(stLineType, icon, eLineType);
                            _cmbLineType.Items.Add(icoItem);
                        }
                    }
                }
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Uses the enum's numeric value as the item index, so value 2 selects the third entry that
        /// ShowLineTypes added. This relies on that list having been built in enum order from zero.
        /// </summary>
        public void ShowLineType(ELineType eLineType)
        {
            _bFromController = true;
            try
            {
                _cmbLineType.SelectedIndex = (byte)eLineType;
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Rebuilds the line-width list. Each item shows the width as text, uses a width-specific
        /// icon and keeps the byte as its value.
        /// </summary>
        public void ShowLineWidths(System.Collections.Generic.ICollection<byte> lineWidths)
        {
            _bFromController = true;
            try
            {
                // The inner set/try/finally repeats the outer one; the flag is cleared by both
                // finally blocks.
                _bFromController = true;
                try
                {
                    _cmbLineWidth.Items.Clear();

                    foreach (byte byLineWidth in lineWidths)
                    {
                        // byte.ToString always yields digits, so the empty check never skips here;
                        // only a missing icon drops a width.
                        string stLineWidth = byLineWidth.ToString();
                        if (!string.IsNullOrEmpty(stLineWidth))
                        {
                            Icon icon = Utils.GetIcon(byLineWidth);
                            if (null != icon)
                            {
                                IconComboBoxItem icoItem = new IconComboBoxItem(stLineWidth, icon, byLineWidth);
                                _cmbLineWidth.Items.Add(icoItem);
                            }
                        }
                    }
                }
                finally
                {
                    _bFromController = false;
                }
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Converts a width to a position by subtracting one: width 1 selects index 0 and width 4
        /// selects index 3. A width of 0 gives -1, which clears the ComboBox selection.
        /// </summary>
        public void ShowLineWidth(byte byLineWidth)
        {
            _bFromController = true;
            try
            {
                _cmbLineWidth.SelectedIndex = byLineWidth - 1;
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Rebuilds the pen-style list in the same way as ShowLineTypes, skipping styles with no
        /// name or no icon.
        /// </summary>
        public void ShowLineStyles(System.Collections.Generic.ICollection<EPenStyle> lineStyles)
        {
            _bFromController = true;
            try
            {
                _cmbLineStyle.Items.Clear();

                foreach (EPenStyle ePenStyle in lineStyles)
                {
                    string stLineStyle = Utils.GetLocalizedName(ePenStyle);
                    if (!string.IsNullOrEmpty(stLineStyle))
                    {
                        Icon icon = Utils.GetIcon(ePenStyle);
                        if (null != icon)
                        {
                            IconComboBoxItem icoItem = new IconComboBoxItem(stLineStyle, icon, ePenStyle);
                            _cmbLineStyle.Items.Add(icoItem);
                        }
                    }
                }
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Selects by the style's numeric value, cast to int here. The handler converts back
        /// through short, so both sides assume item position equals enum value.
        /// </summary>
        public void ShowLineStyle(EPenStyle ePenStyle)
        {
            _bFromController = true;
            try
            {
                _cmbLineStyle.SelectedIndex = (int)ePenStyle;
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Rebuilds the point-type list, replacing the three items loaded from resources in
        /// InitializeComponent.
        /// </summary>
        public void ShowPointTypes(System.Collections.Generic.ICollection<EPointType> pointTypes)
        {
            _bFromController = true;
            try
            {
                _cmbPointType.Items.Clear();

                foreach (EPointType ePointType in pointTypes)
                {
                    string stPointType = Utils.GetLocalizedName(ePointType);
                    if (!string.IsNullOrEmpty(stPointType))
                    {
                        Icon icon = Utils.GetIcon(ePointType);
                        if (null != icon)
                        {
                            IconComboBoxItem icoItem = new IconComboBoxItem(stPointType, icon, ePointType);
                            _cmbPointType.Items.Add(icoItem);
                        }
                    }
                }
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Selects by the EPointType numeric value, mirrored by _cbPointType_SelectedIndexChanged.
        /// </summary>
        public void ShowPointType(EPointType ePointType)
        {
            _bFromController = true;
            try
            {
                _cmbPointType.SelectedIndex = (byte)ePointType;
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Only sets the check box. Enabling or disabling the lower-limit fields is left to the
        /// controller through SetEnabled. CheckedChanged fires only when the value actually
        /// changes, and is suppressed either way.
        /// </summary>
        public void ShowActivateMinWarningOption(bool bActiveWarning)
        {
            _bFromController = true;
            try
            {
                _checkBoxActivateMinWarningArea.Checked = bActiveWarning;
            }
            finally
            {
                _bFromController = false;
            }
        }
        /// <summary>
        /// The limit is shown exactly as the controller formats it. This control never parses it.
        /// </summary>
        public void ShowLowerLimit(string stLimit)
        {
            _bFromController = true;
            try
            {
                _textBoxCriticalLowerLimit.Text = stLimit;
            }
            finally
            {
                _bFromController = false;
            }
        }
        /// <summary>
        /// Same as ShowGraphColor, for the lower-warning colour picker.
        /// </summary>
        public void ShowMinWarningColor(INamedStyleColor styleColor, int iColor)
        {
            _bFromController = true;
            try
            {
                _MinWarningColorSelectionControl.SetSelectedNamedColor(styleColor, iColor);
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Sets the upper-warning check box; enabling its fields is again done through SetEnabled.
        /// </summary>
        public void ShowActivateMaxWarningOption(bool bActiveWarning)
        {
            _bFromController = true;
            try
            {
                _checkBoxActivateMaxWarningArea.Checked = bActiveWarning;
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Shows the upper limit text unchanged; the matching handler sends back the trimmed text
        /// on user edits.
        /// </summary>
        public void ShowUpperLimit(string stLimit)
        {
            _bFromController = true;
            try
            {
                _textBoxCriticalUpperLimit.Text = stLimit;
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Same as ShowGraphColor, for the upper-warning colour picker.
        /// </summary>
        public void ShowMaxWarningColor(INamedStyleColor styleColor, int iColor)
        {
            _bFromController = true;
            try
            {
                _MaxWarningColorSelectionControl.SetSelectedNamedColor(styleColor, iColor);
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Gives all three colour pickers the same collection of named style colours. Any selection
        /// events they raise while reloading are suppressed.
        /// </summary>
        public void ShowStyleColors(System.Collections.Generic.ICollection<IVisualizationStyleEntry> styleColors)
        {
            _bFromController = true;
            try
            {
                _GraphColorSelectionControl.SetStyleColors(styleColors);
                _MinWarningColorSelectionControl.SetStyleColors(styleColors);
                _MaxWarningColorSelectionControl.SetStyleColors(styleColors);
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Sets the display-name check box without reporting the change back.
        /// </summary>
        public void ShowDisplayVariableName (bool bDisplayVariableName)
        {
            _bFromController = true;
            try
            {
                _checkBoxDisplayVariableName.Checked = bDisplayVariableName;
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Sets the description text. The TextChanged this fires is suppressed, but a later focus
        /// loss still reports the text through _textBoxDescription_LostFocus.
        /// </summary>
        public void ShowDescription(string stDescription)
        {
            _bFromController = true;
            try
            {
                this._textBoxDescription.Text = stDescription;
            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// Adds the strings exactly as given. Since index 0 is treated as the automatic choice
        /// elsewhere, the collection is expected to begin with that entry.
        /// </summary>
        public void ShowYAxesDescriptions(ICollection<string> descriptions)
        {
            _bFromController = true;
            try
            {
                _cmbAttachedYAxis.Items.Clear();

                foreach (string stYAxisDescription in descriptions)
                {
                    _cmbAttachedYAxis.Items.Add(stYAxisDescription);
                }

            }
            finally
            {
                _bFromController = false;
            }
        }

        /// <summary>
        /// null selects the automatic entry at index 0. Any other description is searched from
        /// index 1. For example, with items ["(auto)", "Axis A", "Axis B"], "Axis B" selects index
        /// 2, while "Axis C" is not found and falls back to index 0.
        /// </summary>
        public void ShowAttacedYAxis(string stYAxisDescription)
        {
            _bFromController = true;
            try
            {
                if (null == stYAxisDescription)
                {
                    _cmbAttachedYAxis.SelectedIndex = 0; //auto
                }
                else
                {
                    // first entry is (auto)
                    int iSelectedIndex = 1;
                    bool bFound = false;

                    // Linear scan that stops at the first match. string.Equals on an object
                    // compares ordinally and case-sensitively, so "axis a" does not match "Axis
                    // A".
                    while( !bFound && iSelectedIndex < _cmbAttachedYAxis.Items.Count)
                    {
                        bFound = _cmbAttachedYAxis.Items[iSelectedIndex].Equals(stYAxisDescription);
                        if (!bFound)
                        {
                            ++iSelectedIndex;
                        }
                    }

                    // select default auto
                    if (!bFound)
                    {
                        // An unknown description selects the automatic entry rather than leaving
                        // the previous selection in place.
                        iSelectedIndex = 0;
                    }
                    _cmbAttachedYAxis.SelectedIndex = iSelectedIndex; 
                }
            }
            finally
            {
                _bFromController = false;
            }
        }
        #endregion Implementation of IVariableSettingsControlModelListener
        #region Internals
        /// <summary>
        /// Handler for IECTextEditor.TextChanged
        /// </summary>
        /// <param name="sender">The sender of the event; not used</param>
        /// <param name="e">Event arguments; not used</param>
        private void TraceVariable_TextChanged(object sender, System.EventArgs e)
        {
            // Sends the editor text with leading and trailing blanks removed, on every change the
            // user makes.
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                _variableSettingsControlViewListener.VariableChanged(_editorTraceVariable.Text.Trim());
            }
        }

        /// <summary>
        /// Handler for IECTextEditor.TextChanged
        /// </summary>
        /// <param name="sender">The sender of the event; not used</param>
        /// <param name="e">Event arguments; not used</param>
        private void VisibilityVariable_TextChanged (object sender, System.EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // Same rule as the trace-variable handler, reporting the trimmed visibility
                // expression.
                _variableSettingsControlViewListener.VisibilityVariableChanged(_editorVisibilityVariable.Text.Trim());
            }
        }

        private void _checkBoxActivateMinWarningArea_CheckedChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // Reports the new checked state. The controller decides whether to call SetEnabled
                // for the lower-limit fields.
                _variableSettingsControlViewListener.ActivateMinWarningOptionChanged(_checkBoxActivateMinWarningArea.Checked);
            }
        }

        private void _checkBoxActivateMaxWarningArea_CheckedChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // Reports the new checked state of the upper-warning option.
                _variableSettingsControlViewListener.ActivateMaxWarningOptionChanged(_checkBoxActivateMaxWarningArea.Checked);
            }
        }

        private void GraphColorPicker_SelectedColorChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // Reads the picker's current named colour at the moment of the event and passes it
                // on as is.
                INamedStyleColor colNewColor = this._GraphColorSelectionControl.SelectedNamedColor;
                _variableSettingsControlViewListener.GraphColorChanged(colNewColor);
            }
        }

        private void _cbLineType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // Position is converted to ELineType by numeric value. With no selection,
                // SelectedIndex is -1, and the unchecked byte cast turns that into 255.
                ELineType eLineType = (ELineType)(byte)_cmbLineType.SelectedIndex;
                _variableSettingsControlViewListener.LineTypeChanged(eLineType);
            }
        }

        private void _cbLineStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // Goes through short so the index maps to EPenStyle by numeric value, the reverse
                // of ShowLineStyle.
                EPenStyle ePenStyle = (EPenStyle)(short)_cmbLineStyle.SelectedIndex;
                _variableSettingsControlViewListener.LineStyleChanged(ePenStyle);
            }
        }

        private void _cbLineWidth_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // Adds one to turn the position back into a width: index 0 reports width 1 and
                // index 2 reports width 3, the inverse of ShowLineWidth.
                byte wLineWidth = (byte)_cmbLineWidth.SelectedIndex;// index starts with 0
                _variableSettingsControlViewListener.LineWidthChanged((byte)(wLineWidth + 1));
            }
        }

        private void _cbPointType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // Index 0 maps to EPointType value 0, and so on, matching ShowPointType.
                EPointType ePointType = (EPointType)(byte)_cmbPointType.SelectedIndex;
                _variableSettingsControlViewListener.PointTypeChanged(ePointType);
            }
        }

        private void _colorPickerMinWarningColor_SelectedColorChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // Reports the lower-warning picker's named colour.
                INamedStyleColor colNewColor = this._MinWarningColorSelectionControl.SelectedNamedColor;
                _variableSettingsControlViewListener.MinWarningColorChanged(colNewColor);
            }  
        }

        private void _colorPickerMaxWarningColor_SelectedColorChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // Reports the upper-warning picker's named colour.
                INamedStyleColor colNewColor = this._MaxWarningColorSelectionControl.SelectedNamedColor;
                _variableSettingsControlViewListener.MaxWarningColorChanged(colNewColor);
            }
        }

        private void _textBoxCriticalLowerLimit_TextChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // Fires on every keystroke, so partial input such as "-" is forwarded trimmed as
                // typed. ShowError is how such text gets flagged beside the box.
                _variableSettingsControlViewListener.LowerLimitChanged(_textBoxCriticalLowerLimit.Text.Trim());
            }
        }

        private void _textBoxCriticalUpperLimit_TextChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // Same per-keystroke reporting as the lower limit, for the upper-limit text box.
                _variableSettingsControlViewListener.UpperLimitChanged(_textBoxCriticalUpperLimit.Text.Trim());
            }
        }

        private void _cbSignal_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // Index 0 or 1 becomes the matching ESignal value.
                ESignal eSignal = (ESignal)(byte)_cbSignal.SelectedIndex;
                _variableSettingsControlViewListener.SignalChanged(eSignal);
            }
        }

        private void _btLauchInputAssistant_Click(object sender, EventArgs e)
        {
            // Runs without the flag or null checks used elsewhere, because only a real click
            // triggers it. It passes this control as the owner and names the trace-variable editor
            // as the target.
            _variableSettingsControlViewListener.LauchInputAssistant(this, EditorPosition.LauchInputAssistantVariable);
        }

        private void _btLauchInputAssistantVisibility_Click(object sender, EventArgs e)
        {
            // Same as the trace-variable button, but targets the visibility editor.
            _variableSettingsControlViewListener.LauchInputAssistant(this, EditorPosition.LauchInputAssistantVisibilityVariable);
        }

        /// <summary>
        /// Pressing F2 in either IEC editor opens the input assistant for that editor. Other keys
        /// pass through untouched.
        /// </summary>
        private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (Keys.F2 == e.KeyCode)
            {
                if (sender == _editorTraceVariable)
                {
                    _variableSettingsControlViewListener.LauchInputAssistant(this, EditorPosition.LauchInputAssistantVariable);
                }
                else if (sender == _editorVisibilityVariable)
                {
                    _variableSettingsControlViewListener.LauchInputAssistant(this, EditorPosition.LauchInputAssistantVisibilityVariable);
                }
            }
        }

        private void _checkBoxDisplayVariableName_CheckedChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                _variableSettingsControlViewListener.DisplayVariableNameChanged(_checkBoxDisplayVariableName.Checked);
            }
        }

        private void _textBoxDescription_TextChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // The false argument marks an in-progress edit sent on each keystroke. The text is
                // sent untrimmed, unlike the limits and expressions.
                _variableSettingsControlViewListener.DescriptionChanged(this._textBoxDescription.Text,false);
            }
        }

        private void _textBoxDescription_LostFocus(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                // Sends the same untrimmed text again with true when the box loses focus, giving
                // the listener a distinct point where editing ended.
                _variableSettingsControlViewListener.DescriptionChanged(this._textBoxDescription.Text, true);
            }
        }

        private void _cmbAttachedYAxis_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_bFromController && null != _variableSettingsControlViewListener)
            {
                string stAttachedYAxis = null;
                // Both the automatic entry (0) and no selection (-1) report null, which
                // ShowAttacedYAxis maps back to index 0.
                if (0 < _cmbAttachedYAxis.SelectedIndex)
                {
                    stAttachedYAxis = _cmbAttachedYAxis.Items[_cmbAttachedYAxis.SelectedIndex] as string;
                }

                _variableSettingsControlViewListener.AttacedYAxisChanged(stAttachedYAxis);
            }
        }
        #endregion Internals

        #region LayoutManager
        /// <summary>
        /// Created on first request and then reused, so the scale factors it captured are never
        /// refreshed.
        /// </summary>
        private VariableSettingsControlLayoutEngine _layoutEngine;
        /// <summary>
        /// Windows Forms asks this property for the engine that positions this control's children.
        /// Returning the custom engine replaces the default anchoring and docking behaviour.
        /// </summary>
        public override LayoutEngine LayoutEngine
        {
            get
            {
                if (_layoutEngine == null)
                {
                    _layoutEngine = new VariableSettingsControlLayoutEngine();
                }
                return _layoutEngine;
            }
        }

        /// <summary>
        /// Places every child explicitly on each layout pass. It derives one label column from
        /// measured text, then stacks rows downward, so adding a row means inserting its block and
        /// advancing iTop.
        /// </summary>
        private class VariableSettingsControlLayoutEngine : LayoutEngine
        {
            private float _fScaleFactorX;
            private float _fScaleFactorY;

            internal VariableSettingsControlLayoutEngine()
            {
                // The factors are read once per engine instance. At factor 1.25, a base value of
                // 14 becomes 17 after truncation.
                SizeF currentFontSize = ScalingMeasuringForm.ScalingFactors;

                _fScaleFactorX = currentFontSize.Width;
                _fScaleFactorY = currentFontSize.Height;
            }

            /// <summary>
            /// This function calculates a scaled horizontal size with the factor of zooming
            /// </summary>
            /// <param name="iWidth">horizontal size</param>
            /// <returns>Scaled horizontal size</returns>
            private int ScaleHorizontally(int iWidth)
            {
                // Truncates toward zero: 21 at factor 1.5 gives 31 (31.5 truncated).
                int iScaledWidth = ((int) (iWidth * _fScaleFactorX));
 
                return iScaledWidth;
            }
            /// <summary>
            /// This function calculates a scaled vertical size with the factor of zooming
            /// </summary>
            /// <param name="iHeight">vertical size</param>
            /// <returns>Scaled vertical size</returns>
            private int ScaleVertically(int iHeight)
            {
                // Same truncation on the vertical factor, so 5 at 1.3 gives 6.
                int iScaledHeight = ((int)(iHeight * _fScaleFactorY));

                return iScaledHeight;
                
            }

            private Size GetMaxTextSize(Control control, Size currMaxSize)
            {
                // Measures the control's own text in its own font. The running maximum keeps the
                // larger width and larger height independently, e.g. 90x15 and 120x13 give 120x15.
                Size size = TextRenderer.MeasureText(control.Text, control.Font);
                int iMaxWidth = Math.Max(currMaxSize.Width, size.Width);
                int iMaxHeight = Math.Max(currMaxSize.Height, size.Height);
                return new Size(iMaxWidth, iMaxHeight);
            }

            /// <summary>
            /// This method is called when layouting is done
            /// </summary>
            /// <param name="container">Object which should be layouted</param>
            /// <param name="layoutEventArgs">Not used</param>
            /// <returns>Layout</returns>
            public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
            {
                // The container must be a VariableSettingsControl; anything else makes this cast
                // throw.
                VariableSettingsControl control = (VariableSettingsControl)container;

                // Only the warning check boxes, the display-name check box and the limit and
                // visibility labels set the column width. Other labels are placed in a column of
                // that size.
                Size maxLabelSize = Size.Empty;
                maxLabelSize = GetMaxTextSize(control._checkBoxActivateMaxWarningArea, maxLabelSize);
                maxLabelSize = GetMaxTextSize(control._checkBoxActivateMinWarningArea, maxLabelSize);
                maxLabelSize = GetMaxTextSize(control._checkBoxDisplayVariableName, maxLabelSize);
                maxLabelSize = GetMaxTextSize(control._labelCriticalLowerLimit, maxLabelSize);
                maxLabelSize = GetMaxTextSize(control._labelCriticalUpperLimit, maxLabelSize);
                maxLabelSize = GetMaxTextSize(control._labelVisibility, maxLabelSize);
                maxLabelSize = GetMaxTextSize(control._checkBoxDisplayVariableName, maxLabelSize);
                
                // The 20-pixel margin is added unscaled. Example at factor 1.0 with a widest text
                // of 120x15: iLabelWidth 140, iLabelHeight 15.
                int iLabelWidth = maxLabelSize.Width + 20; // text plus some space
                int iLabelHeight = maxLabelSize.Height;
                // Check boxes get two scaled pixels more than a label, e.g. 17 for 15-pixel text.
                int iCheckBoxHeight = iLabelHeight + ScaleVertically(2);

                int iHorizontalFrameOffset = ScaleHorizontally(14);
                int iHorizontalVisibilityFrameOffset = ScaleHorizontally(6);

                int iVerticalOffset = ScaleVertically(21);
                int iSignalHeight = ScaleVertically(21); // height is always the same
                int iSignalEditorWidth = ScaleHorizontally(250);
                int iEditorHeight = ScaleVertically(21); // height is always the same
                int iEditorDistanceVertical = ScaleVertically(5);
                int iHorizontalDistanceEditor = ScaleHorizontally(8);
                int iColorLineHeight = ScaleVertically(21); // height is always the same
                int iSmallButtonWidth = ScaleHorizontally(24);
                // Left edge of the input column: frame offset plus label column plus gap, e.g. 14
                // + 140 + 8 = 162.
                int iHorEditorOffset = iHorizontalFrameOffset + iLabelWidth + iHorizontalDistanceEditor;
                // Vertical step between rows: row height plus gap, e.g. 21 + 5 = 26 at factor 1.0.
                int iControlHeight = Math.Max(iEditorHeight, iSignalHeight) + iEditorDistanceVertical;
                // height between all the groups
                int iGroupDistanceVertical = ScaleVertically(10);
                
                // width of control
                int iControlWith = control.Bounds.Width;

                Rectangle bounds = control.Bounds;

                // 1. groupbox GroupBoxVariableSettings
                int iTop = iVerticalOffset;
                bounds = control._groupBoxVariableSettings.Bounds;
                bounds.X = ScaleHorizontally(1);
                bounds.Y = 0;
                bounds.Width = iControlWith;
                bounds.Height = control.Bounds.Height;
                // The outer group box fills the control's full width and height, one scaled pixel
                // in from the left. The other children's coordinates are relative to it.
                control._groupBoxVariableSettings.Bounds = bounds;


                // 2. Signal combo
                bounds = control._cbSignal.Bounds;
                bounds.X = iHorizontalFrameOffset;
                bounds.Y = iTop;
                bounds.Width = iLabelWidth;
                bounds.Height = iSignalHeight;
                // The signal combo occupies the label column on the first row, beside the variable
                // editor.
                control._cbSignal.Bounds = bounds;

                //3. variable editor
                bounds = control._panelTraceVariable.Bounds;
                bounds.X = iHorEditorOffset;
                bounds.Y = iTop;
                // Leaves room on the right for a small button and three gaps, e.g. 500 - 162 - 24
                // - 24 = 290 for a 500-pixel control.
                int iVariableEditorWith = iControlWith - iHorEditorOffset - iSmallButtonWidth - 3 * iHorizontalDistanceEditor;
                bounds.Width = iVariableEditorWith;
                bounds.Height = iEditorHeight;
                // Before InitializeVariableSelection runs only the placeholder panel is sized.
                // Afterwards the editor gets the same rectangle.
                if (null != control._editorTraceVariable)
                {
                    control._editorTraceVariable.Bounds = bounds;
                }
                control._panelTraceVariable.Bounds = bounds;

                iTop = iTop + iControlHeight;

                // 4. y-axis
                bounds = control._labelAttachedYAxis.Bounds;
                bounds.X = iHorizontalFrameOffset;
                // Bottom-aligns the label with the editor row: a 15-pixel label on a 21-pixel row
                // moves down 6. Taller text gets no negative shift.
                bounds.Y = iTop + Math.Max(0, iEditorHeight - iLabelHeight);
                bounds.Width = iLabelWidth;
                bounds.Height = iLabelHeight;
                control._labelAttachedYAxis.Bounds = bounds;

                bounds = control._cmbAttachedYAxis.Bounds;
                bounds.X = iHorEditorOffset;
                bounds.Y = iTop;
                bounds.Width = iSignalEditorWidth;
                bounds.Height = iEditorHeight;
                control._cmbAttachedYAxis.Bounds = bounds;

                iTop = iTop + iControlHeight;

                // display variable name
                bounds = control._checkBoxDisplayVariableName.Bounds;
                bounds.X = iHorizontalFrameOffset;
                bounds.Y = iTop;
                // Adds the text height to make room for the check mark, plus the editor gap, e.g.
                // 140 + 15 + 8 = 163.
                bounds.Width = iLabelWidth + iLabelHeight + iHorizontalDistanceEditor;
                bounds.Height = iCheckBoxHeight;
                control._checkBoxDisplayVariableName.Bounds = bounds;  
              
              iTop = iTop + iControlHeight;

              // description
                bounds = control._labelDescription.Bounds;
                bounds.X = iHorizontalFrameOffset;
                bounds.Y = iTop + Math.Max(0, iEditorHeight - iLabelHeight);
                bounds.Width = iLabelWidth;
                bounds.Height = iLabelHeight;
                control._labelDescription.Bounds = bounds;

                bounds = control._textBoxDescription.Bounds;
                bounds.X = iHorEditorOffset;
                bounds.Y = iTop;
                // The description box matches the variable editor's width, so both right edges
                // line up.
                bounds.Width = iVariableEditorWith;
                bounds.Height = iEditorHeight;
                control._textBoxDescription.Bounds = bounds;
               
                iTop = iTop + iControlHeight;

                // graph color
                bounds = control._labelGraphColor.Bounds;
                bounds.X = iHorizontalFrameOffset;
                bounds.Y = iTop + Math.Max(0, iColorLineHeight - iLabelHeight);
                bounds.Width = iLabelWidth;
                bounds.Height = iLabelHeight;
                control._labelGraphColor.Bounds = bounds;

                bounds = control._GraphColorSelectionControl.Bounds;
                bounds.X = iHorEditorOffset;
                bounds.Y = iTop;
                // The colour control spans a combo width plus one gap and a small button, e.g. 250
                // + 8 + 24 = 282.
                bounds.Width = iSignalEditorWidth + iHorizontalDistanceEditor + iSmallButtonWidth;
                bounds.Height = iColorLineHeight;
                control._GraphColorSelectionControl.Bounds = bounds;  
               
                iTop = iTop + iControlHeight;

                // graph type
                bounds = control._labelGraphType.Bounds;
                bounds.X = iHorizontalFrameOffset;
                bounds.Y = iTop + Math.Max(0, iColorLineHeight - iLabelHeight);
                bounds.Width = iLabelWidth;
                bounds.Height = iLabelHeight;
                control._labelGraphType.Bounds = bounds;

                bounds = control._cmbLineType.Bounds;
                bounds.X = iHorEditorOffset;
                bounds.Y = iTop;
                bounds.Width = iSignalEditorWidth;
                bounds.Height = iColorLineHeight;
                control._cmbLineType.Bounds = bounds;
                
                iTop = iTop + iControlHeight;

                // line width
                bounds = control._labelLineWidth.Bounds;
                bounds.X = iHorizontalFrameOffset;
                bounds.Y = iTop + Math.Max(0, iColorLineHeight - iLabelHeight);
                bounds.Width = iLabelWidth;
                bounds.Height = iLabelHeight;
                control._labelLineWidth.Bounds = bounds;

                bounds = control._cmbLineWidth.Bounds;
                bounds.X = iHorEditorOffset;
                bounds.Y = iTop;
                bounds.Width = iSignalEditorWidth;
                bounds.Height = iColorLineHeight;
                control._cmbLineWidth.Bounds = bounds;
 
                iTop = iTop + iControlHeight;

                // line style
                bounds = control._labelLineStyle.Bounds;
                bounds.X = iHorizontalFrameOffset;
                bounds.Y = iTop + Math.Max(0, iColorLineHeight - iLabelHeight);
                bounds.Width = iLabelWidth;
                bounds.Height = iLabelHeight;
                control._labelLineStyle.Bounds = bounds;

                bounds = control._cmbLineStyle.Bounds;
                bounds.X = iHorEditorOffset;
                bounds.Y = iTop;
                bounds.Width = iSignalEditorWidth;
                bounds.Height = iColorLineHeight;
                control._cmbLineStyle.Bounds = bounds;
                   
                iTop = iTop + iControlHeight;

                // point type
                bounds = control._labelPointType.Bounds;
                bounds.X = iHorizontalFrameOffset;
                bounds.Y = iTop + Math.Max(0, iColorLineHeight - iLabelHeight);
                bounds.Width = iLabelWidth;
                bounds.Height = iLabelHeight;
                control._labelPointType.Bounds = bounds;

                bounds = control._cmbPointType.Bounds;
                bounds.X = iHorEditorOffset;
                bounds.Y = iTop;
                bounds.Width = iSignalEditorWidth;
                bounds.Height = iColorLineHeight;
                control._cmbPointType.Bounds = bounds;
                
                // Adds an extra group gap before the warning block. With the example values the
                // lower-warning check box lands at Y 265.
                iTop = iTop + iControlHeight + iGroupDistanceVertical;
                // warning threshold
                    bounds = control._checkBoxActivateMinWarningArea.Bounds;
                    bounds.X = iHorizontalFrameOffset;
                    bounds.Y = iTop;
                    // Same width rule as the display-name check box.
                    bounds.Width = iLabelWidth + iLabelHeight + iHorizontalDistanceEditor;
                    bounds.Height = iCheckBoxHeight;
                    control._checkBoxActivateMinWarningArea.Bounds = bounds;
                
                    iTop = iTop + iControlHeight;
                
                    bounds = control._labelCriticalLowerLimit.Bounds;
                    bounds.X = iHorizontalFrameOffset;
                    bounds.Y = iTop + Math.Max(0, iEditorHeight - iLabelHeight);
                    bounds.Width = iLabelWidth;
                    bounds.Height = iLabelHeight;
                    control._labelCriticalLowerLimit.Bounds = bounds;
                
                    bounds = control._textBoxCriticalLowerLimit.Bounds;
                    bounds.X = iHorEditorOffset;
                    bounds.Y = iTop;
                    bounds.Width = iSignalEditorWidth;
                    bounds.Height = iEditorHeight;
                    control._textBoxCriticalLowerLimit.Bounds = bounds;
                    iTop = iTop + iControlHeight;
                
                    bounds = control._labelMinWarningColor.Bounds;
                    bounds.X = iHorizontalFrameOffset;
                    bounds.Y = iTop + Math.Max(0, iColorLineHeight - iLabelHeight);
                    bounds.Width = iLabelWidth;
                    bounds.Height = iLabelHeight;
                    control._labelMinWarningColor.Bounds = bounds;
                
                    bounds = control._MinWarningColorSelectionControl.Bounds;
                    bounds.X = iHorEditorOffset;
                    bounds.Y = iTop;
                    bounds.Width = iSignalEditorWidth + iHorizontalDistanceEditor + iSmallButtonWidth;
                    bounds.Height = iColorLineHeight;
                    control._MinWarningColorSelectionControl.Bounds = bounds;
                
                    // A second group gap separates the lower- and upper-warning blocks, putting
                    // the upper check box at Y 353 in the example.
                    iTop = iTop + iControlHeight + iGroupDistanceVertical;
                
                
                    bounds = control._checkBoxActivateMaxWarningArea.Bounds;
                    bounds.X = iHorizontalFrameOffset;
                    bounds.Y = iTop;
                    bounds.Width = iLabelWidth + iLabelHeight + iHorizontalDistanceEditor;
                    bounds.Height = iCheckBoxHeight;
                    control._checkBoxActivateMaxWarningArea.Bounds = bounds;
                
                    iTop = iTop + iControlHeight;
                
                    bounds = control._labelCriticalUpperLimit.Bounds;
                    bounds.X = iHorizontalFrameOffset;
                    bounds.Y = iTop + Math.Max(0, iEditorHeight - iLabelHeight);
                    bounds.Width = iLabelWidth;
                    bounds.Height = iLabelHeight;
                    control._labelCriticalUpperLimit.Bounds = bounds;
                
                    bounds = control._textBoxCriticalUpperLimit.Bounds;
                    bounds.X = iHorEditorOffset;
                    bounds.Y = iTop;
                    bounds.Width = iSignalEditorWidth;
                    bounds.Height = iEditorHeight;
                    control._textBoxCriticalUpperLimit.Bounds = bounds;
                
                    iTop = iTop + iControlHeight;
                
                    bounds = control._labelMaxWarningColor.Bounds;
                    bounds.X = iHorizontalFrameOffset;
                    bounds.Y = iTop + Math.Max(0, iColorLineHeight - iLabelHeight);
                    bounds.Width = iLabelWidth;
                    bounds.Height = iLabelHeight;
                    control._labelMaxWarningColor.Bounds = bounds;
                
                    bounds = control._MaxWarningColorSelectionControl.Bounds;
                    bounds.X = iHorEditorOffset;
                    bounds.Y = iTop;
                    // Same width formula as the other colour controls, so all three pickers end at
                    // the same X.
                    bounds.Width = iSignalEditorWidth + iHorizontalDistanceEditor + iSmallButtonWidth; ;
                    bounds.Height = iColorLineHeight;
                    control._MaxWarningColorSelectionControl.Bounds = bounds;

                    // After the last warning row the example iTop is 431, where the
                    // dynamic-appearance group box begins.
                    iTop = iTop + iControlHeight;


                    // 3. groupbox dynamic appearance / visibility variable
                    bounds = control._gbDynamicAppearance.Bounds;
                    bounds.X = iHorizontalFrameOffset;
                    bounds.Y = iTop;
                    // Inset by the frame offset on both sides, e.g. 500 - 28 = 472.
                    bounds.Width = iControlWith - 2 * iHorizontalFrameOffset;
                    // Takes the remaining height minus a bottom margin, e.g. 600 - 431 - 21 = 148.
                    // If the control is too short this becomes negative, which the box treats as
                    // zero height.
                    bounds.Height = control.Bounds.Height - iTop - iVerticalOffset;
                    control._gbDynamicAppearance.Bounds = bounds;

                    // Children of the inner group box use coordinates relative to it, so the row
                    // position restarts at the top offset.
                    iTop = iVerticalOffset;

                    bounds = control._labelVisibility.Bounds;
                    bounds.X = iHorizontalVisibilityFrameOffset;
                    bounds.Y = iTop + Math.Max(0, iEditorHeight - iLabelHeight);
                    bounds.Width = iLabelWidth;
                    bounds.Height = iLabelHeight;
                    control._labelVisibility.Bounds = bounds;

                    bounds = control._panelVisibilityVariable.Bounds;
                    // Subtracts the group box's own left offset so the editor lines up with the
                    // outer column, e.g. 162 - 14 = 148.
                    bounds.X = iHorEditorOffset - iHorizontalFrameOffset;
                    bounds.Y = iTop;
                    // Narrowed by the same offset, e.g. 290 - 14 = 276.
                    bounds.Width = iVariableEditorWith - iHorizontalFrameOffset;
                    bounds.Height = iEditorHeight;
                    if (null != control._editorVisibilityVariable)
                    {
                        control._editorVisibilityVariable.Bounds = bounds;
                    }
                    control._panelVisibilityVariable.Bounds = bounds;

                    // Only the vertical position is set. The button's X and size stay as loaded
                    // from resources.
                    bounds = control._btLauchInputAssistantVisibility.Bounds;
                    bounds.Y = iTop;
                    control._btLauchInputAssistantVisibility.Bounds = bounds;

                    // Returning false tells Windows Forms that the parent does not need another
                    // layout pass because of this one.
                    return false;
            }

        }

        #endregion

    }
}
