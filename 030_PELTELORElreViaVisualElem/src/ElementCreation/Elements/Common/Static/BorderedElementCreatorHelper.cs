/*
 * Gathers frame settings for a bordered element: a normal and an alarm frame color, each as a
 * plain color or a named style color, plus a line width and pen-style frame attributes. Setters
 * record values and raise flags, and SetVisualElementMembers writes only the settings that were
 * assigned, using the two color paths passed to the constructor. Plain and style colors for the
 * same state share one path, so when both are assigned the style color is written after the plain
 * one.
 */
using System;
using System.Collections;

using PELTELOR.ElreVia.VisualElementXml;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
    internal sealed class BorderedElementCreatorHelper : IBorderedElementCreator2
    {
        #region private members

        System.Drawing.Color _frameColor,
            _frameColorAlarm;
        INamedStyleColor _styleFrameColor,
            _alarmStyleFrameColor;

        bool _bFrameColorSet,
            _bFrameColorAlarmSet,
            _bLineWidthSet,
            _bStyleFrameColorSet,
            _bAlarmStyleFrameColorSet;

        /// <summary>
        /// Defaults to 1 but is written only once LineWidth has been assigned, even if it is
        /// assigned 1.
        /// </summary>
        int _iLineWidth = 1;
        /// <summary>
        /// -1 marks frame attributes as unassigned, since this field has no separate set flag.
        /// </summary>
        VisuEnumPenStyle _frameAttributes = (VisuEnumPenStyle)(-1);

        string _stPathColor;
        string _stPathColorAlarm;

        #endregion

        #region constructor

        internal BorderedElementCreatorHelper(string stPathColor, string stPathColorAlarm)
        {
            _stPathColor = stPathColor;
            _stPathColorAlarm = stPathColorAlarm;
        }

        #endregion

		#region UnitTestCreator methods

		internal void SetVisualElementMembers(GenericVisualElem genericVisualElem)
        {
            if (_bFrameColorSet)
            {
                AbstractVisualElemCreator.SetColor(genericVisualElem, _stPathColor, _frameColor);
            }
            if (_bFrameColorAlarmSet)
            {
                AbstractVisualElemCreator.SetColor(genericVisualElem, _stPathColorAlarm, _frameColorAlarm);
            }
            if (_bLineWidthSet)
			{
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticElementLook.iLineWidth", _iLineWidth);
			}
            // Any negative value, including the -1 default, is skipped; otherwise the enum name is
            // written as text.
            if (0 <= (int)_frameAttributes)
			{
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticElementLook.dwFrameFlags", _frameAttributes.ToString());
			}
            if (_bStyleFrameColorSet)
            {
                // A style color is written as a one-element ArrayList holding the INamedStyleColor
                // rather than as a color value; the alarm style color below uses the same shape.
                ArrayList al = new ArrayList();
                al.Add(_styleFrameColor);
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, _stPathColor, al);
            }
            if (_bAlarmStyleFrameColorSet)
            {
                ArrayList al = new ArrayList();
                al.Add(_alarmStyleFrameColor);
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, _stPathColorAlarm, al);
            }
        }

        #endregion

        #region IBorderedElementCreator Members

		public int LineWidth
		{
			get { return _iLineWidth; }
			set { _iLineWidth = value; _bLineWidthSet = true;}
		}

		public System.Drawing.Color FrameColor
		{
			get { throw new System.Exception( "Not yet implemented." ); }
			set { _frameColor = value; _bFrameColorSet = true;}
		}

        public System.Drawing.Color FrameColorAlarm
        {
            get { throw new System.Exception("Not yet implemented."); }
            set { _frameColorAlarm = value; _bFrameColorAlarmSet = true; }
        }

        public VisuEnumPenStyle FrameAttributes
        {
            get { throw new System.Exception("Not yet implemented."); }
            set { _frameAttributes = value; }
        }

        public INamedStyleColor StyleFrameColor
        {
            get { throw new System.Exception("Not yet implemented."); }
            set { _styleFrameColor = value; _bStyleFrameColorSet = true; }
        }

        public INamedStyleColor StyleFrameColorAlarm
        {
            get { throw new System.Exception("Not yet implemented."); }
            set { _alarmStyleFrameColor = value; _bAlarmStyleFrameColorSet = true; }
        }

        #endregion
    }
}
