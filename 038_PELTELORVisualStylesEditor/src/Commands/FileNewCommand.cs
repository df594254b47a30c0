/*
 * Creates a new visualization style through a dialog, after closing the current one. Interactive
 * calls go through Execute(form), which passes a non-string argument so that no base style is
 * preselected. A batch call can pass a base-style name under the "newwithbase" option, and that
 * name is preselected instead. On OK, the new model is created from the dialog's path, profile and
 * base style, and the path is added to the recent-files list.
 */
namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core;
    using ElreVia.Core.Components;
    using static ElreVia.Core.SystemInstances;
    using ElreVia.VisualStyles;
    using ElreVia.Controls.Common;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    [TypeGuid("{9769F124-1C9A-463f-A5A4-1D47B92B5176}")]
    public class FileNewCommand : ICommandBatchCallable
    {
        #region ICommand Members

        /// <summary>
        /// Gets the name displayed to the user.
        /// </summary>
        public string Name => Properties.Resources.FileNew_Name;

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        public string Tooltip => Properties.Resources.FileNew_Tooltip;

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
		public Icon OptionalIcon => Engine.ResourceManager.GetIcon(GetType(), "PELTELOR.VisualStylesEditor.Resources.FileNew.ico");

        public ICommandShortcut OptionalShortcut => new CommandShortcut(Shortcut.CtrlN);

        public ICommandGroup Group => FileCommandGroup.Singleton;

        public int Ordinal => 100;

		#endregion

		#region IFormShownCommand Members

		public void Execute(MainForm form)
        {
			// A plain object is not a string, so the later as-cast produces null and the dialog
			// opens without a preselected base.
			Execute(form, new object());
		}

		#endregion

		#region IFormShownArgCommand Members

		public string NecessaryBatchOption => "newwithbase";

		public object GetArgsForInteractiveCall(MainForm form)
        {
            // An empty object array is not a string either, so an interactive call through the
            // argument path also starts without a preselection.
            return new object[0];
        }

		public void Execute(MainForm form, object args)
        {
			if (form == null) {
				throw new ArgumentNullException(nameof(form));
			}

			// A batch string such as a style name becomes the preselected base; any other type, or
			// null, gives null.
			string derivedFrom = args as string;

			NewStyleDlg dlg = new NewStyleDlg();
			dlg.PreselectBaseStyle(derivedFrom);

			Guid guid = new Guid("{23E272F2-AB85-4885-B39E-E0852B9177BB}");
			// The fixed GUID keys the saved dialog size and position; StoreState runs only on OK,
			// so a cancelled dialog leaves the stored layout unchanged.
			DialogHelper.RestoreStateWithPosition(dlg, guid);

			if (dlg.ShowDialog(form) == DialogResult.OK)
			{
				DialogHelper.StoreState(dlg, guid);

                // The current style must close first; if CloseCurrentStyle returns false, nothing
                // is created and the dialog input is discarded.
                if (!FileCommandHelper.CloseCurrentStyle(form))
                {
                    return;
                }

				try {
					// The finally block restores the default cursor even when CreateNew throws,
					// and the pick-list entry is only added after creation returns.
					form.Cursor = Cursors.WaitCursor;
					form.StyleControlAndModel = ControlAndModel.CreateNew(dlg.Path, dlg.OptionalVisuProfile, dlg.OptionalBaseStyle);
					FileCommandHelper.AddPickListItem(form, dlg.Path);
				}
				finally {
					form.Cursor = Cursors.Default;
				}
			}
		}

		#endregion
	}
}
