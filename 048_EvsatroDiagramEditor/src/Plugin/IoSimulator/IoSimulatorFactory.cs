/*
 * Supplies the view framework with the IO simulator's caption, description and icon, and creates
 * the simulator view on request; each created view is also stored in the wrapper's static
 * InstanceSimulator so other code can reach the current simulator.
 */
using System.Drawing;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using Evsatro.DiagramEditor.Plugin.Properties;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.IoSimulator
{
    [TypeGuid("{66b547da-9423-4344-ae77-c870ec942f44}")]
    public class IoSimulatorFactory : IViewFactory
    {
        public string Name
        {
            get { return Strings.IoSimulator_Caption; }
        }

        public string Description
        {
            get { return Strings.IoSimulator_Description; }
        }

        public Icon SmallIcon
        {
            get { return Properties.Resources.IoSimulator; }
        }

        public Icon LargeIcon
        {
            get { return Properties.Resources.IoSimulator; }
        }

        public IView Create()
        {
            // Every call replaces the static reference, so it points at the most recently created
            // view.
            IoSimulatorWrapper.InstanceSimulator = new IoSimulatorWrapper();
            return IoSimulatorWrapper.InstanceSimulator;
        }
    }
}
