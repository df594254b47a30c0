/*
 * Adds an empty SetVisuFlagsInternal method, taking DWORD flags and param inputs, to the visu
 * function block when a loaded language model is older than version 2, and skips the add when a
 * method of that name already exists.
 */
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Description of AddSetVisuFlagsInternalConverter.
	/// </summary>
	[TypeGuid("{1DDF30C9-06B1-4153-81CE-200F692474A1}")]
	internal class AddSetVisuFlagsInternalConverter : ILanguageModelConverter
	{
		#region Constants

		const string METHODPROTOTYPE =
		"METHOD SetVisuFlagsInternal : BOOL\r\n" +
		"VAR_INPUT\r\n" +
		"	dwFlags : DWORD;\r\n" +
		"	dwParam : DWORD;\r\n" +
		"END_VAR\r\n";

		const string METHODNAME = "SetVisuFlagsInternal";
		#endregion
		
		#region ILanguageModelConverter implementation
		public void ConvertLanguageModel(ConversionUtility ut)
		{
			if (!ut.HasMethod(ut.VisuFb, METHODNAME))
			{
				ut.AddEmptyMethod(ut.VisuFb, METHODNAME, METHODPROTOTYPE);
			}
		}

		public int VersionAfterConversion { get { return 2; } }

		/// <summary>
		/// Any loaded version below 2, such as 0 or 1, triggers this converter; version 2 or higher
		/// skips it.
		/// </summary>
		public bool HaveToConvert(int iLmmVersionLoaded)
		{
			return iLmmVersionLoaded < VersionAfterConversion;
		}
		#endregion
	}
}
