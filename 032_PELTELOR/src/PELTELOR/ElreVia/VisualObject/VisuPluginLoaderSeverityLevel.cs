namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The severity level (0, 1, 2) that the generated compile-message pragmas carry after their message
	/// GUID (<c>{p level}</c>).
	/// </summary>
	internal enum VisuPluginLoaderSeverityLevel
	{
		Information = 0,
		Warning = 1,
		Error = 2
	}
}
