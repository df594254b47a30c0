using System;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Written from its caller (the project event watcher's check before the visualisation task
	/// is renamed): the ways an application's visualisations are shown.
	/// </summary>
	[Flags]
	internal enum DisplayVariantFlags
	{
		None = 0,

		/// <summary>In internal mode (VisualModeUtilities.IsVisualizationUsedInInternalMode).</summary>
		Internal = 0x01
	}
}
