using System.Drawing;
using System.Windows.Forms;

namespace Evsatro.Forms.Rnotes
{
    /// <summary>
    /// Shows the release notes, a rich-text file (048's ReleaseNotesCommand opens it from the Help menu).
    /// </summary>
    public class ReleaseNotesForm : Form
    {
        /// <summary>
        /// The release notes' text, read only.
        /// </summary>
        public RichTextBox NotesTextBox { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseNotesForm" /> class with the
        /// notes of the rich-text file at the path.
        /// </summary>
        public ReleaseNotesForm(string releaseNotesPath)
        {
            NotesTextBox = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = SystemColors.Window };
            NotesTextBox.LoadFile(releaseNotesPath, RichTextBoxStreamType.RichText);
            var closeButton = new Button { Text = "&OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(NotesTextBox);
            Controls.Add(closeButton);
            AcceptButton = closeButton;
            CancelButton = closeButton;
            Text = Resources.Strings.ReleaseNotes_CommandName;
            Icon = Utilities.ProductOEMCustomization.FormIcon;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(700, 550);
        }
    }
}
