namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The tab pages of the compound visual editor's top panel (written from its callers, the compound editor and the
	/// commands that show a tab page). A value is the index of its tab, in the order the compound editor adds them.
	/// </summary>
	public enum CompoundEditorTabPages
	{
		Interface = 0,
		Hotkeys = 1,
		VisualElemList = 2
	}
}
