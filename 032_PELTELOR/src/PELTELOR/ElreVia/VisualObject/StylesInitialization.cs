using System.IO;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Written from its caller (the visualisation manager's image path declarations): the
	/// visualisation styles' working state of this session, in one instance.
	/// </summary>
	internal class StylesInitialization
	{
		public static StylesInitialization Singleton { get; } = new StylesInitialization();

		/// <summary>The folder the images of the default style are taken from when no style is chosen (made when asked for).</summary>
		public string TemporaryDirectory
		{
			get
			{
				string stDirectory = Path.Combine(Path.GetTempPath(), "VisualizationStyles");
				Directory.CreateDirectory(stDirectory);
				return stDirectory;
			}
		}
	}
}
