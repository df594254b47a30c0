/*
 * Collects a bitmap ID through the BitmapID setter and writes it to the member path given at
 * construction.
 */
using PELTELOR.ElreVia.VisualElementXml;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
    internal sealed class BitmapElementCreatorHelper : IBitmapElementCreator
    {
        #region private members

        string _stBitmapID;

        string _stPath;

        #endregion

        #region constructor

        internal BitmapElementCreatorHelper(string stPath)
        {
            _stPath = stPath;
        }

        #endregion

		#region UnitTestCreator methods

		internal void SetVisualElementMembers(GenericVisualElem genericVisualElem)
		{
			// A null ID, the state until BitmapID is set, means the element's member is left
			// untouched.
			if (_stBitmapID != null)
			{
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, _stPath, _stBitmapID);
			}
		}

		#endregion

		#region IBitmapElementCreator Members

		public string BitmapID
		{
			get { throw new System.Exception( "Not yet implemented." ); }
			set { _stBitmapID = value; }
		}

		#endregion
	}
}
