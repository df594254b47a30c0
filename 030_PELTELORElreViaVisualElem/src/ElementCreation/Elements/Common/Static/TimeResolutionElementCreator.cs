/*
 * Holds an optional time resolution and writes its enum name to m_eEnumResolution.
 */
using PELTELOR.ElreVia.VisualElementXml;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
    internal sealed class TimeResolutionElementCreator : ITimeResolutionElementCreator
    {
        #region ITimeResolutionElementCreator Members

        /// <summary>
        /// -1 marks the resolution as unassigned; SetVisualElementMembers writes only non-negative
        /// values, so nothing reaches the element until Resolution is set.
        /// </summary>
        private VisuEnumResolution _resolution = (VisuEnumResolution)(-1);

        public VisuEnumResolution Resolution
        {
            get
            {
                throw new System.Exception("Not yet implemented.");
            }
            set
            {
                _resolution = value;
            }
        }

        #endregion

        #region UnitTestCreator methods

        internal void SetVisualElementMembers(GenericVisualElem genericVisualElem)
        {
            if (0 <= (int)_resolution)
            {
                // The value is stored as text, using the enum member's name.
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_eEnumResolution", _resolution.ToString());
            }
        }

        #endregion
    }
}
