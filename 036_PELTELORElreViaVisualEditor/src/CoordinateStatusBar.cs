/*
 * Shows the mouse position of the active visualization editor as a status bar text field. Visible
 * and Text both look at the frame's active view: the field is shown only for a VisualEditor or a
 * CompoundVisualEditor, and its text is that editor's MousePositionString. A compound editor is
 * unwrapped to its inner VisualEditor first. The other properties return fixed values.
 */
using System;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.Core;
using System.Drawing;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Factory class that supports access to instances of <see cref="CoordinateStatusBar"/>.
    /// </summary>
    [TypeGuid("{2543EC53-3CA4-4036-8299-8294AAAA799C}")]
    public class CoordinateStatusBar : ITextStatusField
    {
        #region Properties
        /// <inheritdoc></inheritdoc>
        public int Width
        {
            get 
            {
                return 240;
            }
        }

        /// <inheritdoc></inheritdoc>
        public ICommand DoubleClickCommand
        {
            get 
            {
                // Returning null gives the field no double-click command.
                return null;
            }
        }

        /// <inheritdoc></inheritdoc>
        public Color BackColor
        {
            get 
            {
                return Color.Transparent;
            }
        }

        /// <inheritdoc></inheritdoc>
        public Color ForeColor
        {
            get 
            { 
                return SystemColors.ControlText;
            }
        }

        /// <inheritdoc></inheritdoc>
        public bool Visible
        {
            get 
            {
                // The frame is checked for null first, so the field stays hidden while no frame
                // exists; a null ActiveView simply fails both type tests.
                if (APEnvironment.Engine.Frame != null)
                {
                    if (APEnvironment.Engine.Frame.ActiveView is VisualEditor ||
                        APEnvironment.Engine.Frame.ActiveView is CompoundVisualEditor)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <inheritdoc></inheritdoc>
        public string Text
        {
            get 
            {
                if (APEnvironment.Engine.Frame != null && APEnvironment.Engine.Frame.ActiveView != null)
                {
                    // The compound editor is tested first; its VisualEditor property is cast to
                    // VisualEditor because MousePositionString is read on that class.
                    if (APEnvironment.Engine.Frame.ActiveView is CompoundVisualEditor)
                    {
                        return ((VisualEditor)((CompoundVisualEditor)APEnvironment.Engine.Frame.ActiveView).VisualEditor).MousePositionString;
                    }
                    else if (APEnvironment.Engine.Frame.ActiveView is VisualEditor)
                    {
                        return ((VisualEditor)APEnvironment.Engine.Frame.ActiveView).MousePositionString;
                    }
                    else
                    {
                        // Any other kind of active view shows an empty field rather than a stale
                        // position.
                        return String.Empty;
                    }
                }

                return String.Empty;
            }
        }
        #endregion
    }
}
