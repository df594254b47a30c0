using System;
using System.Linq;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Constraintchecker that checks whether gradients usage is
    /// is supported by the currently selected device in the VisuManager.
    /// </summary>
    internal class GradientConstraintChecker : StlyeBaseConstraintChecker
    {
        #region Members

        private IVisualErrorHandler _errorHandler;
        private bool bSupportGradient;
        #endregion

        #region c'tor

        /// <summary>
        /// Default c'tor
        /// </summary>
        public GradientConstraintChecker()
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initialize the constraint checker. Will normally be called by the compile service.
        /// The constraint checker looks out for a target constraints provider in the given target providers
        /// and gets from it whether the device supports gradient fills.
        /// </summary>
        /// <param name="targetProviders">Array of available target providers.</param>
        /// <param name="errorHandler">Object to report errors to</param>
        public override void Init(IAvailableTargetProvider[] targetProviders, IVisualErrorHandler errorHandler)
        {
            // If no provider is found, gradient support keeps its default of false, so every
            // enabled gradient is reported.
            IAvailableTargetConstraintsProvider4 constraintProvider = FindTargetConstraintProvider(targetProviders);
            if (constraintProvider != null)
            {
                bSupportGradient = constraintProvider.SupportGradientFill;

            }
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Retrieves whether this object does the check only for the given element or for all
        /// elements in the complete visualization manager.
        /// </summary>
        /// <returns>True - Only the given element should be checked, False - Check all elements in the
        /// visualization manager.</returns>
        public override bool CheckOnlyElement()
        {
            return false;
        }

        /// <summary>
        /// Check the given element or complete visualization for unsupported types or values.
        /// The check is done for each node within the elements type tree.
        /// </summary>
        /// <param name="node">Current type node that should be checked</param>
        /// <param name="elem">root visu element containing the node</param>
        /// <param name="iElemIndexOrID">Index of the element</param>
        public override void Check(ITypeNode node, IVisualElem elem, int iElemIndexOrID)
        {
            #region Gradients
            // Only the exact top-level path is matched; nested gradient flags are handled
            // separately below.
            if (node.CompletePath.Equals("m_bUseGradient"))
            {
                if (node is IBasicTypeNode)
                {
                    if (!bSupportGradient)
                    {
                        if (((IBasicTypeNode)node).Value != null)
                        {
                            // Assumes a non-null value on this node is a boxed bool; any other
                            // type would throw here.
                            if ((bool)((IBasicTypeNode)node).Value)
                            {
                                _errorHandler.AddError(VisualErrorSeverity.Error, Strings.UnsupportetGradientFill_Error, GetSourcePosition(iElemIndexOrID, node));
                            }
                        }

                    }
                }
            }

            // Bar displays keep their gradient flag inside the color structure, so this path is
            // only meaningful for these two element types.
            if (elem.TypeName.Equals("VisuFbElemBarDisplayImage") || elem.TypeName.Equals("VisuFbElemBarDisplay"))
            {
                if (node.CompletePath.Equals("m_Colors.bUseGradient"))
                {
                    if (node is IBasicTypeNode)
                    {
                        if (!bSupportGradient)
                        {
                            if (((IBasicTypeNode)node).Value != null)
                            {
                                if ((bool)((IBasicTypeNode)node).Value)
                                {
                                    _errorHandler.AddError(VisualErrorSeverity.Error, Strings.UnsupportetGradientFill_Error, GetSourcePosition(iElemIndexOrID, node));
                                }
                            }
                        }

                    }
                }
            }
            
            
            // This style check does not depend on the node, so the same error is added once for
            // every node checked while the style is one of the listed ones.
            if (_style != null)
            {
                IVisualizationStyleEntry entry;
                if (_style.TryGetEntry("Style", out entry))
                {
                    // STYLE_BASIC and STYLE_WHITE are treated like the gradient styles and are
                    // also rejected on devices without gradient support.
                    if (entry.Value.ToString().Equals("STYLE3_GRADIENT1_LINEAR1") ||
                        entry.Value.ToString().Equals("STYLE4_GRADIENT2_LINEAR2") ||
                        entry.Value.ToString().Equals("STYLE5_GRADIENT3_AXIAL1") ||
                        entry.Value.ToString().Equals("STYLE6_GRADIENT4_AXIAL2") ||
                        entry.Value.ToString().Equals("STYLE7_GRADIENT5_DOUBLELINEAR1") ||
                        entry.Value.ToString().Equals("STYLE8_GRADIENT6_DOUBLELINEAR2") ||
                        entry.Value.ToString().Equals("STYLE_BASIC") ||
                        entry.Value.ToString().Equals("STYLE_WHITE"))
                    {
                        if (!bSupportGradient)
                        {
                            _errorHandler.AddError(VisualErrorSeverity.Error, Strings.UnsupportetGradientStyle_Error, GetSourcePosition(iElemIndexOrID, node));
                        }
                    }
                }
            }
            #endregion
        }

        #endregion
    }
}
