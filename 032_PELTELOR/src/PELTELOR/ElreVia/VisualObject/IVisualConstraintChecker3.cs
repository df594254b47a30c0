using System;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A constraint checker that also gets the project, application and visualization manager it checks for.</summary>
    public interface IVisualConstraintChecker3 : IVisualConstraintChecker2
    {
        void Init(IAvailableTargetProvider[] targetProviders, IVisualErrorHandler errorHandler,
            IVisualConstraintCheckerCache constraintCheckerCache, IMetaObject metaObject, IVisualizationStyle activeStyle,
            int nProjectHandle, Guid gdApplication, Guid gdVisuManager);
    }
}
