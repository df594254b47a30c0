/*
 * Shows a boolean compare setting as the localized Yes or No text. All editing and comparison is
 * inherited from EditableDiffNode.
 */
namespace PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes
{
	using System;

	using PELTELOR.ElreVia.ProjectCompare;
	using PELTELOR.ElreVia.VisualElem.Trace.Compare.AssignmentDescription;
	using PELTELOR.ElreVia.VisualElem.Trace;
	using PELTELOR.ElreVia.VisualElem.Trace.Common;

	internal sealed class BoolEditableDiffNode : EditableDiffNode
	{
		internal BoolEditableDiffNode(IDiffGenericContentProviderBase provider, bool bValue, ConfigurationEntry eConfigurationEntry)
			: base(provider, bValue, eConfigurationEntry)
		{
		}

		internal BoolEditableDiffNode(IDiffGenericContentProviderBase provider, bool bValue, ConfigurationEntry eConfigurationEntry,
			IAssignmentDescription assignmentDescription)
			: base(provider, bValue, eConfigurationEntry, assignmentDescription)
		{
		}

		public override String GetString()
		{
			if (_value == null)
			{
				return String.Empty;
			}
			
			// _value is expected to hold a boxed bool. Null gives an empty string rather than Yes
			// or No.
			return (bool)_value ? Strings.CompareYes_Text : Strings.CompareNo_Text;
		}
	}
}
