using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// What the loading of library visualisations knows so far: written from its caller, the visual
    /// object. A library visualisation that gives only its delayed block (its full model is made when
    /// it is needed) is noted here; from then on lazy loading is active and the visualisations that
    /// fully generated ones reference are queued, by name, to be generated in turn. Setting
    /// FullLanguageModel makes library visualisations give their full model at once.
    /// </summary>
    internal sealed class VisuLibLoadingHeuristically
    {
        private static readonly VisuLibLoadingHeuristically s_singleton = new VisuLibLoadingHeuristically();

        /// <summary>The library visualisations that gave a delayed block, by object id.</summary>
        private readonly HashSet<Guid> _libVisus = new HashSet<Guid>();

        /// <summary>The referenced visualisations' names, in the order they were referenced.</summary>
        private readonly Queue<string> _references = new Queue<string>();

        private VisuLibLoadingHeuristically()
        {
        }

        internal static VisuLibLoadingHeuristically Singleton
        {
            get { return s_singleton; }
        }

        /// <summary>Whether library visualisations give their full model instead of the delayed block.</summary>
        internal bool FullLanguageModel { get; set; }

        /// <summary>Whether a library visualisation gave a delayed block, so that references are to be followed.</summary>
        internal bool LazyLoadActive
        {
            get { return _libVisus.Count > 0; }
        }

        /// <summary>Notes the library visualisation that gives its delayed block.</summary>
        internal void NotifyOfLibVisu(VisualObject visu)
        {
            if (visu == null)
            {
                throw new ArgumentNullException("visu");
            }
            if (visu.MetaObject != null)
            {
                _libVisus.Add(visu.MetaObject.ObjectGuid);
            }
        }

        /// <summary>Queues the names of the visualisations a generated one references.</summary>
        internal void EnqueueReferences(IEnumerable<string> visuNames)
        {
            if (visuNames == null)
            {
                throw new ArgumentNullException("visuNames");
            }
            foreach (string stName in visuNames)
            {
                _references.Enqueue(stName);
            }
        }
    }
}
