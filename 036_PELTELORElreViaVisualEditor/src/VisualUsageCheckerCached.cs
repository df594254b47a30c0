/*
 * Answers whether a visualization can be reached from a start visualization through frames,
 * including frames nested inside other elements. The first question for a given start name, visu
 * manager project, application and library flag walks the frame graph depth first. It stores every
 * visualization it reaches as a (project handle, guid) pair, and later questions with the same
 * four values only look up that set. Collect resolves a name and reads the visualization's
 * elements; CollectFrames passes each frame's contained names back into Collect. The shared set
 * both records the results and stops repeat visits.
 */
namespace PELTELOR.ElreVia.VisualEditor
{
    using System;
    using System.Collections.Generic;
    using PELTELOR.ElreVia.Core.Components;
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualElem;
    using PELTELOR.ElreVia.VisualObject;

    /// <summary>
    /// Tells whether a visualization is reached from a client's start visualization, following the
    /// visualizations the frames show. The visualizations reached from a start visualization are
    /// collected once and kept for the next questions.
    /// </summary>
    [TypeGuid("{401EF2AD-CA9C-4E27-BE09-4645EAC17002}")]
    internal class VisualUsageCheckerCached : IVisuUsageCheckerCached
    {
        private readonly IVisualObjectSearchAlgorithms2 _searchHelper;
        /// <summary>
        /// Maps the joined key (start name, manager project handle, application guid, library flag)
        /// to the set reached from that start; entries stay for the life of this instance.
        /// </summary>
        private readonly Dictionary<string, HashSet<KeyValuePair<int, Guid>>> _reachedByStart = new Dictionary<string, HashSet<KeyValuePair<int, Guid>>>();

        public VisualUsageCheckerCached()
            : this(APEnvironment.CreateVisualizationAlgorithmHelper())
        {
        }

        internal VisualUsageCheckerCached(IVisualObjectSearchAlgorithms2 searchHelper)
        {
            _searchHelper = searchHelper;
        }

        public bool IsInCallTreeOfStartVisu(string stStartVisu, int nProjectHandleVisuManager, Guid gdAppl, Guid gdVisu, int nProjectHandleVisu, bool bIgnoreLibraries)
        {
            // An empty start name answers false without storing anything.
            if (string.IsNullOrEmpty(stStartVisu))
                return false;
            // The visualization being asked about is left out of the key, so one walk answers for
            // every target under the same start.
            string stKey = string.Join("|", stStartVisu, nProjectHandleVisuManager, gdAppl, bIgnoreLibraries);
            HashSet<KeyValuePair<int, Guid>> reached;
            if (!_reachedByStart.TryGetValue(stKey, out reached))
            {
                reached = new HashSet<KeyValuePair<int, Guid>>();
                // The start name is looked up from the visu manager's project; names found in
                // frames are later looked up from the project that holds the frame.
                Collect(stStartVisu, nProjectHandleVisuManager, nProjectHandleVisuManager, gdAppl, bIgnoreLibraries, reached);
                _reachedByStart.Add(stKey, reached);
            }
            // Once the start visualization is found it is in the set itself, so asking about it
            // gives true.
            return reached.Contains(new KeyValuePair<int, Guid>(nProjectHandleVisu, gdVisu));
        }

        /// <summary>Adds the visualization of that name and, through its frames, those it shows.</summary>
        private void Collect(string stVisu, int nSearchingProjectHandle, int nProjectHandleVisuManager, Guid gdAppl, bool bIgnoreLibraries, HashSet<KeyValuePair<int, Guid>> reached)
        {
            int nProjectHandle;
            Guid gdVisu;
            if (!_searchHelper.FindVisualization(stVisu, nSearchingProjectHandle, gdAppl, out nProjectHandle, out gdVisu))
                return;
            // A visualization of a library (another project) is not followed when libraries are ignored.
            if (bIgnoreLibraries && nProjectHandle != nProjectHandleVisuManager)
                return;
            // Add returns false for a pair already present, which ends cycles such as A framing B
            // framing A.
            if (!reached.Add(new KeyValuePair<int, Guid>(nProjectHandle, gdVisu)))
                return;

            IVisualObject vo = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, gdVisu).Object as IVisualObject;
            if (vo == null || vo.VisualElemList == null)
                return;
            foreach (IVisualElem elem in vo.VisualElemList)
                CollectFrames(elem, nProjectHandle, nProjectHandleVisuManager, gdAppl, bIgnoreLibraries, reached);
        }

        private void CollectFrames(IVisualElem elem, int nSearchingProjectHandle, int nProjectHandleVisuManager, Guid gdAppl, bool bIgnoreLibraries, HashSet<KeyValuePair<int, Guid>> reached)
        {
            if (elem.IsFrame && elem.FrameInformation != null && elem.FrameInformation.ContainedVisualizations != null)
            {
                foreach (string stVisu in elem.FrameInformation.ContainedVisualizations)
                    Collect(stVisu, nSearchingProjectHandle, nProjectHandleVisuManager, gdAppl, bIgnoreLibraries, reached);
            }
            // Nested elements are searched whether or not the element itself is a frame.
            IVisualElem5 elem5 = elem as IVisualElem5;
            if (elem5 != null && elem5.NestedElements != null)
            {
                foreach (IVisualElem nested in elem5.NestedElements)
                    CollectFrames(nested, nSearchingProjectHandle, nProjectHandleVisuManager, gdAppl, bIgnoreLibraries, reached);
            }
        }
    }
}
