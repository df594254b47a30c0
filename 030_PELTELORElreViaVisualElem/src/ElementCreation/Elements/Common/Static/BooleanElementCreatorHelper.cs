/*
 * Carries the common settings of a boolean-driven element: a variable at a caller-chosen path, an
 * invisibility expression, a tooltip and a position rectangle. Each property setter raises a
 * matching flag, and SetVisualElementMembers writes only flagged values, so untouched properties
 * leave the element's own members alone. Fill loads all four values from an existing element and
 * derives the flags from whether each member was found, so a later SetVisualElementMembers
 * reproduces just what was present.
 */
using PELTELOR.ElreVia.VisualElementXml;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
    internal sealed class BooleanElementCreatorHelper : IBooleanElementCreator, ICreatorFillingFromElement
	{
		#region private members

		private string _variablePath;
		/// <summary>
		/// One flag per property records whether it was assigned; a null string that was assigned
		/// still counts as set.
		/// </summary>
		private bool _bVariableSet, _bInvisibleSet, _bTooltipSet, _bPositionSet;
		private string _stVariable, _stInvisible, _stTooltip;
		private System.Drawing.Rectangle _position;


		#endregion

		#region constructor
        public BooleanElementCreatorHelper(string variablePath)
		{
			_variablePath = variablePath;
		}
		#endregion

		#region UnitTestCreator methods Members

		internal void SetVisualElementMembers(GenericVisualElem genericVisualElem)
		{
			AbstractVisualElemCreator.CheckAndSet(genericVisualElem, _bVariableSet, _variablePath, _stVariable);
			AbstractVisualElemCreator.CheckAndSet(genericVisualElem, _bInvisibleSet, "m_pStateVariables..State.bInvisible", _stInvisible);
			AbstractVisualElemCreator.CheckAndSet(genericVisualElem, _bTooltipSet, "m_StaticTexts.pstToolTip", _stTooltip);
			// Position has no null state, so the flag alone decides whether the rectangle is
			// written.
			if (_bPositionSet)
			{
				AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticPosition.iX", _position.X);
				AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticPosition.iY", _position.Y);
				AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticPosition.iWidth", _position.Width);
				AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticPosition.iHeight", _position.Height);
			}
		}

		#endregion

        #region IBooleanElementCreator Members

        public string Variable
        {
            get { return _stVariable; }
            set { _bVariableSet = true;  _stVariable = value; }
        }

        public string Invisible
        {
            get { return _stInvisible; }
            set { _bInvisibleSet = true; _stInvisible = value; }
        }

        public string Tooltip
        {
            get { return _stTooltip; }
            set { _bTooltipSet = true; _stTooltip = value; }
        }

        public System.Drawing.Rectangle Position
        {
            get { return _position; }
            set { _bPositionSet = true; _position = value; }
        }

        #endregion

		#region ICreatorFillingFromElement Members

		public void Fill(GenericVisualElem elem)
		{
			_position.X = AbstractVisualElemCreator.GetNumericVisualElementMemberValueAsInt(elem, "m_StaticPosition.iX");
			_position.Y = AbstractVisualElemCreator.GetNumericVisualElementMemberValueAsInt(elem, "m_StaticPosition.iY");
			_position.Width = AbstractVisualElemCreator.GetNumericVisualElementMemberValueAsInt(elem, "m_StaticPosition.iWidth");
			_position.Height = AbstractVisualElemCreator.GetNumericVisualElementMemberValueAsInt(elem, "m_StaticPosition.iHeight");
			// The position flag is raised unconditionally, so after Fill the rectangle is always
			// written back even if the element lacked those members.
			_bPositionSet = true;
			// The out parameter feeds the found result straight into each flag, so a member absent
			// from the element is not written back later.
			_stVariable = AbstractVisualElemCreator.GetVisualElemStringMember2(elem, _variablePath, out _bVariableSet);
			_stInvisible = AbstractVisualElemCreator.GetVisualElemStringMember2(elem, "m_pStateVariables..State.bInvisible", out _bInvisibleSet);
			_stTooltip = AbstractVisualElemCreator.GetVisualElemStringMember2(elem, "m_StaticTexts.pstToolTip", out _bTooltipSet);
		}

        #endregion
    }
}
