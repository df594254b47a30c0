namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The ways an application's visualisations are shown, as the visualisation information service tells them.
	/// Written from its callers (the visual editor, which draws semi-transparently for HMI and web displays).
	/// </summary>
	[System.Flags]
	public enum EDisplayVariant
	{
		eNone = 0,

		/// <summary>In internal mode (DisplayVariantFlags.Internal).</summary>
		eInternal = 0x01,

		/// <summary>In a web browser (a web visualisation stands below the application's visualisation manager).</summary>
		eWeb = 0x02,

		/// <summary>On an HMI target (an HMI visualisation stands below the application's visualisation manager).</summary>
		eHMITarget = 0x04
	}
}
