namespace PELTELOR.ElreVia.VisualStyles.Resources
{
	/// <summary>
	/// The localized strings of the visualization styles plug-in.
	/// </summary>
	internal class Strings
	{
		private static System.Resources.ResourceManager resourceMan;

		private static System.Globalization.CultureInfo resourceCulture;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new System.Resources.ResourceManager("PELTELOR.ElreVia.VisualStyles.Resources.Strings", typeof(Strings).Assembly);
				return resourceMan;
			}
		}

		internal static System.Globalization.CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static string General
		{
			get { return ResourceManager.GetString("General", resourceCulture); }
		}

		internal static string StyleProperties
		{
			get { return ResourceManager.GetString("StyleProperties", resourceCulture); }
		}

		internal static string Localization
		{
			get { return ResourceManager.GetString("Localization", resourceCulture); }
		}

		internal static string ExceptionDuringRepositoryInit
		{
			get { return ResourceManager.GetString("ExceptionDuringRepositoryInit", resourceCulture); }
		}

		internal static string ImageFileDlgFilter
		{
			get { return ResourceManager.GetString("ImageFileDlgFilter", resourceCulture); }
		}

		internal static string ImageFileDlgTitle
		{
			get { return ResourceManager.GetString("ImageFileDlgTitle", resourceCulture); }
		}

		internal static string ValidationStyleInfoIncomplete
		{
			get { return ResourceManager.GetString("ValidationStyleInfoIncomplete", resourceCulture); }
		}

		internal static string ValidationInvalidVersion
		{
			get { return ResourceManager.GetString("ValidationInvalidVersion", resourceCulture); }
		}

		internal static string ValidationBaseStyleNotFound
		{
			get { return ResourceManager.GetString("ValidationBaseStyleNotFound", resourceCulture); }
		}

		internal static string ValidationInvalidEntryName
		{
			get { return ResourceManager.GetString("ValidationInvalidEntryName", resourceCulture); }
		}

		internal static string ValidationDuplicateEntryName
		{
			get { return ResourceManager.GetString("ValidationDuplicateEntryName", resourceCulture); }
		}

		internal static string ValidationImageNotFound
		{
			get { return ResourceManager.GetString("ValidationImageNotFound", resourceCulture); }
		}

		internal static string ValidationEmptyLanguage
		{
			get { return ResourceManager.GetString("ValidationEmptyLanguage", resourceCulture); }
		}

		internal static string StyleName
		{
			get { return ResourceManager.GetString("StyleName", resourceCulture); }
		}

		internal static string StyleCompany
		{
			get { return ResourceManager.GetString("StyleCompany", resourceCulture); }
		}

		internal static string StyleVersion
		{
			get { return ResourceManager.GetString("StyleVersion", resourceCulture); }
		}

		internal static string BaseStyle
		{
			get { return ResourceManager.GetString("BaseStyle", resourceCulture); }
		}

		internal static string InformationalProfile
		{
			get { return ResourceManager.GetString("InformationalProfile", resourceCulture); }
		}

		internal static string NoBaseStyle
		{
			get { return ResourceManager.GetString("NoBaseStyle", resourceCulture); }
		}

		internal static string Languages
		{
			get { return ResourceManager.GetString("Languages", resourceCulture); }
		}

		internal static string StringId
		{
			get { return ResourceManager.GetString("StringId", resourceCulture); }
		}

		internal static string EntryName
		{
			get { return ResourceManager.GetString("EntryName", resourceCulture); }
		}

		internal static string EntryValue
		{
			get { return ResourceManager.GetString("EntryValue", resourceCulture); }
		}

		internal static string EntryComment
		{
			get { return ResourceManager.GetString("EntryComment", resourceCulture); }
		}


	}
}
