/*
 * Holds an element's scale type, limited to a list of allowed VisuEnumIsotropicType values
 * supplied at construction, and writes its enum name to a caller-chosen member path. The ScaleType
 * setter rejects values outside that list, while Fill reads the stored name from an existing
 * element and assigns it without that check. Until either sets a value, the -1 default keeps
 * SetVisualElementMembers from writing anything.
 */
using PELTELOR.ElreVia.VisualElementXml;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
    internal sealed class ScalingElementCreatorHelper : IScalingElementCreator2, ICreatorFillingFromElement
    {
        #region constructor

        internal ScalingElementCreatorHelper(string stPath, ICollection<VisuEnumIsotropicType> allowedScaleTypes)
        {
            _stPath = stPath;
            // The allowed types are copied into a private list, so later changes to the caller's
            // collection have no effect; a null collection makes AddRange throw.
            _lstAllowedScaleTypes = new List<VisuEnumIsotropicType>();
            _lstAllowedScaleTypes.AddRange(allowedScaleTypes);
        }

        #endregion

		#region UnitTestCreator methods

		internal void SetVisualElementMembers(GenericVisualElem genericVisualElem)
		{
            if (0 <= (int)_scaleType)
			{
				AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, _stPath, _scaleType.ToString());
			}
        }
		#endregion

        #region IScalingElementCreator Members

        /// <summary>
        /// A ready-made allowed list of three scaling types that callers can pass to the
        /// constructor.
        /// </summary>
        internal static readonly VisuEnumIsotropicType[] IMAGE_SCALING_TYPES = { VisuEnumIsotropicType.visuAnisotropic, VisuEnumIsotropicType.visuIsotropicAll, VisuEnumIsotropicType.visuIsotropicFit };
        
        private string _stPath;
        private List<VisuEnumIsotropicType> _lstAllowedScaleTypes;

        private VisuEnumIsotropicType _scaleType = (VisuEnumIsotropicType)(-1);

        public VisuEnumIsotropicType ScaleType
        {
            get
            {
                return _scaleType;
            }
            set
            {
                // A disallowed value throws ArgumentException with the value in the message and
                // leaves the current scale type unchanged.
                if (!_lstAllowedScaleTypes.Contains(value))
                {
                    throw new System.ArgumentException( string.Format(Strings.InvalidScaleType_Error, value));
                }
                _scaleType = value;
            }
        }

        VisuEnumIsotropicTypeExtended _scaleTypeExtended = (VisuEnumIsotropicTypeExtended)(-1);
        public VisuEnumIsotropicTypeExtended ScaleTypeExtended
        {
            get
            {
                throw new System.Exception("Not yet implemented.");
            }
            set
            {
                _scaleTypeExtended = value;
            }
        }

        #endregion

        #region ICreatorFillingFromElement Members

        public void Fill(GenericVisualElem elem)
        {
            bool bFound = false;
            string stEnum = AbstractVisualElemCreator.GetVisualElemStringMember2(elem, _stPath, out bFound);
            if (bFound)
            {
                try
                {
                    // An unparseable name makes Enum.Parse throw; the empty catch keeps the
                    // previous scale type.
                    _scaleType = (VisuEnumIsotropicType)System.Enum.Parse(typeof(VisuEnumIsotropicType), stEnum);
                }
                catch (System.Exception)
                {
                }
            }
        }

        #endregion
    } // ScalingElementCreatorHelper
}
