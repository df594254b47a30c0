namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core.Components;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

	/// <summary>
	/// Exit only requests that the main form close, and any save prompting happens in the form's
	/// close handling, not in this command.
	/// </summary>
	[TypeGuid("{E6687ADA-BB60-431c-91A4-12C68A89E3CF}")]
    public class FileExitCommand : ICommand
    {
        #region ICommand Members

        /// <summary>
        /// Gets the name displayed to the user.
        /// </summary>
        public string Name => Properties.Resources.FileExit_Name;

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        public string Tooltip => Properties.Resources.FileExit_Tooltip;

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
            return true;
        }

		public ICommandGroup Group => FileCommandGroup.Singleton;
        
        /// <summary>
        /// The large ordinal keeps Exit last in the File group.
        /// </summary>
        public int Ordinal => 100000;
        
        #endregion

        #region IFormShownCommand Members
        
        public void Execute(MainForm form)
        {
			if (form == null)
			{
				throw new ArgumentNullException(nameof(form));
			}

			form.Close();
		}
        #endregion
    }
}
