/*
 * Warns when a node flagged for real paint commands is switched on although the target device does
 * not report support for them. Init reads the device capability once. Check then applies, per
 * node, the base class filters for the element and for the call tree reachable from the start
 * visualization, and only afterwards looks at the node itself.
 */
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualObject
{
    internal class RealPaintCoordinatesConstraintChecker : VisuClientDependentBaseConstraintChecker, IVisualConstraintChecker3
    {
        #region Members

        /// <summary>
        /// Set only when the constraint provider also implements
        /// IAvailableTargetConstraintsProvider8; otherwise it stays false, and the device counts as
        /// not supporting these commands.
        /// </summary>
        private bool _bDeviceSupportsRealPaintCommands;

        #endregion // Members

        #region c'tor

        public RealPaintCoordinatesConstraintChecker()
        {
        }

        #endregion // c'tor

        #region Public methods

        public override void Init(IAvailableTargetProvider[] targetProviders,
            IVisualErrorHandler errorHandler)
        {
            Initialize(targetProviders, errorHandler);
        }

        void Initialize(IAvailableTargetProvider[] targetProviders,
            IVisualErrorHandler errorHandler)
        {
            // The provider is looked up as IAvailableTargetConstraintsProvider7; without one the
            // flag keeps its value, which is false on a new instance.
            IAvailableTargetConstraintsProvider7 constraintProvider =
                FindTargetConstraintProvider(targetProviders);

            if (constraintProvider != null)
            {
                if (constraintProvider is IAvailableTargetConstraintsProvider8)
                {
                    _bDeviceSupportsRealPaintCommands =
                        ((IAvailableTargetConstraintsProvider8)constraintProvider).SupportRealPaintCommands;
                }
            }
        }

        public override bool CheckOnlyElement()
        {
            return false;
        }

        public override void Check(ITypeNode node, IVisualElem elem, int iElemIndexOrID)
        {
            // A supporting device skips every check, including the base class filters.
            if (!_bDeviceSupportsRealPaintCommands)
            {
                // Either base filter returning false ends the check for this node without a
                // warning.
                if (!DoFurtherChecksAfterBaseCheck(elem))
                {
                    return;
                }

                if (!CheckIfElemInCallTreeFromStartVisu())
                {
                    return;
                }

                bool bShowWarning = false;
                
                // Only nodes carrying the CheckSupportRealPaintCommands attribute count, and only
                // when their value, read as a bool, is true; each such node gets one warning.
                if (node.Attributes.HasAttribute("CheckSupportRealPaintCommands"))
                {
                    //Check if the node is a basic type node with the value True
                    if (node is IBasicTypeNode && ((IBasicTypeNode)node).Value != null &&
                        (bool)((IBasicTypeNode)node).Value == true)
                    {
                        bShowWarning = true;
                    }
                }

                if (bShowWarning)
                {
                    _errorHandler.AddError(VisualErrorSeverity.Warning, Strings.Warning_ConstraintChecker_RealPaintCommands,
                        GetSourcePosition(iElemIndexOrID, node));
                }
            }
        }

        #endregion // Public methods
    }
}
