/*
 * Saves the open style and then installs the saved file into the internal repository. Installation
 * only follows a save that reports success, and it fails with an exception when no internal
 * repository source exists.
 */
namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core.Components;
    using ElreVia.VisualStyles;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    [TypeGuid("{8566B2EF-8117-4153-88BD-C51FBA63CEE3}")]
    public class FileSaveAndInstallCommand : ICommand
    {
        #region ICommand Members
        /// <summary>
        /// Gets the name displayed to the user.
        /// </summary>
        public string Name => Properties.Resources.FileSaveAndInstall_Name;

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        public string Tooltip => Properties.Resources.FileSaveAndInstall_Tooltip;

		/// <summary>
		/// Gets icon.
		/// </summary>
		public Icon OptionalIcon => IconHelper.GetIcon("FileSaveAndInstall.ico");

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

            // Both an open model and a writable one are required; a read-only style cannot be
            // saved in place.
            return form.StyleControlAndModel != null && !form.StyleControlAndModel.Readonly;
		}

		public ICommandGroup Group => FileCommandGroup.Singleton;

        public int Ordinal => 30300;

        #endregion

        #region IFormShownCommand Members

        public void Execute(MainForm form)
        {
		    if (form == null) {
				throw new ArgumentNullException(nameof(form));
			}

			System.Diagnostics.Debug.Assert(form.StyleControlAndModel != null, "form.StyleControlAndModel != null");
			try
			{
				form.Cursor = Cursors.WaitCursor;
				// Save returning false skips installation, so an unsaved state is never installed.
				if ( form.StyleControlAndModel.Save() ) {
					// install in system repository
					IRepositorySource systemRepository = GetSystemRepository();
					// The exception is raised inside the try block, so the finally still restores
					// the cursor.
					if ( systemRepository == null ) {
						throw new Exception( Properties.Resources.SystemReposNotFound );
					}
					Common.StylesRepository.InstallVisualizationStyle( systemRepository, form.StyleControlAndModel.Path );
				}
			}
			finally
			{
				form.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// The first source whose Internal flag is set is taken as the system repository; with
		/// several internal sources, the later ones are never used.
		/// </summary>
		private IRepositorySource GetSystemRepository() {
			foreach ( IRepositorySource repSource in Common.StylesRepository.Sources ) {
				if ( repSource.Internal ) {
					return repSource;
				}
			}
			return null;
		}

        #endregion
    }
}
