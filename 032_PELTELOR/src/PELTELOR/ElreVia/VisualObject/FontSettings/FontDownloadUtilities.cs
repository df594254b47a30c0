using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;

namespace PELTELOR.ElreVia.VisualObject.FontSettings
{
	/// <summary>
	/// The font download of a target visualisation (written from its caller, VisuDownload): the check of the
	/// character ranges a manager limits the download to, and the choice of the fonts to download.
	/// </summary>
	internal static class FontDownloadUtilities
	{
		/// <summary>
		/// Checks the ranges ("first-last" or single characters, decimal or 0x hex, separated by commas); where one
		/// is not such a range, warns on the visualisation manager.
		/// </summary>
		public static void CheckLimitedDownloadValueAndAddWarning(string stRanges, int nProjectHandle, Guid gdVisuManager)
		{
			foreach (string stRange in (stRanges ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] stBounds = stRange.Split('-');
				uint nFirst = 0, nLast = 0;
				bool bValid = stBounds.Length <= 2 && TryParseCharacter(stBounds[0], out nFirst)
					&& (stBounds.Length == 1 || TryParseCharacter(stBounds[1], out nLast) && nFirst <= nLast);
				if (!bValid)
				{
					Common.AddVisualMessage(new VisualMessage(gdVisuManager, nProjectHandle, string.Format(Strings.FontDownloadRangeInvalid_Warning, stRange.Trim()), Severity.Warning));
				}
			}
		}

		private static bool TryParseCharacter(string stText, out uint nCharacter)
		{
			stText = stText.Trim();
			if (stText.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
				return uint.TryParse(stText.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out nCharacter);
			return uint.TryParse(stText, NumberStyles.Integer, CultureInfo.InvariantCulture, out nCharacter);
		}

		/// <summary>
		/// Lets the user choose which of the used fonts go to the device (all are chosen to begin with); without a
		/// window to show the choice in (the program running without its frame) all are taken.
		/// </summary>
		public static List<string> ShowFontDownloadDialog(IFontDownloadInfoSet infoSet, VisualizationTargetsettings targetSettings, ICollection<ISingleFontAndRangeInfo> fonts)
		{
			List<string> allFonts = fonts.Select(font => font.Fontname).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
			if (!Environment.UserInteractive || APEnvironment.Engine.Frame == null)
				return allFonts;
			using (Form dialog = new Form { Text = "Font download", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, Width = 320, Height = 360 })
			{
				CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
				foreach (string stFont in allFonts)
					list.Items.Add(stFont, true);
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				dialog.Controls.Add(list);
				dialog.Controls.Add(ok);
				dialog.AcceptButton = ok;
				if (dialog.ShowDialog() != DialogResult.OK)
					return new List<string>();
				return list.CheckedItems.Cast<string>().ToList();
			}
		}
	}
}
