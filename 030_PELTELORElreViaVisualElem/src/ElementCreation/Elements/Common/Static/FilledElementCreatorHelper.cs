/*
 * Holds an optional brush style for an element's fill and writes its enum name to
 * m_StaticElementLook.dwFillFlags.
 */
using PELTELOR.ElreVia.VisualElementXml;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
	internal sealed class FilledElementCreatorHelper : IFilledElementCreator
	{
		#region private members

		/// <summary>
		/// -1 marks the style as unassigned; SetVisualElementMembers skips any negative value, so
		/// nothing is written until FillAttributes gets a non-negative value.
		/// </summary>
		private VisuEnumBrushStyle _fillAttributes = (VisuEnumBrushStyle)(-1);

		#endregion

		#region UnitTestCreator methods

		internal void SetVisualElementMembers(GenericVisualElem genericVisualElem)
		{
			if (0 <= (int)_fillAttributes)
			{	
				AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticElementLook.dwFillFlags", _fillAttributes.ToString());
			}
		}

		#endregion

		#region IFilledElementCreator Members

		public VisuEnumBrushStyle FillAttributes
		{
			get { throw new System.Exception( "Not yet implemented." ); }
			set { _fillAttributes = value; }
		}

		#endregion
	}
}
