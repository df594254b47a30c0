/*
 * Keeps a numeric up-down box's text inside its Minimum–Maximum range and parseable as a decimal.
 * Stepping up or down, validation and the mouse leaving the control all send the text through
 * UpdateEditText. UpdateEditText asks VerifyUserEdit to classify the text, then either formats it
 * normally, clamps it or resets it to Minimum. Mouse-wheel steps are filtered by pointer position
 * and focus.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using UtilityUI.Controls;

namespace Evsatro.Forms.Controls {
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    public class NumericUpDownExtended : System.Windows.Forms.NumericUpDown {
        public NumericUpDownExtended() {
            return;
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        protected override void OnMouseWheel(MouseEventArgs e) {
            // The wheel changes the value only when the pointer is inside this control's screen
            // bounds and the control has focus; otherwise the event is dropped.
            if (this.RectangleToScreen(this.ClientRectangle).Contains(Control.MousePosition)) {
                if (this.Focused) {
                    base.OnMouseWheel(e);
                }
            }
            return;
        }

        public override void UpButton() {
            // The stepped value's text is checked again at once, through the same path as typed
            // text.
            base.UpButton();
            this.UpdateEditText();
            return;
        }

        public override void DownButton() {
            base.DownButton();
            this.UpdateEditText();
            return;
        }

        protected override void OnLostFocus(EventArgs e) {
            base.OnLostFocus(e);
            return;
        }

        protected override void UpdateEditText() {
            // Out-of-range text is clamped. With Minimum 0 and Maximum 100, "150" becomes "100"
            // and "-5" becomes "0".
            NumericUpDownUserEditError numericUpDownUserEditError = NumericUpDownExtended.VerifyUserEdit(this.Text, this.Maximum, this.Minimum);
            if (numericUpDownUserEditError == NumericUpDownUserEditError.NoError) {
                base.UpdateEditText();
            } else if (numericUpDownUserEditError == NumericUpDownUserEditError.ValueOutOfRange) {
                decimal num = decimal.Parse(this.Text, CultureInfo.CurrentCulture);
                this.Text = Math.Min(Math.Max(num, this.Minimum), this.Maximum).ToString(CultureInfo.CurrentCulture);
            } else {
                // Text that does not parse as a decimal is replaced by Minimum.
                this.Text = this.Minimum.ToString(CultureInfo.InvariantCulture);
            }
        }

        protected override void OnTextBoxTextChanged(object source, EventArgs e) {
            base.OnTextBoxTextChanged(source, e);
            // After every text change, the caret moves to the end with nothing selected.
            this.Select(this.Text.Length, 0);
        }

        protected override void OnValidating(System.ComponentModel.CancelEventArgs e) {
            base.OnValidating(e);
            this.UpdateEditText();
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            this.UpdateEditText();
        }

        private static NumericUpDownUserEditError VerifyUserEdit(string text, decimal maximum, decimal minimum) {
            decimal val;

            // With no culture given, TryParse uses the current culture.
            if (!decimal.TryParse(text, out val)) {
                return NumericUpDownUserEditError.InvalidInput;
            }
            if (val < minimum || val > maximum) {
                return NumericUpDownUserEditError.ValueOutOfRange;
            }

            return NumericUpDownUserEditError.NoError;
        }
    }
}
