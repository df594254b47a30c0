/*
 * Supplies the input assistant with one category listing the images of a single image pool object.
 * The pool object is identified by the project handle and object GUID fixed at construction.
 * GetItems delegates to CollectItems, which reads that object through the object manager.
 * CollectItems turns each pool entry that has both an ID and a file ID into an
 * ImagePoolInputAssistantItem carrying a preview image. The category is flat: structured view is
 * never offered.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.InputAssistant;

#endregion

namespace PELTELOR.ElreVia.VisualElem
{
    public class AvailableImagePoolsInputAssistantCategory : IInputAssistantCategory, IInputAssistantImageListCategory
    {
        private string m_stName = String.Empty;
        private Guid _gdObject;
        private int _nProjectHandle;

        #region Default Konstruktor

        public AvailableImagePoolsInputAssistantCategory(int nProjectHandle, Guid objectGuid, string stCompletePath)
        {
            this.m_stName = stCompletePath;
            _nProjectHandle = nProjectHandle;
            _gdObject = objectGuid;
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Both parameters are ignored; the handle and GUID captured by the constructor decide
        /// which pool is listed, so one instance always lists the same object.
        /// </summary>
        public IInputAssistantItem[] GetItems(bool bStructuredView, int nProjectHandle, Guid objectGuid)
        {
            return CollectItems(_nProjectHandle, _gdObject);
        }

        #endregion

        #region Eigenschaften

        public string Name
        {
            get { return this.m_stName; }
            set { this.m_stName = value; }
        }

        public bool EnableStructuredView
        {
            get { return false; }
        }

        #endregion

        #region Privat

        /// <summary>
        /// Returns null, not an empty array, when the object read is not an IImagePoolObject;
        /// callers of GetItems must expect that.
        /// </summary>
        private ImagePoolInputAssistantItem[] CollectItems(int nRequestingProjHandle, Guid gdrequestingObj)
        {
            #region query item from image pool

            #region get device object

            IMetaObject metaObjectDevice = APEnvironment.ObjectMgr.GetObjectToRead(nRequestingProjHandle, gdrequestingObj);
            ImagePoolInputAssistantItem[] imagePoolItems = null;

            if (metaObjectDevice.Object is IImagePoolObject)
            {
                IImagePoolObject ipObjDevice = (IImagePoolObject)(metaObjectDevice.Object);
                List<ImagePoolInputAssistantItem> imageList = new List<ImagePoolInputAssistantItem>();

                for (int i = 0; i < ipObjDevice.Count; i++)
                {
                    IImagePoolItem poolItem = ipObjDevice.GetImagePoolItem(i);

                    // Entries missing either an ID or a file ID are skipped entirely, so the
                    // result can be shorter than the pool's Count.
                    if (!string.IsNullOrEmpty(poolItem.ID) && !string.IsNullOrEmpty(poolItem.FileID))
                    {
                        IImagePoolItem3 item = poolItem as IImagePoolItem3;
                        Image image = null;

                        // For IImagePoolItem3 entries a vector-based image is rendered at its
                        // intrinsic size, and any other image info supplies its stored image
                        // directly.
                        if (item != null)
                        {
                            IImageInfoVectorBased imageInfo = item.ImageInfo as IImageInfoVectorBased;
                            if (imageInfo != null)
                            {
                                image = imageInfo.RenderIntriniscSize();
                            }
                            else
                                image = item.ImageInfo.Image;
                        }
                        else if (poolItem.Image == null && poolItem.FileID != null && poolItem.FileID.Length > 0)
                        {
                            //Load on demand
                            APEnvironment.CreateImagePoolUtilitiesExternAccess().SetImageInImagePoolItem(poolItem, nRequestingProjHandle, gdrequestingObj);
                        }
                        imageList.Add(new ImagePoolInputAssistantItem(poolItem.ID, image));
                    }
                }
                imagePoolItems = imageList.ToArray();
            }
            #endregion
            #endregion
            return imagePoolItems;
        }
        #endregion
    }
}
