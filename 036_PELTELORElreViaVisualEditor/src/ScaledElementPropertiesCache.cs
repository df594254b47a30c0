namespace PELTELOR.ElreVia.VisualEditor
{
    using System;

    /// <summary>
    /// Holds, for the elements painted scaled (frames and their contents), the style context they
    /// are painted in: the project and object whose style applies.
    /// </summary>
    internal class ScaledElementPropertiesCache
    {
        private int _nProjectHandle = -1;
        private Guid _objectGuid = Guid.Empty;
        private bool _bStyleValid;

        /// <summary>Sets the project and object whose style applies; the style is looked up again.</summary>
        internal void SetStyleContext(int nProjectHandle, Guid objectGuid)
        {
            _nProjectHandle = nProjectHandle;
            _objectGuid = objectGuid;
            _bStyleValid = false;
        }

        /// <summary>Drops what was cached from the style, after a change of style.</summary>
        internal void InvalidateStyle()
        {
            _bStyleValid = false;
        }

        /// <summary>
        /// How a frame (a group box) scales its content: by the value of its m_nIsotropicType type node, as the element
        /// checks read it ("FIXED", "ANISOTROPIC"); None where the element has no such node.
        /// </summary>
        internal static PELTELOR.ElreVia.VisualObject.ScaleType DetermineFrameType(PELTELOR.ElreVia.VisualElem.ITypeNodeTree descriptionTree)
        {
            if (descriptionTree != null && descriptionTree.TypeNodes != null)
            {
                foreach (PELTELOR.ElreVia.VisualElem.ITypeNode node in descriptionTree.TypeNodes)
                {
                    if (node.Name == "m_nIsotropicType" && node.Value != null)
                    {
                        string stValue = node.Value.ToString();
                        if (stValue.Equals("FIXED", StringComparison.OrdinalIgnoreCase))
                            return PELTELOR.ElreVia.VisualObject.ScaleType.Fixed;
                        if (stValue.Equals("ANISOTROPIC", StringComparison.OrdinalIgnoreCase))
                            return PELTELOR.ElreVia.VisualObject.ScaleType.Anisotropic;
                    }
                }
            }
            return PELTELOR.ElreVia.VisualObject.ScaleType.None;
        }

        /// <summary>Drops what was cached for the element after it changed: nothing is kept per element, so what
        /// was taken from the style is looked up again.</summary>
        internal void InvalidateElement(PELTELOR.ElreVia.VisualElem.IVisualElem elem)
        {
            _bStyleValid = false;
        }
    }
}
