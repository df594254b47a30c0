/*
 * Holds the name of an attached element instance stored at a member path given at construction.
 * Fill reads the name from a GenericVisualElem and SetVisualElementMembers writes it back. Fill
 * and the AttachedElementInstanceName setter both feed the same field, and a null name means
 * nothing is written.
 */
using PELTELOR.ElreVia.VisualElementXml;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
    internal sealed class AttachedElementSupportingElementCreator : IAttachedElementSupportingElementCreator, ICreatorFillingFromElement
    {
        #region private members

        /// <summary>
        /// Member path fixed by the constructor; both reading and writing use it.
        /// </summary>
        private string _stAttachedElementInstancePath;
        private string _stAttachedElementInstance;

        #endregion

        #region constructor

        internal AttachedElementSupportingElementCreator(string stAttachedElementInstancePath)
        {
            _stAttachedElementInstancePath = stAttachedElementInstancePath;
        }

        #endregion

        #region UnitTestCreator methods

        internal void SetVisualElementMembers(GenericVisualElem genericVisualElem)
        {
            if (_stAttachedElementInstance != null)
            {
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, _stAttachedElementInstancePath, _stAttachedElementInstance);
            }
        }

        #endregion

        #region ICreatorFillingFromElement Members

        public void Fill(GenericVisualElem genericVisualElem)
        {
            // Only a string value is kept, because a member of another type yields null through
            // the as cast, and that null later suppresses the write. A missing member leaves the
            // current name unchanged.
            IVisualElemMember member = genericVisualElem.GetVisualElemMember(_stAttachedElementInstancePath, false, null);
            if (member != null)
            {
                _stAttachedElementInstance = member.Value as string;
            }
        }

        #endregion

        #region IAttachedElementSupportingElementCreator Members

        public string AttachedElementInstanceName
        {
            get { return _stAttachedElementInstance; }
            set { _stAttachedElementInstance = value; }
        }

        #endregion
    }
}
