using System;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Base of the constraint checkers whose findings only count for the target visualization client
    /// of the visualization manager: an element is checked only when the manager has a target
    /// visualization and the checked visualization is reached from its start visualization.
    /// </summary>
    internal abstract class VisuClientDependentBaseConstraintChecker : StlyeBaseConstraintChecker, IVisualConstraintChecker3
    {
        protected IVisualErrorHandler _errorHandler;
        protected int _nProjectHandle;
        protected Guid _gdApplication;
        protected Guid _gdVisuManager;

        /// <summary>The project, application and manager are set before the checker's own Init runs.</summary>
        public void Init(IAvailableTargetProvider[] targetProviders, IVisualErrorHandler errorHandler,
            IVisualConstraintCheckerCache constraintCheckerCache, IMetaObject metaObject, IVisualizationStyle activeStyle,
            int nProjectHandle, Guid gdApplication, Guid gdVisuManager)
        {
            _errorHandler = errorHandler;
            _nProjectHandle = nProjectHandle;
            _gdApplication = gdApplication;
            _gdVisuManager = gdVisuManager;
            Init(targetProviders, errorHandler, constraintCheckerCache, metaObject, activeStyle);
        }

        /// <summary>The base check: the visualization manager has a target visualization (with a start visualization).</summary>
        protected bool DoFurtherChecksAfterBaseCheck(IVisualElem elem)
        {
            return StartVisuOfTargetVisualization != null;
        }

        /// <summary>Whether the checked visualization is reached from the start visualization of the target visualization.</summary>
        protected bool CheckIfElemInCallTreeFromStartVisu()
        {
            string stStartVisu = StartVisuOfTargetVisualization;
            if (stStartVisu == null)
                return false;
            return CheckRunInformation.UsageChecker.IsInCallTreeOfStartVisu(stStartVisu, _nProjectHandle, _gdApplication,
                _metaObject.ObjectGuid, _metaObject.ProjectHandle, false);
        }

        private string StartVisuOfTargetVisualization
        {
            get { return CheckRunInformation.TargetVisuStartVisuOrNull(_nProjectHandle, _gdVisuManager); }
        }

        private InformationCachedPerCheckRun CheckRunInformation
        {
            get { return ((VisualConstraintCheckerCache)_constraintCheckerCache).CheckRunInformation; }
        }
    }
}
