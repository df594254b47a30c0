namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>
	/// The localized strings of the runtime model builder, written from its callers (no file held it);
	/// the texts are in StringsVisuGenerated.resx.
	/// </summary>
	internal class StringsVisuGenerated
	{
		private static System.Resources.ResourceManager resourceMan;

		private static System.Globalization.CultureInfo resourceCulture;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new System.Resources.ResourceManager("PELTELOR.ElreVia.VisuGenerated.StringsVisuGenerated", typeof(StringsVisuGenerated).Assembly);
				return resourceMan;
			}
		}

		internal static string DialogReferencedAsVisualization
		{
			get { return ResourceManager.GetString("DialogReferencedAsVisualization", resourceCulture); }
		}

		internal static string InvalidAttributeValue_Error
		{
			get { return ResourceManager.GetString("InvalidAttributeValue_Error", resourceCulture); }
		}

		internal static string NoIComplexElementCall_Message
		{
			get { return ResourceManager.GetString("NoIComplexElementCall_Message", resourceCulture); }
		}

		internal static string NoParameterValue_Error
		{
			get { return ResourceManager.GetString("NoParameterValue_Error", resourceCulture); }
		}

		internal static string ParameterStringOfMissingSourceVar_Error_Pattern
		{
			get { return ResourceManager.GetString("ParameterStringOfMissingSourceVar_Error_Pattern", resourceCulture); }
		}

		internal static string ParameterStringOfMissingSource_Error_Pattern
		{
			get { return ResourceManager.GetString("ParameterStringOfMissingSource_Error_Pattern", resourceCulture); }
		}

		internal static string ReferencedVisuNotFound_Error
		{
			get { return ResourceManager.GetString("ReferencedVisuNotFound_Error", resourceCulture); }
		}

		internal static string Warning_UnresolvedStaticImageId
		{
			get { return ResourceManager.GetString("Warning_UnresolvedStaticImageId", resourceCulture); }
		}
	}
}
