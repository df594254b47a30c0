/*
 * Opens an existing style file chosen in a file dialog, after closing the current style. The
 * dialog filter, title and default extension come from resources, and the last folder and state
 * are remembered under a fixed GUID. Nothing is opened if the dialog is cancelled or the current
 * style refuses to close.
 */
namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core.Components;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
	using ElreVia.Controls.Common;

	using Properties = VisualStylesEditor.Properties;

	[TypeGuid("{10064E03-3A09-4ef9-9668-EA8441A45225}")]
    public class FileOpenCommand : ICommand
    {
        #region ICommand Members

        /// <summary>
        /// Gets the name displayed to the user.
        /// </summary>
        public string Name => Properties.Resources.FileOpen_Name;

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        public string Tooltip => Properties.Resources.FileOpen_Tooltip;

		/// <summary>
		/// Gets whether this command is currently enabled or not.
		/// </summary>
		public bool Enabled(MainForm form)
		{
			return true;
		}

		/// <summary>
		/// Gets icon.
		/// </summary>
		public Icon OptionalIcon => IconHelper.GetIcon("FileOpen.ico");

        public ICommandShortcut OptionalShortcut => new CommandShortcut(Shortcut.CtrlO);

        public ICommandGroup Group => FileCommandGroup.Singleton;

        public int Ordinal => 200;

		#endregion

		#region IFormShownCommand Members

		public void Execute(MainForm form)
        {
			if (form == null) {
				throw new ArgumentNullException(nameof(form));
			}

			OpenFileDialog fileDialog = new OpenFileDialog();
			fileDialog.DefaultExt = "visustyle.xml";
            // Without multi-dotted support, the dialog would treat only ".xml" as the extension of
            // a name such as "Blue.visustyle.xml".
            fileDialog.SupportMultiDottedExtensions = true;
            fileDialog.Filter = Properties.Resources.FileDlgFilter;
			fileDialog.Title = Properties.Resources.FileOpen_Title;

            Guid guid = new Guid("{9A2A792F-157A-476e-B5F8-5B0F728F77EB}");
			// State is restored before showing and stored only on OK, so browsing and then
			// cancelling does not change the remembered location.
			FileDialogHelper.RestoreState(fileDialog, guid);

			if (fileDialog.ShowDialog(form) == DialogResult.OK)
			{
				FileDialogHelper.StoreState(fileDialog, guid);

                // Storing the dialog state happens before this check, so the chosen folder is
                // remembered even when closing is aborted and the file is not opened.
                if (!FileCommandHelper.CloseCurrentStyle(form))
                {
                    return;
                }

				FileCommandHelper.OpenFile(form, fileDialog.FileName, false);
			}
		}

		#endregion
	}
}
