namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core.Components;
    using ElreVia.VisualStyles;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    [TypeGuid("{91DC4BBA-34A3-4202-8318-5D010DFB8660}")]
    public class FileSaveCommand : ICommand
    {
        #region ICommand Members

        /// <summary>
        /// Gets the name displayed to the user.
        /// </summary>
        public string Name => Properties.Resources.FileSave_Name;

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        public string Tooltip => Properties.Resources.FileSave_Tooltip;

		/// <summary>
		/// Gets icon.
		/// </summary>
		public Icon OptionalIcon => IconHelper.GetIcon("FileSave.ico");

        public ICommandShortcut OptionalShortcut => new CommandShortcut(Shortcut.CtrlS);

        /// <summary>
        /// Gets whether this command is currently enabled or not.
        /// </summary>
        public bool Enabled(MainForm form)
		{
			if (form == null)
			{
				throw new ArgumentNullException(nameof(form));
			}

			// A read-only style cannot be saved in place, but Save As is still offered for it.
			return form.StyleControlAndModel != null && !form.StyleControlAndModel.Readonly;
		}

		public ICommandGroup Group => FileCommandGroup.Singleton;

        public int Ordinal => 30100;

		#endregion

		#region IFormShownCommand Members

		/// <summary>
		/// Executes the command.
		/// </summary>
		public void Execute(MainForm form)
		{
			if (form == null)
			{
				throw new ArgumentNullException(nameof(form));
			}

			try
			{
				form.Cursor = Cursors.WaitCursor;
				// Enabled guarantees a loaded style, so running this command while disabled would
				// fail on the null model.
				System.Diagnostics.Debug.Assert(form.StyleControlAndModel != null, "form.StyleControlAndModel != null");
				form.StyleControlAndModel.Save();
			}
			finally
			{
				form.Cursor = Cursors.Default;
			}
		}
		#endregion
	}
}
