/*
 * Represents one image-pool entry in the input assistant as a leaf item whose name and qualified
 * name are both the pool ID and whose picture is the preview image passed in. All other members
 * return fixed values: no children, type, icon, address, namespace or documentation, an empty
 * prefix, origin and comment, and no flags.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.InputAssistant;

#endregion

namespace PELTELOR.ElreVia.VisualElem
{
    public class ImagePoolInputAssistantItem : IInputAssistantItem6
    {
        private string _stQualifiedName = string.Empty;
        private Image _image;

        #region Default Konstruktor

        /// <summary>
        /// The ID may be empty and the image null; both are returned unchanged.
        /// </summary>
        public ImagePoolInputAssistantItem(string stID, Image image)
        {
            this._stQualifiedName = stID;
            _image = image;
        }

        #endregion

        #region Methoden

        public bool Selectable
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the html documentation.
        /// </summary>
        public string HtmlDocumentation
        {
            get { return null; }
        }

        #endregion

        #region IInputAssistantItem Member

        public IInputAssistantItem[] GetItems()
        {
            return new IInputAssistantItem[0];
        }

        public string QualifiedName
        {
            get { return _stQualifiedName; }
        }

        public string Name
        {
            get { return _stQualifiedName; }
        }

        public string Type
        {
            get { return null; }
        }

        public System.Drawing.Icon Icon
        {
            get { return null; }
        }

        public System.Drawing.Image Image
        {
            get { return _image; }
        }

        public bool GetFlag(ItemFlags itemFlag)
        {
            return false;
        }

        #endregion

        #region IInputAssistantItem2 Member

        public string GVLPrefix
        {
            get { return string.Empty; }
        }

        public IDirectVariable Address
        {
            get { return null; }
        }

        public IPreCompileContext PreCompileContext
        {
            get { return null; }
        }

        public string Namespace
        {
            get { return null; }
        }

        public string Origin
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The explicit setter discards any value, so the item stays selectable.
        /// </summary>
        bool IInputAssistantItem2.Selectable
        {
            set { }
        }

        #endregion

        #region IInputAssistantItem3 Member

        public string Comment
        {
            get { return string.Empty; }
        }

        #endregion

        #region IInputAssistantItem5 Member

        /// <summary>
        /// Adds this item under its name only if the dictionary has no entry for that name yet, so
        /// the first item with a given ID wins; the access path is not used.
        /// </summary>
        public void AddIntelliSenseItems(string stAccessPath, Dictionary<string, IInputAssistantItem> items)
        {
            if (!items.ContainsKey(Name))
                items[Name] = this;
        }

        #endregion

    }
}
