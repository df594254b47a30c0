/*
 * Reports whether the current target counts as high performance.
 */
namespace Evsatro.DiagramEditor.NextoFeatures
{
    public interface INextoFeature
    {
        bool IsHighPerformanceTarget();
    }
}
