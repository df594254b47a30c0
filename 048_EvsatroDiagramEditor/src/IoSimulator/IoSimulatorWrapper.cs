/*
 * Presents the I/O simulator control as a dockable view by implementing IView on top of
 * IoSimulator. Caption, description and icon come from resource strings and images; the view docks
 * at the bottom by default but allows any position. Standard commands are not supported. Showing
 * the window resumes all monitoring and repositions the bar controls, and hiding it suspends
 * monitoring.
 */
using System;
using _3S.ElreVia.Core.Views;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using Evsatro.DiagramEditor.Properties;
using System.Windows.Forms;
using System.Drawing;
using _3S.ElreVia.DeviceObject;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.IoSimulator
{
    public partial class IoSimulatorWrapper : IoSimulator, IView, INotifyOnVisibilityChanged
    {
        #region Field

        /// <summary>
        /// Shared instance read and written through InstanceSimulator; it stays null until a caller
        /// assigns it.
        /// </summary>
        private static IoSimulatorWrapper _instanceSimulator = null;

        #endregion

        #region Constructor

        public IoSimulatorWrapper()
        {
            InitializeComponent();
        }

        #endregion

        #region Property

        public static IoSimulatorWrapper InstanceSimulator
        {
            get { return _instanceSimulator; }
            set { _instanceSimulator = value; }
        }

        #endregion

        #region IView

        public System.Windows.Forms.Control Control
        {
            // The wrapper itself is the hosted control, since it derives from IoSimulator.
            get { return this; }
        }

        public System.Windows.Forms.Control[] Panes
        {
            get { return null; }
        }

        public string Caption
        {
            get
            {
                return Strings.IoSimulator_Caption;
            }
        }

        public string Description
        {
            get { return Strings.IoSimulator_Description; }
        }

        public Icon SmallIcon
        {
            get
            {
                // The same icon resource serves both SmallIcon and LargeIcon.
                return Properties.Resources.IoSimulator;
            }
        }

        public Icon LargeIcon
        {
            get { return Properties.Resources.IoSimulator; }
        }

        public _3S.ElreVia.Core.Views.DockingPosition DefaultDockingPosition
        {
            get { return _3S.ElreVia.Core.Views.DockingPosition.Bottom; }
        }

        public _3S.ElreVia.Core.Views.DockingPosition PossibleDockingPositions
        {
            get { return _3S.ElreVia.Core.Views.DockingPosition.All; }
        }

        public void ExecuteStandardCommand(System.Guid commandGuid)
        {
        }

        public bool CanExecuteStandardCommand(System.Guid commandGuid)
        {
            // Always false, so no standard command is offered and ExecuteStandardCommand is left
            // empty.
            return false;
        }

        /// <summary>
        /// Called when the visibility of the window changes. 
        /// </summary>
        /// <param name="bVisible">true if window is visible, otherwise false</param>
        public void OnVisibilityChanged(bool bVisible)
        {
            // Monitoring resumes before the bars are relocated, and is suspended whenever the
            // window is hidden, so it only runs while the window is visible.
            if (bVisible)
            {
                ResumeAllMonitoring();
                RelocateBarControls();
            }
            else
                SuspendAllMonitoring();
        }

        /// <summary>
        /// Does nothing; visibility changes reach this view through OnVisibilityChanged.
        /// </summary>
        public void EnableVisibilityChangeNotification()
        {
        }

        #endregion
    }
}
