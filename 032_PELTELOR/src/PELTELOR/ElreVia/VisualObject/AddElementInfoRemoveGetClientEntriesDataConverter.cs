using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Description of AddElementInfoRemoveGetClientEntriesDataConverter.
	/// </summary>
	[TypeGuid("{0362D473-812D-4000-9B32-E7ED83945EAB}")]
	internal class AddElementInfoRemoveGetClientEntriesDataConverter : ILanguageModelConverter
	{
		#region Constants

		/// <summary>
		/// Upgrades visu code to version 4 by replacing GetClientEntriesCount with an empty
		/// ElementInfo method.
		/// </summary>
		const string METHODPROTOTYPE =
		"METHOD ElementInfo : INT\r\n" +
		"VAR_INPUT\r\n" +
		"	pData : POINTER TO Visu_StructElementInfo;\r\n" +
		"END_VAR\r\n";

		const string METHODNAME = "ElementInfo";
		const string METHODNAMETOREMOVE = "GetClientEntriesCount";

		#endregion

		#region ILanguageModelConverter implementation
		/// <summary>
		/// Returns the version of the converted visualization.
		/// </summary>
		public int VersionAfterConversion { get { return 4; } }

		public bool HaveToConvert(int iLmmVersionLoaded)
		{
			return iLmmVersionLoaded < VersionAfterConversion;
		}

		/// <summary>
		/// Removes method GetClientEntriesCount and adds a new method ElementInfo.
		/// </summary>
		/// <param name="ut">the conversion utility</param>
		public void ConvertLanguageModel(ConversionUtility ut)
		{
			// Unlike the other converters it does not check for the method first. Removal comes
			// before the add, so the replaced method never sits next to its successor.
			ut.RemoveMethod(ut.VisuFb, METHODNAMETOREMOVE);
			ut.AddEmptyMethod(ut.VisuFb, METHODNAME, METHODPROTOTYPE);
		}
		#endregion
	}
}
