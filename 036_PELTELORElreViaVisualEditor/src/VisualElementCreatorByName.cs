/*
 * Creates visual elements of one fixed type name. Each Create call goes to
 * VisualObjectManager.Singleton.CreateElementByTypeName with the stored type name and localized
 * sub-element name plus the caller's arguments. The two overloads differ only in the project
 * handle they pass.
 */
namespace PELTELOR.ElreVia.VisualEditor
{
    using System;
    using PELTELOR.ElreVia.VisualElem;
    using PELTELOR.ElreVia.VisualObject;

    /// <summary>
    /// IVisualElementCreator implementation for the creation by name (type).
    /// </summary>
    internal class VisualElementCreatorByName : IVisualElementCreator2, IVisualElementCreator
    {
        private string _stTypeName;

        private string _stLocalizedSubElementName;

        /// <summary>
        /// Only the type name is checked; a null localized sub-element name is stored and passed on
        /// unchanged.
        /// </summary>
        internal VisualElementCreatorByName(string stTypeName, string stLocalizedSubElementName)
        {
            if (stTypeName == null)
                throw new ArgumentNullException("stTypeName");

            _stTypeName = stTypeName;
            _stLocalizedSubElementName = stLocalizedSubElementName;
        }

        public IVisualElem Create(string stElemIdentifer, int nId, Guid gdOwningObject, bool bInitByDefault, IAvailableHotkeysProvider hotkeysProvider, IHotkeysConfiguration hotkeysConfig)
        {
            // The overload without a project handle passes -1 in its place.
            return VisualObjectManager.Singleton.CreateElementByTypeName(_stTypeName, _stLocalizedSubElementName, stElemIdentifer, nId, -1, gdOwningObject, bInitByDefault, hotkeysProvider, hotkeysConfig);
        }

        public IVisualElem Create(string stElemIdentifer, int nId, int iProjectHandle, Guid gdOwningObject, bool bInitByDefault, IAvailableHotkeysProvider hotkeysProvider, IHotkeysConfiguration hotkeysConfig)
        {
            return VisualObjectManager.Singleton.CreateElementByTypeName(_stTypeName, _stLocalizedSubElementName, stElemIdentifer, nId, iProjectHandle, gdOwningObject, bInitByDefault, hotkeysProvider, hotkeysConfig);
        }
    }
}
