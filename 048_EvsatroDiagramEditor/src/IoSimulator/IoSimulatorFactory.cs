/*
 * Supplies the I/O simulator view to the host's view framework: the name, description and both
 * icons come from resources, and Create builds the view. Create also stores the new view in the
 * static IoSimulatorWrapper.InstanceSimulator slot before returning it.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using System;
using System.Drawing;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.IoSimulator
{
    /// <summary>
    /// Factory for I/O Simulator
    /// </summary>
    [TypeGuid("{66b547da-9423-4344-ae77-c870ec942f44}")]
    public class IoSimulatorFactory : IViewFactory
    {
       
        #region IViewFactory
        public String Name
        {
            get { return Evsatro.Resources.Strings.IoSimulator_Caption; }
        }

        public String Description
        {
            get { return Evsatro.Resources.Strings.IoSimulator_Description; }
        }

        public Icon SmallIcon
        {
            get { return Evsatro.DiagramEditor.Properties.Resources.IoSimulator; }
        }

        /// <summary>
        /// Returns the same icon resource as SmallIcon.
        /// </summary>
        public Icon LargeIcon
        {
            get { return Evsatro.DiagramEditor.Properties.Resources.IoSimulator; }
        }

        public IView Create()
        {
            // Each call replaces any earlier instance in the static slot, so the slot holds the
            // most recently created view.
            IoSimulatorWrapper.InstanceSimulator = new IoSimulatorWrapper();
            return IoSimulatorWrapper.InstanceSimulator;
        }
        #endregion IViewFactory
    }
}
