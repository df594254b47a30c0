/*
 * Carries a position rectangle for an element, writing it as four m_StaticPosition members and
 * reading it back from them. Both methods are virtual, so a derived creator can extend them and
 * call these versions first.
 */
using PELTELOR.ElreVia.VisualElementXml;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
    internal class SimpleRectangularElementCreator : ISimpleRectangularElementCreator, ICreatorFillingFromElement
    {
        #region ISimpleRectangularElementCreator Members

        System.Drawing.Rectangle _position;
        /// <summary>
        /// Rectangle has no unassigned state, so this flag decides whether the position is written.
        /// </summary>
        bool _bPositionSet = false;

        public System.Drawing.Rectangle Position
        {
            get { return _position; }
            set { _position = value; _bPositionSet = true; }
        }

        #endregion

        #region UnitTestCreator methods

        internal virtual void SetVisualElementMembers(GenericVisualElem genericVisualElem)
        {
            if (_bPositionSet)
            {
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticPosition.iX", _position.X);
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticPosition.iY", _position.Y);
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticPosition.iWidth", _position.Width);
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticPosition.iHeight", _position.Height);
            }
        }
        #endregion

        #region ICreatorFillingFromElement Members

        public virtual void Fill(GenericVisualElem genericVisualElem)
        {
            // Each coordinate is read separately as an int, and the flag is then raised whatever
            // the element held, so after Fill the position is always written back.
            _position.X = AbstractVisualElemCreator.GetNumericVisualElementMemberValueAsInt(genericVisualElem, "m_StaticPosition.iX");
            _position.Y = AbstractVisualElemCreator.GetNumericVisualElementMemberValueAsInt(genericVisualElem, "m_StaticPosition.iY");
            _position.Width = AbstractVisualElemCreator.GetNumericVisualElementMemberValueAsInt(genericVisualElem, "m_StaticPosition.iWidth");
            _position.Height = AbstractVisualElemCreator.GetNumericVisualElementMemberValueAsInt(genericVisualElem, "m_StaticPosition.iHeight");
            _bPositionSet = true;
        }

        #endregion
    }
}
