namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core.Components;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    [TypeGuid("{9A152063-B646-4f99-B04B-3564ECAC883E}")]
    public class FileCloseCommand : ICommand
    {
        #region ICommand Members

        /// <summary>
        /// Gets the name displayed to the user.
        /// </summary>
        public string Name => Properties.Resources.FileClose_Name;

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        public string Tooltip => Properties.Resources.FileClose_Tooltip;

		/// <summary>
		/// Gets whether this command is currently enabled or not.
		/// </summary>
		public bool Enabled(MainForm form)
		{
			if (form == null)
			{
				throw new ArgumentNullException(nameof(form));
			}

			// Close is available only while a style is loaded.
			return form.StyleControlAndModel != null;
		}

		/// <summary>
		/// Gets icon.
		/// </summary>
		public Icon OptionalIcon => null;

        public ICommandShortcut OptionalShortcut => null;

        public ICommandGroup Group => FileCommandGroup.Singleton;
        
        public int Ordinal => 300;
        
        #endregion

        #region IFormShownCommand Members

        public void Execute(MainForm form)
		{
			if (form == null) {
				throw new ArgumentNullException(nameof(form));
			}

			// The result is ignored here, because if the user declines the close, the style simply
			// stays open.
			FileCommandHelper.CloseCurrentStyle(form);

		}
        #endregion
    }
}
