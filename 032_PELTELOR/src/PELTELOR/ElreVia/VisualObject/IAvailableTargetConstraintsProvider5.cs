/*
 * Adds one flag for button image position on top of version 4.
 */
namespace PELTELOR.ElreVia.VisualObject
{
    public interface IAvailableTargetConstraintsProvider5 : IAvailableTargetConstraintsProvider4
    {
        bool SupportButtonImagePosition { get; }
    }
}
