/*
 * Records whether an element uses a gradient and which gradient it uses, writing each to the
 * element only if its setter was called.
 */
using System;

using PELTELOR.ElreVia.VisualElementXml;

using PELTELOR.ElreVia.PropertyView;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
    internal sealed class GradientElementCreatorHelper : IGradientElementCreator
    {
        #region IGradientElementCreator Members

        bool _useGradient = false;
        PropertyView.GradientView _gv = null;
        /// <summary>
        /// Separate flags let an explicit false for UseGradient be written, while a never-assigned
        /// value is skipped.
        /// </summary>
        bool _bUseSet = false;
        bool _bGradientSet = false;

        public bool UseGradient
        {
            get { return _useGradient;}
            set { _bUseSet = true; _useGradient = value; }
        }

        public PropertyView.GradientView Gradient
        {
            get { throw new System.Exception("Not yet implemented.");}
            set { _bGradientSet = true; _gv = value; }
        }

        #endregion

        #region UnitTestCreator methods

        internal void SetVisualElementMembers(GenericVisualElem genericVisualElem)
        {
            if (_bUseSet)
            {
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_bUseGradient", _useGradient); 
            }
			if (_bGradientSet)
			{
				// GradientColourPropertyWrapper converts the GradientView to an ArrayList, and
				// that list, not the view, is stored in m_GradientData.
				System.Collections.ArrayList list = GradientColourPropertyWrapper.ConvertToArrayObjectS(_gv);
				AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_GradientData", list);
			}
		}

        #endregion
    }
}
