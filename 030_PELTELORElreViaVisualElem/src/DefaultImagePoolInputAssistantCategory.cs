/*
 * Supplies the input assistant with a default category holding exactly one entry, built from an
 * image and a pool item handed in by the caller. The project and object are fixed at construction.
 * GetItems ignores its arguments and returns a one-element array in every case, and the category
 * never offers a structured view.
 */
#region using

using System;
using System.Drawing;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.InputAssistant;

#endregion

namespace PELTELOR.ElreVia.VisualElem
{
    public class DefaultImagePoolInputAssistantCategory : IInputAssistantCategory, IInputAssistantImageDefaultCategory, IInputAssistantImageListCategory
    {
        private string _stCategoryName = string.Empty;
        private Guid _gdObject;
        private int _nProjectHandle;
        private Image _image;
        private IImagePoolItem3 _item;

        #region Default Konstruktor

        public DefaultImagePoolInputAssistantCategory(int nProjectHandle, Guid objectGuid, string DefaultCategory, Image image, IImagePoolItem3 item)
        {
            this._stCategoryName = DefaultCategory;
            this._nProjectHandle = nProjectHandle;
            this._gdObject = objectGuid;
            this._image = image;
            this._item = item;
        }

        #endregion

        #region Methoden

        public IInputAssistantItem[] GetItems(bool bStructuredView, int nProjectHandle, Guid objectGuid)
        {
            return CollectItem(_nProjectHandle, _gdObject);
        }

        #endregion

        #region Eigenschaften

        public string Name
        {
            get { return this._stCategoryName; }
            set { this._stCategoryName = value; }
        }

        public bool EnableStructuredView
        {
            get { return false; }
        }

        #endregion

        #region Privat

        private ImagePoolInputAssistantItem[] CollectItem(int nRequestingProjHandle, Guid gdrequestingObj)
        {
            // The array always has length one; when the item or the image is missing, the single
            // slot holds an entry with an empty name and no image instead of being left null.
            ImagePoolInputAssistantItem[] imagePoolItems = new ImagePoolInputAssistantItem[1];

            if (_item != null && _image != null)
            {
                // The entry's name is the pool item's ID, read through the base interface.
                imagePoolItems[0] = new ImagePoolInputAssistantItem(((IImagePoolItem)_item).ID, _image);
            }
            else
            {
                imagePoolItems[0] = new ImagePoolInputAssistantItem(string.Empty, null);
            }

            return imagePoolItems;
        }

        #endregion

    }
}
