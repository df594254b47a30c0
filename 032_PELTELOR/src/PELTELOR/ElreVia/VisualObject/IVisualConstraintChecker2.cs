using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A constraint checker that also gets the checker cache, the checked object and the active style.</summary>
    public interface IVisualConstraintChecker2 : IVisualConstraintChecker
    {
        void Init(IAvailableTargetProvider[] targetProviders, IVisualErrorHandler errorHandler,
            IVisualConstraintCheckerCache constraintCheckerCache, IMetaObject metaObject, IVisualizationStyle activeStyle);
    }
}
