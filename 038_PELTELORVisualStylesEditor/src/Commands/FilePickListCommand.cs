/*
 * Turns the recent-files list into numbered submenu entries and opens the file behind a picked
 * entry. The number added for display is stripped again in Execute, and the command is disabled
 * while the list is empty.
 */
namespace PELTELOR.VisualStylesEditor.Commands
{
	using ElreVia.Core.Components;
	using ElreVia.Utilities;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;


	[TypeGuid("{F0A8A9DD-F991-4650-AAA6-57E169059DA4}")]
	public class FilePickListCommand : IListCommand
	{
		#region IListCommand Members

		public IEnumerable<string> SubCommands {
			get {
				List<string> list = new List<string>();
				int n = 1;
				foreach (string item in OptionsHelper.PickListItems) {
					// Entries are numbered from 1 with two spaces before the path, for example "1
					// C:\Styles\Blue.visustyle.xml".
					list.Add(string.Format("{0}  {1}", (n++), item));
				}
				return list;
			}
		}
		public void Execute(MainForm form, object args)
		{
			// Example: "12  C:\My Styles\x.xml" has its first space at index 2, so Substring and
			// TrimStart yield "C:\My Styles\x.xml"; later spaces inside the path are kept.
			string argsString = (string)args;

			// cut sub command number
			argsString = argsString.Substring(argsString.IndexOf(' ')).TrimStart();
			FileCommandHelper.OpenFile(form, argsString, false);
		}
		#endregion

		#region ICommand Members

		public string Name => Properties.Resources.RecentFiles_Name;

		public string Tooltip => Properties.Resources.RecentFiles_Tooltip;

		public Icon OptionalIcon => null;

        public ICommandShortcut OptionalShortcut => null;

        public bool Enabled(MainForm form)
		{
			return Fun.Count(OptionsHelper.PickListItems) > 0;
		}

		public ICommandGroup Group => FileCommandGroup.Singleton;

		public int Ordinal => 60000;

		#endregion
	}
}
