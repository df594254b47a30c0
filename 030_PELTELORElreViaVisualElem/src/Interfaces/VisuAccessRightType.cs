namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>What a user group may not do with an element: operate it (input) or see it (visibility).</summary>
	public enum VisuAccessRightType
	{
		NONE,
		InputAccess,
		VisibilityAccess
	}
}
