/*
 * Saves the open style under a new path chosen in a save dialog. The chosen name is normalized so
 * that a repeated ".visustyle" part appears once. Paths inside a repository are refused with an
 * exception. A successful save adds the path to the recent-files list, and the window caption is
 * refreshed afterwards either way.
 */
namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core.Components;
    using ElreVia.Controls.Common;
    using ElreVia.VisualStyles;
    using System;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    [TypeGuid("{76F53F68-736D-4395-B6D5-F658C519567A}")]
    public class FileSaveAsCommand : ICommand
    {
        #region ICommand Members
        /// <summary>
        /// Gets the name displayed to the user.
        /// </summary>
        public string Name => Properties.Resources.FileSaveAs_Name;

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        public string Tooltip => Properties.Resources.FileSaveAs_Tooltip;

		/// <summary>
		/// Gets icon.
		/// </summary>
		public Icon OptionalIcon => null;

        public ICommandShortcut OptionalShortcut => null;


        /// <summary>
        /// Gets whether this command is currently enabled or not.
        /// </summary>
        public bool Enabled(MainForm form)
        {
            if (form == null)
            {
                throw new ArgumentNullException(nameof(form));
            }

            // Unlike Save, Save As only needs an open style, so a read-only style can still be
            // written to a new location.
            return form.StyleControlAndModel != null;
		}

		public ICommandGroup Group => FileCommandGroup.Singleton;

        public int Ordinal => 30200;


        #endregion

		#region IFormShownCommand Members

		public void Execute(MainForm form)
		{
			if (form == null)
			{
				throw new ArgumentNullException(nameof(form));
			}

			System.Diagnostics.Debug.Assert(form.StyleControlAndModel != null, "form.StyleControlAndModel != null");
			SaveFileDialog fileDialog = new SaveFileDialog();
			fileDialog.DefaultExt = "visustyle.xml";
			fileDialog.SupportMultiDottedExtensions = true;
			fileDialog.Filter = Properties.Resources.FileDlgFilter;
			fileDialog.Title = Properties.Resources.FileSaveAs_Title;
			// The current path pre-fills the dialog; RestoreState runs after this assignment.
			fileDialog.FileName = form.StyleControlAndModel.Path;

			Guid guid = new Guid("{22BA4D9B-E73C-40f0-8C88-CDF32D5D4510}");
			FileDialogHelper.RestoreState(fileDialog, guid);

			if (fileDialog.ShowDialog(form) == DialogResult.OK)
			{
				try
				{
					form.Cursor = Cursors.WaitCursor;

					// Example: "Blue.visustyle.visustyle.xml" becomes "Blue.visustyle.xml".
					string fullPath = PreventMultipleVisuStyleExtensions(fileDialog.FileName);

					// The dialog state is stored before the repository check, so a rejected
					// location is still remembered.
					FileDialogHelper.StoreState(fileDialog, guid);

					if (FileCommandHelper.IsPathInRepository(fullPath))
					{
						throw new VisualStylesException(Properties.Resources.SaveInRepository_Exception);
					}

					// The pick-list entry depends on SaveAs returning true, but UpdateCaption runs
					// in either case.
					if (form.StyleControlAndModel.SaveAs(fullPath)) {
						FileCommandHelper.AddPickListItem(form, fullPath);
					}
					form.UpdateCaption();
				}
				finally
				{
					form.Cursor = Cursors.Default;
				}
			}
		}

		#endregion

		/// <summary>
		/// The regex captures every repeated ".visustyle" in group 1, and all captures except the
		/// first are removed; names with a single occurrence do not match and come back unchanged.
		/// </summary>
		private static string PreventMultipleVisuStyleExtensions(string fileName) {
            System.Diagnostics.Debug.Assert(fileName != null, "fileName != null");
            Regex regex = new Regex(@".*?(\.visustyle){2,}\.xml");
            Match match = regex.Match(fileName);
            if (match.Success && match.Groups.Count > 1) {
                // Removal runs from the last capture backwards, so each earlier capture's Index
                // still points at the right text. Example: in "a.visustyle.visustyle.xml" the
                // captures sit at 1 and 11, each 10 long, so only Remove(11, 10) runs.
                for (int i = match.Groups[1].Captures.Count - 1; i >= 1; --i) {
                    fileName = fileName.Remove(match.Groups[1].Captures[i].Index, match.Groups[1].Captures[i].Length);
                }
            }
            return fileName;
        }
    }
}
