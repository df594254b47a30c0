namespace Evsatro.Forms.Controls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Evsatro.Resources;
    using Evsatro.Utilities;

    /// <summary>
    /// NumericUpDownExtended extends NumericUpDown Control in following aspects:
    /// 1. prevents MouseWheel change if control hasn't focus
    /// 2. validate user input.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    public class NumericUpDownExtended : NumericUpDown
    {
        /// <summary>
        /// Result of the last verification of typed text. ValidateUserEdit(out) reads it and clears
        /// it.
        /// </summary>
        private NumericUpDownUserEditError userEditError;
        /// <summary>
        /// True only while base.OnLostFocus runs. UpdateEditText reads it to keep invalid text
        /// visible.
        /// </summary>
        private bool isOnLostFocus;

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericUpDownExtended"/> class.
        /// </summary>
        public NumericUpDownExtended()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the flag mark that indicates that user entered value should be validated
        /// </summary>
        [Browsable(false)]
        [Category("Behavior")]
        public bool EnableUserEditValidation { get; set; }
        
        /// <summary>
        /// Validates the user edit. Shows a message containing the parameter name if error detected
        /// </summary>
        /// <returns>True if value valid, false otherwise</returns>
        public bool ValidateUserEdit()
        {
            return this.ValidateUserEdit(string.Empty, Strings.NumericUpDownExtended_InvalidError, Strings.NumericUpDownExtended_OutOfRangeError);
        }

        /// <summary>
        /// Validates the user edit. Shows a message containing the parameter name if error detected.
        /// </summary>
        /// <param name="parameterName">The device parameter name</param>
        /// <returns>True if value valid, false otherwise</returns>
        public bool ValidateUserEdit(string parameterName)
        {
            return this.ValidateUserEdit(parameterName, Strings.NumericUpDownExtended_ParamInvalidError, Strings.NumericUpDownExtended_ParamOutOfRangeError);
        }

        /// <summary>
        /// Validates the user edit returning an user edit error if value is invalid or out of range
        /// </summary>
        /// <param name="userEditError">The user edit error</param>
        /// <returns>True if value valid, false otherwise</returns>
        public bool ValidateUserEdit(out NumericUpDownUserEditError userEditError)
        {
            userEditError = NumericUpDownUserEditError.NoError;
            // The stored error is handed out and cleared, so a second call with no new typing
            // reports NoError.
            userEditError = this.userEditError;
            this.userEditError = NumericUpDownUserEditError.NoError;

            if (userEditError == NumericUpDownUserEditError.NoError)
            {
                return true;
            }

            // An emptied box is given "0" so the refresh below does not leave it blank.
            if (string.IsNullOrEmpty(this.Text))
            {
                this.Text = "0";
            }

            // Not in lost focus here, so the base refresh always runs and rewrites the text from
            // the control's value.
            this.UpdateEditText();
            return false;
        }

        /// <summary>
        /// If overriden raises the mouse wheel event, raising mouse wheel event only if control has focus.
        /// </summary>
        /// <param name="e">Mouse event data</param>
        /// <exception>{<see cref="ArgumentNullException"/>} e event data cannot be null</exception>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Wheel input is dropped unless the pointer is over the control and it has focus.
            // Scrolling a parent then never changes the value.
            if (this.RectangleToScreen(this.ClientRectangle).Contains(Control.MousePosition) && this.Focused)
            {
                base.OnMouseWheel(e);
            }
        }

        /// <summary>
        /// Increments the control value by Increment property value.
        /// </summary>
        public override void UpButton()
        {
            base.UpButton();

            // A value set by the spin buttons replaces typed text, so any pending error is
            // discarded.
            this.UpdateEditText();
            this.ResetUserEditsFlags();
        }

        /// <summary>
        /// Decrements the control value by Increment property value.
        /// </summary>
        public override void DownButton()
        {
            base.DownButton();

            this.UpdateEditText();
            this.ResetUserEditsFlags();
        }

        /// <summary>
        /// Raises the LostFocus event.
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnLostFocus(EventArgs e)
        {
            // try/finally clears the flag even if a LostFocus handler throws.
            try
            {
                this.isOnLostFocus = true;
                base.OnLostFocus(e);
            }
            finally
            {
                this.isOnLostFocus = false;
            }
        }

        /// <summary>
        /// Changes the text that appears in the spin box.
        /// <remarks>changes text only if valid user edit on LostFocus.</remarks>
        /// </summary>
        protected override void UpdateEditText()
        {
            // Outside lost focus the text is always refreshed. On lost focus it is refreshed only
            // when valid and in range. For example, with range 0 to 100, typing "150" and tabbing
            // away keeps "150" for ValidateUserEdit to report.
            if (!this.isOnLostFocus
                || VerifyUserEdit(this.Text, this.Maximum, this.Minimum) == NumericUpDownUserEditError.NoError)
            {
                base.UpdateEditText();
            }
        }

        /// <summary>
        /// Called whenever text is changed in the operating system 
        /// edit control contained within the containing <see cref="T:System.Windows.Forms.NumericUpDown"/>.
        /// </summary>
        /// <param name="source"> The <see cref="T:System.Object"/>
        /// that raised the event.</param>
        /// <param name="e"> A <see cref="T:System.EventArgs"/>that contains the event data.</param>
        protected override void OnTextBoxTextChanged(object source, EventArgs e)
        {
            base.OnTextBoxTextChanged(source, e);

            this.VerifyUserEdit();
        }
        
        /// <summary>
        /// The parse uses the current culture and the range is inclusive. With range 0 to 100,
        /// "100" is NoError, "101" is OutOfRange and "abc" is InvalidValue.
        /// </summary>
        private static NumericUpDownUserEditError VerifyUserEdit(string text, decimal maximum, decimal minimum)
        {
            decimal value;
            NumericUpDownUserEditError error = NumericUpDownUserEditError.NoError;

            if (decimal.TryParse(text, out value))
            {
                if (value < minimum || value > maximum)
                {
                    error = NumericUpDownUserEditError.OutOfRange;
                }
            }
            else
            {
                error = NumericUpDownUserEditError.InvalidValue;
            }

            return error;
        }

        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1625:ElementDocumentationMustNotBeCopiedAndPasted", Justification = "TODO: Fix and remove this when possible.")]
        private bool ValidateUserEdit(string parameterName, string invalidErrorMessage, string outOfRangeErrorMessage)
        {
            NumericUpDownUserEditError userEditError;
            var result = this.ValidateUserEdit(out userEditError);

            switch (userEditError)
            {
                case NumericUpDownUserEditError.InvalidValue:
                    // The message format receives {0} Minimum, {1} Maximum and {2} the parameter
                    // name, which is empty for the parameterless overload.
                    VeltebexMessageBox.ShowError(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            invalidErrorMessage,
                            this.Minimum,
                            this.Maximum,
                            parameterName));
                    break;

                case NumericUpDownUserEditError.OutOfRange:
                    VeltebexMessageBox.ShowError(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            outOfRangeErrorMessage,
                            this.Minimum,
                            this.Maximum,
                            parameterName));
                    break;
            }

            this.ResetUserEditsFlags();

            return result;
        }
        
        /// <summary>
        /// Verifies the user edit for current text setting userEditError if it occurs.
        /// </summary>
        private void VerifyUserEdit()
        {
            // With validation disabled no error is ever recorded, so ValidateUserEdit(out) returns
            // true.
            if (this.EnableUserEditValidation)
            {
                // UserEdit is set when the text was typed. Text set by the control itself takes
                // the other branch.
                if (this.UserEdit)
                {
                    this.userEditError = VerifyUserEdit(this.Text, this.Maximum, this.Minimum);
                }
                else 
                {
                    // Text set by the control itself reflects the control's value.
                    var value = this.Value;
                    if (value > this.Minimum && value < this.Maximum)
                    {
                        this.userEditError = NumericUpDownUserEditError.NoError;
                        this.ResetUserEditsFlags();
                    }
                }
            }
        }

        /// <summary>
        /// Reset user edit related flags.
        /// </summary>
        private void ResetUserEditsFlags()
        {
            this.userEditError = NumericUpDownUserEditError.NoError;
        }
    }
}
