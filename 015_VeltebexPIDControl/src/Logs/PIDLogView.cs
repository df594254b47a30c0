/*
 * Supplies the dockable PID log view for the host frame: one PIDLogViewControl created with the
 * view, caption and description taken from Resources, and no icons, panes or standard commands.
 */
using System;
using _3S.ElreVia.Core.Views;
using System.Drawing;
using System.Windows.Forms;
using Veltebex.PIDControl.Properties;
using Veltebex.PIDControl.Logs;
using _3S.ElreVia.Core.Components;

namespace Veltebex.PIDControl.Logs
{
    // Resources here is Properties.Resources, not the namespace Veltebex.PIDControl.Resources.
    using Resources = Veltebex.PIDControl.Properties.Resources;

    #region PIDLogView

    [TypeGuid("6eb22cf0-56ce-4713-9308-501922bd2059")]
    public class PIDLogView : IView
    {
        /// <summary>
        /// Created once in the constructor and returned by Control for the view's whole lifetime.
        /// </summary>
        private PIDLogViewControl _control;

        public PIDLogView()
        {
            this._control = new PIDLogViewControl();
        }

        #region IView Members

        /// <summary>
        /// Declines every standard command; ExecuteStandardCommand accordingly does nothing.
        /// </summary>
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return false;
        }

        public string Caption
        {
            get
            {
                return Resources.PIDLogView_Caption;
            }
        }

        public Control Control
        {
            get
            {
                return _control;
            }
        }

        /// <summary>
        /// Starts docked at the bottom; PossibleDockingPositions still allows every side, floating
        /// and docked.
        /// </summary>
        public DockingPosition DefaultDockingPosition
        {
            get
            {
                return DockingPosition.Bottom;
            }
        }

        public string Description
        {
            get
            {
                return Resources.PIDLogView_Description;
            }
        }

        public void ExecuteStandardCommand(Guid commandGuid)
        {
        }

        public Icon LargeIcon
        {
            get
            {
                return this.SmallIcon;
            }
        }

        /// <summary>
        /// Returns null: the view offers no panes besides Control.
        /// </summary>
        public Control[] Panes
        {
            get
            {
                return null;
            }
        }

        public DockingPosition PossibleDockingPositions
        {
            get
            {
                return  DockingPosition.Left | 
                        DockingPosition.Right |
                        DockingPosition.Bottom |
                        DockingPosition.Top |
                        DockingPosition.Floating |
                        DockingPosition.Docked;
            }
        }

        /// <summary>
        /// No icon, so LargeIcon is null too.
        /// </summary>
        public Icon SmallIcon
        {
            get
            {
                return null;
            }
        }

        #endregion
    }
    #endregion
}
