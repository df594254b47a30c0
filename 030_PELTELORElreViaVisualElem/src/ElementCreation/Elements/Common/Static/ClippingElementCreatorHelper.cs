/*
 * Records clipping and show-frame settings for an element and writes them to two member paths
 * given at construction.
 */
using PELTELOR.ElreVia.VisualElementXml;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
    internal sealed class ClippingElementCreatorHelper : IClippingElementCreator
    {
        #region private members

        /// <summary>
        /// Each set flag mirrors the value assigned, not the fact of assignment, so assigning false
        /// leaves its flag false and SetVisualElementMembers writes only true values.
        /// </summary>
        bool _bClipping,
            _bShowFrame,
            _bClippingSet,
            _bShowFrameSet;

		string _stPathClipping;
		string _stPathShowFrame;

        #endregion

        #region constructor

        internal ClippingElementCreatorHelper(string stPathClipping, string stPathShowFrame)
        {
            _stPathClipping = stPathClipping;
            _stPathShowFrame = stPathShowFrame;
        }

        #endregion

		#region UnitTestCreator methods

		internal void SetVisualElementMembers(GenericVisualElem genericVisualElem)
        {
			// Only flagged values reach the element; a property never assigned true leaves the
			// element's member as it was.
			if (_bClippingSet)
			{
				AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, _stPathClipping, _bClipping);
			}
			if (_bShowFrameSet)
			{
				AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, _stPathShowFrame, _bShowFrame);
			}
		}

		#endregion

		#region IClippingElementCreator Members

		public bool Clipping
		{
			get { throw new System.Exception( "Not yet implemented." ); }
			set { _bClipping = value; _bClippingSet = value; }
		}

		public bool ShowFrame
		{
			get { throw new System.Exception( "Not yet implemented." ); }
			set { _bShowFrame = value; _bShowFrameSet = value; }
		}

		#endregion
	}
}
