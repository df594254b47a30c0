/*
 * Extends the simple rectangular creator with a center point, so position and center are written
 * and filled together.
 */
using PELTELOR.ElreVia.VisualElementXml;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
    internal sealed class RectangularElementCreatorHelper : SimpleRectangularElementCreator, IRectangularElementCreator
    {
        #region private members

        private System.Drawing.Point _center;
        private bool _bCenterSet;

        #endregion

        #region UnitTestCreator methods

        internal override void SetVisualElementMembers(GenericVisualElem genericVisualElem)
        {
            // The base call writes the position first; the center follows only if it was assigned
            // or filled.
            base.SetVisualElementMembers(genericVisualElem);
            if (_bCenterSet)
			{
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticCenter.iX", _center.X);
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticCenter.iY", _center.Y);
			}
		}

		#endregion


		#region IRectangularElementCreator Members

		public System.Drawing.Point Center
		{
			get { return _center; }
			set { _center = value; _bCenterSet = true; }
        }

        public override void Fill(GenericVisualElem genericVisualElem)
        {
            // Fill loads the base position before the center, and like the base it marks the
            // center as set unconditionally, so a filled creator always writes the center back.
            base.Fill(genericVisualElem);
            _center.X = AbstractVisualElemCreator.GetNumericVisualElementMemberValueAsInt(genericVisualElem, "m_StaticCenter.iX");
            _center.Y = AbstractVisualElemCreator.GetNumericVisualElementMemberValueAsInt(genericVisualElem, "m_StaticCenter.iY");
            _bCenterSet = true;
        }

        #endregion
    }
}
