namespace PELTELOR.ElreVia.VisualElem.Trace.Advanced
{
	/// <summary>
	/// Calls from a trace's advanced settings dialog to its model; the trend's dialog adds its own.
	/// </summary>
	internal interface IAdvancedSettingsDialogViewListener
	{
	}
}
