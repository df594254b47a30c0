/*
 * Handles two switch-related settings of an element: the switch behaviour, stored by enum name in
 * m_ElemType, and an input-deactivation expression. Setters and Fill both raise flags, and
 * SetVisualElementMembers writes only flagged values, so an element round-tripped through Fill
 * gets back just the members it had.
 */
using PELTELOR.ElreVia.VisualElementXml;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
    internal class SwitchElementCreatorHelper : ISwitchElementCreator, ICreatorFillingFromElement
    {
        #region private members

        private string _stDeactivateInputs;
        private VisuEnumSwitchBehaviour _eSwitchBehaviour;

        /// <summary>
        /// Flags rather than null checks decide writes, so an assigned null expression is still
        /// written.
        /// </summary>
        private bool _bDeactivateInputsSet;
        private bool _bSwitchBehaviourSet;

        #endregion

        #region UnitTestCreator methods

        internal void SetVisualElementMembers(GenericVisualElem genericVisualElem)
        {
            if (_bSwitchBehaviourSet)
            {
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_ElemType", _eSwitchBehaviour.ToString());
            }
            if (_bDeactivateInputsSet)
            {
                AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_pStateVariables..State.bInputDeactivated", _stDeactivateInputs);
            }
        }

        #endregion

        #region ISwitchElementCreator Members

        public string DeactivateInputs
        {
            get { return _stDeactivateInputs; }
            set { _bDeactivateInputsSet = true; _stDeactivateInputs = value; }
        }

        public VisuEnumSwitchBehaviour SwitchBehaviour
        {
            get { return _eSwitchBehaviour; }
            set { _bSwitchBehaviourSet = true; _eSwitchBehaviour = value; }
        }

        #endregion

        #region ICreatorFillingFromElement Members

        public void Fill(GenericVisualElem elem)
        {
            bool bFound = false;
            string stEnum = AbstractVisualElemCreator.GetVisualElemStringMember2(elem, "m_ElemType", out bFound);
            if (bFound)
            {
                try
                {
                    _eSwitchBehaviour = (VisuEnumSwitchBehaviour)System.Enum.Parse(typeof(VisuEnumSwitchBehaviour), stEnum);
                    // The flag is raised only after a successful parse; an unknown name keeps both
                    // the previous behaviour and its flag.
                    _bSwitchBehaviourSet = true;
                }
                catch (System.Exception)
                {
                }
            }
            // The found result of the lookup becomes the set flag, clearing it when the element
            // has no such member.
            _stDeactivateInputs = AbstractVisualElemCreator.GetVisualElemStringMember2(elem, "m_pStateVariables..State.bInputDeactivated", out _bDeactivateInputsSet);
        }

        #endregion
    } // SwitchElementCreatorHelper
}
