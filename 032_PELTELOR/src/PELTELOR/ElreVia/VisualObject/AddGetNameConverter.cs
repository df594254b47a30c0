using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Description of AddGetNameConverter.
	/// </summary>
	[TypeGuid("{A74EBEBC-EBF3-49D8-864C-C97273806D99}")]
	internal class AddGetNameConverter : ILanguageModelConverter
	{
		#region Constants

		const string METHODPROTOTYPE =
			"METHOD GetName : STRING\r\n" +
			"VAR_INPUT\r\n" +
			"	bFullName : BOOL;\r\n" +
			"END_VAR\r\n";
		/// <summary>
		/// The body returns the function block name known during conversion, whatever bFullName
		/// says.
		/// </summary>
		const string METHODBODY_PATTERN = "GetName := '{0}';" + "\t// we do not know it better during the conversion";

		const string METHODNAME = "GetName";

		#endregion

		#region ILanguageModelConverter implementation
		public bool HaveToConvert(int iLmmVersionLoaded)
		{
			return iLmmVersionLoaded < VersionAfterConversion;
		}
		/// <summary>
		/// Convert visu fb source code.
		/// </summary>
		/// <param name="ut">the conversion utility</param>
		public void ConvertLanguageModel(ConversionUtility ut)
		{
			// we have to add the new method, because it is not generated and we need it
			// (it will be used when compiling the visu code)
			ut.AddMethod(ut.VisuFb, METHODNAME, METHODPROTOTYPE, string.Format(METHODBODY_PATTERN, ut.VisuFb));
		}

		public int VersionAfterConversion { get { return 5; } }
		#endregion
	}
}
