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

		/// <summary>The namespace of the visualisation objects (the visualisation and its manager), which they give as theirs.</summary>
		public static readonly Guid VisualNamespace = new Guid("{946B8754-1590-4623-A3A7-EB553FC154B6}");
	}
}
