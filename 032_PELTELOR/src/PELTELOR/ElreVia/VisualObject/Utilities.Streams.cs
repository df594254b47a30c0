using System.IO;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Copying between streams, for the converted images' cache.
	/// </summary>
	internal static partial class Utilities
	{
		/// <summary>Copies what is left of the source to the target, from the source's position on.</summary>
		public static void CopyStream(Stream source, Stream target)
		{
			source.CopyTo(target);
		}
	}
}
