using System;
using System.Collections;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The visualisation options of the open project that code generation and the manager object
	/// read, in one instance.
	/// </summary>
	internal class VisualOptionsWatcher
	{
		public static VisualOptionsWatcher Singleton { get; } = new VisualOptionsWatcher();

		/// <summary>Whether texts of the visualisations are declared as WSTRING instead of STRING.</summary>
		public bool UseUnicodeStrings { get; set; }

		/// <summary>
		/// The visualisation symbol libraries chosen for the project, one line each:
		/// "Title (Company);True" or "...;False".
		/// </summary>
		public string SymbolLibraryConfiguration { get; set; }

		/// <summary>The chosen symbol libraries as "Title (Company)" to whether it is selected.</summary>
		public Hashtable GetSymbolLibraryConfiguration()
		{
			Hashtable ht = new Hashtable();
			if (SymbolLibraryConfiguration == null)
				return ht;
			foreach (string stLine in SymbolLibraryConfiguration.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int iPos = stLine.LastIndexOf(';');
				bool bSelected;
				if (iPos > 0 && bool.TryParse(stLine.Substring(iPos + 1), out bSelected))
					ht[stLine.Substring(0, iPos)] = bSelected;
			}
			return ht;
		}

		/// <summary>Whether the text list files are registered by their bare name in the visualisation folder, not by their full path.</summary>
		public bool TextListFilesWithoutPath { get; set; }

		/// <summary>Whether the visualisations support properties in general (the libraries must then define VISU_USEPROPERTYINFO).</summary>
		public bool GeneralPropertySupport { get; set; }

		/// <summary>Whether the user list of the visualisation's user management goes to the device with the download.</summary>
		public VisuUserDataDownload UserDataDownload { get; set; }

		/// <summary>What the font download may offer (the fonts and ranges it is activated for); null: no font download.</summary>
		public VisualElemRepository.Profiles.IFontDownloadInfoSet FontDownloadActivationInfo { get; set; }
	}
}
