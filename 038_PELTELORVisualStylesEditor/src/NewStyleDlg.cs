/*
 * Collects the inputs for creating a style file and for copying an installed style into a folder,
 * with DialogLayout building the rows and OK/Cancel buttons of both dialogs. Each dialog hands its
 * own OnOk to DialogLayout.Create. The OK button runs it and sets DialogResult.OK only when it
 * returns true, so an input error or a declined overwrite keeps the dialog open. Callers can
 * preset Path, Destination or a preselected style before showing a dialog and read the properties
 * back after OK.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.VisualStylesEditor.Properties;

namespace PELTELOR.VisualStylesEditor
{
    /// <summary>
    /// Asks for the file of a new style and, optionally, its base style and informational visualisation profile.
    /// </summary>
    internal class NewStyleDlg : Form
    {
        private readonly TextBox _tbPath = new TextBox { Dock = DockStyle.Fill };
        /// <summary>
        /// DropDownList limits the choice to the listed entries: the none entry at index 0 or a
        /// display name from the repository.
        /// </summary>
        private readonly ComboBox _cbBaseStyle = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox _tbProfile = new TextBox { Dock = DockStyle.Fill };

        public NewStyleDlg()
        {
            Text = Resources.FileNew_Name;
            Width = 560;
            Height = 200;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            Button browse = new Button { Text = "...", AutoSize = true };
            browse.Click += (s, e) => Browse();
            TableLayoutPanel table = DialogLayout.Create(this, OnOk);
            DialogLayout.AddRow(table, "File:", _tbPath, browse);
            DialogLayout.AddRow(table, "Base style:", _cbBaseStyle, null);
            DialogLayout.AddRow(table, "Visualisation profile:", _tbProfile, null);
            // Must stay the first item: OptionalBaseStyle reads index 0 as no base style, and the
            // selection below starts there.
            _cbBaseStyle.Items.Add(Resources.None);
            foreach (IVisualizationStyleIdentification ident in Common.StylesRepository.GetAllStyles().OrderBy(i => i.DisplayName))
                _cbBaseStyle.Items.Add(ident.DisplayName);
            _cbBaseStyle.SelectedIndex = 0;
        }

        internal string Path
        {
            get { return _tbPath.Text; }
            set { _tbPath.Text = value; }
        }

        /// <summary>
        /// Index 0 (none) and -1 (no selection) both give null; index 2 gives the second style name
        /// in sorted order.
        /// </summary>
        internal string OptionalBaseStyle => _cbBaseStyle.SelectedIndex <= 0 ? null : (string)_cbBaseStyle.SelectedItem;

        /// <summary>
        /// Only an empty text gives null; whitespace is returned as typed.
        /// </summary>
        internal string OptionalVisuProfile => _tbProfile.Text.Length == 0 ? null : _tbProfile.Text;

        /// <summary>Selects the base style by its display name; null or an unknown name keeps "none".</summary>
        internal void PreselectBaseStyle(string stDisplayName)
        {
            // Items.Contains compares with Equals, so the name must match exactly, case included.
            if (stDisplayName != null && _cbBaseStyle.Items.Contains(stDisplayName))
                _cbBaseStyle.SelectedItem = stDisplayName;
        }

        /// <summary>
        /// Opens at the current path; cancelling leaves Path unchanged.
        /// </summary>
        private void Browse()
        {
            using (SaveFileDialog dlg = new SaveFileDialog { DefaultExt = Constants.StylesExtension, SupportMultiDottedExtensions = true, Filter = Resources.FileDlgFilter, FileName = Path })
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    Path = dlg.FileName;
        }

        /// <summary>Null when the input can be taken, else the reason why not.</summary>
        internal string CheckInput()
        {
            if (string.IsNullOrWhiteSpace(Path))
                return Resources.NoFileNameSpecified;
            // A relative path resolves against the process's current directory; only the folder
            // has to exist, not the file.
            string stFolder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path));
            if (!Directory.Exists(stFolder))
                return string.Format(Resources.LocationNotExisting, stFolder);
            return null;
        }

        /// <summary>
        /// Completes the name before checking, so the existence test, the overwrite prompt and the
        /// caller all see the final path. "blue" gets a dot and the styles extension appended,
        /// while a name already ending in it, in any letter case, is kept. Returns true when the
        /// file is new or the user confirms overwriting; the prompt defaults to No.
        /// </summary>
        private bool OnOk()
        {
            // A blank path is left alone so CheckInput reports the missing name instead of
            // accepting a bare extension.
            if (!string.IsNullOrWhiteSpace(Path) && !Path.EndsWith("." + Constants.StylesExtension, StringComparison.OrdinalIgnoreCase))
                Path += "." + Constants.StylesExtension;
            string stError = CheckInput();
            if (stError != null)
            {
                SystemInstances.MessageService.Error(stError, "VisualStylesEditor_NewStyle_Error");
                return false;
            }
            return !File.Exists(Path) || SystemInstances.MessageService.Prompt(string.Format(Resources.FileAlreadyExisting, Path), PromptChoice.YesNo, PromptResult.No, "VisualStylesEditor_NewStyle_Overwrite") == PromptResult.Yes;
        }
    }

    /// <summary>
    /// Asks for an installed style to copy and the folder to copy it into.
    /// </summary>
    internal class OpenExistingAsCopyDlg : Form
    {
        /// <summary>
        /// Stays docked to fill: AddRow undocks only TextBox and ComboBox fields.
        /// </summary>
        private readonly ListBox _lbStyles = new ListBox { Dock = DockStyle.Fill, Height = 160 };
        private readonly TextBox _tbDestination = new TextBox { Dock = DockStyle.Fill };

        public OpenExistingAsCopyDlg()
        {
            Text = Resources.FileOpenAsCopy_Name;
            Width = 560;
            Height = 340;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            Button browse = new Button { Text = "...", AutoSize = true };
            browse.Click += (s, e) =>
            {
                using (FolderBrowserDialog dlg = new FolderBrowserDialog { SelectedPath = Destination })
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        Destination = dlg.SelectedPath;
            };
            TableLayoutPanel table = DialogLayout.Create(this, OnOk);
            DialogLayout.AddRow(table, "Style:", _lbStyles, null);
            DialogLayout.AddRow(table, "Destination:", _tbDestination, browse);
            foreach (IVisualizationStyleMetaInformation meta in Common.StylesRepository.GetAllStylesUnchecked().OrderBy(m => m.Identification.DisplayName))
                _lbStyles.Items.Add(meta.Identification.DisplayName);
        }

        /// <summary>
        /// Null while nothing is selected, which OnOk rejects.
        /// </summary>
        internal string Style => _lbStyles.SelectedItem as string;

        internal string Destination
        {
            get { return _tbDestination.Text; }
            set { _tbDestination.Text = value; }
        }

        /// <summary>
        /// An unknown name keeps the current selection.
        /// </summary>
        internal void PreselectStyle(string stDisplayName)
        {
            if (_lbStyles.Items.Contains(stDisplayName))
                _lbStyles.SelectedItem = stDisplayName;
        }

        /// <summary>
        /// A missing style and a missing destination get the same message. A destination that does
        /// not exist or has no entries is accepted at once; otherwise the user must confirm, with
        /// No as default.
        /// </summary>
        private bool OnOk()
        {
            if (Style == null || string.IsNullOrWhiteSpace(Destination))
            {
                SystemInstances.MessageService.Error(Resources.LocationNotSpecified, "VisualStylesEditor_OpenAsCopy_Error");
                return false;
            }
            // the destination is emptied before the copy
            return !Directory.Exists(Destination) || !Directory.EnumerateFileSystemEntries(Destination).Any()
                || SystemInstances.MessageService.Prompt(string.Format(Resources.DirectoryNotEmpty_Overwrite, Destination), PromptChoice.YesNo, PromptResult.No, "VisualStylesEditor_OpenAsCopy_Overwrite") == PromptResult.Yes;
        }
    }

    /// <summary>
    /// The plain layout of the dialogs: rows of label, field and optional button, then OK and Cancel.
    /// </summary>
    internal static class DialogLayout
    {
        /// <summary>
        /// Three columns: label and button sized to content, the field taking the rest. The table
        /// is added before the button panel because WinForms docks controls from the end of the
        /// collection, so the bottom panel claims its strip first and the filling table takes what
        /// remains.
        /// </summary>
        internal static TableLayoutPanel Create(Form form, Func<bool> onOk)
        {
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, Padding = new Padding(8), AutoSize = true };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            // Right-to-left flow with Cancel added first puts Cancel at the far right and OK to
            // its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // Cancel closes a modal dialog through its DialogResult without any check; OK has
            // none, so only its click handler can close with OK.
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK" };
            ok.Click += (s, e) =>
            {
                if (onOk())
                    form.DialogResult = DialogResult.OK;
            };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            form.Controls.Add(table);
            form.Controls.Add(buttons);
            // Enter therefore also runs onOk, and Escape cancels.
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return table;
        }

        /// <summary>
        /// Adds exactly three controls, one full row of the three-column table; a missing button
        /// gets an empty label so the next row's label does not slide into the third column.
        /// </summary>
        internal static void AddRow(TableLayoutPanel table, string stLabel, Control field, Control button)
        {
            table.Controls.Add(new Label { Text = stLabel, AutoSize = true, Anchor = AnchorStyles.Left });
            if (field is TextBox || field is ComboBox)
            {
                // single-line fields keep their height, centred in the row like their label
                field.Dock = DockStyle.None;
                field.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            }
            table.Controls.Add(field);
            table.Controls.Add(button ?? new Label());
        }
    }
}
