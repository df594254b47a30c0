/*
 * Creates visual elements for a toolbox item by calling
 * VisualObjectManager.Singleton.CreateElementFromToolbox. In the overload that takes a project
 * handle, the new element is then adapted to the kind of item. An image pool item gets its static
 * ID member set and is sized to its image. A visual object item gets a frame reference to the
 * referenced visualization, after a recursion check, and is sized to that visualization. Other
 * items, and elements that are not IVisualElem8, are returned as created.
 */
namespace PELTELOR.ElreVia.VisualEditor
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.ImagePool;
    using PELTELOR.ElreVia.VisualElem;
    using PELTELOR.ElreVia.VisualEditor.Frameselection;
    using PELTELOR.ElreVia.VisualObject;

    /// <summary>
    /// IVisualElementCreator implementation for the creation from the tool box.
    /// </summary>
    internal class VisualElementCreatorByToolboxItem : IVisualElementCreator2, IVisualElementCreator
    {
        private VisualElemToolBoxItem _toolboxItem;

        internal VisualElementCreatorByToolboxItem(VisualElemToolBoxItem toolboxItem)
        {
            if (toolboxItem == null)
                throw new ArgumentNullException("toolboxItem");

            _toolboxItem = toolboxItem;
        }
        
        //#4.11.0.0
        public IVisualElem Create(string stElemIdentifer, int nId, Guid gdOwningObject, bool bInitByDefault, IAvailableHotkeysProvider hotkeysProvider, IHotkeysConfiguration hotkeysConfig)
        {
            // Passes -1 as the project handle and skips every item-specific adjustment done in the
            // other overload.
            return VisualObjectManager.Singleton.CreateElementFromToolbox(_toolboxItem, stElemIdentifer, nId, -1, gdOwningObject, bInitByDefault, hotkeysProvider, hotkeysConfig);
        }

        //#4.11.0.0
        public IVisualElem Create(string stElemIdentifer, int nId, int iProjectHandle, Guid gdOwningObject, bool bInitByDefault, IAvailableHotkeysProvider hotkeysProvider, IHotkeysConfiguration hotkeysConfig)
        {
            IVisualElem visualElement = VisualObjectManager.Singleton.CreateElementFromToolbox(_toolboxItem, stElemIdentifer, nId, iProjectHandle, gdOwningObject, bInitByDefault, hotkeysProvider, hotkeysConfig);
            // This test comes before the visual object branch. An image pool item whose Item is
            // not IImagePoolItem3 gets no adjustment and does not fall through to that branch.
            if (_toolboxItem is ImagePoolToolBoxItem && visualElement is IVisualElem8)
            {
                ImagePoolToolBoxItem ipTbxItem = _toolboxItem as ImagePoolToolBoxItem;

                if (ipTbxItem.Item is IImagePoolItem3 )
                {
                    IVisualElem8 ve8 = visualElement as IVisualElem8;

                    //#4.12.6.0, 129688
                    IVisualElemMember member = ve8.GetVisualElemMember("m_stStaticID", true, ipTbxItem.QualifiedItemId);
                    if (member != null)
                    {
                        member.Value = ipTbxItem.QualifiedItemId;
                    }
                    Size sz = ((IImagePoolItem3)ipTbxItem.Item).ImageInfo.Image.Size;
                    // UpdateCenter runs after SetRect so that the element's center follows the
                    // image-sized rectangle placed at 0,0.
                    ve8.SetRect(0, 0, sz.Width, sz.Height);
                    ve8.UpdateCenter();
                }
            }
            else if (_toolboxItem is VisualObjectToolBoxItem && visualElement is IVisualElem8)
            {
                //#4.12.7.0, 131758
                VisualObjectToolBoxItem visuToolItem = _toolboxItem as VisualObjectToolBoxItem;

                IVisualFrameInfo fi = visualElement.FrameInformation;
                Debug.Assert(fi != null, "frameinfo != null");
                // Wraps the element's frame information so the toolbox visualization can be
                // assigned below as its frame reference.
                ChangeFrameReferencesAction.FrameInfoWrapper assigner = ChangeFrameReferencesAction.FrameInfoWrapper.CreateFrameInfoWrapperr(fi);
                Debug.Assert(assigner != null, "assigner != null");
                //#4.12.7.0, 131258
                IMetaObjectStub mo      = APEnvironment.ObjectMgr.GetMetaObjectStub(iProjectHandle, gdOwningObject);
                RecursionCache cache    = new RecursionCache(iProjectHandle, gdOwningObject);

                //#4.10.4.0
                if (cache.WouldCauseRecursion(visuToolItem.MosVisualObject.ProjectHandle, visuToolItem.MosVisualObject.ObjectGuid))
                {
                    throw new ShowInMessageBoxException(String.Format(Strings.VisuInsertionFailedDueToRecursion, visuToolItem.Name));
                }

                Guid gdApplication = Utilities.GetApplicationGuid(mo);
                // The reference path is built from the owning object's project handle and
                // application GUID, the same values that are passed to Assign.
                Utilities.LocalVisualFrameRef lvfr = new Utilities.LocalVisualFrameRef(visuToolItem.GetFullpath(iProjectHandle, gdApplication));
                assigner.Assign(new IVisualFrameReference[] { lvfr }, iProjectHandle, gdApplication);

                IVisualObject visu = APEnvironment.ObjectMgr.GetObjectToRead(visuToolItem.MosVisualObject.ProjectHandle, visuToolItem.MosVisualObject.ObjectGuid).Object as IVisualObject;
                //CR-0006121
                if (visu != null)
                {
                    IVisualElem8 ve8 = visualElement as IVisualElem8;
                    visualElement.SetRect(0, 0, visu.Size.Width, visu.Size.Height);
                    ve8.UpdateCenter();
                }
            }

            return visualElement;
        }
    }
}
