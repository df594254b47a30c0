/*
 * Draws a property-view cell as a push button with a centered, localized label. When the cell is
 * edited, it places a real Button on a Panel so the user can click it. Starting an edit, clicking
 * the hosted button and the view's button-click request each call the abstract Execute, which a
 * subclass implements, with the executer given at construction. The width used for layout and for
 * the editable area comes from measuring the label with one shared StringFormat and adding a
 * 10-pixel margin.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

using PELTELOR.ElreVia.PropertyView;

namespace PELTELOR.ElreVia.VisualElem
{
    internal abstract class ButtonRendererEditorBase : IPropertyViewRenderer, IPropertyViewEditor3
    {
        /// <summary>
        /// Shared by all instances and set once in the static constructor. It is used only when
        /// measuring the label, so the measured width ignores wrapping and counts trailing spaces.
        /// </summary>
        private static StringFormat _format;
        private string _sLabel;
        private IButtonActionExecuterBase _buttonActionExecuter;

        static ButtonRendererEditorBase()
        {

            _format = new StringFormat(StringFormat.GenericTypographic);
            _format.Alignment = StringAlignment.Near;
            _format.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            _format.LineAlignment = StringAlignment.Center;
            _format.Trimming = StringTrimming.EllipsisCharacter;
        }

        #region +++ construction +++
        protected ButtonRendererEditorBase(string sLabel, IButtonActionExecuterBase buttonActionExecuter)
        {
            // The argument is a resource key. The stored label is the text looked up in the
            // Strings resources, and drawing, measuring and ConvertToString all use that text.
            _sLabel = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), sLabel);
            _buttonActionExecuter = buttonActionExecuter;
        }
        #endregion
        #region IPropertyViewRenderer Members

        public void DrawCell(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, System.Drawing.Graphics g)
        {
            Rectangle rcItem = nodeDescription.Bounds;

            ControlPaint.DrawButton(g, rcItem, ButtonState.Normal);
            int nExactTextWidth = this.DeriveExactTextWidth(nodeDescription, g);
            // Moves the text start by half the spare width to center it. For example, a 100-pixel
            // cell with a 40-pixel label gives X + 30. A label wider than the cell gives a
            // negative shift.
            rcItem.X = rcItem.X + ((rcItem.Width - nExactTextWidth) / 2);
            Brush textBrush = new SolidBrush(Color.Black);
            g.DrawString(_sLabel, nodeDescription.Font, textBrush, rcItem);
        }
        

        public Rectangle GetEditableArea(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, Graphics g)
        {
            // Clamped to the cell width so the editable area stays inside the cell. The height is
            // trimmed by one pixel at the top and one at the bottom.
            int buttonWidth = Math.Min(this.DeriveWidth(nodeDescription, g), nodeDescription.Bounds.Width);
            Rectangle cellBounds = nodeDescription.Bounds;
            return new Rectangle()
            {
                Height = cellBounds.Height - 2,
                Width = buttonWidth,
                X = cellBounds.Left + (cellBounds.Width - buttonWidth) / 2,
                Y = cellBounds.Top + 1
            };
        }


        public int GetPreferredWidth(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, Graphics g)
        {
            return this.DeriveWidth(nodeDescription, g);
        }


        public string GetStringRepresentation(IPropertyViewNodeDescription nodeDescription, int nColumnIndex)
        {
            return (nodeDescription.Value as InputActionData).InputAction.ToString();
        }

        /// <summary>
        /// Sets bEditComplete and runs the action at once, so the first click on the cell already
        /// executes it. The panel keeps the node value in its Tag, and the button reaches the panel
        /// through its own Tag.
        /// </summary>
        public virtual Control BeginEdit(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            object value = nodeDescription.Value;

            Panel p = new Panel();
            p.Bounds = nodeDescription.Bounds;
            p.GotFocus += this.OnPanelGotFocus;

            Button button = new Button();
            button.FlatStyle = FlatStyle.Standard;
            button.Text = this._sLabel;
            button.Size = p.Bounds.Size;
            // The button has the same size as the panel, so this centering always gives x = 0.
            button.Location = new Point(p.Bounds.Width / 2 - button.Size.Width / 2, 0);

            button.Font = nodeDescription.Font;
            button.Click += this.OnButtonClick;
            p.Tag = value;
            button.Tag = p;
            p.Controls.Add(button);


            bEditComplete = true;
            this.Execute(this._buttonActionExecuter);
            return p;
        }

        /// <summary>
        /// The button never changes the value, so accepting an edit returns the node's current
        /// value as it is.
        /// </summary>
        public virtual object AcceptEdit(IPropertyViewNodeDescription nodeDescription, Control control)
        {
            return nodeDescription.Value;
        }

        public virtual bool OneClickEdit(IPropertyViewNodeDescription nodeDescription, int nColumnIndex)
        {
            return true;
        }

        #endregion
        /// <summary>
        /// Passes focus from the panel to its first child, the button, so keyboard input reaches
        /// the button.
        /// </summary>
        private void OnPanelGotFocus(object sender, EventArgs e)
        {
            Control panel = (Control)sender;
            Button button = panel.Controls[0] as Button;
            if (button != null)
            {
                button.Focus();
            }
        }
        private void OnButtonClick(object sender, EventArgs e)
        {
            this.Execute(this._buttonActionExecuter);
        }

        /// <summary>
        /// Called from BeginEdit, OnButtonClick and PerformButtonClick, always with the executer
        /// passed to the constructor.
        /// </summary>
        protected abstract void Execute(IButtonActionExecuterBase executer);

        private int DeriveWidth(IPropertyViewNodeDescription nodeDescription, Graphics g)
        {
            // Adds ten pixels of padding to the measured label. The result serves both as the
            // preferred width and as the editable-area width before clamping.
            return this.DeriveExactTextWidth(nodeDescription, g) + 10;
        }
        private int DeriveExactTextWidth(IPropertyViewNodeDescription nodeDescription, Graphics g)
        {
            // Rounded up to a whole pixel, so a measured width of 41.2 becomes 42.
            return (int)Math.Ceiling(g.MeasureString(this._sLabel, nodeDescription.Font, -1, _format).Width);
        }
        #region IPropertyViewEditor2 Members

        /// <summary>
        /// Runs the action and returns null, so the view gets no replacement control.
        /// </summary>
        public Control PerformButtonClick(IWin32Window owner, Control control)
        {
            this.Execute(this._buttonActionExecuter);
            return null;
        }

        /// <summary>
        /// The label cannot be edited as text: ConvertFromString ignores its input and
        /// ConvertToString returns the label.
        /// </summary>
        public bool IsTextEditable(Control control)
        {
            return false;
        }

        public string ConvertToString(Control control)
        {
            return this._sLabel;
        }

        public void ConvertFromString(string stText, Control control)
        {
        }


        public void SetPositionOffset(long lPositionOffset, Control control)
        {
        }

        /// <summary>
        /// Together with the empty SetPositionOffset, returning -1 means this editor keeps no
        /// position offset.
        /// </summary>
        public long GetPositionOffset(Control control)
        {
            return -1;
        }
        #endregion
    }
}
