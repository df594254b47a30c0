namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A constraint checker that is told when all elements of one visualization were checked, and after the last check.</summary>
    public interface IVisualConstraintCheckerUpdateObject2
    {
        void CheckOfSingleVisualObjectCompleted();

        void UpdateObjectAfterLastCheck();
    }
}
