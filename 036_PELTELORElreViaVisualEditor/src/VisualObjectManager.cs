using System;
using System.Collections;
using System.Collections.Generic;
using PELTELOR.ElreVia.ToolBox;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (the visual editors' toolbox, element list, drawing by mouse and drag and drop, and
    /// their reaction to changed libraries, devices and visualisations): one manager for all editors. It lists the
    /// installed element types as toolbox items, keeping only those the target allows, and makes an element of an item.
    /// </summary>
    internal class VisualObjectManager : IVisualObjectManager
    {
        private static readonly VisualObjectManager s_singleton = new VisualObjectManager();

        /// <summary>The toolbox items of all installed element types, made once and kept until the installed types may
        /// have changed.</summary>
        private List<VisualElemToolBoxItem> _allItems;

        public static VisualObjectManager Singleton
        {
            get { return s_singleton; }
        }

        /// <summary>
        /// The toolbox items of the installed element types the target allows, by the same rules the element type
        /// check of the visualisation applies: a type in the inverse list only where the available or additional list
        /// names it too, with a non-empty available list (of more than inverse names) only the types it names, and
        /// never a type of the not-available list. With bAllElements every installed type is listed (the element list
        /// shows the images of all types its elements may have).
        /// </summary>
        public ToolboxItems GetAvailableToolBoxItems(VisualEditor editor, bool bAllElements, Hashtable htAvailable, Hashtable htAdditionalAvailable, Hashtable htNotAvailable, Hashtable htInverseAvailable, IVisualInformationService2 visualInformationService, int iPreferedImageSize, bool bForElementList)
        {
            if (_allItems == null)
            {
                _allItems = new List<VisualElemToolBoxItem>();
                foreach (IVisualElementIdentification ident in APEnvironment.VisualElementRepository.AllInstalledElements)
                {
                    _allItems.Add(new VisualElemToolBoxItem(ident));
                }
            }

            List<IToolBoxItem> items = new List<IToolBoxItem>();
            foreach (VisualElemToolBoxItem item in _allItems)
            {
                if (bAllElements || IsAvailable(item.ElementName, htAvailable, htAdditionalAvailable, htNotAvailable, htInverseAvailable))
                    items.Add(item);
            }
            return new ToolboxItems(items);
        }

        /// <summary>
        /// Makes an element of the toolbox item's type with the identifier and id, for the object, and hands it the
        /// hotkeys available and configured.
        /// </summary>
        public IVisualElem CreateElementFromToolbox(VisualElemToolBoxItem item, string stElemIdentifier, int nId, int nProjectHandle, Guid gdOwningObject, bool bInitByDefault, IAvailableHotkeysProvider hotkeysProvider, IHotkeysConfiguration hotkeysConfig)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return CreateElementByTypeName(item.TypeName, null, stElemIdentifier, nId, nProjectHandle, gdOwningObject, bInitByDefault, hotkeysProvider, hotkeysConfig);
        }

        /// <summary>
        /// Makes an element of the IEC type (e.g. "VisuFbGroup") with the identifier and id, for the object, and hands it
        /// the hotkeys available and configured.
        /// </summary>
        public IVisualElem CreateElementByTypeName(string stTypeName, string stLocalizedSubElementName, string stElemIdentifier, int nId, int nProjectHandle, Guid gdOwningObject, bool bInitByDefault, IAvailableHotkeysProvider hotkeysProvider, IHotkeysConfiguration hotkeysConfig)
        {
            IVisualElem elem = APEnvironment.CreateVisualElemCreatorFactory().CreateInstance(stTypeName).CreateVisualElement(stElemIdentifier);
            elem.OwningObjectGuid = gdOwningObject;
            IVisualElem6 elem6 = elem as IVisualElem6;
            if (elem6 != null)
                elem6.Id = nId;
            IVisualElem7 elem7 = elem as IVisualElem7;
            if (elem7 != null)
                elem7.SetHotkeysInformation(hotkeysProvider, hotkeysConfig);
            return elem;
        }

        /// <summary>A library or device changed: the installed element types are read again.</summary>
        public void ClearTreeBuilder()
        {
            _allItems = null;
        }

        /// <summary>A visualisation changed: the toolbox items are made again.</summary>
        public void ClearManagedVisualObjectImage(int nProjectHandle, Guid objectGuid)
        {
            _allItems = null;
        }

        private static bool IsAvailable(string stElementName, Hashtable htAvailable, Hashtable htAdditionalAvailable, Hashtable htNotAvailable, Hashtable htInverseAvailable)
        {
            if (htInverseAvailable.ContainsKey(stElementName) && !htAdditionalAvailable.ContainsKey(stElementName) && !htAvailable.ContainsKey(stElementName))
                return false;

            bool bOnlyInverse = true;
            foreach (object key in htAvailable.Keys)
            {
                if (!htInverseAvailable.ContainsKey(key))
                    bOnlyInverse = false;
            }
            if (htAvailable.Count > 0 && !bOnlyInverse && !htAvailable.ContainsKey(stElementName))
                return false;

            return !htNotAvailable.ContainsKey(stElementName);
        }
    }
}
