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
		Internal = 0x01,

		/// <summary>On a target's WinCE display (the element type checker keeps its type errors only then);
		/// GetDisplayVariants does not report it, no device here says its display.</summary>
		WinCE = 0x02
	}
}
