using System;
using System.Linq;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Constraintchecker that checks whether the image position within buttons
    /// is supported by the currently selected device in the VisuManager.
    /// </summary>
    internal class ButtonImagePositionChecker : StlyeBaseConstraintChecker
    {
        #region Members

        private IVisualErrorHandler _errorHandler;
        private bool bSupportImagePosition;
        #endregion

        #region c'tor

        /// <summary>
        /// Default c'tor
        /// </summary>
        public ButtonImagePositionChecker()
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initialize the constraint checker. Will normally be called by the compile service.
        /// The constraint checker looks out for a target constraints provider in the given target providers
        /// and gets from it whether the device supports button image positions.
        /// </summary>
        /// <param name="targetProviders">Array of available target providers.</param>
        /// <param name="errorHandler">Object to report errors to</param>
        public override void Init(IAvailableTargetProvider[] targetProviders, IVisualErrorHandler errorHandler)
        {
            // Without a provider, image position support stays false and any non-default alignment
            // is warned about.
            IAvailableTargetConstraintsProvider5 constraintProvider = FindTargetConstraintProvider(targetProviders);
            if (constraintProvider != null)
            {
                bSupportImagePosition = constraintProvider.SupportButtonImagePosition;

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
            #region Image position
            if (node.CompletePath.Equals("m_BitmapInfo.m_eHorizontalAlignment") || node.CompletePath.Equals("m_BitmapInfo.m_eVerticalAlignment"))
            {
                if (node is IBasicTypeNode)
                {
                    if (!bSupportImagePosition)
                    {
                        if (((IBasicTypeNode)node).Value != null)
                        {
                            // Only the non-default alignments are reported; the remaining
                            // alignment values pass.
                            if (((IBasicTypeNode)node).Value.ToString().Equals("VCENTER")
                                || ((IBasicTypeNode)node).Value.ToString().Equals("BOTTOM")
                                || ((IBasicTypeNode)node).Value.ToString().Equals("HCENTER")
                                || ((IBasicTypeNode)node).Value.ToString().Equals("RIGHT"))
                            {
                                // Reported as a warning rather than an error, so compilation can
                                // still continue.
                                _errorHandler.AddError(VisualErrorSeverity.Warning, Strings.UnsupportetButtonImagePosition_Warning, GetSourcePosition(iElemIndexOrID, node));
                            }
                        }

                    }
                }
            }
            #endregion
        }

        #endregion
    }
}
