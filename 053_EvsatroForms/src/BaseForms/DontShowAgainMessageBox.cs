/*
 * Builds a fixed-size dialog in code. A two-column table places the icon beside the message, the
 * check box under the message and the buttons below, and the form grows or shrinks to fit. The
 * one-argument constructor gives an information icon and OK only.
 */
using System.Drawing;
using System.Windows.Forms;

using Evsatro.DiagramEditor.Customizations.Messages;
using Evsatro.Resources;

namespace Evsatro.Forms.BaseForms
{
    /// <summary>
    /// A message with its icon, a "don't show again" box and OK, or OK and Cancel; the caller
    /// stores the choice when the dialog ends with OK and the box is checked.
    /// </summary>
    public class DontShowAgainMessageBox : Form
    {
        private readonly CheckBox dontShowAgainCheckBox;

        public DontShowAgainMessageBox(string message)
            : this(message, SystemIcons.Information, OptionalButton.OK)
        {
        }

        public DontShowAgainMessageBox(string message, Icon icon, OptionalButton optionalButton)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Padding = new Padding(10) };
            layout.Controls.Add(new PictureBox { Image = icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize }, 0, 0);
            // A zero maximum height leaves the height free, so long text wraps at 400 pixels wide
            // and the label grows downward.
            layout.Controls.Add(new Label { Text = message, AutoSize = true, MaximumSize = new Size(400, 0) }, 1, 0);
            dontShowAgainCheckBox = new CheckBox { Text = Strings.BehavioralHooks_DontShowAgainThisMessage, AutoSize = true };
            layout.Controls.Add(dontShowAgainCheckBox, 1, 1);

            // Buttons flow right to left, so Cancel, added first, sits at the right edge and OK to
            // its left.
            var buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            if (optionalButton == OptionalButton.OKCancel)
            {
                var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                buttons.Controls.Add(cancelButton);
                // Escape then ends the dialog with Cancel, and Enter presses OK through
                // AcceptButton.
                CancelButton = cancelButton;
            }

            buttons.Controls.Add(okButton);
            AcceptButton = okButton;
            layout.Controls.Add(buttons, 1, 2);
            Controls.Add(layout);
        }

        /// <summary>
        /// The box's state is read on each call, whichever button closed the dialog.
        /// </summary>
        public bool IsDontShowAgainMessageChecked => dontShowAgainCheckBox.Checked;
    }
}
