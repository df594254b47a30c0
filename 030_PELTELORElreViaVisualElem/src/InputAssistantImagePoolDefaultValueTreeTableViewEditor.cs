/*
 * Extends the image-pool input assistant editor with an extra default entry whose image is looked
 * up from the element's own type description. GetDefaultImageForDefaultCategory first walks the
 * description tree to find the bitmap ID stored under m_Background.m_stBitmapID. For some element
 * types it then appends a suffix based on their arrow angle range or bar orientation. Finally it
 * searches the image pool object named by the given project handle and GUID for an item with that
 * ID.
 */
#region using

using System;
using System.Drawing;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.ImagePool;

#endregion

namespace PELTELOR.ElreVia.VisualElem
{
    public class InputAssistantImagePoolDefaultValueTreeTableViewEditor : InputAssistantImagePoolTreeTableViewEditor
    {
        private IntelliSenseItemDefault _defaultListItem;
        private ITypeNodeTree _descriptionTree;

        public InputAssistantImagePoolDefaultValueTreeTableViewEditor(int nProjectHandle, Guid objectGuid, IntelliSenseItemDefault defaultListItem, ITypeNodeTree descriptionTree)
            : base(nProjectHandle, objectGuid)
        {
            _defaultListItem = defaultListItem;
            _descriptionTree = descriptionTree;
        }

        #region IIAPropertyViewEditorTreeTableView Member
        /// <summary>
        /// Signals that an additional default entry is wanted.
        /// </summary>
        protected override bool AdditionalDefaultEntry()
        {
            return true;
        }
        protected override IntelliSenseItem GetDefaultIntelliSenseItem()
        {
            return _defaultListItem;
        }

        /// <summary>
        /// Both outputs start as null and stay null unless an image pool item with the computed ID
        /// is found.
        /// </summary>
        protected override void GetDefaultImageForDefaultCategory(int projectHandleForDefault, Guid objectGuidForDefault, out Image defaultImage, out IImagePoolItem3 defaultItem)
        {
            defaultImage = null;
            defaultItem = null;
            IImagePoolItem item;
            // Stays empty when no m_stBitmapID node is found; an empty ID never matches below,
            // because entries with empty IDs are skipped.
            string wrongImageID = string.Empty;

            #region get default image
            foreach (ITypeNode tn in Utilities.FindTypeNodesByAttribute(_descriptionTree, "StyleTypes"))
            {
                // Only a node named m_Background that has children is searched for its bitmap ID
                // child.
                if (tn.ChildCount > 0 && tn.Name.Equals("m_Background"))
                {
                    int iChildCount = tn.ChildCount;
                    for (int i = 0; i < iChildCount; i++)
                    {
                        ITypeNode childTn = tn.GetChild(i);
                        if (childTn != null && childTn.Name.Equals("m_stBitmapID"))
                        {
                            // The base ID is the node value's string form; the suffixes below are
                            // appended to it.
                            wrongImageID = (childTn as IBasicTypeNode).Value.ToString();

                            // remember the image depending on the selected direction configuration
                            if (_descriptionTree.Name == "VISUFBELEMMETER90")
                            {
                                // For the VISUFBELEMMETER90 description the suffix follows the
                                // arrow's angle range, e.g. base ID X with TOPLEFT becomes
                                // X-TopLeft; an unlisted value or a missing m_Arrow node leaves
                                // the ID unchanged.
                                ITypeNode[] angleRange = null;
                                // Only the first top-level m_Arrow node is used.
                                foreach (ITypeNode tn1 in _descriptionTree.TypeNodes)
                                {
                                    if (tn1.Name == "m_Arrow")
                                    {
                                        angleRange = Utilities.FindTypeNodesByPath(tn1, "m_Arrow.AngleRange");
                                        break;
                                    }
                                }
                                if (angleRange != null && angleRange.Length != 0)
                                {
                                    if (angleRange[0] != null)
                                    {
                                        switch ((angleRange[0] as IBasicTypeNode).Value.ToString())
                                        {
                                            case "TOPRIGHT": wrongImageID += "-TopRight"; break;
                                            case "TOPLEFT": wrongImageID += "-TopLeft"; break;
                                            case "BOTTOMLEFT": wrongImageID += "-BottomLeft"; break;
                                            case "BOTTOMRIGHT": wrongImageID += "-BottomRight"; break;
                                        }
                                    }
                                }
                            }
                            if (_descriptionTree.Name == "VISUFBELEMMETER180")
                            {
                                // VISUFBELEMMETER180 uses the four edge values instead, e.g. RIGHT
                                // appends -Right.
                                ITypeNode[] angleRange = null;
                                foreach (ITypeNode tn1 in _descriptionTree.TypeNodes)
                                {
                                    if (tn1.Name == "m_Arrow")
                                    {
                                        angleRange = Utilities.FindTypeNodesByPath(tn1, "m_Arrow.AngleRange");
                                        break;
                                    }
                                }
                                if (angleRange != null && angleRange.Length != 0)
                                {
                                    if (angleRange[0] != null)
                                    {
                                        switch ((angleRange[0] as IBasicTypeNode).Value.ToString())
                                        {
                                            case "TOP": wrongImageID += "-Top"; break;
                                            case "LEFT": wrongImageID += "-Left"; break;
                                            case "BOTTOM": wrongImageID += "-Bottom"; break;
                                            case "RIGHT": wrongImageID += "-Right"; break;
                                        }
                                    }
                                }
                            }
                            //Bar
                            if (_descriptionTree.Name == "VISUFBELEMBARDISPLAYIMAGE")
                            {
                                // For VISUFBELEMBARDISPLAYIMAGE the suffix follows the bar
                                // orientation, e.g. VERTICAL appends -Vertical.
                                ITypeNode[] barOrientation = null;
                                foreach (ITypeNode tn1 in _descriptionTree.TypeNodes)
                                {
                                    if (tn1.Name == "m_Bar")
                                    {
                                        barOrientation = Utilities.FindTypeNodesByPath(tn1, "m_Bar.BarOrientation");
                                        break;
                                    }
                                }
                                // This break leaves the child loop, not the outer scan, just as
                                // the break after the suffix step does.
                                if (barOrientation == null || barOrientation.Length == 0)
                                    break;
                                if (barOrientation[0] != null)
                                {
                                    switch ((barOrientation[0] as IBasicTypeNode).Value.ToString())
                                    {
                                        case "VERTICAL": wrongImageID += "-Vertical"; break;
                                        case "HORIZONTAL": wrongImageID += "-Horizontal"; break;
                                        default: break;
                                    }
                                }
                            }
                            // After the first m_stBitmapID child the child loop stops; the outer
                            // loop keeps scanning, so a later matching m_Background node would
                            // replace the ID.
                            break;
                        }
                    }
                }
            }
            // The pool searched is the one named by this method's arguments.
            IMetaObject metaObjectImagePoolDefault = APEnvironment.ObjectMgr.GetObjectToRead(projectHandleForDefault, objectGuidForDefault);
            if (metaObjectImagePoolDefault.Object is IImagePoolObject)
            {
                IImagePoolObject ipObjDefault = (IImagePoolObject)(metaObjectImagePoolDefault.Object);

                for (int j = 0; j < ipObjDefault.Count; j++)
                {
                    item = ipObjDefault.GetImagePoolItem(j);

                    // Entries match only by exact, case-sensitive ID and must also have a file ID.
                    if (item.ID.Equals(wrongImageID) &&
                        !string.IsNullOrEmpty(item.ID) &&
                        !string.IsNullOrEmpty(item.FileID))
                    {
                        defaultItem = item as IImagePoolItem3;
                        // A match that is not an IImagePoolItem3 ends the search with both outputs
                        // null.
                        if (defaultItem == null) break;
                        IImageInfoVectorBased imageInfo = defaultItem.ImageInfo as IImageInfoVectorBased;
                        // Vector images are rendered at their intrinsic size; other images are
                        // taken as stored.
                        if (imageInfo != null)
                        {
                            defaultImage = imageInfo.RenderIntriniscSize();
                        }
                        else
                            defaultImage = defaultItem.ImageInfo.Image;
                        // The first matching entry wins.
                        return;
                    }
                }// for (int j = 0;...

            }
            #endregion
        }
        #endregion

    }

}
