namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Member attributes for properties in <see cref="PELTELOR.ElreVia.VisualElem.IVisualizationNode"/>.
    /// </summary>
    public abstract class VisuElemMemberAttributes
    {
        /// <summary>
        /// Stores the frame references in the frame node if the visualization node doesn't exist at runtime. The references are used when the
        /// target is changed, so the member can be restored.
        /// </summary>
        public const string FrameReferences = "FrameReferences";

        /// <summary>
        /// Prevents a default instance of the <see cref="VisuElemMemberAttributes"/> class from being created.
        /// </summary>
        protected VisuElemMemberAttributes()
        {
        }
    }
}
