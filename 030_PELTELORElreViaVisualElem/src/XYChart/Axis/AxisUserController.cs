/*
 * Connects one axis page of an XY chart configuration dialog to the properties packet of the
 * selected axis tree node. The view reports each edit through the handler methods. Each handler
 * writes the value into the packet and then shows the stored value again through the model
 * listener, so the view always reflects what the packet kept. Validation results go two ways: they
 * mark an error position on the packet or on a level line, and they show a message through the
 * view, which also tells the main page that an error display happened. The TreeNode setter must
 * run before the handlers or UpdateData can do anything, and _levelLineSelected decides which
 * level line the LvL handlers edit.
 */
namespace PELTELOR.ElreVia.VisualElem.XYChart.Axis
{
    using PELTELOR.ElreVia.ActionObject;
    using PELTELOR.ElreVia.Core.LanguageModel;
    using PELTELOR.ElreVia.Core.Object;
    using PELTELOR.ElreVia.InputAssistant;
    using PELTELOR.ElreVia.PropertyView;
    using PELTELOR.ElreVia.Utilities;
    using PELTELOR.ElreVia.VisualElem.XYChart.Packet;
    using PELTELOR.ElreVia.VisualElem.XYChart.TreeView;
    using PELTELOR.ElreVia.VisualObject;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Carries the axis page's edit callbacks into the packet; most handlers do nothing while
    /// either the model listener or the packet is null.
    /// </summary>
    internal sealed class AxisUserController : AbstractXYController, IAxisControlViewListener
    {
        /// <summary>
        /// Page-side listener that receives the stored value after each edit and all Show calls
        /// from UpdateData; when it is null, most handlers return without writing to the packet.
        /// </summary>
        private IAxisControlModelListener _modelListener;
        /// <summary>
        /// Main dialog page listener, told about axis position changes, axis color changes, the
        /// overlap-on-origin option and every error display.
        /// </summary>
        private IXYChartConfigDialogModelListener _modelListenerMainPage;
        /// <summary>
        /// Axis properties taken from the tree node in the TreeNode setter; null until a node is
        /// set and again after the node is cleared.
        /// </summary>
        private IXYChartPropertiesAxis _packet;
        /// <summary>
        /// Tree node whose Invalidate is called after position and color edits so the tree redraws
        /// it.
        /// </summary>
        private AbstractTreeTableNode _treeNode;
        /// <summary>
        /// Copied into base.AllowPointers just before the input assistant is opened for the axis
        /// variable.
        /// </summary>
        private bool _allowPointerForUserdefVariable;
        /// <summary>
        /// Zero-based index, kept in 0..9, of the level line the LvL handlers and SetErrorPosition
        /// work on; the page shows it plus one.
        /// </summary>
        private int _levelLineSelected;
        /// <summary>
        /// Input assistant categories passed both to the assistant dialog and to the IntelliSense
        /// callback for the axis variable.
        /// </summary>
        private IInputAssistantCategory[] _inpAssCategoriesUserdef;

        /// <summary>
        /// Only stores the two listeners and passes the handles to the base; no packet exists until
        /// TreeNode is set.
        /// </summary>
        public AxisUserController(IAxisControlModelListener modelListener, IXYChartConfigDialogModelListener modelMainPage, int projectHandle, Guid gdApplication, Guid gdVisualization) : base(projectHandle, gdApplication, gdVisualization)
        {
            this._modelListener = modelListener;
            this._modelListenerMainPage = modelMainPage;
        }

        /// <summary>
        /// Writes the flag, then shows the packet's value rather than the argument, so the view
        /// reflects what was actually stored.
        /// </summary>
        public void AutoscaleChanged(bool status)
        {
            if ((this._modelListener != null) && (this._packet != null))
            {
                this._packet.Autoscale = status;
                this._modelListener.ShowAutoscale(this._packet.Autoscale);
            }
        }

        public void AxisPositionChanged(EXYAxisPosition axisPosition)
        {
            if ((this._modelListener != null) && (this._packet != null))
            {
                this._packet.AxisPosition = axisPosition;
                this._modelListener.ShowAxisPosition(this._packet.AxisPosition);
                // The no-extra-space option is offered only when the axis sits at the origin;
                // every other position hides it.
                this._modelListener.SetOptionVisible((this._packet.AxisPosition == EXYAxisPosition.Origin) ? true : false, EAxControlPosition.OptNoExtraSpace);
                // Redraws the tree node so its display follows the new position.
                this.InvalidateNode();
                // The main page is told first, and the position error is shown afterwards from the
                // packet's Position marker; without a main page listener neither step runs.
                if (this._modelListenerMainPage != null)
                {
                    this._modelListenerMainPage.AxisPositionChanged();
                    this.ValidateAxisPosition();
                }
            }
        }

        /// <summary>
        /// Needs only the packet, not the model listener, and shows nothing back to the view.
        /// </summary>
        public void BackgroundAlphaColorChanged(int color)
        {
            if (this._packet != null)
            {
                this._packet.BackgroundAlphaColor = color;
            }
        }

        public void BackgroundChanged(EXYAxisBackgroundType backgroundType)
        {
            if ((this._modelListener != null) && (this._packet != null))
            {
                this._packet.BackgroundType = backgroundType;
                this._modelListener.ShowBackgroundType(this._packet.BackgroundType);
            }
        }

        /// <summary>
        /// Converts the view's gradient to the GradientViewEx form kept in the packet; UpdateData
        /// performs the reverse conversion with CreateGradientView.
        /// </summary>
        public void BackgroundGradientChanged(GradientView gradient)
        {
            GradientViewEx ex = GradientHelper.CreateGradientViewEx(gradient);
            this._packet.BackgroundGradient = ex;
        }

        public void BackgroundStyleColorChanged(INamedStyleColor backgroundStyle)
        {
            if ((this._modelListener != null) && (this._packet != null))
            {
                this._packet.BackgroundStyleColor = backgroundStyle;
                // The view receives both the named style color and the color value resolved from
                // it by the base class.
                this._modelListener.ShowBackgroundColor(this._packet.BackgroundStyleColor, base.GetColorFromStyle(this._packet.BackgroundStyleColor));
            }
        }

        public void BgImageStyleChanged(EXYBackgroundImageStyle imageStyle)
        {
            if ((this._modelListener != null) && (this._packet != null))
            {
                this._packet.BackgroundImageStyle = imageStyle;
                this._modelListener.ShowBackgroundImageStyle(this._packet.BackgroundImageStyle);
            }
        }

        /// <summary>
        /// Re-checks every identifier held by the packet with validationOnly set, so only the error
        /// markers on the packet and its level lines change and nothing is shown.
        /// </summary>
        internal override void ValidateData()
        {
            if (this._packet != null)
            {
                // SetErrorPosition picks the level line through _levelLineSelected, so the loop
                // below moves that index over each line; the user's selection is saved here and
                // put back afterwards.
                int levelLineSelected = this._levelLineSelected;
                this.ValidateVariable(this._packet.VariableAxis, EAxControlPosition.AxisVariable, true);
                this.ValidateVariable(this._packet.BackgroundImageID, EAxControlPosition.ImageID, true);
                this.ValidateVariable(this._packet.LabelID, EAxControlPosition.LabelID, true);
                this._levelLineSelected = 0;
                // Visits level line indices 0 through 9; an index with no properties is skipped.
                while (this._levelLineSelected < 10)
                {
                    IXYChartPropertiesLevelLine levelLineProperties = this._packet.GetLevelLineProperties(this._levelLineSelected);
                    if (levelLineProperties != null)
                    {
                        this.ValidateVariable(levelLineProperties.LabelID, EAxControlPosition.LvLLabelID, true);
                    }
                    this._levelLineSelected++;
                }
                // Restores the selection so the level line shown in the view stays the one the
                // user picked.
                this._levelLineSelected = levelLineSelected;
            }
        }

        /// <summary>
        /// Tests the option's bits against the packet's Options field; returns false when no packet
        /// is set or none of the option's bits are set.
        /// </summary>
        private bool GetOption(EXYAxisOption option)
        {
            bool flag = false;
            if ((this._packet != null) && ((this._packet.Options & ((int) option)) != 0))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Only the axis variable has a type list: it receives the Userdef type class name and the
        /// axis struct name and the method returns true; any other position leaves the list
        /// unchanged and returns false.
        /// </summary>
        internal bool GetVariableTypes(EAxControlPosition position, ArrayList types)
        {
            bool flag = false;
            if (position == EAxControlPosition.AxisVariable)
            {
                IXYChartElementInitialization initialization = APEnvironment.CreateXYChartElementInitialization();
                types.Add(TypeClass.Userdef.ToString());
                types.Add(initialization.AxisStructName);
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Hands IntelliSense the same categories the input assistant uses for the axis variable.
        /// </summary>
        public void IntelliSenseUserdefVarCallback(string stAccessPath, out Icon[] icons, out string[] texts, out string[] descriptions, out bool bIncludeKeywordsIfAppropriate)
        {
            base.IntelliSenseItemsCallback(this._inpAssCategoriesUserdef, stAccessPath, out icons, out texts, out descriptions, out bIncludeKeywordsIfAppropriate);
        }

        private void InvalidateNode()
        {
            if (this._treeNode != null)
            {
                this._treeNode.Invalidate();
            }
        }

        /// <summary>
        /// Stores the rotation on the axis label or on the selected level line's label and shows
        /// the stored value; if the level line has no properties or the control is neither case, 0
        /// is shown for that control.
        /// </summary>
        public void LabelRotationChanged(int value, EAxControlPosition control)
        {
            if ((this._modelListener != null) && (this._packet != null))
            {
                int num = 0;
                switch (control)
                {
                    case EAxControlPosition.LabelRotation:
                        this._packet.LabelRotation = value;
                        num = this._packet.LabelRotation;
                        break;

                    case EAxControlPosition.LvLLabelRotation:
                    {
                        IXYChartPropertiesLevelLine levelLineProperties = this._packet.GetLevelLineProperties(this._levelLineSelected);
                        if (levelLineProperties != null)
                        {
                            levelLineProperties.LabelRotation = value;
                            num = levelLineProperties.LabelRotation;
                        }
                        break;
                    }
                }
                this._modelListener.ShowLabelRotation(num, control);
            }
        }

        /// <summary>
        /// Only the axis variable opens the input assistant; pointer permission is set on the base
        /// first, and a non-empty result goes through VariableChanged so it is stored, shown and
        /// validated like typed input.
        /// </summary>
        public void LauchInputAssistant(IWin32Window owner, EAxControlPosition variable)
        {
            string str = null;
            if (variable == EAxControlPosition.AxisVariable)
            {
                base.AllowPointers = this._allowPointerForUserdefVariable;
                str = base.LauchInputAssistant(owner, this._inpAssCategoriesUserdef);
                if (!string.IsNullOrEmpty(str))
                {
                    this.VariableChanged(str, variable);
                }
            }
        }

        /// <summary>
        /// Only the level line style control is handled; the nullable stays empty, and nothing is
        /// shown, when another control is passed or the selected line has no properties.
        /// </summary>
        public void LineStyleChanged(EPenStyle lineStyle, EAxControlPosition control)
        {
            EPenStyle? nullable = null;
            if ((this._modelListener != null) && (this._packet != null))
            {
                if (control == EAxControlPosition.LvLLineStyle)
                {
                    IXYChartPropertiesLevelLine levelLineProperties = this._packet.GetLevelLineProperties(this._levelLineSelected);
                    if (levelLineProperties != null)
                    {
                        levelLineProperties.LineStyle = lineStyle;
                        nullable = new EPenStyle?(levelLineProperties.LineStyle);
                    }
                }
                if (nullable.HasValue)
                {
                    this._modelListener.ShowLineStyle(nullable.Value, control);
                }
            }
        }

        /// <summary>
        /// The view sends a one-based number; it is turned into a zero-based index and clamped, for
        /// example 0 gives index 0 and shows 1, and 12 gives index 9 and shows 10.
        /// </summary>
        public void LvLineChanged(int value)
        {
            if ((this._modelListener != null) && (this._packet != null))
            {
                this._levelLineSelected = value - 1;
                if (this._levelLineSelected < 0)
                {
                    this._levelLineSelected = 0;
                }
                if (this._levelLineSelected >= 10)
                {
                    this._levelLineSelected = 9;
                }
                this._modelListener.ShowLevelLineNumber(this._levelLineSelected + 1);
                // Refreshes every level line control from the newly selected line.
                this.ShowLvLinePacket(this._levelLineSelected);
            }
        }

        public void LvLineLabelPosChanged(EXYLvLLabelPosition position)
        {
            if ((this._modelListener != null) && (this._packet != null))
            {
                IXYChartPropertiesLevelLine levelLineProperties = this._packet.GetLevelLineProperties(this._levelLineSelected);
                if (levelLineProperties != null)
                {
                    levelLineProperties.LabelPosition = position;
                    this._modelListener.ShowLevelLabelPos(levelLineProperties.LabelPosition);
                }
            }
        }

        /// <summary>
        /// An empty string clears LineUseValue and stores 0.0; any other text sets LineUseValue
        /// even if parsing fails, so "abc" leaves LineUseValue true, LineValue 0.0 and an
        /// InvalidFormat message.
        /// </summary>
        public void LvLineValueChanged(string value)
        {
            string stErrorMsg = string.Empty;
            double newval = 0.0;
            bool flag = false;
            if (value != string.Empty)
            {
                flag = true;
                if (!this.ParseAxisVal(value, out newval))
                {
                    newval = 0.0;
                    stErrorMsg = Resources.InvalidFormat;
                }
            }
            if ((this._modelListener != null) && (this._packet != null))
            {
                IXYChartPropertiesLevelLine levelLineProperties = this._packet.GetLevelLineProperties(this._levelLineSelected);
                if (levelLineProperties != null)
                {
                    levelLineProperties.LineUseValue = flag;
                    levelLineProperties.LineValue = newval;
                }
            }
            // The error marker and message are updated whether or not the packet accepted the
            // value, so a stale error on this field is cleared after valid input.
            this.SetErrorPosition(EAxControlPosition.LvLLineValue, stErrorMsg.Length != 0);
            this.ShowError(EAxControlPosition.LvLLineValue, stErrorMsg);
        }

        /// <summary>
        /// Stores the width on the selected level line and shows the stored width; nothing happens
        /// when that line has no properties.
        /// </summary>
        public void LvLineWidthChanged(byte width)
        {
            if ((this._modelListener != null) && (this._packet != null))
            {
                IXYChartPropertiesLevelLine levelLineProperties = this._packet.GetLevelLineProperties(this._levelLineSelected);
                if (levelLineProperties != null)
                {
                    levelLineProperties.LineWidth = width;
                    this._modelListener.ShowLevelLineWidth(levelLineProperties.LineWidth);
                }
            }
        }

        /// <summary>
        /// Maps the page control to its axis option bit, then sets or clears that bit in Options
        /// and shows the resulting state.
        /// </summary>
        public void OptionChanged(bool status, EAxControlPosition control)
        {
            if ((this._modelListener != null) && (this._packet != null))
            {
                EXYAxisOption num = 0;
                switch (control)
                {
                    case EAxControlPosition.OptDispNum:
                        num = EXYAxisOption.DispNum;
                        break;

                    case EAxControlPosition.OptDispMin:
                        num = EXYAxisOption.DispMin;
                        break;

                    case EAxControlPosition.OptDispMax:
                        num = EXYAxisOption.DispMax;
                        break;

                    case EAxControlPosition.OptDispMid:
                        num = EXYAxisOption.DispMid;
                        break;

                    case EAxControlPosition.OptOverW:
                        num = EXYAxisOption.OverW;
                        break;

                    case EAxControlPosition.OptDispRuler:
                        num = EXYAxisOption.DispRuler;
                        break;

                    case EAxControlPosition.OptNoExtraSpace:
                        num = EXYAxisOption.NoExtraSpace;
                        break;

                    case EAxControlPosition.OptNoAxesOverlapOnOrigin:
                        num = EXYAxisOption.NoAxesOverlapOnOrigin;
                        break;

                    // An unmapped control leaves the option at 0, so both the OR and the AND-NOT
                    // leave Options unchanged and the view is shown false.
                    default:
                        break;
                }
                if (status)
                {
                    this._packet.Options |= (int) num;
                }
                else
                {
                    this._packet.Options &= ~((int) num);
                }
                this._modelListener.ShowOption(this.GetOption(num), control);
                // Only the overlap-on-origin option is forwarded to the main page, with the
                // requested status rather than the stored one.
                if (control == EAxControlPosition.OptNoAxesOverlapOnOrigin)
                {
                    this._modelListenerMainPage.AxisOptNoAxesOverlapOnOrigin(status);
                }
            }
        }

        /// <summary>
        /// Returns false when the text cannot be converted; callers then replace the value with
        /// 0.0.
        /// </summary>
        private bool ParseAxisVal(string st, out double d) => 
            APEnvironment.TraceConfigurationUtilities.ParseIECToDouble(st, out d);

        /// <summary>
        /// A parse failure still stores 0.0 in Min or Max and marks the error, for example "1e" for
        /// Min sets MinValue to 0.0 and shows InvalidFormat on the Min control.
        /// </summary>
        public void RangeChanged(string value, EAxControlPosition control)
        {
            string stErrorMsg = string.Empty;
            EAxControlPosition error = EAxControlPosition.None;
            double num = 0.0;
            if (!this.ParseAxisVal(value, out num))
            {
                num = 0.0;
                stErrorMsg = Resources.InvalidFormat;
            }
            if ((this._modelListener != null) && (this._packet != null))
            {
                switch (control)
                {
                    case EAxControlPosition.Min:
                        this._packet.MinValue = num;
                        error = EAxControlPosition.Min;
                        break;

                    case EAxControlPosition.Max:
                        this._packet.MaxValue = num;
                        error = EAxControlPosition.Max;
                        break;

                    // Any other control leaves the error position at None, and that None position
                    // is still passed to the marker and the view.
                    default:
                        break;
                }
                this.SetErrorPosition(error, stErrorMsg.Length != 0);
                this.ShowError(error, stErrorMsg);
            }
        }

        /// <summary>
        /// Level line positions are marked on the selected level line, all other positions on the
        /// axis; the marker is set through the concrete classes, so another implementation of the
        /// interfaces gets no marker.
        /// </summary>
        private void SetErrorPosition(EAxControlPosition controlPosition, bool isPresent)
        {
            if (this._packet != null)
            {
                if ((controlPosition == EAxControlPosition.LvLLabelID) || (controlPosition == EAxControlPosition.LvLLineValue))
                {
                    IXYChartPropertiesLevelLine levelLineProperties = this._packet.GetLevelLineProperties(this._levelLineSelected);
                    if (levelLineProperties != null)
                    {
                        XYChartPropertiesLevelLine line = levelLineProperties as XYChartPropertiesLevelLine;
                        if (line != null)
                        {
                            line.SetErrorPosition(controlPosition, isPresent);
                        }
                    }
                }
                else
                {
                    XYChartPropertiesAxis axis = this._packet as XYChartPropertiesAxis;
                    if (axis != null)
                    {
                        axis.SetErrorPosition(controlPosition, isPresent);
                    }
                }
            }
        }

        /// <summary>
        /// The main page is told after every call, including calls with an empty message, even when
        /// the model listener is null.
        /// </summary>
        private void ShowError(EAxControlPosition controlPosition, string stErrorMsg)
        {
            if (this._modelListener != null)
            {
                this._modelListener.ShowError(controlPosition, stErrorMsg);
            }
            if (this._modelListenerMainPage != null)
            {
                this._modelListenerMainPage.ErrorHasBeenShown();
            }
        }

        /// <summary>
        /// Pushes every field of the given level line to the view; the value text stays empty when
        /// LineUseValue is false, so an unused value is shown as a blank field and not as 0.
        /// </summary>
        private void ShowLvLinePacket(int lvLine)
        {
            if ((this._modelListener != null) && (this._packet != null))
            {
                IXYChartPropertiesLevelLine levelLineProperties = this._packet.GetLevelLineProperties(lvLine);
                if (levelLineProperties != null)
                {
                    string stValue = string.Empty;
                    if (levelLineProperties.LineUseValue)
                    {
                        stValue = FloatFormat.Free(levelLineProperties.LineValue);
                    }
                    this._modelListener.ShowLevelLineValue(stValue);
                    this._modelListener.ShowLineStyle(levelLineProperties.LineStyle, EAxControlPosition.LvLLineStyle);
                    this._modelListener.ShowLevelLineWidth(levelLineProperties.LineWidth);
                    // A missing line color is replaced with black and written back to the level
                    // line, so opening the line changes the packet.
                    if (levelLineProperties.StyleColor == null)
                    {
                        levelLineProperties.StyleColor = new NamedStyleColor(Color.Black, Color.Black.Name);
                    }
                    int colorFromStyle = base.GetColorFromStyle(levelLineProperties.StyleColor);
                    this._modelListener.ShowSimpleColor(levelLineProperties.StyleColor, colorFromStyle, EAxControlPosition.LvLLineColor);
                    this._modelListener.ShowUseColor(levelLineProperties.LineUseColor, EAxControlPosition.LvLLineColor);
                    this._modelListener.ShowVariableName(levelLineProperties.LabelID, EAxControlPosition.LvLLabelID);
                    // Shows the label ID error for this line right away, because the message
                    // belongs to whichever line is selected.
                    this.ValidateVariable(levelLineProperties.LabelID, EAxControlPosition.LvLLabelID, false);
                    this._modelListener.ShowLevelLabelPos(levelLineProperties.LabelPosition);
                    this._modelListener.ShowLabelRotation(levelLineProperties.LabelRotation, EAxControlPosition.LvLLabelRotation);
                    // A missing or differently typed font is replaced with a new default
                    // description for display only; that default is not stored in the level line.
                    NamedFontDescription xYLabelFont = levelLineProperties.LabelFont as NamedFontDescription;
                    if (xYLabelFont == null)
                    {
                        xYLabelFont = new NamedFontDescription();
                    }
                    this._modelListener.ShowSimpleFont(xYLabelFont, EAxControlPosition.LvLLabelFont);
                }
            }
        }

        /// <summary>
        /// Routes the color to the axis, the label, the image transparent color or the selected
        /// level line and shows the stored color with its resolved value.
        /// </summary>
        public void SimpleStyleColorChanged(INamedStyleColor colorStyle, EAxControlPosition control)
        {
            EAxControlPosition? nullable = null;
            INamedStyleColor color = null;
            bool flag = false;
            if ((this._modelListener != null) && (this._packet != null))
            {
                switch (control)
                {
                    case EAxControlPosition.AxisCol:
                        this._packet.AxisColor = colorStyle;
                        nullable = new EAxControlPosition?(control);
                        color = this._packet.AxisColor;
                        // Only an axis color change is forwarded to the main page.
                        flag = true;
                        break;

                    case EAxControlPosition.LabelCol:
                        this._packet.LabelColor = colorStyle;
                        nullable = new EAxControlPosition?(control);
                        color = this._packet.LabelColor;
                        break;

                    case EAxControlPosition.ImageTrasparentCol:
                        this._packet.BackgroundImageTranspColor = colorStyle;
                        nullable = new EAxControlPosition?(control);
                        color = this._packet.BackgroundImageTranspColor;
                        break;

                    case EAxControlPosition.LvLLineColor:
                    {
                        IXYChartPropertiesLevelLine levelLineProperties = this._packet.GetLevelLineProperties(this._levelLineSelected);
                        if (levelLineProperties != null)
                        {
                            levelLineProperties.StyleColor = colorStyle;
                            nullable = new EAxControlPosition?(control);
                            color = levelLineProperties.StyleColor;
                        }
                        break;
                    }
                }
                if (nullable.HasValue)
                {
                    this._modelListener.ShowSimpleColor(color, base.GetColorFromStyle(color), nullable.Value);
                }
                if ((this._modelListenerMainPage != null) && flag)
                {
                    this._modelListenerMainPage.AxisColorChanged();
                }
                // The tree node is redrawn after every call, even when no color was stored.
                this.InvalidateNode();
            }
        }

        public void SimpleStyleFontChanged(INamedFontDescription fontStyle, EAxControlPosition control)
        {
            EAxControlPosition? nullable = null;
            if ((this._modelListener != null) && (this._packet != null))
            {
                // The incoming font is wrapped in a new NamedFontDescription before it is stored,
                // while the view is shown the font it passed in.
                NamedFontDescription description = new NamedFontDescription(fontStyle);
                switch (control)
                {
                    case EAxControlPosition.LabelFont:
                        this._packet.LabelFont = description;
                        nullable = new EAxControlPosition?(control);
                        break;

                    case EAxControlPosition.LvLLabelFont:
                    {
                        IXYChartPropertiesLevelLine levelLineProperties = this._packet.GetLevelLineProperties(this._levelLineSelected);
                        if (levelLineProperties != null)
                        {
                            levelLineProperties.LabelFont = description;
                            nullable = new EAxControlPosition?(control);
                        }
                        break;
                    }
                }
                if (nullable.HasValue)
                {
                    this._modelListener.ShowSimpleFont(fontStyle, nullable.Value);
                }
            }
        }

        /// <summary>
        /// Write-only; the node is cast to AxisNode, so any other node type throws, and setting
        /// null clears the packet, which turns most handlers into no-ops.
        /// </summary>
        public AbstractTreeTableNode TreeNode
        {
            set
            {
                this._treeNode = value;
                if (this._treeNode != null)
                {
                    this._packet = ((AxisNode) this._treeNode).Properties;
                }
                else
                {
                    this._packet = null;
                }
            }
        }

        /// <summary>
        /// Fills the whole page from the packet, writing defaults back into the packet for missing
        /// values: black axis color, light gray background, white image transparent color, white
        /// label color and an empty gradient.
        /// </summary>
        internal override void UpdateData()
        {
            if ((this._modelListener != null) && (this._packet != null))
            {
                this._modelListener.ShowAxisPosition(this._packet.AxisPosition);
                this.ValidateAxisPosition();
                // Same visibility rule as AxisPositionChanged: the no-extra-space option appears
                // only for an axis at the origin.
                this._modelListener.SetOptionVisible((this._packet.AxisPosition == EXYAxisPosition.Origin) ? true : false, EAxControlPosition.OptNoExtraSpace);
                string stValue = FloatFormat.Free(this._packet.MinValue);
                this._modelListener.ShowRange(stValue, EAxControlPosition.Min);
                stValue = FloatFormat.Free(this._packet.MaxValue);
                this._modelListener.ShowRange(stValue, EAxControlPosition.Max);
                this._modelListener.ShowAutoscale(this._packet.Autoscale);
                if (this._packet.AxisColor == null)
                {
                    this._packet.AxisColor = new NamedStyleColor(Color.Black, Color.Black.Name);
                }
                int colorFromStyle = base.GetColorFromStyle(this._packet.AxisColor);
                this._modelListener.ShowSimpleColor(this._packet.AxisColor, colorFromStyle, EAxControlPosition.AxisCol);
                if (this._packet.BackgroundStyleColor == null)
                {
                    this._packet.BackgroundStyleColor = new NamedStyleColor(Color.LightGray, Color.LightGray.Name);
                }
                colorFromStyle = base.GetColorFromStyle(this._packet.BackgroundStyleColor);
                this._modelListener.ShowBackgroundColor(this._packet.BackgroundStyleColor, colorFromStyle);
                this._modelListener.ShowBackgroundType(this._packet.BackgroundType);
                this._modelListener.ShowBackgroundAlphaColor(this._packet.BackgroundAlphaColor);
                GradientView bgGradient = null;
                if (this._packet.BackgroundGradient == null)
                {
                    this._packet.BackgroundGradient = new GradientViewEx();
                }
                // The stored gradient is converted for the view and given the named colors from
                // the base style colors so the gradient editor can offer them.
                bgGradient = GradientHelper.CreateGradientView(this._packet.BackgroundGradient as GradientViewEx);
                bgGradient.NamedColors = base.GetNamedColors(base._styleColors);
                this._modelListener.ShowBackgroundGradient(bgGradient);
                this._modelListener.ShowVariableName(this._packet.VariableAxis, EAxControlPosition.AxisVariable);
                // Identifier validations here run with display, so existing errors appear as soon
                // as the page is filled.
                this.ValidateVariable(this._packet.VariableAxis, EAxControlPosition.AxisVariable, false);
                this._modelListener.ShowOption(this.GetOption(EXYAxisOption.DispNum), EAxControlPosition.OptDispNum);
                this._modelListener.ShowOption(this.GetOption(EXYAxisOption.DispMin), EAxControlPosition.OptDispMin);
                this._modelListener.ShowOption(this.GetOption(EXYAxisOption.DispMax), EAxControlPosition.OptDispMax);
                this._modelListener.ShowOption(this.GetOption(EXYAxisOption.DispMid), EAxControlPosition.OptDispMid);
                this._modelListener.ShowOption(this.GetOption(EXYAxisOption.OverW), EAxControlPosition.OptOverW);
                this._modelListener.ShowOption(this.GetOption(EXYAxisOption.DispRuler), EAxControlPosition.OptDispRuler);
                this._modelListener.ShowOption(this.GetOption(EXYAxisOption.NoExtraSpace), EAxControlPosition.OptNoExtraSpace);
                this._modelListener.ShowOption(this.GetOption(EXYAxisOption.NoAxesOverlapOnOrigin), EAxControlPosition.OptNoAxesOverlapOnOrigin);
                this._modelListener.ShowVariableName(this._packet.BackgroundImageID, EAxControlPosition.ImageID);
                this.ValidateVariable(this._packet.BackgroundImageID, EAxControlPosition.ImageID, false);
                if (this._packet.BackgroundImageTranspColor == null)
                {
                    this._packet.BackgroundImageTranspColor = new NamedStyleColor(Color.White, Color.White.Name);
                }
                colorFromStyle = base.GetColorFromStyle(this._packet.BackgroundImageTranspColor);
                this._modelListener.ShowSimpleColor(this._packet.BackgroundImageTranspColor, colorFromStyle, EAxControlPosition.ImageTrasparentCol);
                this._modelListener.ShowBackgroundImageStyle(this._packet.BackgroundImageStyle);
                this._modelListener.ShowUseColor(this._packet.BackgroundUseImageTranspColor, EAxControlPosition.ImageTrasparentCol);
                this._modelListener.ShowVariableName(this._packet.LabelID, EAxControlPosition.LabelID);
                this.ValidateVariable(this._packet.LabelID, EAxControlPosition.LabelID, false);
                if (this._packet.LabelColor == null)
                {
                    this._packet.LabelColor = new NamedStyleColor(Color.White, Color.White.Name);
                }
                colorFromStyle = base.GetColorFromStyle(this._packet.LabelColor);
                this._modelListener.ShowSimpleColor(this._packet.LabelColor, colorFromStyle, EAxControlPosition.LabelCol);
                this._modelListener.ShowUseColor(this._packet.LabelUseColor, EAxControlPosition.LabelCol);
                this._modelListener.ShowLabelRotation(this._packet.LabelRotation, EAxControlPosition.LabelRotation);
                // As for level lines, a missing label font is replaced only for display.
                NamedFontDescription xYLabelFont = this._packet.LabelFont as NamedFontDescription;
                if (xYLabelFont == null)
                {
                    xYLabelFont = new NamedFontDescription();
                }
                this._modelListener.ShowSimpleFont(xYLabelFont, EAxControlPosition.LabelFont);
                this._levelLineSelected = 0;
                while (this._levelLineSelected < 10)
                {
                    IXYChartPropertiesLevelLine levelLineProperties = this._packet.GetLevelLineProperties(this._levelLineSelected);
                    if ((levelLineProperties != null) && levelLineProperties.IsErrorPresent())
                    {
                        break;
                    }
                    this._levelLineSelected++;
                }
                // When no line reports an error the loop ends at 10, and the first line is
                // selected instead.
                if (this._levelLineSelected >= 10)
                {
                    this._levelLineSelected = 0;
                }
                this._modelListener.ShowLevelLineNumber(this._levelLineSelected + 1);
                this.ShowLvLinePacket(this._levelLineSelected);
            }
        }

        /// <summary>
        /// Stores the use-color flag on the label, the image transparent color or the selected
        /// level line; an unmatched control, or a line with no properties, shows false.
        /// </summary>
        public void UseColor(bool status, EAxControlPosition control)
        {
            if ((this._modelListener != null) && (this._packet != null))
            {
                bool useColor = false;
                switch (control)
                {
                    case EAxControlPosition.LabelCol:
                        this._packet.LabelUseColor = status;
                        useColor = this._packet.LabelUseColor;
                        break;

                    case EAxControlPosition.ImageTrasparentCol:
                        this._packet.BackgroundUseImageTranspColor = status;
                        useColor = this._packet.BackgroundUseImageTranspColor;
                        break;

                    case EAxControlPosition.LvLLineColor:
                    {
                        IXYChartPropertiesLevelLine levelLineProperties = this._packet.GetLevelLineProperties(this._levelLineSelected);
                        if (levelLineProperties != null)
                        {
                            levelLineProperties.LineUseColor = status;
                            useColor = levelLineProperties.LineUseColor;
                        }
                        break;
                    }
                }
                this._modelListener.ShowUseColor(useColor, control);
            }
        }

        /// <summary>
        /// Only reads the Position marker from the concrete axis object and shows XAxisError or an
        /// empty message; it never sets that marker itself.
        /// </summary>
        private void ValidateAxisPosition()
        {
            string stErrorMsg = string.Empty;
            XYChartPropertiesAxis axis = this._packet as XYChartPropertiesAxis;
            if ((axis != null) && axis.IsSpecificErrorPresent(EAxControlPosition.Position))
            {
                stErrorMsg = Resources.XAxisError;
            }
            this.ShowError(EAxControlPosition.Position, stErrorMsg);
        }

        /// <summary>
        /// Checks one identifier for its control position, stores the result as an error marker,
        /// and, unless validationOnly is true, also shows the message; positions not listed get
        /// None and an empty message.
        /// </summary>
        private void ValidateVariable(string variableName, EAxControlPosition controlPosition, bool validationOnly = false)
        {
            string stErrorMsg = string.Empty;
            IType type = null;
            EAxControlPosition errorPosition = EAxControlPosition.None;
            EXYTypes xyType = EXYTypes.None;
            switch (controlPosition)
            {
                case EAxControlPosition.AxisVariable:
                    // An empty axis variable counts as valid, so no type checks run.
                    if (variableName.Length != 0)
                    {
                        base.IsVariableOk(variableName, out type, out stErrorMsg, out xyType);
                        if (stErrorMsg.Length == 0)
                        {
                            // The variable must resolve to a struct, and the last dot-separated
                            // part of its type name must equal the axis struct name ignoring case;
                            // for example, a type printed as Lib.Sub.Axis is compared as Axis.
                            if (xyType != EXYTypes.Struct)
                            {
                                stErrorMsg = Resources.VarTypeNotOk;
                            }
                            else
                            {
                                string[] typeParts = type.ToString().Split(new char[] { '.' });
                                int lastIndex = (typeParts.Length != 0) ? (typeParts.Length - 1) : 0;
                                IXYChartElementInitialization initialization = APEnvironment.CreateXYChartElementInitialization();
                                if (string.Compare(typeParts[lastIndex], initialization.AxisStructName, true) != 0)
                                {
                                    stErrorMsg = Resources.VarTypeNotOk;
                                }
                            }
                        }
                    }
                    errorPosition = controlPosition;
                    break;

                case EAxControlPosition.ImageID:
                    base.IsImageIdOk(variableName, out stErrorMsg);
                    errorPosition = controlPosition;
                    // The base check runs first, and the 80 character limit is applied only when
                    // it reported no error, so only one message is shown at a time.
                    if ((stErrorMsg == string.Empty) && (variableName.Length > 80))
                    {
                        stErrorMsg = Resources.StringTooLong;
                    }
                    break;

                case EAxControlPosition.LabelID:
                    base.IsTextListIdOk(variableName, out stErrorMsg);
                    errorPosition = controlPosition;
                    if ((stErrorMsg == string.Empty) && (variableName.Length > 80))
                    {
                        stErrorMsg = Resources.StringTooLong;
                    }
                    break;

                case EAxControlPosition.LvLLabelID:
                    base.IsTextListIdOk(variableName, out stErrorMsg);
                    errorPosition = controlPosition;
                    if ((stErrorMsg == string.Empty) && (variableName.Length > 80))
                    {
                        stErrorMsg = Resources.StringTooLong;
                    }
                    break;
            }
            // The marker is always updated, so a passing check clears an older error at the same
            // position.
            this.SetErrorPosition(errorPosition, stErrorMsg.Length != 0);
            if (!validationOnly)
            {
                this.ShowError(errorPosition, stErrorMsg);
            }
        }

        /// <summary>
        /// Stores the identifier for the given control, shows it, and validates it with display;
        /// the level line label is handled only when the selected line has properties.
        /// </summary>
        public void VariableChanged(string variableName, EAxControlPosition variable)
        {
            if ((this._modelListener != null) && (this._packet != null))
            {
                switch (variable)
                {
                    case EAxControlPosition.AxisVariable:
                        this._packet.VariableAxis = variableName;
                        // For the axis variable the view is shown the packet's stored value, while
                        // the other cases show the argument directly.
                        this._modelListener.ShowVariableName(this._packet.VariableAxis, variable);
                        this.ValidateVariable(this._packet.VariableAxis, variable, false);
                        break;

                    case EAxControlPosition.LabelID:
                        this._packet.LabelID = variableName;
                        this._modelListener.ShowVariableName(variableName, variable);
                        this.ValidateVariable(variableName, variable, false);
                        break;

                    case EAxControlPosition.ImageID:
                        this._packet.BackgroundImageID = variableName;
                        this._modelListener.ShowVariableName(variableName, variable);
                        this.ValidateVariable(variableName, variable, false);
                        break;

                    case EAxControlPosition.LvLLabelID:
                    {
                        IXYChartPropertiesLevelLine levelLineProperties = this._packet.GetLevelLineProperties(this._levelLineSelected);
                        if (levelLineProperties != null)
                        {
                            levelLineProperties.LabelID = variableName;
                            this._modelListener.ShowVariableName(variableName, variable);
                            this.ValidateVariable(variableName, variable, false);
                        }
                        break;
                    }
                }
            }
        }
    }
}
