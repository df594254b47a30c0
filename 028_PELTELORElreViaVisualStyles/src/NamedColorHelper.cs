namespace PELTELOR.ElreVia.VisualStyles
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
	}
}
