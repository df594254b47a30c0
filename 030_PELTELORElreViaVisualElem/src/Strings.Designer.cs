namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// The localized strings of the visual elements plug-in.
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
					resourceMan = new System.Resources.ResourceManager("PELTELOR.ElreVia.VisualElem.Strings", typeof(Strings).Assembly);
				return resourceMan;
			}
		}

		internal static string CommandColumn_Title
		{
			get { return ResourceManager.GetString("CommandColumn_Title", resourceCulture); }
		}

		internal static string FirstParam_Title
		{
			get { return ResourceManager.GetString("FirstParam_Title", resourceCulture); }
		}

		internal static string SecondParam_Title
		{
			get { return ResourceManager.GetString("SecondParam_Title", resourceCulture); }
		}
	}
}
