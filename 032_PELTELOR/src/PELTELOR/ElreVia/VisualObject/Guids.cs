using System;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The GUIDs this part looks things up by (written from its callers).
	/// </summary>
	internal static class Guids
	{
		/// <summary>The property of a text list's meta object (ITextListObjectProperty).</summary>
		public static readonly Guid TextListObjectProperty = new Guid("{5B6B1BCA-5277-44D4-8322-84D903D19515}");

		/// <summary>The project's workspace object (messages about the whole project stand at it); the same object 044's ObjectGuids names.</summary>
		public static readonly Guid WorkspaceObject = new Guid("{3c5e8b2a-61f4-4d7e-9a0b-2f1c7d4e8a95}");

		/// <summary>The test driver of the visualisation, a plug-in the profile names where it is installed.</summary>
		public static readonly Guid TestDrvVisualization = new Guid("{E051985F-2F3B-4247-82A3-64A5A1882B1E}");

		/// <summary>The namespace of the visualisation objects (the visualisation and its manager), which they give as theirs.</summary>
		public static readonly Guid VisualNamespace = new Guid("{946B8754-1590-4623-A3A7-EB553FC154B6}");

		/// <summary>The project information object (the same object 053's ProjectInformation names).</summary>
		public static readonly Guid ProjectInfoObject = new Guid("{11C0FC3A-9BCF-4dd8-AC38-EFB93363E521}");
	}
}
