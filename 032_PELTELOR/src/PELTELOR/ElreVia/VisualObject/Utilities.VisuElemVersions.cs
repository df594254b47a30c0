namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The versions of the element libraries code generation asks for.
	/// </summary>
	internal static partial class Utilities
	{
		/// <summary>The version of the element base library the project's active visualisation profile holds; 0.0 without one.</summary>
		public static System.Version GetCurrentVisuElemBaseVersion()
		{
			return GetCurrentVisuElemsVersion();
		}

		/// <summary>The version of the element libraries the project's active visualisation profile holds; 0.0 without one.</summary>
		public static System.Version GetCurrentVisuElemsVersion()
		{
			var profile = APEnvironment.VisualizationProfileMgr.ActiveProfile as PELTELOR.ElreVia.VisualElemRepository.Profiles.IVisualizationProfile3;
			return profile?.Version ?? new System.Version(0, 0);
		}
	}
}
