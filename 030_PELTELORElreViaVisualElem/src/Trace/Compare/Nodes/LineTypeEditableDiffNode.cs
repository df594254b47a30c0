/*
 * Displays a graph-type setting as a line type with a matching icon. The value is stored under the
 * LineType configuration entry, so assigning it goes through the base class's per-variable path.
 */
namespace PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes
{
	using System;
	using System.Text;
	using System.Drawing;

	using PELTELOR.ElreVia.ProjectCompare;
	using PELTELOR.ElreVia.VisualElem.Trace.Compare.AssignmentDescription;

	using PELTELOR.ElreVia.VisualElem.Trace.Variable;
	using PELTELOR.ElreVia.VisualElem.Trace.Common;

	internal sealed class LineTypeEditableDiffNode : EditableDiffNode
	{
		internal LineTypeEditableDiffNode(IDiffGenericContentProviderBase provider, EGraphType eGraphType,
			IAssignmentDescription assignmentDescription)
			: base(provider, eGraphType, ConfigurationEntry.LineType, assignmentDescription)
		{
		}

		public override String GetString()
		{
			// A value that is not an EGraphType falls back to the base text, so null shows as an
			// empty string.
			if (_value is EGraphType)
			{
				return Utils.ConvertToLineType((EGraphType)_value).ToString();
			}

			return base.GetString();
		}

		public override Icon Icon
		{
			get
			{
				// The icon is computed from the value on first access and cached in _icon, so
				// later reads return the same icon.
				if (_icon == null)
				{
					ELineType eType = Utils.ConvertToLineType((EGraphType)_value);
					_icon = Utils.GetIcon(eType);
				}
				return _icon;
			}
		}
	}
}
