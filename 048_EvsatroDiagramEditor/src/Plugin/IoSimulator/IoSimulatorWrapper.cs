/*
 * Hosts the IO simulator as a dockable view: it exposes a caption, description and icon, returns
 * itself as its control, docks on the right by default while allowing every position, and handles
 * no standard commands. The static InstanceSimulator holds the view most recently created by
 * IoSimulatorFactory. Visibility changes drive monitoring: hiding the view suspends it and showing
 * the view resumes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Views;
using Evsatro.DiagramEditor.Plugin.Properties;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.IoSimulator
{
    public partial class IoSimulatorWrapper : IoSimulator, IView, INotifyOnVisibilityChanged
    {
        /// <summary>
        /// Static, so one reference is shared process-wide; it is null until something assigns
        /// InstanceSimulator.
        /// </summary>
        private static IoSimulatorWrapper _instanceSimulator;

        public static IoSimulatorWrapper InstanceSimulator
        {
            get
            {
                return _instanceSimulator;
            }

            set
            {
                _instanceSimulator = value;
            }
        }

        public Control Control
        {
            get { return this; }
        }

        public Control[] Panes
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
            get
            {
                return Strings.IoSimulator_Description;
            }
        }

        public Icon SmallIcon
        {
            get { return Properties.Resources.IoSimulator; }
        }

        public Icon LargeIcon
        {
            get { return Properties.Resources.IoSimulator; }
        }

        public DockingPosition DefaultDockingPosition
        {
            get { return DockingPosition.Right; }
        }

        public DockingPosition PossibleDockingPositions
        {
            get { return DockingPosition.All; }
        }

        public void ExecuteStandardCommand(Guid commandGuid)
        {
        }

        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return false;
        }

        public void OnVisibilityChanged(bool bVisible)
        {
            if (bVisible)
            {
                // Showing the view resumes monitoring and then repositions the bar controls;
                // hiding only suspends monitoring, so no layout work is done while the view is
                // hidden.
                ResumeAllMonitoring();
                RelocateBarControls();
            }
            else
            {
                SuspendAllMonitoring();
            }
        }

        public void EnableVisibilityChangeNotification()
        {
        }
    }
}
