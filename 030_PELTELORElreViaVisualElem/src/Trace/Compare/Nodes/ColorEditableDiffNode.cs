namespace PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes
{
	using System;
	using System.Drawing;

	using PELTELOR.ElreVia.ProjectCompare;
	using PELTELOR.ElreVia.VisualElem.Trace.Compare.AssignmentDescription;

	/// <summary>
	/// A color setting: its plain color, written back under the color's entry, and the style's named color, if one
	/// is chosen (the plain color then only stands in for it), under the style color's entry.
	/// </summary>
	internal sealed class ColorEditableDiffNode : EditableDiffNode
	{
		private readonly INamedStyleColor _namedStyleColor;
		private readonly ConfigurationEntry _eStyleColorEntry;

		internal ColorEditableDiffNode(IDiffGenericContentProviderBase provider, Color color, ConfigurationEntry eColorEntry, INamedStyleColor namedStyleColor, ConfigurationEntry eStyleColorEntry, IAssignmentDescription assignmentDescription)
			: base(provider, color, eColorEntry, assignmentDescription)
		{
			_namedStyleColor = namedStyleColor;
			_eStyleColorEntry = eStyleColorEntry;
		}

		/// <summary>Named colors match by their names; plain ones by their color.</summary>
		public override bool EqualsFlat(IDiffGenericNode other)
		{
			ColorEditableDiffNode otherColor = other as ColorEditableDiffNode;
			if (otherColor == null)
				return false;
			if (_namedStyleColor != null || otherColor._namedStyleColor != null)
				return _namedStyleColor != null && otherColor._namedStyleColor != null && _namedStyleColor.CanonicalName == otherColor._namedStyleColor.CanonicalName;
			return base.EqualsFlat(other);
		}

		public override String GetString()
		{
			if (_namedStyleColor != null)
				return _namedStyleColor.CanonicalName;
			return base.GetString();
		}
	}
}
