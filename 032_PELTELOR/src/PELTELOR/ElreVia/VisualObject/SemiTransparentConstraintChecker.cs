/*
 * Warns about colors with an alpha below 255 when the device does not report semi-transparent
 * drawing while the visu manager has semi-transparent drawing switched on. Init reads both
 * conditions once. Check then applies, per node, the base class filters for the element and the
 * start visualization call tree. After that it looks for alpha values in three places: nodes
 * marked ShowTransparencyNode, children of gradient-color nodes, and font colors in children of
 * font nodes. A node yields at most one warning, however many of its values are semi-transparent.
 */
using System;
using System.Linq;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualObject
{
	internal class SemiTransparentConstraintChecker : VisuClientDependentBaseConstraintChecker, IVisualConstraintChecker3
    {
        #region Members

        /// <summary>
        /// Read once in Initialize from the visu manager's view settings; false whenever those
        /// settings cannot be reached.
        /// </summary>
        private bool _bSemiTransparencyIsActive;
        /// <summary>
        /// Device capability from the constraint provider; stays false without a provider, so the
        /// checks then run as if the device lacked support.
        /// </summary>
        private bool _bSupportByDevice;

        #endregion // Members

        #region c'tor

        public SemiTransparentConstraintChecker()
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
            IAvailableTargetConstraintsProvider7 constraintProvider =
                FindTargetConstraintProvider(targetProviders);

            if (constraintProvider != null)
            {
                _bSupportByDevice = constraintProvider.SupportSemiTransparentDrawing;
            }

            // Reads _gdVisuManager and _nProjectHandle as they stand when Init runs; if the guid
            // is still empty at that point, the result is false.
            _bSemiTransparencyIsActive = IsActivatedInVisuManager();

        }

        public override bool CheckOnlyElement()
        {
            return false;
        }


        public override void Check(ITypeNode node, IVisualElem elem, int iElemIndexOrID)
        {
            // This constraint checker should check if the device configuration working with the
            // hosted visualization for this particular project supports semi transparent drawing.
            // If the device does not support semi transparent drawing and the semi transparent
            // drawing is used within any element that is reachable from any call of VisuStart the user
            // should be warned.

            if (!_bSupportByDevice && _bSemiTransparencyIsActive)
            {
                // Both base filters must pass; either one returning false ends the check for this
                // node without a warning.
                if (!DoFurtherChecksAfterBaseCheck(elem))
                {
                    return;
                }

                if (!CheckIfElemInCallTreeFromStartVisu())
                {
                    return;
                }

                bool bHasUseOfSemiTransparentDrawing = false;

                if (node.Attributes.HasAttribute("ShowTransparencyNode"))
                {
                    if (node is IBasicTypeNode)
                    {
                        if (((IBasicTypeNode)node).Value != null)
                        {
                            object colorValue = ((IBasicTypeNode)node).Value;
                            // Starts as opaque, so values that are not uint, Color or
                            // INamedStyleColor never count as semi-transparent.
                            int alphaVal = 255;

                            if (colorValue.GetType() == typeof(uint))
                            {
                                // The alpha sits in the top byte of a uint color. 0x80FF0000 >> 24
                                // gives 0x80 = 128, which is below 255 and counts; 0xFF00FF00
                                // gives 255 and does not.
                                alphaVal = (int)(Convert.ToUInt32(colorValue) >> 24);
                            }
                            else if (colorValue.GetType() == typeof(System.Drawing.Color))
                            {
                                System.Drawing.Color c = (System.Drawing.Color)colorValue;
                                alphaVal = c.A;
                            }
                            else if (colorValue is INamedStyleColor)
                            {
                                // Named style colors are judged by their OriginalColor; no lookup
                                // in the active style is made here.
                                System.Drawing.Color c =
                                    ((INamedStyleColor)colorValue).OriginalColor;
                                alphaVal = c.A;
                            }

                            if (alphaVal < 255)
                            {
                                bHasUseOfSemiTransparentDrawing = true;
                            }
                        }
                    }
                }

                // The EditorType attribute selects the structured cases; its value is compared
                // exactly against GradientColor and Font.
                if (node.Attributes.HasAttribute("EditorType"))
                {
                    if (node.Attributes.GetAttributeValue("EditorType")
                        == "GradientColor")
                    {
                        if (node is IStructuredTypeNode)
                        {
                            IStructuredTypeNode stNode = node as IStructuredTypeNode;
                            if (stNode.ChildCount > 0)
                            {
                                // Every basic child is inspected with the same alpha rules. One
                                // semi-transparent child is enough, although the loop still visits
                                // all children.
                                for (int n = 0; n < stNode.ChildCount; ++n)
                                {
                                    ITypeNode child = stNode.GetChild(n);

                                    if (child is IBasicTypeNode)
                                    {
                                        if (((IBasicTypeNode)child).Value != null)
                                        {
                                            object colorValue = ((IBasicTypeNode)child).Value;
                                            int alphaVal = 255;

                                            if (colorValue.GetType() == typeof(uint))
                                            {
                                                alphaVal = (int)(Convert.ToUInt32(colorValue) >> 24);
                                            }
                                            else if (colorValue.GetType() == typeof(System.Drawing.Color))
                                            {
                                                System.Drawing.Color c = (System.Drawing.Color)colorValue;
                                                alphaVal = c.A;
                                            }
                                            else if (colorValue is INamedStyleColor)
                                            {
                                                System.Drawing.Color c =
                                                    ((INamedStyleColor)colorValue).OriginalColor;
                                                alphaVal = c.A;
                                            }

                                            if (alphaVal < 255)
                                            {
                                                bHasUseOfSemiTransparentDrawing = true;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                    else if (node.Attributes.GetAttributeValue("EditorType")
                        == "Font")
                    {
                        if (node is IStructuredTypeNode)
                        {
                            IStructuredTypeNode stNode = node as IStructuredTypeNode;
                            if (stNode.ChildCount > 0)
                            {
                                for (int n = 0; n < stNode.ChildCount; ++n)
                                {
                                    ITypeNode child = stNode.GetChild(n);

                                    if (child is IBasicTypeNode)
                                    {
                                        if (((IBasicTypeNode)child).Value != null)
                                        {
                                            // Font values expose their color either as
                                            // INamedStyleFont.FontColor or as
                                            // IFontDescription.Color; any other child value leaves
                                            // the color null and the alpha at 255.
                                            object objFontColor = null;

                                            if (((IBasicTypeNode)child).Value
                                                is INamedStyleFont)
                                            {
                                                objFontColor = (((IBasicTypeNode)child).Value
                                                    as INamedStyleFont).FontColor;
                                            }
                                            else if (((IBasicTypeNode)child).Value
                                                is IFontDescription)
                                            {
                                                objFontColor = (((IBasicTypeNode)child).Value
                                                    as IFontDescription).Color;
                                            }

                                            int alphaVal = 255;

                                            if (objFontColor != null)
                                            {
                                                // The font color goes through the same uint, Color
                                                // and INamedStyleColor cases as the plain color
                                                // nodes above.
                                                if (objFontColor.GetType() == typeof(uint))
                                                {
                                                    alphaVal = (int)(Convert.ToUInt32(objFontColor) >> 24);
                                                }
                                                else if (objFontColor.GetType() == typeof(System.Drawing.Color))
                                                {
                                                    System.Drawing.Color c =
                                                        (System.Drawing.Color)objFontColor;
                                                    alphaVal = c.A;
                                                }
                                                else if (objFontColor is INamedStyleColor)
                                                {
                                                    System.Drawing.Color c =
                                                        ((INamedStyleColor)objFontColor).OriginalColor;
                                                    alphaVal = c.A;
                                                }
                                            }

                                            if (alphaVal < 255)
                                            {
                                                bHasUseOfSemiTransparentDrawing = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The warning follows both checks, so a semi-transparent value found by the
                // transparency check alone is warned about as well.
                if (bHasUseOfSemiTransparentDrawing)
                {
                    _errorHandler.AddError(VisualErrorSeverity.Warning,
                                            Strings.UnsupportetSemiTransparentDrawing_Error,
                                            GetSourcePosition(iElemIndexOrID, node));
                }
            }
        }

        #endregion // Public methods


        #region Private methods

        /// <summary>
        /// Each missing link yields false: an empty visu manager guid, no readable object, an
        /// object that is not IVisualManagerObject2, or view settings that do not implement
        /// IVisualManagerViewSettings10.
        /// </summary>
        private bool IsActivatedInVisuManager()
        {
            IMetaObject metaObjVisuManager = null;
            if (_gdVisuManager != Guid.Empty)
            {
                metaObjVisuManager = 
                    APEnvironment.ObjectMgr.GetObjectToRead(_nProjectHandle, _gdVisuManager);
            }

            if (metaObjVisuManager != null)
            {
                IVisualManagerObject2 visuManObj = metaObjVisuManager.Object as 
                    IVisualManagerObject2;

                if (visuManObj != null)
                {
                    IVisualManagerViewSettings viewSetting = visuManObj.ViewSettings;

                    if (viewSetting is IVisualManagerViewSettings10)
                    {
                        return ((IVisualManagerViewSettings10)viewSetting).SemiTransparentDrawingActive;
                    }
                }
            }
            return false;
        }

        #endregion privatemethods
    }
}
