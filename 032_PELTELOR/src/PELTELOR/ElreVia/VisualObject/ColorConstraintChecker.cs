using System;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Constraintchecker that checks whether the color defined at the given node
    /// is supported by the currently selected device in the VisuManager.
    /// </summary>
    internal class ColorConstraintChecker : StlyeBaseConstraintChecker
    {
        #region Members

        private IVisualTargetColor[] _colors;
        private IVisualErrorHandler _errorHandler;

        #endregion

        #region c'tor

        /// <summary>
        /// Default c'tor
        /// </summary>
        public ColorConstraintChecker()
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initialize the constraint checker. Will normally be called by the compile service.
        /// The constraint checker should look out for a visualization target provider, a task configuration provider
        /// or a PLC configuration provider in the given target providers. Based on the presence of one of these providers the
        /// constraint checker should get the supported colors of the device.
        /// </summary>
        /// <param name="targetProviders">Array of available target providers.</param>
        /// <param name="errorHandler">Object to report errors to</param>
        public override void Init(IAvailableTargetProvider[] targetProviders, IVisualErrorHandler errorHandler)
        {
            // The provider type returned here decides which constraint interface is available; if
            // none is found, colors stay null and the color check is skipped entirely.
            IAvailableTargetConstraintsProvider2 constraintProvider = FindTargetConstraintProvider(targetProviders);
            if (constraintProvider != null)
            {
                IVisualTargetColors visualTargetColors = constraintProvider.TargetColors;
                if (visualTargetColors != null)
                {
                    // A null or empty array from the device has different effects: null disables
                    // the check, while an empty array makes every color unsupported.
                    _colors = visualTargetColors.TargetColors;
                }
                else _colors = null;
            }
            else _colors = null;
            // Stored unconditionally so errors can be reported even when no color table exists.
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
            #region Colors
            // Matches any node whose path ends in "Color", so nested fields such as a fill or
            // frame color are checked too.
            if (node.CompletePath.EndsWith("Color"))
            {
                // Without a device color table nothing can be compared, so no error is reported.
                if (_colors != null)
                {
                    if (node is IBasicTypeNode)
                    {
                        IBasicTypeNode basicNode = (IBasicTypeNode)node;
                        uint? color = null;
                        if (basicNode.Value != null)
                        {
                            if (basicNode.Value is uint)
                            {
                                color = (uint)basicNode.Value;
                            }
                            else if (basicNode.Value is INamedStyleColor)
                            {
                                System.Drawing.Color c;
                                INamedStyleColor styleColor = (INamedStyleColor)basicNode.Value;
                                if (_style != null)
                                {
                                    IVisualizationStyleEntry entry;
                                    // A named style color resolves to the active style's entry
                                    // first; the color stored with the name is only used when the
                                    // style lacks a color entry of that name.
                                    if (_style.TryGetEntry(styleColor.CanonicalName, out entry))
                                    {
                                        if (entry.Type == VisualizationStyleEntryType.Color)
                                        {
                                            c = (System.Drawing.Color)entry.Value;
                                        }
                                        else
                                        {
                                            c = styleColor.OriginalColor;
                                        }
                                    }
                                    else
                                    {
                                        c = styleColor.OriginalColor;
                                    }
                                }
                                else
                                {
                                    c = styleColor.OriginalColor;
                                }

                                // ToArgb returns a signed int; the cast keeps the bit pattern, so
                                // an opaque color such as red becomes 0xFFFF0000.
                                color = (uint)c.ToArgb();
                            }
                        }
                        if (color != null)
                        {
                            // Alpha is forced to opaque so that only the RGB part decides support;
                            // for example 0x80FF0000 is compared as 0xFFFF0000.
                            color |= 0xff000000;
                            bool bSupported = false;
                            foreach (IVisualTargetColor tc in _colors)
                            {
                                // A linear search per node; the comparison is on the full 32-bit
                                // value including the forced alpha.
                                if (tc.ColorValue == color)
                                {
                                    bSupported = true;
                                    break;
                                }
                            }
                            if (!bSupported)
                            {
                                // The value is printed in IEC hexadecimal notation, for example
                                // 16#FFFF0000.
                                string ss = string.Format(Strings.UnsupportedTargetColor_Error,
                                    string.Format("16#{0:X}", color));
                                _errorHandler.AddError(VisualErrorSeverity.Error, ss, GetSourcePosition(iElemIndexOrID, node));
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
