namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Decides whether a visualisation's language model waits: written from its caller, the visual
    /// object, which gives an empty model for a deferred visualisation. No file of this build starts a
    /// state in which a visualisation's model has to wait (nothing asks for deferral), so no
    /// visualisation is deferred.
    /// </summary>
    internal sealed class DeferredVisualObjectLanguageModelProvision
    {
        private static readonly DeferredVisualObjectLanguageModelProvision s_singleton = new DeferredVisualObjectLanguageModelProvision();

        private DeferredVisualObjectLanguageModelProvision()
        {
        }

        internal static DeferredVisualObjectLanguageModelProvision Singleton
        {
            get { return s_singleton; }
        }

        /// <summary>True where the visualisation's model is deferred (then it gives none now).</summary>
        internal bool DeferObjectIfNecessary(VisualObject visu)
        {
            return false;
        }
    }
}
