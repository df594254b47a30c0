namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>What the constraint checkers of one visualization manager record across the checked visualizations.</summary>
    public interface IVisualConstraintCheckerCache
    {
        /// <summary>Counts one use of the image pool item by the object.</summary>
        void AddToRefCounter(ItemObjectInfo itemInfo, IObjectInfo objectInfo);
    }
}
