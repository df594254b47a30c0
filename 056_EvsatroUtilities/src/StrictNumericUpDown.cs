using System.Windows.Forms;

namespace Evsatro.Utilities
{
    /// <summary>
    /// Veltebex overwritten class of NumericUpDown that disable the scrolling using the
    /// mouse (so the user will alter this kind of control in the properties window).
    /// </summary>
    public class StrictNumericUpDown : NumericUpDown
    {
        /// <summary>
        /// Filters OnMouseWheel witch will only allow changing when the mouse is over and the control is focused.
        /// </summary>
        /// <param name="e">The mouse event data.</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Wheel events are dropped unless the pointer is inside this control and it has focus,
            // so scrolling a surrounding list or property grid cannot change the value.
            if ((this.RectangleToScreen(this.ClientRectangle)).Contains(Control.MousePosition) && this.Focused)
            {
                base.OnMouseWheel(e);
            }
        }

        /// <summary>
        /// Validates max.
        /// </summary>
        /// <param name="source">The event source.</param>
        /// <param name="e">The event data.</param>
        protected override void OnTextBoxTextChanged(object source, System.EventArgs e)
        {
            // The base update runs first so Value reflects the typed text before clamping.
            base.OnTextBoxTextChanged(source, e);
            if (this.Value > this.Maximum)
            {
                // Typed values above Maximum are clamped at once instead of waiting for
                // validation.
                this.Value = this.Maximum;
            }
        }
    }
}
