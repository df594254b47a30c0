/*
 * Answers whether putting a visualization into a frame of the owner, given by project handle and
 * guid at construction, would make the owner show itself. ReachesOwner is true for the owner
 * itself; otherwise it reads the visualization and asks FramesReachOwner for each element, which
 * resolves every name a frame holds and recurses, and also searches nested elements. Answers per
 * project handle and guid stay in _reachesOwner across queries, while each query's own following
 * set cuts cycles that never pass the owner.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers: tells whether putting a visualization into a frame of the owning
    /// visualization would make the owner show itself: the visualization is the owner, or shows it
    /// through its frames (and theirs, all the way down). The visualizations already followed are
    /// kept, so each is read once.
    /// </summary>
    internal class RecursionCache
    {
        private readonly int _nOwnerProjectHandle;
        private readonly Guid _gdOwner;
        /// <summary>
        /// Cached answers keyed by project handle and guid; the owner itself is never stored,
        /// because its check returns before the store.
        /// </summary>
        private readonly Dictionary<KeyValuePair<int, Guid>, bool> _reachesOwner = new Dictionary<KeyValuePair<int, Guid>, bool>();

        internal RecursionCache(int nOwnerProjectHandle, Guid gdOwner)
        {
            _nOwnerProjectHandle = nOwnerProjectHandle;
            _gdOwner = gdOwner;
        }

        internal bool WouldCauseRecursion(int nProjectHandle, Guid gdVisualization)
        {
            // A new following set for each query, so a cut from an earlier query never blocks a
            // later one.
            return ReachesOwner(nProjectHandle, gdVisualization, new HashSet<KeyValuePair<int, Guid>>());
        }

        private bool ReachesOwner(int nProjectHandle, Guid gdVisualization, HashSet<KeyValuePair<int, Guid>> following)
        {
            KeyValuePair<int, Guid> key = new KeyValuePair<int, Guid>(nProjectHandle, gdVisualization);
            bool bResult;
            // The cache is checked before the owner test; both give the answer without reading any
            // object.
            if (_reachesOwner.TryGetValue(key, out bResult))
                return bResult;
            if (nProjectHandle == _nOwnerProjectHandle && gdVisualization == _gdOwner)
                return true;
            // A visualization already on the way down is not followed again.
            if (!following.Add(key))
                return false;
            bResult = false;
            // An object that is not a visualization, or that has no element list, reaches nothing
            // and is stored as false.
            IVisualObject visu = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, gdVisualization).Object as IVisualObject;
            if (visu != null && visu.VisualElemList != null)
            {
                foreach (IVisualElem elem in visu.VisualElemList)
                {
                    if (FramesReachOwner(elem, nProjectHandle, following))
                    {
                        bResult = true;
                        break;
                    }
                }
            }
            // Stored only after every element has been searched, or after the first hit, which
            // stops the loop early.
            _reachesOwner[key] = bResult;
            return bResult;
        }

        private bool FramesReachOwner(IVisualElem elem, int nSearchingProjectHandle, HashSet<KeyValuePair<int, Guid>> following)
        {
            if (elem.IsFrame && elem.FrameInformation != null && elem.FrameInformation.ContainedVisualizations != null)
            {
                foreach (string stVisu in elem.FrameInformation.ContainedVisualizations)
                {
                    int nProjectHandle;
                    Guid gdVisu;
                    // Names resolve relative to the project being searched with an empty guid; a
                    // name that cannot be found is skipped, not treated as reaching the owner.
                    if (APEnvironment.CreateVisualizationAlgorithmHelper().FindVisualization(stVisu, nSearchingProjectHandle, Guid.Empty, out nProjectHandle, out gdVisu)
                        && ReachesOwner(nProjectHandle, gdVisu, following))
                        return true;
                }
            }
            // Elements that are also IVisualElem5 are searched through their nested elements with
            // the same project handle, so frames inside groups count too.
            IVisualElem5 elem5 = elem as IVisualElem5;
            if (elem5 != null && elem5.NestedElements != null)
            {
                foreach (IVisualElem nested in elem5.NestedElements)
                {
                    if (FramesReachOwner(nested, nSearchingProjectHandle, following))
                        return true;
                }
            }
            return false;
        }
    }
}
