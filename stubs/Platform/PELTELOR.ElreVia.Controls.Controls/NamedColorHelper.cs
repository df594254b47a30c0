// Stand-in for the host platform: a style's named colour as the elements store it (colour, canonical name, localized name).
namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// A named colour of a style as the elements store it: the tokens colour, canonical name and
	/// localized name.
	/// </summary>
	public static class NamedColorHelper
	{
		/// <summary>Whether the value is a named colour's tokens.</summary>
		public static bool IsNamedColor(object value)
		{
			object[] tokens = value as object[];
			return tokens != null && tokens.Length >= 2 && tokens[1] is string;
		}

		/// <summary>The canonical name (the style entry's key) of the named colour.</summary>
		public static string GetCanonicalName(object[] tokens)
		{
			return (string)tokens[1];
		}

		/// <summary>The colour of the named colour's tokens.</summary>
		public static System.Drawing.Color GetColor(object[] tokens)
		{
			return (System.Drawing.Color)tokens[0];
		}

		/// <summary>The tokens of a named colour: its colour, canonical name and localized name.</summary>
		public static object[] CreateNamedColor(System.Drawing.Color color, string stCanonicalName, string stLocalizedName)
		{
			return new object[] { color, stCanonicalName, stLocalizedName };
		}
	}
}
