using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Base of the constraint checkers that need the active visualization style, the checked object
    /// and the checker cache.
    /// </summary>
    internal abstract class StlyeBaseConstraintChecker : BaseConstraintChecker, IVisualConstraintChecker2
    {
        protected IVisualizationStyle _style;
        protected IMetaObject _metaObject;
        protected IVisualConstraintCheckerCache _constraintCheckerCache;

        public virtual void Init(IAvailableTargetProvider[] targetProviders, IVisualErrorHandler errorHandler,
            IVisualConstraintCheckerCache constraintCheckerCache, IMetaObject metaObject, IVisualizationStyle activeStyle)
        {
            _constraintCheckerCache = constraintCheckerCache;
            _metaObject = metaObject;
            _style = activeStyle;
            Init(targetProviders, errorHandler);
        }
    }
}
