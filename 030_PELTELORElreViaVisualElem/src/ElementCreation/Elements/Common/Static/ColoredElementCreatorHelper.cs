/*
 * Gathers fill colors for an element: a normal and an alarm color, each either a plain color or a
 * named style color. Setters store values and raise flags, and SetVisualElementMembers writes only
 * the assigned ones to the two paths given at construction. Plain and style colors for the same
 * state share a path, and the style write comes second, so when both were assigned the style color
 * is the last value written there.
 */
using System.Collections;
using PELTELOR.ElreVia.VisualElementXml;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
    internal sealed class ColoredElementCreatorHelper : IColoredElementCreator2
    {
        #region private members

        System.Drawing.Color _color,
            _colorAlarm;
        INamedStyleColor _styleColor,
            _alarmStyleColor;

        /// <summary>
        /// Per-value flags stand in for a null check, since Color is a struct with no unassigned
        /// state.
        /// </summary>
        bool _bColorSet,
            _bColorAlarmSet,
            _bStyleColorSet,
            _bAlarmStyleColorSet;

        string _stPathColor;
        string _stPathColorAlarm;

        #endregion

        #region constructor

        internal ColoredElementCreatorHelper(string stPathColor, string stPathColorAlarm)
        {
            _stPathColor = stPathColor;
            _stPathColorAlarm = stPathColorAlarm;
        }

        #endregion

		#region UnitTestCreator methods

		internal void SetVisualElementMembers(GenericVisualElem genericVisualElem)
		{
            if (_bColorSet)
            {
                // Plain colors go through SetColor rather than a direct member write.
                AbstractVisualElemCreator.SetColor(genericVisualElem, _stPathColor, _color);
            }
            if (_bColorAlarmSet)
            {
                AbstractVisualElemCreator.SetColor(genericVisualElem, _stPathColorAlarm, _colorAlarm);
            }
            
            if (_bStyleColorSet)
            {
                // A style color is wrapped in a one-element ArrayList before it is stored at the
                // color path.
                ArrayList al = new ArrayList();
                al.Add(_styleColor);
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, _stPathColor, al);
            }
            if (_bAlarmStyleColorSet)
            {
                ArrayList al = new ArrayList();
                al.Add(_alarmStyleColor);
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, _stPathColorAlarm, al);
            }
		}

		#endregion

        #region IColoredElementCreator Members

        public System.Drawing.Color Color
        {
            get { throw new System.Exception("Not yet implemented."); }
            set { _color = value; _bColorSet = true; }
        }

        public System.Drawing.Color ColorAlarm
        {
            get { throw new System.Exception("Not yet implemented."); }
            set { _colorAlarm = value; _bColorAlarmSet = true; }
        }

        public INamedStyleColor StyleColor
        {
            get { throw new System.Exception("Not yet implemented."); }
            set
            {
                _styleColor = value; _bStyleColorSet = true;
            }
        }

        public INamedStyleColor StyleColorAlarm
        {
            get { throw new System.Exception("Not yet implemented."); }
            set { _alarmStyleColor = value; _bAlarmStyleColorSet = true; }
        }

        #endregion
    }
}
