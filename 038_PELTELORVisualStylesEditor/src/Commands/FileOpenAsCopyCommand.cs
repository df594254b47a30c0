/*
 * Copies an installed style into a fresh folder and opens the copy for editing. The argument can
 * be a style name, in which case GetArgs shows the dialog with that style preselected and
 * re-enters Execute with its result. It can also be a two-element string array of source style
 * name and destination folder. With the array, Execute clears the destination, copies the source
 * style's whole folder tree there, and renames the main file to end in .visustyle.xml. It then
 * stamps placeholder name, company and version values into the XML and opens the file.
 */
namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core.Components;
    using ElreVia.Controls.Common;
    using ElreVia.Utilities;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.XPath;
    using ElreVia.VisualStyles;

    [TypeGuid("{4E222922-40E6-47DD-B716-D6B8098CFCA8}")]
    public class FileOpenAsCopyCommand : ICommandBatchCallable
    {
        #region IFormShownArgCommand Members

        public void Execute(MainForm form, object args)
        {
            if (form == null) {
				throw new ArgumentNullException(nameof(form));
			}
            if (args == null) {
				throw new ArgumentNullException(nameof(args));
			}

            // String form: GetArgs returns null when the dialog is cancelled or the current style
            // will not close, and then nothing happens.
            if (args is string) {
                object concreteArgs = GetArgs(form, (string)args);
                if (concreteArgs != null) {
                    Execute(form, concreteArgs);
                }
                return;
            }
            // An array of any other length, or any argument type besides string and string[], is
            // rejected with ArgumentException.
            string[] arrayArgs = args as string[];
            if (arrayArgs == null)
            {
                throw new ArgumentException("Invalid type, expected string[]", nameof(args));
			}
            if (arrayArgs.Length != 2) {
                throw new ArgumentException("Invalid number of arguments, expected 2", nameof(args));
            }

			try
			{
				form.Cursor = Cursors.WaitCursor;

				string sourceStyleName = arrayArgs[0];
				string destPath = arrayArgs[1];

				IRepositorySource source;
                // The lookup also yields the repository source that owns the style, which is
                // needed below to resolve its file path.
                IVisualizationStyle sourceStyle = Common.FindStyleUnchecked(sourceStyleName, out source);
				if (sourceStyle == null) {
                    throw new ArgumentException("Style: '" + sourceStyleName + "' not found in the installation", nameof(args));
                }

				// The destination is emptied before any copying, so every file in an existing
				// destination folder is lost even if the copy later fails.
				ClearDirectory(destPath);

				string srcPath = source.GetFilePath(sourceStyle.Identification);
				// The style's entire containing folder is copied, not just the style file, so the
				// files next to it travel along.
				CopyDirectoryContents(LongPath.GetDirectoryName(srcPath), destPath);

				string sourceFileName = LongPath.GetFileName(srcPath);
				string oldPath = LongPath.Combine(destPath, sourceFileName);
				// Example: srcPath ending "Blue.visustyle.xml" gives "Blue.visustyle" without
				// extension, and ChangeExtension turns that into "Blue.visustyle.xml"; a source
				// named "Blue.xml" becomes "Blue.visustyle.xml".
				string newPath = LongPath.Combine(destPath, Path.ChangeExtension(Path.GetFileNameWithoutExtension(srcPath), "visustyle.xml"));

				LongPathFile.Move(oldPath, newPath);

				// Rewriting happens on the moved file, so the path handed to OpenFile already
				// carries the placeholder identity.
				RenameStyle(newPath);

				FileCommandHelper.OpenFile(form, newPath, true);
			}
			finally
			{
				form.Cursor = Cursors.Default;
			}
		}

        /// <summary>
        /// The file must contain all three StyleInfo elements; SelectSingleNode returns null for a
        /// missing one, and SetValue on it then throws before Save runs.
        /// </summary>
        private void RenameStyle(string path)
        {
            XmlDocument styleDoc = new XmlDocument();
            styleDoc.Load(path);
			XPathNavigator nav = styleDoc.CreateNavigator();

			var nodeName = nav.SelectSingleNode("/VisualizationStyle/General/StyleInfo/Name");
			nodeName.SetValue("MyStyle");

			var nodeCompany = nav.SelectSingleNode("/VisualizationStyle/General/StyleInfo/Company");
			nodeCompany.SetValue("MyCompany");

			var nodeVersion = nav.SelectSingleNode("/VisualizationStyle/General/StyleInfo/Version");
			nodeVersion.SetValue("1.0.0.0");

			styleDoc.Save(path);
        }

        /// <summary>
        /// Each call copies only the top-level files and subfolders of src and recurses into each
        /// subfolder, so the whole tree is reproduced depth-first under dest.
        /// </summary>
        private void CopyDirectoryContents(string src, string dest)
        {
            // copy files
            string[] files = LongPathDirectory.GetFiles(src, "*.*", SearchOption.TopDirectoryOnly);
            foreach (string file in files)
            {
                LongPathFile.Copy(file, LongPath.Combine(dest, LongPath.GetFileName(file)), false);
            }
            // copy subfolders
            string[] dirs = LongPathDirectory.GetDirectories(src, "*.*", SearchOption.TopDirectoryOnly);
            foreach (string dir in dirs)
            {
                string newPath = LongPath.Combine(dest, LongPath.GetFileName(dir));
				LongPathDirectory.CreateDirectory(newPath, false, false);
				CopyDirectoryContents(dir, newPath);
            }
        }

        /// <summary>
        /// A failed delete throws with the path in the message before anything is recreated; on
        /// success an empty folder of the same name is created.
        /// </summary>
        private void ClearDirectory(string path)
        {
            if (!LongPathDirectory.SafeDeleteDir(path, true))
            {
                throw new Exception(string.Format(Properties.Resources.ClearingDirectoryFailed, path));
            }
            // create empty directory
            LongPathDirectory.CreateDirectory(path, false, true);
        }
        #endregion

		#region ICommand Members
		/// <summary>
		/// Gets the name displayed to the user.
		/// </summary>
		public string Name => Properties.Resources.FileOpenAsCopy_Name;

		/// <summary>
		/// Gets the tool tip text.
		/// </summary>
		public string Tooltip => Properties.Resources.FileOpenAsCopy_Tooltip;

		/// <summary>
		/// Gets icon.
		/// </summary>
		public Icon OptionalIcon => IconHelper.GetIcon("FileOpenAsCopy.ico");

        public ICommandShortcut OptionalShortcut => null;

        /// <summary>
        /// Gets whether this command is currently enabled or not.
        /// </summary>
        public bool Enabled(MainForm form)
        {
            return true;
        }

        public ICommandGroup Group => FileCommandGroup.Singleton;

        public int Ordinal => 250;

        #endregion

		public string NecessaryBatchOption => "openwithcopy";

		/// <summary>
		/// Passing null skips PreselectStyle, so the interactive dialog starts with no style
		/// chosen.
		/// </summary>
		public object GetArgsForInteractiveCall(MainForm form)
        {
            return GetArgs(form, null);
        }

        /// <summary>
        /// The result is either null or a {style, destination} pair that matches the two-element
        /// form Execute expects.
        /// </summary>
        private object GetArgs(MainForm form, string selectStyle)
        {
			if (form == null)
			{
				throw new ArgumentNullException(nameof(form));
			}

			OpenExistingAsCopyDlg dlg = new OpenExistingAsCopyDlg();

            Guid guid = new Guid("{E9F216FD-5886-418E-9189-7E6A2E222A23}");
			DialogHelper.RestoreStateWithPosition(dlg, guid);

            if (selectStyle != null) {
                dlg.PreselectStyle(selectStyle);
            }

			if (dlg.ShowDialog(form) == DialogResult.OK)
			{
				DialogHelper.StoreState(dlg, guid);

                // The current style is closed here, before any files are touched; a caller that
                // passes a string array straight to Execute skips this close.
                if (!FileCommandHelper.CloseCurrentStyle(form))
                {
                    return null;
                }

				return new string[] {dlg.Style, dlg.Destination};
			}
			return null;
		}
	}
}
