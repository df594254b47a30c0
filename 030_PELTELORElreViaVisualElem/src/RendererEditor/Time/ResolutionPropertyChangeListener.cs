/*
 * Reacts to a change of the microseconds checkbox by rescaling every stored time entry. When the
 * box is checked each entry is multiplied by 1000, and when it is cleared each entry is divided by
 * 1000. It walks the entries by index until the member provider returns no member for the next
 * index. Replace does nothing.
 */
namespace PELTELOR.ElreVia.VisualElem.RendererEditor.Time
{
	using System;
	using ComponentGuid = PELTELOR.ElreVia.Core.Components.TypeGuidAttribute;

	using PELTELOR.ElreVia.PropertyView;

	[ComponentGuid("{F5216668-7FA1-4559-AA44-8E449E2CAD3B}")]
	internal sealed class ResolutionPropertyChangeListener : IComplexPropertyChangeListener
	{ 
		#region IComplexPropertyChangeListener Members

		public bool PropertyChanged(IVisualElemMemberProvider visualElemMemberProvider, Guid guidOwningObject, IPropertyViewNode propertyViewNode, ITypeNode typeNode, long lTypeNodeId, ITypeNodeTree typeNodeTree, ref object currentValue)
		{
			// get the microseconds checkbox state
			Boolean bTheChecked = false;
			// Only a boxed int equal to 1 counts as checked. Null, any other number and any other
			// type all lead to division.
			if (currentValue != null && currentValue is int)
			{
				bTheChecked = ((int)currentValue == 1);
			}

			// adjust all our times to ms or us, 
			Int32 i = 0;
			IVisualElemMember visualElemMember = null;
			// The loop stops at the first index with no member, so entries are expected to be
			// numbered from 0 with no gaps. An entry whose value is not an Int64 is skipped, but
			// the walk goes on past it.
			do
			{
				visualElemMember = visualElemMemberProvider.GetVisualElemMember(
					String.Format("m_Times.m_Times.m_paTimes.[{0}].m_liTime", i), false, null);

				if (visualElemMember != null)
				{
					if (visualElemMember.Value != null && visualElemMember.Value is Int64)
					{
						Int64 liVal = (Int64) visualElemMember.Value;
						if (bTheChecked)	
							liVal = liVal * 1000;
						else				
							liVal = liVal / 1000;
						visualElemMember.Value = liVal;
					}
				}

				i++;
			} while (visualElemMember != null);

			// Returning false tells the caller no refresh is needed, even though several members
			// may have been rewritten.
			return false; // only one changed, so we don't need to refresh 
		}

		public void Replace(int nPositionOffset, int nLength, string stReplacement, IVisualElemMemberProvider visualElemMemberProvider, Guid guidOwningObject, ITypeNode typeNode, long lTypeNodeId, ITypeNodeTree typeNodeTree)
		{
		}
		#endregion
	}
}
