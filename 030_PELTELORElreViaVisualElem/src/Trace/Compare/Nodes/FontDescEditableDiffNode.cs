/*
 * Represents a font setting as an editable node in a comparison tree and turns it into text that
 * both displays the setting and decides equality.
 */
namespace PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes
{
	using System;
	using System.Drawing;

	using PELTELOR.ElreVia.ProjectCompare;
	using PELTELOR.ElreVia.VisualElem.Trace.Compare.AssignmentDescription;

	/// <summary>A font setting: the style's named font, if one is chosen, else the plain font (name, size, style).</summary>
	internal sealed class FontDescEditableDiffNode : EditableDiffNode
	{
		/// <summary>
		/// The base receives the named font when one is given, else the plain font, along with
		/// ConfigurationEntry.Undefined as the entry.
		/// </summary>
		internal FontDescEditableDiffNode(IDiffGenericContentProviderBase provider, IAssignmentDescription assignmentDescription, IFontDescription font, INamedFontDescription namedFont, Icon icon)
			: base(provider, (object)namedFont ?? font, ConfigurationEntry.Undefined, assignmentDescription, icon)
		{
		}

		/// <summary>Fonts match by their text.</summary>
		public override bool EqualsFlat(IDiffGenericNode other)
		{
			FontDescEditableDiffNode otherFont = other as FontDescEditableDiffNode;
			// Any other node type, or null, never matches, and a named font matches a plain font
			// only if their texts happen to be equal.
			return otherFont != null && otherFont.GetString() == GetString();
		}

		public override String GetString()
		{
			INamedFontDescription namedFont = _value as INamedFontDescription;
			if (namedFont != null)
				return namedFont.Identifier;
			IFontDescription font = _value as IFontDescription;
			if (font != null)
				return string.Format("{0}, {1}, {2}", font.Name, font.Size, font.Style);
			// Reached when the value is neither font kind, including when it is null.
			return base.GetString();
		}
	}
}
