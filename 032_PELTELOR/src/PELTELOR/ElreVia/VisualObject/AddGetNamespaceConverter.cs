using System;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Description of AddGetNamespaceConverter.
	/// </summary>
	[TypeGuid("{A9D05641-B515-4f89-B4C2-14DFB4558149}")]
	internal class AddGetNamespaceConverter : ILanguageModelConverter
	{
		#region Constants
		/// <summary>
		/// Upgrades visu code below version 3 with a GetNamespace method.
		/// </summary>
		const string METHODPROTOTYPE =
			"METHOD GetNamespace : POINTER TO STRING\r\n" +
			"VAR_INPUT\r\n" +
			"END_VAR\r\n";
			
		const string METHODNAME = "GetNamespace";

		#endregion

		#region ILanguageModelConverter implementation

		/// <summary>
		/// Convert visu fb source code.
		/// </summary>
		/// <param name="ut">the conversion utility</param>
		public void ConvertLanguageModel(ConversionUtility ut)
		{
			if (!ut.HasMethod(ut.VisuFb, METHODNAME))
			{
				// The added method returns the empty-string constant, because the real namespace
				// cannot be known at conversion time.
				ut.AddMethod(ut.VisuFb, METHODNAME,
					METHODPROTOTYPE,
					METHODNAME + " := VISU_P_EMPTYSTRING;");
			}
		}

		/// <summary>
		/// The version of the visu fb after converting using this converter.
		/// </summary>
		/// <value>the new visu l m m version</value>
		public int VersionAfterConversion { get { return 3; } }

		/// <summary>
		/// Returns <code>true</code> if this converter has to be applied.
		/// </summary>
		/// <param name="iLmmVersionLoaded">the version of the loaded visu fb</param>
		public bool HaveToConvert(int iLmmVersionLoaded)
		{
			// Applies only to code loaded at version 1 or 2.
			return iLmmVersionLoaded < VersionAfterConversion;
		}

		#endregion
	}
}
