namespace PELTELOR.ElreVia.VisualObject
{
    public interface IAvailableTargetConstraintsProvider7 : IAvailableTargetConstraintsProvider6
    {
        bool SupportSemiTransparentDrawing { get; }

        /// <summary>Element names shown besides the available ones, separated by '|'.</summary>
        string AdditionalAvailableTargetVisualElements { get; }
    }
}
